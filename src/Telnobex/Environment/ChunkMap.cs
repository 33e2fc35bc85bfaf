namespace Telnobex.Environment
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using static Telnobex.Environment.DomainTypes;
    using GeometryTypes = Telnobex.Geometry.DomainTypes;
    using Vec = Telnobex.Geometry.DomainTypes.Vec;
    using VecI = Telnobex.Common.DomainTypes.VecI;

    /// <summary>
    /// Chunks placed on a grid of chunk positions; each chunk covers 20 by 20 tiles of the map,
    /// counted from the top-left occupied position.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class ChunkMap
    {
        static readonly VecI[] sides = { new VecI(1, 0), new VecI(0, 1), new VecI(-1, 0), new VecI(0, -1) };

        static bool opens(Chunk chunk, VecI side) => chunk.exits.Contains(side);

        /// <summary>
        /// The position is free and every placed neighbour agrees on the shared side: both open
        /// onto it or both closed.
        /// </summary>
        public static bool canInsert(Chunk chunk, VecI pos, FSharpMap<VecI, Chunk> map)
        {
            return !map.ContainsKey(pos) && sides.All(side =>
            {
                var neighbour = map.TryFind(pos + side);
                return neighbour == null || opens(chunk, side) == opens(neighbour.Value, -1 * side);
            });
        }

        /// <summary>Free positions that a placed chunk opens onto, each once.</summary>
        public static IEnumerable<VecI> openPositions(FSharpMap<VecI, Chunk> map)
        {
            return map.SelectMany(kv => kv.Value.exits.Select(side => kv.Key + side))
                .Where(pos => !map.ContainsKey(pos))
                .Distinct();
        }

        /// <summary>The smallest and largest occupied positions, both inclusive.</summary>
        public static Tuple<VecI, VecI> bounds(FSharpMap<VecI, Chunk> map)
        {
            return Tuple.Create(
                new VecI(map.Min(kv => kv.Key.X), map.Min(kv => kv.Key.Y)),
                new VecI(map.Max(kv => kv.Key.X), map.Max(kv => kv.Key.Y)));
        }

        public static bool[,] grid(FSharpMap<VecI, Chunk> map)
        {
            var b = bounds(map);
            var size = (b.Item2 - b.Item1 + new VecI(1, 1)) * 20;
            var tiles = new bool[size.X, size.Y];
            foreach (var kv in map)
            {
                var corner = (kv.Key - b.Item1) * 20;
                foreach (var tile in Telnobex.Extensions.Array2D.enumerate(kv.Value.tiles))
                {
                    tiles[corner.X + tile.Item1.X, corner.Y + tile.Item1.Y] = tile.Item2;
                }
            }
            return tiles;
        }

        /// <summary>
        /// Every chunk's outline placed on the map, but for the segments along a side shared with
        /// a placed neighbour, which join the two chunks' ground.
        /// </summary>
        public static IEnumerable<FSharpList<Vec>> edges(FSharpMap<VecI, Chunk> map)
        {
            return map.SelectMany(kv =>
            {
                var centre = GeometryTypes.toVec(toWorldMap(map, kv.Key)) * 20d;
                return kv.Value.edges
                    .Where(edge => !sides.Any(side =>
                        map.ContainsKey(kv.Key + side) && onSide(edge.Item1, side) && onSide(edge.Item2, side)))
                    .Select(edge => global::Common.Pair.toList(centre + edge.Item1, centre + edge.Item2));
            });

            static bool onSide(Vec point, VecI side) => point.X * side.X + point.Y * side.Y > 199.99;
        }

        /// <summary>The tile at the centre of the chunk at chunkPos.</summary>
        public static VecI toWorldMap(FSharpMap<VecI, Chunk> map, VecI chunkPos)
        {
            return (chunkPos - bounds(map).Item1) * 20 + new VecI(10, 10);
        }

        /// <summary>The centre tile of the cave chunk farthest from the start chunk at (0, 0).</summary>
        public static VecI enemySpawnPoint(FSharpMap<VecI, Chunk> map)
        {
            var farthest = map.Where(kv => !kv.Value.exits.IsEmpty).MaxBy(kv => kv.Key.X * kv.Key.X + kv.Key.Y * kv.Key.Y);
            return toWorldMap(map, farthest.Key);
        }
    }
}
