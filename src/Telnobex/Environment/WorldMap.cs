/*
 * Builds a grid-based world map and answers spatial queries on it: where a world position falls,
 * whether it can be walked on, whether a straight line is clear, and which path leads to a goal. A
 * map can be built from a single mesh, from a procedurally generated chunk map, or as an all-open
 * grid of a given size, and each of these ends in Detail.create. World space and the tile grid are
 * linked by a fixed tile edge of 20 units: mapToWorld returns a cell's centre and worldToMap
 * floors a position to its cell. Fog is refreshed by resetting it and then recording vision for
 * friendly units. Rendering helpers draw fog and shroud sprites and the minimap, and quadtrees are
 * built for edges, models and decorative doodads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Environment
{
    using Model = Microsoft.Xna.Framework.Graphics.Model;
    using XnaColor = Microsoft.Xna.Framework.Color;
    using RectangleF = System.Drawing.RectangleF;
    using GeometryTypes = Telnobex.Geometry.DomainTypes;
    using Vec = Telnobex.Geometry.DomainTypes.Vec;
    using VecI = Telnobex.Common.DomainTypes.VecI;
    using IRandom = Telnobex.Common.DomainTypes.IRandom;
    using ShadowTile = Telnobex.DomainTypes.ShadowTile;
    using WorldMapData = Telnobex.DomainTypes.WorldMap;
    using IUnit = Telnobex.DomainTypes.IUnit;
    using Team = Telnobex.DomainTypes.Team;
    using Renderer = Telnobex.Presentation.Renderer;
    using IResourceManager = Telnobex.Presentation.DomainTypes.IResourceManager;
    using Sprite = Telnobex.Presentation.DomainTypes.Sprite;
    using SpriteTarget = Telnobex.Presentation.DomainTypes.SpriteTarget;
    using SpriteImage = Telnobex.Presentation.DomainTypes.SpriteImage;
    using ModelTree = Telnobex.Geometry.DomainTypes.QuadTree<System.Tuple<Microsoft.Xna.Framework.Graphics.Model, Telnobex.Geometry.DomainTypes.Vec, double>>;
    using static Telnobex.Environment.DomainTypes;

    public static partial class WorldMap
    {
        /// <summary>
        /// Curried wrapper around Detail.fromMeshes, so F# callers can apply the random source, the
        /// pathfinding flag and the model one at a time.
        /// </summary>
        public static FSharpFunc<IRandom, FSharpFunc<bool, FSharpFunc<Model, WorldMapData>>> fromMeshes { get; } =
            FuncConvert.FromFunc<IRandom, bool, Model, WorldMapData>(
                (random, precomputePathfinding, model) => Detail.fromMeshes(random, precomputePathfinding, model));

        /// <summary>
        /// Curried in two stages: the five map inputs (tiles, model tree, edges, spawn point, enemy
        /// spawn points) come first, then the random source and the pathfinding flag, all forwarded
        /// to Detail.create.
        /// </summary>
        public static FSharpFunc<bool[,], FSharpFunc<ModelTree, FSharpFunc<IEnumerable<FSharpList<Vec>>, FSharpFunc<Vec, FSharpFunc<FSharpList<Vec>, FSharpFunc<IRandom, FSharpFunc<bool, WorldMapData>>>>>>> create { get; } =
            FuncConvert.FromFunc<bool[,], ModelTree, IEnumerable<FSharpList<Vec>>, Vec, FSharpList<Vec>, FSharpFunc<IRandom, FSharpFunc<bool, WorldMapData>>>(
                (tiles, models, edges, spawnPoint, enemySpawnPoints) =>
                    FuncConvert.FromFunc<IRandom, bool, WorldMapData>(
                        (random, precomputePathfinding) =>
                            Detail.create(tiles, models, edges, spawnPoint, enemySpawnPoints, random, precomputePathfinding)));

        public static WorldMapData emptyFromSize(VecI size, IRandom random, bool precomputePathfinding)
        {
            // Every tile starts as open ground (true).
            var tiles = Telnobex.Extensions.Array2D.initV(size, FSharpFunc<VecI, bool>.FromConverter(_ => true));
            // The arguments are applied in create's parameter order, giving an empty model tree,
            // no edges, a spawn point at the origin and no enemy spawn points.
            return create
                .Invoke(tiles)
                .Invoke(Telnobex.Geometry.QuadTree.empty<Tuple<Model, Vec, double>>())
                .Invoke(FSharpList<FSharpList<Vec>>.Empty)
                .Invoke(Vec.Zero)
                .Invoke(FSharpList<Vec>.Empty)
                .Invoke(random)
                .Invoke(precomputePathfinding);
        }

        public static void updateFog(FSharpList<IUnit> units, WorldMapData @this)
        {
            // Fog is reset before any vision is recorded, so the vision recorded here comes only
            // from the units passed in.
            Detail.resetFog(@this);
            foreach (var unit in units)
            {
                // Only units whose team equals Team.Friendly call recordVision, so other teams'
                // units are ignored.
                if (unit.Team.Equals(Team.Friendly))
                {
                    Detail.recordVision(unit, @this);
                }
            }
        }

        public static FSharpFunc<WorldMapData, Vec> size { get; } =
            FSharpFunc<WorldMapData, Vec>.FromConverter(map => Detail.size(map));

        public static FSharpFunc<Vec, FSharpFunc<WorldMapData, bool>> traversable { get; } = Detail.traversable;

        public static bool isDirectlyReachable(Vec origin, Vec goal, WorldMapData @this)
        {
            // Both points are scaled into fractional tile units so Segment.toPixels can list the
            // grid cells the segment crosses. Each cell is multiplied by 20 to get its corner in
            // world space, and worldToMap floors that corner back to the same cell. For example,
            // cell (4,0) gives (80,0), which maps back to (4,0).
            var originTile = origin * (1d / 20d);
            var goalTile = goal * (1d / 20d);
            return Telnobex.Geometry.Segment.toPixels(originTile, goalTile)
                .All(pos => traversable.Invoke(GeometryTypes.toVec(pos) * 20d).Invoke(@this));
        }

        public static Vec findNearestTraversable(double radius, Vec pos, WorldMapData @this)
        {
            // The position is clamped into the map, converted to a cell, and then searched outward
            // for a cell that is traversable and where a body of the given radius doesn't collide.
            var mapSize = size.Invoke(@this);
            // Clamped to the last tile, not past it: a point on the far edge maps to no tile.
            var clamped = Telnobex.Geometry.Vec.clampToSize(mapSize - Telnobex.Geometry.Vec.xy(1d)).Invoke(pos);
            var mapPos = Detail.worldToMap(clamped);
            // The number of search distances is ceil((size.X + size.Y) / 20), so a size of (400,
            // 200) gives offsets 0 to 29. At each offset only the nine directions in cardinal are
            // tried, so at offset 2 the cells (2,0), (2,2) and (0,2) are tested but (2,1) is not.
            // Offset 0 tests the starting cell nine times.
            var candidates =
                Enumerable.Range(0, (int)Math.Ceiling((mapSize.X + mapSize.Y) / 20d))
                    .SelectMany(offset => Detail.cardinal.Select(x => mapPos + offset * x));
            // SeqModule.Find throws KeyNotFoundException if no candidate passes, so this method
            // has no fallback result.
            var found = SeqModule.Find(
                FSharpFunc<VecI, bool>.FromConverter(cell =>
                    Detail.traversable2(cell, @this) && !collidesWith(Detail.mapToWorld(cell), radius, @this)),
                candidates);
            // The result is the centre of the chosen cell, not the original position.
            return Detail.mapToWorld(found);
        }

        public static FSharpOption<FSharpList<Vec>> findPath(Vec origin, Vec goal, WorldMapData @this)
        {
            // The goal is snapped until it is traversable. With radius 0 only the tile test and a
            // zero-radius collision check decide the snapped cell.
            while (!traversable.Invoke(goal).Invoke(@this))
            {
                goal = findNearestTraversable(0d, goal, @this);
            }

            // If the straight line is clear, the path is just the goal. The origin is never
            // included in any returned path.
            if (isDirectlyReachable(origin, goal, @this))
            {
                return FSharpOption<FSharpList<Vec>>.Some(FSharpList<Vec>.Cons(goal, FSharpList<Vec>.Empty));
            }

            var goalTile = Detail.worldToMap(goal);
            var originTile = Detail.worldToMap(origin);
            var mapping = FSharpFunc<VecI, Vec>.FromConverter(x => Detail.mapToWorld(x));
            // Grid pathfinding works on cells. Each returned cell is then mapped to its centre, so
            // a path ends at the goal cell's centre rather than at the exact goal point.
            var path = @this.grid.FindPath(originTile, goalTile);
            // A null FSharpOption is how F# represents None, so a failed search reaches F# callers
            // as None.
            return path == null
                ? null
                : FSharpOption<FSharpList<Vec>>.Some(ListModule.Map(mapping, path.Value));
        }

        public static partial class Detail
        {
            /// <summary>
            /// These offsets are scaled by the search distance: the cell itself and the eight
            /// directions around it, so walls on the right or bottom border don't end the search.
            /// </summary>
            public static FSharpList<VecI> cardinal { get; } =
                ListModule.OfArray(new[]
                {
                    new VecI(0, 0),
                    new VecI(1, 0),
                    new VecI(0, 1),
                    new VecI(1, 1),
                    new VecI(-1, 0),
                    new VecI(0, -1),
                    new VecI(-1, -1),
                    new VecI(1, -1),
                    new VecI(-1, 1)
                });

            public static Vec absoluteToWorld(Vec pos)
            {
                // Y is negated and the coordinates are mapped from the range -1..1 to 0..1, then
                // scaled twice by 20, for 400 units in all. For example, (-1, 1) becomes (0, 0)
                // and (1, -1) becomes (400, 400).
                var drop = GeometryTypes.vec(pos.X, -pos.Y);
                var newPos = (drop * 0.5 + GeometryTypes.vec(0.5, 0.5)) * 20d;
                return newPos * 20d;
            }

            /// One world unit is x ShadowTile
            public static double shadowMapMultiplier { get; } = 1.0 / 4.0;

            public static Vec mapToWorld(VecI pos)
            {
                // Returns the centre of the cell. Cell (2, 3) gives (50, 70).
                return GeometryTypes.vec(pos.X + 0.5, pos.Y + 0.5) * 20d;
            }

            public static VecI worldToMap(Vec pos)
            {
                // Division by 20 yields an option, which GetValue unwraps. Flooring rather than
                // truncating keeps negative positions in negative cells, so (-5, 45) becomes
                // (-0.25, 2.25) and then cell (-1, 2).
                var floored = Vec.map(
                    FSharpFunc<double, double>.FromConverter(value => Math.Floor(value)),
                    OptionModule.GetValue(pos / 20d));
                return new VecI((int)floored.X, (int)floored.Y);
            }

            public static void renderShadows(Renderer renderer, Vec viewportStart, Vec viewportEnd, WorldMapData @this)
            {
                // The shadow grid is four times coarser than the tile grid (shadowMapMultiplier is 1/4), so the
                // viewport is scaled before it is converted to cells.
                var mapPos1 = worldToMap(viewportStart * shadowMapMultiplier);
                var mapPos2 = worldToMap(viewportEnd * shadowMapMultiplier);
                var bounds = Telnobex.Common.RectangleI.enlarge(mapPos1, mapPos2);
                // Only shadow cells with a positive fogValue are drawn. A cell with fogValue 0
                // therefore draws no shroud sprite either, whatever its shroudValue.
                var visible =
                    Telnobex.Extensions.Array2D.cullByRecti(bounds.Item1, bounds.Item2, @this.shadows)
                        .Where(cell => cell.Item2.fogValue > 0d);
                foreach (var cell in visible)
                {
                    var pos = cell.Item1;
                    var tile = cell.Item2;
                    // The cell's randomValue sets both the sprite rotation (randomValue times pi)
                    // and its base size. The side is (20 + (r - 5) * 10) * value * 1.5 * 4, so r =
                    // 5 with a value of 1 gives 120.
                    var type_ = tile.randomValue;
                    var shadow = shadowToWorld(pos);
                    // The fog sprite goes into fogSprites at depth 0.59 and is sized by fogValue.
                    // The shroud sprite below goes into the ordinary sprite list at depth 0.6 and
                    // is sized by shroudValue.
                    renderer.fogSprites.Add(new Sprite(
                        SpriteTarget.NewWorld((shadow, Telnobex.Geometry.Vec.xy((20d + (type_ - 5d) * 10d) * tile.fogValue * 1.5 * 4d))),
                        type_ * global::Common.Pi,
                        Telnobex.Presentation.Color.Solarized.Base03,
                        0.59f,
                        SpriteImage.WhiteSquare));

                    renderer.sprites.Add(new Sprite(
                        SpriteTarget.NewWorld((shadow, Telnobex.Geometry.Vec.xy((20d + (type_ - 5d) * 10d) * tile.shroudValue * 1.5 * 4d))),
                        type_ * global::Common.Pi,
                        Telnobex.Presentation.Color.Solarized.Base03,
                        0.6f,
                        SpriteImage.WhiteSquare));
                }
            }

            public static void renderMinimap(Renderer renderer, Vec viewportStart, Vec viewportEnd, WorldMapData @this)
            {
                // The viewport corners are converted to cells, and the minimap gets the first cell
                // plus the size in cells. The colour is Solarized green with all four channels,
                // alpha included, scaled to 30 percent.
                var mapPos1 = worldToMap(viewportStart);
                var mapPos2 = worldToMap(viewportEnd);
                var green = Telnobex.Presentation.Color.Solarized.Green;
                renderer.DrawMinimap(
                    mapPos1,
                    mapPos2 - mapPos1,
                    0.6f,
                    new XnaColor((byte)(green.R * 0.3), (byte)(green.G * 0.3), (byte)(green.B * 0.3), (byte)(green.A * 0.3)));
            }

            public static GeometryTypes.QuadTree<FSharpList<Vec>> edgeQuadTree(IEnumerable<FSharpList<Vec>> edges)
            {
                // Each edge's bounding box comes from the minimum and maximum of its point
                // coordinates. For example, [(0,10), (30,5)] gives left 0, top 5, right 30, bottom
                // 10.
                return Telnobex.Geometry.QuadTree.init(
                    FSharpFunc<FSharpList<Vec>, RectangleF>.FromConverter(edge => RectangleF.FromLTRB(
                        (float)edge.Min(p => p.X), (float)edge.Min(p => p.Y), (float)edge.Max(p => p.X), (float)edge.Max(p => p.Y))),
                    edges);
            }

            public static VecI fogOfWarSize(VecI tilesSize)
            {
                // The size is rounded up so a fractional multiplier still covers every tile. With
                // a multiplier of 1/4, 15 by 7 tiles give a 4 by 2 shadow grid.
                return new VecI(
                    (int)Math.Ceiling(shadowMapMultiplier * tilesSize.X),
                    (int)Math.Ceiling(shadowMapMultiplier * tilesSize.Y));
            }

            /// Create a list of points dependent of the segment.
            public static IEnumerable<Vec> toSequenceOfPoints(double stepMin, double stepMax, IRandom random, Vec segmentStart, Vec segmentEnd)
            {
                var travelled = 0d;
                var direction = Telnobex.Geometry.Segment.dir(segmentStart, segmentEnd);
                var length = Telnobex.Geometry.Segment.length(segmentStart, segmentEnd);
                return points();

                IEnumerable<Vec> points()
                {
                    // The first point is always the segment start. Each step then adds stepMin
                    // plus a random fraction of (stepMax - stepMin). For example, with steps of 20
                    // to 40 and a length of 50, there are points at 0, then somewhere in 20 to 40,
                    // then one more only if it is still within 50. The sequence is lazy, so random
                    // numbers are drawn only as it is enumerated.
                    while (travelled <= length)
                    {
                        yield return segmentStart + travelled * direction;
                        travelled = travelled + stepMin + random.Float() * (stepMax - stepMin);
                    }
                }
            }

            public static GeometryTypes.QuadTree<Tuple<Vec, double, double>> createDoodads(IEnumerable<FSharpList<Vec>> edges, IRandom random)
            {
                var stepMax = 2d * 20d;
                // Every edge must be a list of exactly two points, otherwise an exception is
                // thrown. The edges built in fromMeshes use Pair.toList, which produces such
                // two-point lists.
                var doodads = edges
                    .Select(edge => edge.Length == 2
                        ? Tuple.Create(edge.Head, edge.Tail.Head)
                        : throw new Exception("Unforeseen"))
                    .SelectMany(segment => toSequenceOfPoints(20d, stepMax, random, segment.Item1, segment.Item2))
                    .Select(point => Tuple.Create(
                        point,
                        20d * 0.5 + random.Float() * 20d,
                        random.Float() * global::Common.Pi * 2d));
                return Telnobex.Geometry.QuadTree.init(
                    FSharpFunc<Tuple<Vec, double, double>, RectangleF>.FromConverter(doodad =>
                    {
                        var point = doodad.Item1;
                        var radius = doodad.Item2;
                        return new RectangleF((float)(point.X - radius), (float)(point.Y - radius), (float)(2d * radius), (float)(2d * radius));
                    }),
                    doodads);
            }

            public static GeometryTypes.QuadTree<Tuple<Vec, double, SpriteImage>> createMoreDoodads(bool[,] tiles, IRandom random)
            {
                // Every doodad uses a fixed 40-unit radius for its quadtree box, whatever it looks
                // like.
                return Telnobex.Geometry.QuadTree.init(
                    FSharpFunc<Tuple<Vec, double, SpriteImage>, RectangleF>.FromConverter(doodad =>
                    {
                        var point = doodad.Item1;
                        var radius = 20d * 2d;
                        return new RectangleF((float)(point.X - radius), (float)(point.Y - radius), (float)(2d * radius), (float)(2d * radius));
                    }),
                    moreDoodads());

                IEnumerable<Tuple<Vec, double, SpriteImage>> moreDoodads()
                {
                    // There are 5001 attempts, so at most 5001 doodads are produced. Each one
                    // picks a random cell and jitters its centre by up to 20 units on each axis.
                    foreach (var _ in Enumerable.Range(0, 5001))
                    {
                        var cell = new VecI(random.Int(0, tiles.GetLength(0)), random.Int(0, tiles.GetLength(1)));
                        var pos = mapToWorld(cell) + GeometryTypes.vec(0.5 - random.Float(), 0.5 - random.Float()) * 2d * 20d;
                        // The 6 by 6 block starting three cells up and left of the chosen cell is
                        // examined. If any tile there is true, the attempt is dropped, so doodads
                        // land only in regions that are false all around.
                        var slice = Telnobex.Extensions.Array2D.cullByRecti(cell - new VecI(3, 3), new VecI(6, 6), tiles);
                        if (slice.Any(tile => tile.Item2))
                        {
                            continue;
                        }
                        // Rotation is 45 degrees in radians, which is pi/4.
                        yield return Tuple.Create(pos, 45d / 180d * global::Common.Pi, SpriteImage.WhiteSquare);
                    }
                }
            }

            public static WorldMapData fromMeshes(IRandom random, bool precomputePathfinding, Model model)
            {
                // The single model covers a 400-unit square, which is 20 tiles of 20 units and
                // matches mapSize below. It is placed at (200, 200) + (10, 10) = (210, 210).
                var meshSize = (float)(20d * 20d);
                var halfSize = meshSize * 0.5f;
                var models = Telnobex.Geometry.QuadTree.init(
                    FSharpFunc<Tuple<Model, Vec, double>, RectangleF>.FromConverter(entry =>
                        new RectangleF((float)entry.Item2.X - halfSize, (float)entry.Item2.Y - halfSize, meshSize, meshSize)),
                    FSharpList<Tuple<Model, Vec, double>>.Cons(
                        Tuple.Create(model, GeometryTypes.vec(halfSize, halfSize) * 1d + GeometryTypes.vec(20d, 20d) * 0.5, 0d),
                        FSharpList<Tuple<Model, Vec, double>>.Empty));
                var mapSize = new VecI(20, 20);

                var toWorld = FSharpFunc<Vec, Vec>.FromConverter(pos => absoluteToWorld(pos));
                // The parse result is unwrapped with GetValue, which throws if parsing gave None.
                // The triangles of the first layer are then mapped from mesh space into world
                // space with absoluteToWorld.
                var groundLayer = OptionModule.GetValue(Telnobex.Geometry.Model3D.parse.Invoke(model))
                    .Select(layer => ListModule.Map(
                        FSharpFunc<Tuple<Vec, Vec, Vec>, Tuple<Vec, Vec, Vec>>.FromConverter(tri =>
                            Telnobex.Geometry.Triangle.map(toWorld, tri.Item1, tri.Item2, tri.Item3)),
                        layer.Item2))
                    .FirstOrDefault();
                // FirstOrDefault gives null when the mesh has no layers, since FSharpList is a
                // reference type.
                if (groundLayer == null)
                {
                    throw new Exception("Bad mesh");
                }

                // A tile is true when its centre lies in any ground triangle.
                var filled = Telnobex.Extensions.Array2D.initV(mapSize, FSharpFunc<VecI, bool>.FromConverter(pos =>
                {
                    var point = mapToWorld(pos);
                    return groundLayer.Any(tri => Telnobex.Geometry.Vec.inTriangle(point, tri.Item1, tri.Item2, tri.Item3));
                }));
                var edges = Telnobex.Geometry.Mesh.outline(groundLayer)
                    .Select(edge => global::Common.Pair.toList(edge.Item1, edge.Item2));
                // Maps built from a mesh spawn at the origin and have no enemy spawn points.
                return create(filled, models, edges, Vec.Zero, FSharpList<Vec>.Empty, random, precomputePathfinding);
            }

            /// <summary>
            /// The world position is converted to a cell once, when the position is applied. The
            /// returned function then only checks that cell against whichever map it is given.
            /// </summary>
            public static FSharpFunc<Vec, FSharpFunc<WorldMapData, bool>> traversable { get; } =
                FSharpFunc<Vec, FSharpFunc<WorldMapData, bool>>.FromConverter(x =>
                {
                    var pos = worldToMap(x);
                    return FSharpFunc<WorldMapData, bool>.FromConverter(map => traversable2(pos, map));
                });

            public static FSharpList<Vec> optimize(FSharpList<Vec> path, WorldMapData map)
            {
                // Paths of fewer than three points are returned unchanged. Longer paths always
                // keep their first and last points.
                if (path.Length < 3)
                {
                    return path;
                }

                var points = ListModule.ToArray(path);
                // An interior point is kept only if the straight line between its original
                // neighbours is blocked. Neighbours are never updated after a removal. The line is
                // sampled every 20 units for floor(length / 20) steps. For example, from (10,10)
                // to (70,10) the samples are (30,10), (50,10) and (70,10). Neighbours less than 20
                // apart give no samples, so that point is dropped.
                var remainder = Enumerable.Range(1, points.Length - 2)
                    .Where(i =>
                    {
                        var prev = points[i - 1];
                        var next = points[i + 1];
                        var dir = next - prev;
                        var normal = Telnobex.Geometry.Vec.normalize(dir);
                        var dist = (int)(Telnobex.Geometry.Vec.length(dir) / 20d);
                        return Enumerable.Range(1, dist)
                            .Any(step => !traversable.Invoke(step * 20d * normal + prev).Invoke(map));
                    })
                    .Select(i => points[i])
                    .ToList();

                return ListModule.OfSeq(
                    new[] { points[0] }
                        .Concat(remainder)
                        .Concat(new[] { points[points.Length - 1] }));
            }

            /// <summary>
            /// Same cell as worldToMap, returned as a tuple of plain ints.
            /// </summary>
            internal static Tuple<int, int> WorldToMapTuple(Vec x)
            {
                var pos = worldToMap(x);
                return Tuple.Create(pos.X, pos.Y);
            }

            public static WorldMapData generate(IResourceManager rm, IRandom random, bool precomputePathfinding)
            {
                var chunkSet = ChunkSet.create(rm);
                // Empty spaces are filled after the chunk map is generated, and the tile grid and
                // edges are then read from the filled map.
                var chunkMap = Generation.fillEmptySpaces(chunkSet, Generation.generate(chunkSet, random));

                var tiles = ChunkMap.grid(chunkMap);
                var edges = ChunkMap.edges(chunkMap);
                var models = Telnobex.Geometry.QuadTree.init(
                    FSharpFunc<Tuple<Model, Vec, double>, RectangleF>.FromConverter(entry =>
                    {
                        var chunkSize = (float)(20d * 20d);
                        var halfSize = chunkSize * 0.5f;
                        return new RectangleF((float)entry.Item2.X - halfSize, (float)entry.Item2.Y - halfSize, chunkSize, chunkSize);
                    }),
                    chunkMap.Select(kv =>
                    {
                        // Each chunk's model is placed at the centre of its cell on the world map,
                        // keeps the chunk's rotation, and gets a 400-unit square quadtree box
                        // around that centre.
                        var pos = mapToWorld(ChunkMap.toWorldMap(chunkMap, kv.Key));
                        var chunk = kv.Value;
                        return Tuple.Create(chunk.model, pos, chunk.rotation);
                    }));
                // The player spawns at the centre of chunk (0,0)'s cell, and the map has exactly
                // one enemy spawn point.
                var spawnPoint = mapToWorld(ChunkMap.toWorldMap(chunkMap, new VecI(0, 0)));
                var enemySpawnPoints = FSharpList<Vec>.Cons(mapToWorld(ChunkMap.enemySpawnPoint(chunkMap)), FSharpList<Vec>.Empty);
                return create(tiles, models, edges, spawnPoint, enemySpawnPoints, random, precomputePathfinding);
            }

            /// From `this` takes `shadows` and calculates their texture.
            /// This texture can be used to decide if given tile is
            /// visible to not. Parameter `map` describes transforming
            /// ShadowTile into value with range 0 .. 1
            public static XnaColor[] shadowTexture(FSharpFunc<ShadowTile, double> map, WorldMapData @this)
            {
                return Telnobex.Extensions.Array2D.toSeq(@this.shadows)
                    .Select(cell =>
                    {
                        var white = XnaColor.White;
                        // The mapped value scales all four channels of white, alpha included. A
                        // value of 0.5 gives 127 in every channel, because the byte cast truncates
                        // 127.5.
                        var value = map.Invoke(cell.Item3);
                        return new XnaColor((byte)(white.R * value), (byte)(white.G * value), (byte)(white.B * value), (byte)(white.A * value));
                    })
                    .ToArray();
            }
        }
    }
}
