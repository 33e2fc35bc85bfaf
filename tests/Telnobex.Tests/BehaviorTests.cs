/*
 * Checks the F# behaviour code from C#: scripts as state machines that emit global effects, waits
 * by elapsed time or by a predicate, the build queue and the cooldown. Scripts are F# functions
 * from World to a machine. The tests invoke them with a null world and drive the result one of two
 * ways: through a StateMachineManager, whose Update returns each frame's effects, or through the
 * curried step function, which returns the next machine and that frame's effects as a pair.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;
using Telnobex.Behavior;
using static Telnobex.Behavior.DomainTypes;
using FUnit = Microsoft.FSharp.Core.Unit;
using Task = Telnobex.DomainTypes.BuildQueueTask;
using Command = System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>;
using Script = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.ScriptState, Telnobex.GlobalEffect>;

namespace Telnobex.Tests
{
    public class BehaviorTests
    {
        static ScriptState Tick(double dt) => new ScriptState(dt, FSharpList<Command>.Empty);

        /// <summary>
        /// Ignores the world and gives a machine that is already finished with the unit value
        /// (null) and carries e as its one effect.
        /// </summary>
        static FSharpFunc<World, Script> Emit(GlobalEffect e) =>
            FuncConvert.FromFunc<World, Script>(_ => Script.NewValue(null, FSharpList<GlobalEffect>.Cons(e, FSharpList<GlobalEffect>.Empty)));

        static FSharpFunc<World, Script> Then(FSharpFunc<World, Script> first, FSharpFunc<World, Script> second) =>
            StateMachine.Detail.combine<World, ScriptState, GlobalEffect, FUnit>(first, second);

        [Fact]
        public void WaitForGivesTheSecondEffectOnlyAfterStepsAddingUpToItsTime()
        {
            // emit Defeat; waitFor 1.0; emit Quit, run as the world runs its script.
            var script = Then(Emit(GlobalEffect.Defeat), Then(StateMachine.waitFor<World, ScriptState, GlobalEffect>(1.0), Emit(GlobalEffect.Quit)));
            var manager = new StateMachine.StateMachineManager<FUnit, ScriptState, GlobalEffect>(script.Invoke(null));
            // Defeat comes on the first update, but those 0.5 seconds do not count toward the
            // wait. If they did, 0.5 + 0.25 + 0.125 + 0.125 would reach 1.0 on the fourth update,
            // which must stay empty.
            Assert.Equal(new[] { GlobalEffect.Defeat }, manager.Update(Tick(0.5)));
            Assert.Empty(manager.Update(Tick(0.25)));
            Assert.Empty(manager.Update(Tick(0.125)));
            Assert.Empty(manager.Update(Tick(0.125)));
            // Counting from the second update, 0.25 + 0.125 + 0.125 + 0.5 reaches exactly 1.0
            // here. Halves and eighths add with no rounding error.
            Assert.Equal(new[] { GlobalEffect.Quit }, manager.Update(Tick(0.5)));
            Assert.Empty(manager.Update(Tick(0.5)));
        }

        [Fact]
        public void WaitUntilResumesOnTheStepItsPredicateHolds()
        {
            // The cast reaches the Dt that ScriptState exposes through IWithDt, so only a frame
            // longer than 0.5 seconds satisfies the wait.
            var wait = StateMachine.waitUntil<ScriptState, World, GlobalEffect>(FuncConvert.FromFunc<ScriptState, bool>(s => ((IWithDt)s).Dt > 0.5));
            var step = StateMachine.step<ScriptState, FUnit, GlobalEffect>();
            var m = Then(wait, Emit(GlobalEffect.Defeat)).Invoke(null);
            for (int i = 0; i < 3; i++)
            {
                var idle = step.Invoke(Tick(0.1)).Invoke(m);
                Assert.Empty(idle.Item2);
                Assert.False(idle.Item1.IsValue);
                m = idle.Item1;
            }
            var resumed = step.Invoke(Tick(1.0)).Invoke(m);
            Assert.True(resumed.Item1.IsValue);
            // The frame that satisfies the predicate already yields a finished machine, but Defeat
            // only comes out when that machine is stepped once more.
            Assert.Equal(new[] { GlobalEffect.Defeat }, step.Invoke(Tick(0.1)).Invoke(resumed.Item1).Item2);
        }

        [Fact]
        public void BuildQueueFinishesOneTaskAtATimeAndCancelGivesBackTheTaskInProduction()
        {
            var queue = new Telnobex.Behavior.DomainTypes.BuildQueue(ListModule.OfArray(new[] { Task.Worker, Task.Worker, Task.Tank }), 0.0, 5);
            // Even 100 seconds finish only the front task. Item1 is the finished task as an F#
            // option, and Item2 is the queue that is left.
            var first = Telnobex.Behavior.BuildQueue.update(100.0, queue);
            Assert.Equal(Task.Worker, first.Item1.Value);
            var second = Telnobex.Behavior.BuildQueue.update(100.0, first.Item2);
            Assert.Equal(Task.Worker, second.Item1.Value);
            // One second is not enough for the tank now in production, so nothing finishes and the
            // option is null.
            Assert.Null(Telnobex.Behavior.BuildQueue.update(1.0, second.Item2).Item1);

            // Cancelling gives back the tank that was in production, together with the queue
            // without it.
            var (rest, cancelled) = Telnobex.Behavior.BuildQueue.cancel(second.Item2);
            Assert.Equal(Task.Tank, cancelled.Value);
            Assert.Null(Telnobex.Behavior.BuildQueue.completionRatio(rest));
            Assert.Null(Telnobex.Behavior.BuildQueue.cancel(rest).Item2);
        }

        [Fact]
        public void CooldownTriggersOnceAndThenNotUntilItsDurationHasPassed()
        {
            int fired = 0;
            var fire = FuncConvert.FromFunc<FUnit, int>(_ => ++fired);
            var c = CooldownCoreModule.create(2.0);
            var (afterFirst, first) = CooldownCoreModule.trigger(fire, c);
            Assert.Equal(1, first.Value);
            var (stillCooling, second) = CooldownCoreModule.trigger(fire, CooldownCoreModule.update(1.5, afterFirst));
            Assert.Null(second);
            // Another 0.5 makes the full 2.0 seconds, so it fires again. fired ending at 2 shows
            // the refused trigger ran nothing.
            var (_, third) = CooldownCoreModule.trigger(fire, CooldownCoreModule.update(0.5, stillCooling));
            Assert.Equal(2, third.Value);
            Assert.Equal(2, fired);
        }
    }
}
