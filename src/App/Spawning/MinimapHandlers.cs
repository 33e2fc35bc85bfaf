/*
 * Draws a marker on a minimap: MinimapRenderer takes a position relative to the map, converts it
 * to display coordinates and adds a textured sprite to the renderer's list.
 */
using Microsoft.FSharp.Core;
using System;
using Telnobex.Presentation;
using Telnobex.UI.State;
using Microsoft.Xna.Framework;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Geometry.DomainTypes;
using static Telnobex.Presentation.DomainTypes;
using Color = Microsoft.Xna.Framework.Color;

namespace App.Spawning {
  static class MinimapHandlers {
    [Serializable]
    internal sealed class MinimapRenderer<T> : FSharpFunc<Vec, Unit> {
      public Minimap<T> minimap;
      public Renderer renderer;
      public VecI resolution;
      public double scale;
      internal MinimapRenderer(Minimap<T> minimap, Renderer renderer, VecI resolution, double scale) {
        this.minimap = minimap;
        this.renderer = renderer;
        this.resolution = resolution;
        this.scale = scale;
      }
      /// <summary>
      /// Moves a relative map position (0..1 on each axis) into minimap screen space: scaled per
      /// axis by the minimap's size, shifted by its corner, then turned into display units.
      /// </summary>
      public override Unit Invoke(Vec pos) {
        VecI displayResolution = resolution;
        var origin = Telnobex.Geometry.DomainTypes.toVec(minimap.Info.Location.position);
        var offset = Telnobex.Geometry.Vec.cMul(pos, Telnobex.Geometry.DomainTypes.toVec(minimap.Info.Location.size));
        // With pos (0.5, 0.25), a corner at (100, 200) and a size of (200, 100), the offset is
        // (100, 25), and the point handed to toDisplayPosF is (200, 225).
        var positionF = Telnobex.UI.Element.toDisplayPosF(displayResolution, origin + offset);
        // The marker is a square 8 * scale units wide, converted with the same resolution as the
        // position; with a scale of 1.5 it starts as 12 by 12.
        var size = Telnobex.UI.Element.toDisplaySizeF(resolution, Telnobex.Geometry.Vec.xy(8 * scale));
        renderer.sprites.Add(new Sprite(SpriteTarget.NewScreen((positionF, size)), 0, Color.Red, 1.00f, SpriteImage.NewTexture(minimap.texture)));
        return null;
      }
    }
  }
}
