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
  }
}
