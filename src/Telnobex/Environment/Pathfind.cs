namespace Telnobex.Environment
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using Cell = System.Tuple<int, int>;
    using Statics = StartupCode.Environment.Pathfind;

    /// <summary>
    /// A* over grid cells with the eight neighbours of StartupCode.Environment.Pathfind: straight steps
    /// cost 10, diagonal ones 14.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Pathfind
    {
        /// <summary>
        /// walkable, start, goal: Some cells from the one after start up to goal, or None when no
        /// path is found.
        /// </summary>
        public static FSharpFunc<FSharpFunc<Cell, bool>, FSharpFunc<Cell, FSharpFunc<Cell, FSharpOption<FSharpList<Cell>>>>> findPath => Statics.FindPath;

        public static class Detail
        {
            /// <summary>Cost from the start, estimate left to the goal, and the cell it was reached from.</summary>
            [Serializable]
            [CompilationMapping(SourceConstructFlags.RecordType)]
            public sealed class NodeData
            {
                internal int cost;
                internal int estimate;
                internal FSharpOption<Cell> parent;

                public NodeData(int cost, int estimate, FSharpOption<Cell> parent)
                {
                    this.cost = cost;
                    this.estimate = estimate;
                    this.parent = parent;
                }
            }

            /// <summary>Octile distance, which never overestimates with these step costs.</summary>
            public static int estimate(Cell from, Cell to)
            {
                int dx = Math.Abs(to.Item1 - from.Item1), dy = Math.Abs(to.Item2 - from.Item2);
                return 10 * Math.Max(dx, dy) + 4 * Math.Min(dx, dy);
            }

            internal sealed class NodeCostSelector : FSharpFunc<Tuple<Cell, NodeData>, int>
            {
                public override int Invoke(Tuple<Cell, NodeData> node)
                {
                    return node.Item2.cost + node.Item2.estimate;
                }
            }

            /// <summary>The open node of least cost plus estimate; None when none is open.</summary>
            internal sealed class OpenNodeSelector : FSharpFunc<Dictionary<Cell, NodeData>, FSharpOption<Tuple<Cell, NodeData>>>
            {
                public override FSharpOption<Tuple<Cell, NodeData>> Invoke(Dictionary<Cell, NodeData> open)
                {
                    return Statics.FindMinNode.Invoke(open.Select(kv => Tuple.Create(kv.Key, kv.Value)));
                }
            }
        }

        internal sealed class PathSearchFunction : OptimizedClosures.FSharpFunc<FSharpFunc<Cell, bool>, Cell, Cell, FSharpOption<FSharpList<Cell>>>
        {
            public override FSharpOption<FSharpList<Cell>> Invoke(FSharpFunc<Cell, bool> walkable, Cell start, Cell goal)
            {
                var open = new Dictionary<Cell, Detail.NodeData> { [start] = new Detail.NodeData(0, Detail.estimate(start, goal), null) };
                var closed = new Dictionary<Cell, Detail.NodeData>();
                for (var node = Statics.PickOpenNode.Invoke(open); node != null; node = Statics.PickOpenNode.Invoke(open))
                {
                    var cell = node.Value.Item1;
                    var data = node.Value.Item2;
                    open.Remove(cell);
                    closed[cell] = data;
                    if (cell.Equals(goal))
                    {
                        var path = FSharpList<Cell>.Empty;
                        for (var at = cell; closed[at].parent != null; at = closed[at].parent.Value)
                        {
                            path = FSharpList<Cell>.Cons(at, path);
                        }
                        return FSharpOption<FSharpList<Cell>>.Some(path);
                    }
                    foreach (var step in Statics.Neighbours)
                    {
                        var next = Tuple.Create(cell.Item1 + step.Item1, cell.Item2 + step.Item2);
                        bool diagonal = step.Item1 != 0 && step.Item2 != 0;
                        // A diagonal step needs both straight cells beside it free, so paths never
                        // cut a wall's corner.
                        if (closed.ContainsKey(next) || !walkable.Invoke(next)
                            || diagonal && !(walkable.Invoke(Tuple.Create(next.Item1, cell.Item2)) && walkable.Invoke(Tuple.Create(cell.Item1, next.Item2))))
                        {
                            continue;
                        }
                        int cost = data.cost + (diagonal ? 14 : 10);
                        if (!open.TryGetValue(next, out var known) || cost < known.cost)
                        {
                            open[next] = new Detail.NodeData(cost, Detail.estimate(next, goal), FSharpOption<Cell>.Some(cell));
                        }
                    }
                }
                return null;
            }
        }
    }
}

namespace Telnobex.Pathfind.JPSPlus
{
    using System;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using Telnobex.Extensions;
    using Cell = System.Tuple<int, int>;
    using VecI = Telnobex.Common.DomainTypes.VecI;

    /// <summary>
    /// The map's path grid over its tiles (true is walkable), searched with Environment.Pathfind.
    /// Precomputed, it numbers the walkable areas first, so a goal in another area than the start
    /// is refused at once instead of after searching the whole area.
    /// </summary>
    [Serializable]
    public sealed class JpsGrid
    {
        internal bool[,] tiles;
        internal int[,] areas;
        internal FSharpFunc<Cell, bool> walkable;

        public JpsGrid(bool[,] tiles, bool precompute)
        {
            this.tiles = tiles;
            var check = new Telnobex.Grid.Rigid.TraversabilityCheck(tiles);
            walkable = FSharpFunc<Cell, bool>.FromConverter(cell => check.Invoke(new VecI(cell.Item1, cell.Item2)));
            if (precompute)
            {
                areas = new int[tiles.GetLength(0), tiles.GetLength(1)];
                int area = 0;
                foreach (var tile in Array2D.enumerate(tiles))
                {
                    if (tile.Item2 && areas[tile.Item1.X, tile.Item1.Y] == 0)
                    {
                        area++;
                        foreach (var cell in Telnobex.Grid.Rigid.allReachable(tile.Item1, tiles))
                        {
                            areas[cell.X, cell.Y] = area;
                        }
                    }
                }
            }
        }

        int areaOf(VecI cell) => Array2D.isValidIndex(cell, areas) ? areas[cell.X, cell.Y] : 0;

        /// <summary>The cells after origin up to goal; None when no path exists.</summary>
        public FSharpOption<FSharpList<VecI>> FindPath(VecI origin, VecI goal)
        {
            if (areas != null && areaOf(origin) != 0 && areaOf(origin) != areaOf(goal))
            {
                return null;
            }
            var path = FSharpFunc<FSharpFunc<Cell, bool>, Cell>.InvokeFast(
                Telnobex.Environment.Pathfind.findPath, walkable, Tuple.Create(origin.X, origin.Y), Tuple.Create(goal.X, goal.Y));
            return path == null
                ? null
                : FSharpOption<FSharpList<VecI>>.Some(ListModule.Map(FSharpFunc<Cell, VecI>.FromConverter(cell => new VecI(cell.Item1, cell.Item2)), path.Value));
        }
    }
}
