/*
 * Wraps a fixed opacity as an F# function value; invoking it on a colour returns that colour with
 * the stored opacity applied by withOpacity.
 */
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using System;

namespace App.Spawning {
  static partial class ColorHandlers {
    [Serializable]
    internal sealed partial class OpacityFade : FSharpFunc<Color, Color> {
      public double opacity;
      internal OpacityFade(double opacity) {
        this.opacity = opacity;
      }
      public override Color Invoke(Color color) {
        return Telnobex.Presentation.Color.withOpacity(opacity, color);
      }
    }
  }
}
