/*
 * Answers traversal questions on a boolean grid indexed [x, y]. A true cell is traversable, and
 * any position outside the array counts as blocked. Reachability is delegated to
 * Abstract.allReachable, which sees the grid only through a function object wrapping
 * isTraversable, so the bounds rule applies to every cell it probes.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Grid
{
    public static partial class Rigid
    {
        public static bool isTraversable(VecI pos, bool[,] grid)
        {
            // The bounds check must come first, because indexing with an out-of-range pos would
            // throw instead of returning false.
            if (Extensions.Array2D.isValidIndex(pos, grid))
            {
                return grid[pos.X, pos.Y];
            }
            return false;
        }

        public static FSharpSet<VecI> allReachable(VecI pos, bool[,] grid)
        {
            return Abstract.allReachable(pos, new TraversabilityPredicate(grid));
        }

        internal sealed partial class TraversabilityPredicate : FSharpFunc<VecI, bool>
        {
            /// <summary>
            /// Holds a reference to the caller's array, not a copy, so later changes to the grid
            /// are visible here.
            /// </summary>
            public bool[,] grid;

            internal TraversabilityPredicate(bool[,] grid)
            {
                this.grid = grid;
            }

            public override bool Invoke(VecI pos)
            {
                return isTraversable(pos, grid);
            }
        }

        internal sealed partial class TraversabilityCheck : FSharpFunc<VecI, bool>
        {
            public bool[,] grid;

            internal TraversabilityCheck(bool[,] grid)
            {
                this.grid = grid;
            }

            public override bool Invoke(VecI pos)
            {
                return isTraversable(pos, grid);
            }
        }
    }
}
