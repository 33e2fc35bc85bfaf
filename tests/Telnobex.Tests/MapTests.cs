/*
 * Tests the world map with a seeded random and models loaded through a shared graphics device.
 * They cover building a map from a placeholder mesh, generating a cave, a generation step that has
 * no legal chunk, paths around walls and toward unreachable goals, and fog updates. The curried F#
 * functions are called from C# through Invoke and InvokeFast.
 */
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;
using IRandom = Telnobex.Common.DomainTypes.IRandom;
using IResourceManager = Telnobex.Presentation.DomainTypes.IResourceManager;
using IUnit = Telnobex.DomainTypes.IUnit;
using Team = Telnobex.DomainTypes.Team;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using VecI = Telnobex.Common.DomainTypes.VecI;
using WorldMap = Telnobex.Environment.WorldMap;

namespace Telnobex.Tests
{
    [Collection("MonoGame")]
    public class MapTests : IClassFixture<GraphicsFixture>
    {
        readonly IResourceManager resources;
        /// <summary>
        /// The fixed seed keeps generation and paths the same on every run, and xUnit builds a new
        /// instance for each test, so each test starts the sequence anew.
        /// </summary>
        readonly IRandom random = new Common.Random(new System.Random(5));

        public MapTests(GraphicsFixture graphics) => resources = new Presentation.ResourceManager(graphics.GraphicsDevice);

        static Vec V(double x, double y) => Geometry.DomainTypes.vec(x, y);

        /// <summary>
        /// The F# function is curried, so it takes the position first and then the map.
        /// </summary>
        static bool Traversable(Vec pos, DomainTypes.WorldMap map) => WorldMap.traversable.Invoke(pos).Invoke(map);

        [Fact]
        public void FromMeshes_over_the_placeholder_Test_Corner_gives_open_ground()
        {
            // InvokeFast passes the random source and the flag together, and the result then takes
            // the model.
            var map = FSharpFunc<IRandom, bool>.InvokeFast(WorldMap.fromMeshes, random, true).Invoke(resources.Model("Test-Corner"));

            Assert.Equal(V(400, 400), WorldMap.size.Invoke(map));
            Assert.All(Extensions.Array2D.toSeq(map.Tiles), tile => Assert.True(tile.Item3));
            Assert.True(WorldMap.isDirectlyReachable(V(30, 30), V(370, 370), map));
        }

        [Fact]
        public void A_generated_cave_leads_from_the_spawn_point_to_the_enemy_spawn_point()
        {
            var map = WorldMap.Detail.generate(resources, random, true);
            // Head throws on an empty list, so the test needs at least one enemy spawn point.
            var enemySpawn = map.EnemySpawnPoints.Head;

            Assert.True(Traversable(map.SpawnPos, map));
            var path = WorldMap.findPath(map.SpawnPos, enemySpawn, map);
            // A null result is the F# None, meaning no path was found.
            Assert.NotNull(path);
            Assert.Equal(enemySpawn, path.Value.Last());
        }

        [Fact]
        public void A_generation_step_whose_only_open_position_is_walled_in_keeps_the_map()
        {
            var chunkSet = Environment.DomainTypes.ChunkSet.create(resources);
            VecI[] sides = { new VecI(1, 0), new VecI(-1, 0), new VecI(0, 1), new VecI(0, -1) };
            // Four ends around (0,0) open onto it alone, so any chunk placed there closes the map.
            var map = MapModule.OfSeq(sides.Select(side => System.Tuple.Create(side, chunkSet.chunks.First(chunk => chunk.exits.Length == 1 && chunk.exits.Head.Equals(-1 * side)))));

            // Same checks reference equality, so the step must return the input map itself and not
            // a rebuilt copy.
            Assert.Same(map, Environment.Generation.step(random, chunkSet.chunks, map));
        }

