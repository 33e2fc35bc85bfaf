/*
 * Draws a bar made of barMax small squares, 5 units each, in a row centred on barPos. The first
 * barCount squares use the foreground colour and the rest the background colour.
 */
using System;
using Microsoft.FSharp.Core;
using static Telnobex.Geometry.DomainTypes;
using static Telnobex.Presentation.DomainTypes.SpriteTarget;

namespace Telnobex.Presentation
{
  [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
  public static class DiscreteBar
  {
    [Microsoft.FSharp.Core.CompilationArgumentCountsAttribute(new int[2] { 1, 1 })]
    public static void render(Renderer @this, DomainTypes.DiscreteBar bar)
    {
      // The loop runs barMax times; with barMax 0 or less it runs no times and nothing is drawn.
      int num = bar.barMax - 1;
      for (int i = 0; i <= num; i++)
      {
        // The cast happens before dividing, so this is a fraction in [0, 1), not integer division.
        var num2 = (double) i / bar.barMax;
        Microsoft.Xna.Framework.Color color = i < bar.barCount ? Color.barForeground : Color.barBackground;
        var sprites = @this.sprites;
        var barPos = bar.barPos;
        // Example: barWidth 40 and barMax 4 give x offsets of -17.5, -7.5, 2.5 and 12.5. Each
        // 5-wide square therefore sits at the left of its 10-wide slot.
        var x = barPos + vec((0.0 - bar.barWidth) / 2.0 + (num2 * bar.barWidth) + (5.0 / 2.0), 0.0);
        var item = new DomainTypes.Sprite(NewWorld(new System.ValueTuple<Vec, Vec>(x, Geometry.Vec.xy(5.0))), 0.0, color, 0.71f, DomainTypes.SpriteImage.WhiteSquare);
        sprites.Add(item);
      }
    }
  }
}
