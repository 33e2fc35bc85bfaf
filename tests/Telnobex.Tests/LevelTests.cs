/*
 * Loads the game's levels by name, with real resources from the shared graphics fixture and a
 * seeded random. It then steps each world frame by frame as the game does, feeding player commands
 * and reading the global effects each frame returns. StepUntil is the common driver: it asks a
 * command callback for the frame's orders, steps, and stops once a predicate on the effects holds
 * or the time runs out. Selection is changed by rewriting the human player's record. Orders go in
 * as immediate commands at a position, so the tests play levels the way a player would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Command = System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>;
using IRandom = Telnobex.Common.DomainTypes.IRandom;
using IResourceManager = Telnobex.Presentation.DomainTypes.IResourceManager;
using IUnit = Telnobex.DomainTypes.IUnit;
using Team = Telnobex.DomainTypes.Team;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Tests
{
    [Collection("MonoGame")]
    public class LevelTests : IClassFixture<GraphicsFixture>
    {
        const double Dt = 1.0 / 30.0;
        readonly IResourceManager resources;
        /// <summary>
        /// A fixed seed, so every run of a level unfolds the same way.
        /// </summary>
        readonly IRandom random = new Common.Random(new System.Random(11));

        public LevelTests(GraphicsFixture graphics) => resources = new Presentation.ResourceManager(graphics.GraphicsDevice);

        /// <summary>Builds the level as the game loads it: the factory by name, then resources and random.</summary>
        World Load(string level) =>
            FSharpFunc<IResourceManager, IRandom>.InvokeFast(Levels.worldFactories[level], resources, random);

        /// <summary>One frame as the game runs it, with the player's commands of this frame.</summary>
        FSharpList<GlobalEffect> Step(World world, params Command[] commands) =>
            world.Update(Dt, random, ListModule.OfArray(commands));

        /// <summary>Steps until done holds on the frame's effects; false when the time runs out.</summary>
        bool StepUntil(World world, double seconds, Func<FSharpList<GlobalEffect>, bool> done, Func<Command[]> commands = null)
        {
            // Time is counted in Dt steps, so 1 second is about 30 frames and the 600-second limit
            // below is about 18,000.
            for (double t = 0; t < seconds; t += Dt)
            {
                // The command callback runs before each step and may keep its own state; null
                // means no orders.
                if (done(Step(world, commands?.Invoke() ?? new Command[0])))
                {
                    return true;
                }
            }
            return false;
        }

        static IEnumerable<IUnit> Of<T>(World world, Team team) => world.Units.Where(u => u is T && u.Team.Equals(team));

        static void Select(World world, IEnumerable<IUnit> units)
        {
            var player = world.HumanPlayer;
            // Builds a new player record whose selection comes from Selection.set, given the units
            // and the old selection, and stores it back in player.self.
            player.self = player.self with { selection = Unit.Selection.set(ListModule.OfSeq(units), player.self.selection) };
        }

        /// <summary>
        /// Gives the objectives of the last SetUIFilter in this frame's effects, or null when the
        /// frame sent none, so callers keep their previous list.
        /// </summary>
        static FSharpList<Tuple<bool, string>> Objectives(FSharpList<GlobalEffect> effects) =>
            effects.OfType<GlobalEffect.SetUIFilter>().Select(e => e.item.objectives).LastOrDefault();

        static Command Order(Ability ability, Vec pos) => new Command(AbilityScheduling.Immediate, ability, pos);

        [Fact]
        public void Test_corner_holds_three_friendly_marines_and_a_dummy()
        {
            var world = Load("test-corner");
            Step(world);

            Assert.Equal(3, Of<Unit.Marine.Shell>(world, Team.Friendly).Count());
            Assert.Single(world.Units.OfType<Unit.Dummy>());
            // Three marines plus the dummy make four, so no other unit is present.
            Assert.Equal(4, world.Units.Length);
        }

        [Fact]
        public void Square_cave_holds_the_base_and_its_enemy_spawner_sends_units()
        {
            var world = Load("square-cave");
            Step(world);
            Assert.Single(world.Units.OfType<Unit.Mothership>());
            Assert.Equal(4, world.Units.OfType<Unit.Worker>().Count());
            Assert.Equal(5, world.Units.OfType<Unit.MineralField>().Count());
            var spawner = Assert.Single(world.Units.OfType<Unit.Spawner>());

            var before = Of<Unit.Marine.Shell>(world, Team.Enemy).ToList();
            // Enemy marines that were not there before and stand within 200 of the spawner, that
            // is, the ones it has just sent.
            var fresh = (Func<List<IUnit>>)(() => Of<Unit.Marine.Shell>(world, Team.Enemy).Except(before).Where(u => Geometry.Vec.distance(u.Pos, spawner.Pos) < 200).ToList());
            Assert.True(StepUntil(world, 25, _ => fresh().Any()));
            // Each marine of a wave stands on its own side of the spawner.
            var spots = fresh().Select(u => (Math.Round(u.Pos.X), Math.Round(u.Pos.Y))).ToList();
            Assert.Equal(spots.Count, spots.Distinct().Count());
        }

        [Theory]
        [InlineData("line-of-fire")]
        [InlineData("line-of-wraith")]
        public void A_line_level_ends_with_one_side_gone(string level)
        {
            var world = Load(level);
            Step(world);
            Assert.Equal(31, world.Units.Count(u => u.Team.Equals(Team.Friendly)));
            Assert.Equal(31, world.Units.Count(u => u.Team.Equals(Team.Enemy)));

            // The player's side attack-moves on the enemy column, again every few seconds.
            double clock = 0;
            Command[] Attack()
            {
                // Counts down by Dt each frame. The first call drops 0 below zero and orders at
                // once; after that, every 5 seconds it reselects all friendly units and
                // attack-moves them to the first enemy's position.
                if ((clock -= Dt) > 0)
                {
                    return new Command[0];
                }
                clock = 5;
                Select(world, world.Units.Where(u => u.Team.Equals(Team.Friendly)));
                return new[] { Order(Ability.AttackMove, world.Units.First(u => u.Team.Equals(Team.Enemy)).Pos) };
            }
            // The check runs after each step, so once one side is gone the loop ends before Attack
            // could look for an enemy that no longer exists.
            Assert.True(StepUntil(world, 300, _ =>
                !world.Units.Any(u => u.Team.Equals(Team.Friendly)) || !world.Units.Any(u => u.Team.Equals(Team.Enemy)), Attack));
        }

        [Fact]
        public void A_world_whose_friendly_units_are_all_gone_sends_Defeat()
        {
            var world = Load("test-corner");
            Step(world);
            foreach (var marine in Of<Unit.Marine.Shell>(world, Team.Friendly))
            {
                // 1000 damage per marine, expected to remove them so that Defeat follows within
                // one second.
                marine.Damage(1000);
            }

            Assert.True(StepUntil(world, 1, effects => effects.Contains(GlobalEffect.Defeat)));
        }

        [Fact]
        public void The_tutorial_marks_its_objectives_done_as_the_player_plays_and_ends_in_victory()
        {
            var world = Load("tutorial");
            FSharpList<Tuple<bool, string>> objectives = null;
            // Keeps the latest objectives seen and always returns false, so it can track on its
            // own or be placed before a real check with ||.
            bool Track(FSharpList<GlobalEffect> effects)
            {
                objectives = Objectives(effects) ?? objectives;
                return false;
            }
            // The return value is ignored: this second of frames only collects the first objective
            // list.
            StepUntil(world, 1, Track);
            var marine = Assert.Single(Of<Unit.Marine.Shell>(world, Team.Friendly));
            Assert.Equal(Tuple.Create(false, "Select the Marine"), Assert.Single(objectives));

            Select(world, new[] { marine });
            // Waits until the first objective is marked done after the marine is selected.
            Assert.True(StepUntil(world, 1, effects => Track(effects) || objectives.Head.Item1));
            Assert.Equal(Tuple.Create(false, "Move the marine to the marker"), objectives.Last());

            var marker = marine.Pos + Geometry.DomainTypes.vec(150, 75);
            // The move order goes in on one frame only; later frames carry no orders while the
            // last objective is awaited.
            Step(world, Order(Ability.Move, marker));
            Assert.True(StepUntil(world, 10, effects => Track(effects) || objectives.Last().Item1));

            // Plays the rest as a player would: each new objective gets its orders once, and
            // the mothership is told to build a marine every second while marines are asked for.
            string won = null, done = null;
            double clock = 0;
            Command[] Play()
            {
                var goal = objectives.Last().Item2;
                clock += Dt;
                var mothership = world.Units.OfType<Unit.Mothership>().FirstOrDefault();
                // This branch comes before the done check. So while a Build extra goal is last,
                // the mothership is ordered to build again whenever more than a second has passed.
                if (goal.StartsWith("Build extra") && clock > 1)
                {
                    clock = 0;
                    Select(world, new[] { mothership });
                    return new[] { Order(Ability.Ability1, mothership.Pos) };
                }
                // Any other goal gets its orders only once: done remembers the goal already
                // handled.
                if (goal == done)
                {
                    return new Command[0];
                }
                done = goal;
                // May be null when no enemy is left; it is only used for the Destroy all enemies
                // goal.
                var enemy = world.Units.FirstOrDefault(u => u.Team.Equals(Team.Enemy));
                // The field farthest right: the "Mineral Fields" label covers the left ones.
                var field = world.Units.OfType<Unit.MineralField>().OrderBy(f => f.Pos.x).LastOrDefault();
                switch (goal)
                {
                    case "Select all marines":
                        Select(world, Of<Unit.Marine.Shell>(world, Team.Friendly));
                        return new Command[0];
                    case "Destroy all enemies":
                        return new[] { Order(Ability.AttackMove, enemy.Pos) };
                    case "Mine 150 minerals":
                        // All workers are selected and sent with a Move order to that field.
                        Select(world, world.Units.OfType<Unit.Worker>());
                        return new[] { Order(Ability.Move, field.Pos) };
                    default:
                        return new Command[0];
                }
            }
            // Runs up to 600 seconds, until a frame carries a Victory effect, whose item is kept
            // in won.
            Assert.True(StepUntil(world, 600, effects =>
            {
                Track(effects);
                won = effects.OfType<GlobalEffect.Victory>().Select(v => v.item).FirstOrDefault();
                return won != null;
            }, Play));
            Assert.Equal("square-cave", won);
            // Every entry of the last objective list seen must be marked done.
            Assert.All(objectives, objective => Assert.True(objective.Item1));
        }
    }
}
