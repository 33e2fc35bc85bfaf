/*
 * Exercises the game the way a player drives it: units are added to a 60 by 60 world, picked with
 * a screen-space box through the human player, and ordered through the command list that
 * World.Update takes. Each test then steps the world in 50 ms ticks and checks movement, mining
 * income against the field's stock, and the mothership's production queue with its mineral cost
 * and refund. xUnit builds a new instance for each test, so every test starts with its own world.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Command = System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>;
using IUnit = Telnobex.DomainTypes.IUnit;
using Team = Telnobex.DomainTypes.Team;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Tests
{
    /// <summary>Units added to a World as the levels add them, stepped by World.Update as the game steps it.</summary>
    public class WorldTests
    {
        const double Dt = 0.05;
        readonly Telnobex.Common.DomainTypes.IRandom random = new Telnobex.Common.Random(new System.Random(11));
        readonly World world;

        public WorldTests()
        {
            world = new World(new NoAssets(), Telnobex.Environment.WorldMap.emptyFromSize(new VecI(60, 60), random, false));
        }

        static Vec V(double x, double y) => Telnobex.Geometry.DomainTypes.vec(x, y);

        T Add<T>(T unit) where T : IUnit
        {
            world.Add(unit);
            return unit;
        }

        /// <summary>The player drags a small box around pos on a screen whose camera looks at pos.</summary>
        void SelectAround(Vec pos)
        {
            // The camera is set to look at pos first, so the fixed pixel box lands on the unit
            // there.
            world.HumanPlayer.Camera = new Telnobex.Presentation.DomainTypes.Camera(pos, 1.0, 1.0, 1.0);
            // A 40 by 40 pixel box on a 1000 by 1000 screen.
            world.HumanPlayer.Select(world, new VecI(1000, 1000), Tuple.Create(new VecI(480, 365), new VecI(520, 405)));
        }

        void Order(Ability ability, Vec pos) =>
            world.Update(Dt, random, ListModule.OfArray(new[] { new Command(AbilityScheduling.Immediate, ability, pos) }));

        bool StepUntil(Func<bool> done, double seconds)
        {
            for (double t = 0.0; t < seconds && !done(); t += Dt)
            {
                world.Update(Dt, random, FSharpList<Command>.Empty);
            }
            return done();
        }

        int Minerals => world.HumanPlayer.self.Minerals;

        [Fact]
        public void A_marine_ordered_to_move_arrives()
        {
            var marine = Add(new Telnobex.Unit.Marine.Shell(world, V(300, 300), Team.Friendly));
            SelectAround(marine.Pos);
            Order(Ability.Move, V(600, 450));
            // The trip is 300 along x and 150 along y, about 335 in all, and the marine must end
            // within 15 of the target inside 20 seconds.
            Assert.True(StepUntil(() => Telnobex.Geometry.Vec.distance(marine.Pos, V(600, 450)) < 15.0, 20.0));
        }

        [Fact]
        public void A_worker_sent_to_a_mineral_field_brings_minerals_to_the_mothership()
        {
            Add(new Telnobex.Unit.Mothership(world, V(300, 180)));
            var field = Add(new Telnobex.Unit.MineralField(world, V(300, 400), 1000));
            var worker = Add(new Telnobex.Unit.Worker(world, V(300, 300)));
            int before = Minerals;
            SelectAround(worker.Pos);
            Order(Ability.Move, field.Pos);
            Assert.True(StepUntil(() => Minerals > before, 40.0));
            // Every mineral gained must have come out of the field, so the field's stock falls by
            // exactly the income.
            Assert.Equal(1000 - (Minerals - before), field.Amount);
        }

        [Fact]
        public void The_mothership_builds_a_queued_worker_for_its_cost_and_cancelling_refunds_it()
        {
            var mothership = Add(new Telnobex.Unit.Mothership(world, V(300, 300)));
            var producer = (Telnobex.DomainTypes.IProducer)mothership;
            int before = Minerals;
            SelectAround(mothership.Pos);

            Order(Ability.Ability2, mothership.Pos);
            // Order has already run one step, so production is under way and 50 has been charged.
            Assert.True(producer.IsProducing);
            Assert.Equal(before - 50, Minerals);

            Order(Ability.Cancel, mothership.Pos);
            Assert.False(producer.IsProducing);
            // Cancelling gives the full 50 back.
            Assert.Equal(before, Minerals);

            Order(Ability.Ability2, mothership.Pos);
            Assert.True(StepUntil(() => world.Units.Any(unit => unit is Telnobex.Unit.Worker), 10.0));
            Assert.False(producer.IsProducing);
            // A finished worker keeps the 50 spent; only a cancel returns it.
            Assert.Equal(before - 50, Minerals);
        }
    }
}
