/*
 * Integer rectangle helpers over (position, size) VecI pairs: an area, and the rectangle covering
 * two corner cells.
 */
using Microsoft.FSharp.Core;

namespace Telnobex.Common
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class RectangleI
    {
        public static int area(DomainTypes.VecI rect_0, DomainTypes.VecI rect_1)
        {
            // Multiplies the size components; a size of (3, 4) gives 12.
            return rect_1.x * rect_1.y;
        }

        /// <summary>
        /// The (position, size) rectangle spanning the cells of both corners, the far corner's
        /// cell included.
        /// </summary>
        public static System.Tuple<DomainTypes.VecI, DomainTypes.VecI> enlarge(DomainTypes.VecI corner1, DomainTypes.VecI corner2)
        {
            // For corners (5, 2) and (1, 4), pos is (1, 2) and end is (5, 4), so the size is (5,
            // 4) - (1, 2) + (1, 1).
            var pos = new DomainTypes.VecI(System.Math.Min(corner1.x, corner2.x), System.Math.Min(corner1.y, corner2.y));
            var end = new DomainTypes.VecI(System.Math.Max(corner1.x, corner2.x), System.Math.Max(corner1.y, corner2.y));
            return System.Tuple.Create(pos, end - pos + new DomainTypes.VecI(1, 1));
        }
    }
}