        [Fact]
        public void A_path_around_a_wall_keeps_to_open_ground_and_optimize_keeps_its_ends()
        {
            // On this 30 by 30 grid, column 15 is walled for rows 0 to 24, which leaves a gap only
            // in rows 25 to 29.
            var tiles = Extensions.Array2D.initV(new VecI(30, 30), FSharpFunc<VecI, bool>.FromConverter(cell => !(cell.X == 15 && cell.Y < 25)));
            var map = WorldMap.Detail.create(tiles, Geometry.QuadTree.empty<System.Tuple<Microsoft.Xna.Framework.Graphics.Model, Vec, double>>(),
                FSharpList<FSharpList<Vec>>.Empty, V(50, 50), FSharpList<Vec>.Empty, random, true);

            var path = WorldMap.findPath(V(50, 50), V(570, 50), map).Value;

            Assert.All(path, pos => Assert.True(Traversable(pos, map)));
            Assert.Equal(V(570, 50), path.Last());
            // With 20 world units per tile, y greater than 500 means the path went through the gap
            // below the wall.
            Assert.Contains(path, pos => pos.y > 25 * 20);
            var optimized = WorldMap.Detail.optimize(path, map);
            Assert.Equal(path.Head, optimized.Head);
            Assert.Equal(path.Last(), optimized.Last());
        }

        [Fact]
        public void A_goal_past_a_walled_right_and_bottom_edge_leads_to_the_nearest_open_ground()
        {
            // Only cells below 28 on both axes are open, so tiles 28 and 29 wall off the right and
            // bottom edges.
            var tiles = Extensions.Array2D.initV(new VecI(30, 30), FSharpFunc<VecI, bool>.FromConverter(cell => cell.X < 28 && cell.Y < 28));
            var map = WorldMap.Detail.create(tiles, Geometry.QuadTree.empty<System.Tuple<Microsoft.Xna.Framework.Graphics.Model, Vec, double>>(),
                FSharpList<FSharpList<Vec>>.Empty, V(50, 50), FSharpList<Vec>.Empty, random, true);

            var path = WorldMap.findPath(V(50, 50), V(700, 700), map).Value;

            Assert.True(Traversable(path.Last(), map));
            // The goal at 700 lies past the grid, and the nearest open tile, 27, sits at 540 on
            // each axis, within 30 units of the path's end.
            Assert.True(Geometry.Vec.distance(path.Last(), V(27 * 20, 27 * 20)) < 30);
        }

        [Fact]
        public void UpdateFog_reveals_what_friendly_units_see_and_nothing_that_enemy_units_see()
        {
            var map = WorldMap.emptyFromSize(new VecI(100, 100), random, true);
            var world = new World(resources, map);
            IUnit friend = new Unit.Marine.Shell(world, V(300, 300), Team.Friendly);
            IUnit foe = new Unit.Marine.Shell(world, V(1500, 1500), Team.Enemy);
            DomainTypes.ShadowTile ShadowAt(Vec pos)
            {
                // Positions are scaled by the shadow multiplier first because the shadow grid can
                // differ in resolution from the tile grid.
                var cell = WorldMap.Detail.worldToMap(pos * WorldMap.Detail.shadowMapMultiplier);
                return map.Shadows[cell.X, cell.Y];
            }

            WorldMap.updateFog(ListModule.OfArray(new[] { friend, foe }), map);

            Assert.Equal(0.0, ShadowAt(friend.Pos).Fog);
            Assert.Equal(0.0, ShadowAt(friend.Pos).Shroud);
            Assert.Equal(1.0, ShadowAt(friend.Pos + V(friend.VisionRange + 100, 0)).Fog);
            Assert.Equal(1.0, ShadowAt(foe.Pos).Fog);
            Assert.Equal(1.0, ShadowAt(foe.Pos).Shroud);

            // With the friend gone, its spot is fogged again, but the shroud stays lifted because
            // the ground was already explored.
            WorldMap.updateFog(ListModule.OfArray(new[] { foe }), map);
            Assert.Equal(1.0, ShadowAt(friend.Pos).Fog);
            Assert.Equal(0.0, ShadowAt(friend.Pos).Shroud);
        }
    }
}
