using Microsoft.FSharp.Core;
using static Telnobex.Common.DomainTypes;

namespace Telnobex.UI.State {
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class Internal {
    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static VecI panDirection(VecI mousePos, VecI res) {
      // Each axis is worked out apart, with 10 as the edge margin in pixels for the screen-edge
      // test.
      return new VecI(panDirection1(10, mousePos.X, res.X), panDirection1(10, mousePos.Y, res.Y));
    }

    /// <summary>
    /// -1 within margin pixels of the low edge, 1 within margin of the high edge, otherwise 0.
    /// </summary>
    [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
    public static int panDirection1(int margin, int coord, int extent) {
      if (coord < margin)
        return -1;
      return coord >= extent - margin ? 1 : 0;
    }
  }
}
