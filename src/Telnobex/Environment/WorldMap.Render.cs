using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Environment
{
    using GeometryTypes = Telnobex.Geometry.DomainTypes;
    using Vec = Telnobex.Geometry.DomainTypes.Vec;
    using VecI = Telnobex.Common.DomainTypes.VecI;
    using IRandom = Telnobex.Common.DomainTypes.IRandom;
    using Settings = Telnobex.Common.DomainTypes.Settings;
    using ShadowTile = Telnobex.DomainTypes.ShadowTile;
    using WorldMapData = Telnobex.DomainTypes.WorldMap;
    using IUnit = Telnobex.DomainTypes.IUnit;
    using Renderer = Telnobex.Presentation.Renderer;
    using Color = Telnobex.Presentation.Color;
    using Sprite = Telnobex.Presentation.DomainTypes.Sprite;
    using SpriteTarget = Telnobex.Presentation.DomainTypes.SpriteTarget;
    using SpriteImage = Telnobex.Presentation.DomainTypes.SpriteImage;
    using Path = Telnobex.Presentation.DomainTypes.Path;
    using ModelTree = Telnobex.Geometry.DomainTypes.QuadTree<System.Tuple<Microsoft.Xna.Framework.Graphics.Model, Telnobex.Geometry.DomainTypes.Vec, double>>;

    public static partial class WorldMap
    {
        /// <summary>
        /// Draws what lies in the view: ground models, doodads, fog and shroud (unless Settings.hideFog
        /// hides them), the tile grid when Settings.showGrid shows it, and the minimap.
        /// </summary>
        public static void render(Renderer renderer, Vec viewportStart, Vec viewportEnd, Settings settings, WorldMapData @this)
        {
            // The draw order is models, doodads, shadows, grid, then minimap. The float arguments
            // 0.1, 0.2 and 0.3 rise in the same order.
            foreach (var model in Telnobex.Geometry.QuadTree.find(viewportStart, viewportEnd, @this.model))
            {
                renderer.Draw(0.1f, model.Item1, model.Item2, model.Item3, Color.floor);
            }
            foreach (var doodad in Telnobex.Geometry.QuadTree.find(viewportStart, viewportEnd, @this.doodads))
            {
                // The second vector is xy(2 * Item2), so an Item2 of 3 gives (6, 6).
                renderer.Draw(new Sprite(SpriteTarget.NewWorld((doodad.Item1, Telnobex.Geometry.Vec.xy(2d * doodad.Item2))), doodad.Item3, Color.wall, 0.2f, SpriteImage.WhiteSquare));
            }
            foreach (var doodad in Telnobex.Geometry.QuadTree.find(viewportStart, viewportEnd, @this.moreDoodads))
            {
                // These use a fixed (40, 40), two tiles of 20 units, and bring their own image in
                // Item3.
                renderer.Draw(new Sprite(SpriteTarget.NewWorld((doodad.Item1, Telnobex.Geometry.Vec.xy(2d * 20d))), doodad.Item2, Color.ash, 0.2f, doodad.Item3));
            }
            if (!settings.hideFog)
            {
                Detail.renderShadows(renderer, viewportStart, viewportEnd, @this);
            }
            if (settings.showGrid)
            {
                // Bounds are in map cells. The extra (1, 1) extends the grid one cell past the
                // viewport's end cell.
                var first = Detail.worldToMap(viewportStart);
                var last = Detail.worldToMap(viewportEnd) + new VecI(1, 1);
                // The count last - first + 1 includes both boundary lines: from x 2 to 5 it draws
                // 2, 3, 4 and 5, each scaled by 20 to world units.
                foreach (var x in Enumerable.Range(first.X, last.X - first.X + 1))
                {
                    renderer.Draw(new Path(Color.wireframe, global::Common.Pair.toList(GeometryTypes.vec(x, first.Y) * 20d, GeometryTypes.vec(x, last.Y) * 20d), 0.3f));
                }
                foreach (var y in Enumerable.Range(first.Y, last.Y - first.Y + 1))
                {
                    renderer.Draw(new Path(Color.wireframe, global::Common.Pair.toList(GeometryTypes.vec(first.X, y) * 20d, GeometryTypes.vec(last.X, y) * 20d), 0.3f));
                }
            }
            Detail.renderMinimap(renderer, viewportStart, viewportEnd, @this);
            // The shroud texture is passed before the fog texture.
            renderer.SetMinimap(@this.modifiedAt, @this.tiles,
                Detail.shadowTexture(FSharpFunc<ShadowTile, double>.FromConverter(tile => tile.shroudValue), @this),
                Detail.shadowTexture(FSharpFunc<ShadowTile, double>.FromConverter(tile => tile.fogValue), @this));
        }

        /// <summary>True when a circle at pos touches a wall edge, between its ends or at a corner.</summary>
        public static bool collidesWith(Vec pos, double radius, WorldMapData @this)
        {
            // Only edges whose bounds touch the circle are tested. The second test checks each
            // edge point within radius, which covers corners.
            var edges = Telnobex.Geometry.QuadTree.findInCircle(pos, radius, @this.edges);
            return edges.SelectMany(new Telnobex.Behavior.Common.SegmentPairFactory().Invoke).Any(new Telnobex.Behavior.Common.SegmentCollisionTest(radius, pos).Invoke)
                || edges.SelectMany(edge => edge).Any(new Telnobex.Behavior.Common.ProximityFilter(radius, pos).Invoke);
        }

        public static partial class Detail
        {
            /// <summary>
            /// Tiles are true where the ground is open. Everything starts fogged and shrouded; each
            /// shadow cell gets a look from 5 to 6 (see renderShadows) that covers it whole.
            /// </summary>
            public static WorldMapData create(bool[,] tiles, ModelTree models, IEnumerable<FSharpList<Vec>> edges, Vec spawnPoint, FSharpList<Vec> enemySpawnPoints, IRandom random, bool precomputePathfinding)
            {
                // Built once because the edges feed both edgeQuadTree and createDoodads, and the
                // sequence may only be enumerable once.
                var edgeList = edges.ToList();
                // Each shadow cell draws one random value here, before the doodad builders draw
                // from the same source.
                var shadows = Telnobex.Extensions.Array2D.initV(
                    fogOfWarSize(new VecI(tiles.GetLength(0), tiles.GetLength(1))),
                    FSharpFunc<VecI, ShadowTile>.FromConverter(_ => new ShadowTile(5d + random.Float(), 1d, 1d)));
                // C# evaluates arguments left to right, so createMoreDoodads draws from random
                // before createDoodads. Reordering them changes what a given seed produces.
                return new WorldMapData(
                    tiles,
                    models,
                    shadows,
                    edgeQuadTree(edgeList),
                    spawnPoint,
                    enemySpawnPoints,
                    new Telnobex.Pathfind.JPSPlus.JpsGrid(tiles, precomputePathfinding),
                    createMoreDoodads(tiles, random),
                    createDoodads(edgeList, random),
                    DateTime.Now);
            }

            /// <summary>Fogs every shadow cell again; the shroud stays lifted where it was.</summary>
            public static void resetFog(WorldMapData @this)
            {
                var shadows = @this.shadows;
                for (int x = 0; x < shadows.GetLength(0); x++)
                {
                    for (int y = 0; y < shadows.GetLength(1); y++)
                    {
                        // Only fogValue is reset; the shroud and the random value stay as they
                        // were.
                        shadows[x, y].fogValue = 1d;
                    }
                }
            }

            /// <summary>Lifts fog and shroud from the shadow cells whose centre the unit sees.</summary>
            public static void recordVision(IUnit unit, WorldMapData @this)
            {
                var range = unit.VisionRange;
                // The candidates are the square of side 2 * range around the unit, converted to
                // shadow cells. The circle test below narrows them.
                var cells = Telnobex.Common.RectangleI.enlarge(
                    worldToMap((unit.Pos - Telnobex.Geometry.Vec.xy(range)) * shadowMapMultiplier),
                    worldToMap((unit.Pos + Telnobex.Geometry.Vec.xy(range)) * shadowMapMultiplier));
                // ToList takes a snapshot before the loop writes back into the same shadows array.
                foreach (var cell in Telnobex.Extensions.Array2D.cullByRecti(cells.Item1, cells.Item2, @this.shadows).ToList())
                {
                    // A cell counts as seen when its centre lies within range, the boundary
                    // included.
                    if (Telnobex.Geometry.Vec.inProximity(shadowToWorld(cell.Item1), range, unit.Pos))
                    {
                        // Keeps the cell's random value and sets both other values to 0.
                        @this.shadows[cell.Item1.X, cell.Item1.Y] = new ShadowTile(cell.Item2.randomValue, 0d, 0d);
                    }
                }
            }

            public static Vec size(WorldMapData @this)
            {
                // Tiles are 20 world units square, so 30 by 40 tiles give (600, 800).
                return GeometryTypes.vec(@this.tiles.GetLength(0), @this.tiles.GetLength(1)) * 20d;
            }

            public static bool traversable2(VecI cell, WorldMapData @this)
            {
                return Telnobex.Grid.Rigid.isTraversable(cell, @this.tiles);
            }

            /// <summary>The centre of a shadow cell in world units.</summary>
            public static Vec shadowToWorld(VecI pos)
            {
                // This undoes the shadowMapMultiplier scaling that recordVision applies before
                // worldToMap.
                return mapToWorld(pos) * (1d / shadowMapMultiplier);
            }
        }
    }
}
