using Microsoft.FSharp.Core;

namespace Telnobex.Common
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class RectangleI
    {
        public static int area(DomainTypes.VecI rect_0, DomainTypes.VecI rect_1)
        {
            // Uses only rect_1 as the size, width times height; rect_0 does not affect the result.
            return rect_1.buh * rect_1.bui;
        }

        /// <summary>
        /// The (position, size) rectangle spanning the cells of both corners, the far corner's
        /// cell included.
        /// </summary>
        public static System.Tuple<DomainTypes.VecI, DomainTypes.VecI> enlarge(DomainTypes.VecI corner1, DomainTypes.VecI corner2)
        {
            var pos = new DomainTypes.VecI(System.Math.Min(corner1.buh, corner2.buh), System.Math.Min(corner1.bui, corner2.bui));
            var end = new DomainTypes.VecI(System.Math.Max(corner1.buh, corner2.buh), System.Math.Max(corner1.bui, corner2.bui));
            return System.Tuple.Create(pos, end - pos + new DomainTypes.VecI(1, 1));
        }
    }
}
