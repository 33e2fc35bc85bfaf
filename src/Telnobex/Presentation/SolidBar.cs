/*
 * Draws a fill bar from two white squares, each 5 units tall. A background of full solidWidth is
 * centred on solidPos, and a coloured fill of width solidWidth * solidRatio is left-aligned with
 * it at layer 0.71.
 */
using System;
using Microsoft.FSharp.Core;
using static Telnobex.Geometry.DomainTypes;
using static Telnobex.Presentation.DomainTypes.SpriteTarget;

namespace Telnobex.Presentation
{
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
  public static class SolidBar
  {
    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[2] { 1, 1 })]
    public static void render(Renderer @this, DomainTypes.SolidBar bar)
    {
      var sprites = @this.sprites;
      var item = new DomainTypes.Sprite(NewWorld(new System.ValueTuple<Vec, Vec>(bar.solidPos, vec(bar.solidWidth, 5.0))), 0.0, Color.barBackground, 0.7f, DomainTypes.SpriteImage.WhiteSquare);
      sprites.Add(item);
      var sprites2 = @this.sprites;
      // The shift keeps the fill's left edge on the background's left edge. Example: width 40 and
      // ratio 0.25 give a 10-wide fill centred 15 left of solidPos, covering -20 to -10.
      var item2 = new DomainTypes.Sprite(NewWorld(new System.ValueTuple<Vec, Vec>(bar.solidPos - vec(bar.solidWidth * (1.0 - bar.solidRatio) / 2.0, 0.0), vec(bar.solidWidth * bar.solidRatio, 5.0))), 0.0, bar.solidColor, 0.71f, DomainTypes.SpriteImage.WhiteSquare);
      sprites2.Add(item2);
    }
  }
}
