/*
 * Runs units through the simulation directly: each test builds a 60 by 60 world from unit
 * factories, gives orders straight to a unit and steps World.Update with a fixed 50 ms tick until
 * a condition holds or time runs out. The seeded random makes each run step the same way. The
 * tests cover a tank's siege mode, a kami's area armour buff and a fight between two marines.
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
using Tag = Telnobex.DomainTypes.Tag;
using Team = Telnobex.DomainTypes.Team;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Tests
{
    public class UnitCombatTests
    {
        /// <summary>
        /// At a 50 ms tick, a 3 second wait is about 60 steps.
        /// </summary>
        const double Dt = 0.05;
        /// <summary>
        /// One seeded instance feeds the map, every update and every order, so runs repeat exactly.
        /// </summary>
        readonly Telnobex.Common.DomainTypes.IRandom random = new Telnobex.Common.Random(new System.Random(7));

        World NewWorld(params Func<World, IUnit>[] units)
        {
            var map = Telnobex.Environment.WorldMap.emptyFromSize(new Telnobex.Common.DomainTypes.VecI(60, 60), random, false);
            var world = new World(new NoAssets(), map);
            foreach (var unit in units)
            {
                // Each factory receives the world because units are built against it; the test's
                // lambdas also store the new unit in locals for later checks.
                world.Add(unit(world));
            }
            return world;
        }

        /// <summary>Steps the world as the game does each frame until done holds or seconds pass.</summary>
        bool StepUntil(World world, Func<bool> done, double seconds)
        {
            for (double t = 0.0; t < seconds; t += Dt)
            {
                // done is checked before each step, so a condition that already holds returns
                // without stepping, and it is checked once more after the last step.
                if (done())
                {
                    return true;
                }
                world.Update(Dt, random, FSharpList<Command>.Empty);
            }
            return done();
        }

        void Order(IUnit unit, AbilityScheduling scheduling, Ability ability, Vec pos)
        {
            // The command goes straight to the unit, skipping player selection, with a context at
            // time 0.
            unit.Command(new Telnobex.Unit.Context(0.0, random, false), new Command(scheduling, ability, pos));
        }

        static int Health(IUnit unit) => unit.UIInfo.Health.Value.Cur;

        static Vec V(double x, double y) => Telnobex.Geometry.DomainTypes.vec(x, y);

        [Fact]
        public void TankSiegesAndUnsieges()
        {
            IUnit tank = null;
            var world = NewWorld(w => tank = new Telnobex.Unit.Tank.Shell(w, V(300, 300), Team.Friendly));
            Assert.Equal(100.0, tank.Range);

            Order(tank, AbilityScheduling.Immediate, Ability.Ability1, tank.Pos);
            Assert.Contains(Tag.Deploying, tank.Tags);
            Assert.True(StepUntil(world, () => tank.Tags.Contains(Tag.Deployed), 3.0));
            Assert.DoesNotContain(Tag.Deploying, tank.Tags);
            // Once the tank is deployed its range grows from 100 to 500, and Deploying must be
            // gone.
            Assert.Equal(500.0, tank.Range);

            Order(tank, AbilityScheduling.Immediate, Ability.Ability2, tank.Pos);
            Assert.Contains(Tag.Deploying, tank.Tags);
            // Unsieging also shows Deploying while in progress, so waiting for that tag to clear
            // waits for the change to finish.
            Assert.True(StepUntil(world, () => !tank.Tags.Contains(Tag.Deploying), 3.0));
            Assert.DoesNotContain(Tag.Deployed, tank.Tags);
            Assert.Equal(100.0, tank.Range);
        }

        [Fact]
        public void KamiCastBuffsTheUnitsInItsRadius()
        {
            IUnit kami = null, near1 = null, near2 = null, far = null;
            var world = NewWorld(
                w => kami = new Telnobex.Unit.Kami(w, V(300, 300), Team.Friendly),
                w => near1 = new Telnobex.Unit.Tank.Shell(w, V(400, 300), Team.Friendly),
                w => near2 = new Telnobex.Unit.Tank.Shell(w, V(420, 330), Team.Friendly),
                w => far = new Telnobex.Unit.Tank.Shell(w, V(700, 300), Team.Friendly));
            // Energy before the cast; a drop after stepping shows that the queued order was
            // carried out.
            double energy = kami.UIInfo.Energy.Value.Cur;

            // Armour buff (+5) on the allies within 50 of (410, 315); it goes off on the kami's next turn.
            Order(kami, AbilityScheduling.Queued, Ability.Ability3, V(410, 315));
            StepUntil(world, () => false, 1.0);
            Assert.True(kami.UIInfo.Energy.Value.Cur < energy);

            foreach (var tank in new[] { near1, near2, far })
            {
                tank.Damage(10);
            }
            // near1 at (400, 300) and near2 at (420, 330) each lie about 18 from (410, 315),
            // inside 50. Armour 5 cuts the 10 damage to 5, so they go from 100 to 95.
            Assert.Equal(95, Health(near1));
            Assert.Equal(95, Health(near2));
            // far at (700, 300) lies 290 away, gets no buff and loses the full 10.
            Assert.Equal(90, Health(far));
        }

        [Fact]
        public void TwoOpposingMarinesFightUntilOneDies()
        {
            IUnit friend = null, foe = null;
            var world = NewWorld(
                w => friend = new Telnobex.Unit.Marine.Shell(w, V(300, 300), Team.Friendly),
                w => foe = new Telnobex.Unit.Marine.Shell(w, V(360, 300), Team.Enemy));

            // Both marines start 60 apart with no orders, so they must engage on their own; 120 s
            // bounds the fight.
            Assert.True(StepUntil(world, () => friend.Dead || foe.Dead, 120.0));
            // The dead one leaves the world once the step that killed it is over.
            world.Update(Dt, random, FSharpList<Command>.Empty);
            Assert.DoesNotContain(friend.Dead ? friend : foe, world.Units);
        }
    }
}
