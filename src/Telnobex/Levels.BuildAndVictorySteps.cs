/*
 * Builds the steps of a level script as F# closure objects over the state machine's bind, delay,
 * combine and whileLoop helpers, each run with the World as its config. Factories turn an offset
 * or an index into a step that waits 0.1 and then spawns a worker at a spot relative to an
 * indicator, or runs the mineral-field spawn continuation. A condition compares the world's
 * spawner count with a starting count plus 4. A continuation rewrites the last UI objective to
 * show build progress, publishes it as a SetUIFilter effect and then waits once. A final
 * continuation waits 4 and sends a Victory effect.
 */
namespace Telnobex
{
    using System;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using FUnit = Microsoft.FSharp.Core.Unit;
    using Objective = System.Tuple<bool, string>;
    using Script = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>;
    using ScriptStep = Microsoft.FSharp.Core.FSharpFunc<World, Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>;
    using ScriptContinuation = Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.FSharpFunc<World, Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, ScriptState, GlobalEffect>>>;

    public static partial class Levels
    {
        [Serializable]
        internal sealed partial class BoundStep : ScriptStep
        {
            public ScriptContinuation func;
            public ScriptStep @this;
            internal BoundStep(ScriptContinuation func, ScriptStep @this) { this.func = func; this.@this = @this; }

            /// <summary>
            /// Leaves sequencing to bind, with the world as config. BoundStep, SequencedStep,
            /// ContinueStep and ChainedStep all have this exact body and differ only in which
            /// factory creates them.
            /// </summary>
            public override Script Invoke(World config)
            {
                return Telnobex.Behavior.StateMachine.Detail.bind<FUnit, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        [Serializable]
        internal sealed class SpawnDelayStep : FSharpFunc<int, ScriptStep>
        {
            /// <summary>
            /// Captured so every step this factory builds targets the same world and indicator.
            /// </summary>
            public World world;
            public Unit.Indicator indicator;

            internal SpawnDelayStep(World world, Unit.Indicator indicator)
            {
                this.world = world;
                this.indicator = indicator;
            }

            /// <summary>
            /// A fresh 0.1 wait is built for each index, so steps for different indices get
            /// separate wait objects. The index itself is only forwarded to SpawnMineralFieldStep.
            /// </summary>
            public override ScriptStep Invoke(int index)
            {
                ScriptContinuation spawn = new SpawnMineralFieldStep(world, indicator, index);
                ScriptStep wait = Telnobex.Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(0.1);
                // The wait is the bound step and the spawn is its continuation, so the wait comes
                // first.
                return new BoundStep(spawn, wait);
            }
        }

        [Serializable]
        internal sealed class EmptyStep : ScriptStep
        {
            internal EmptyStep()
            {
            }

            public override Script Invoke(World config)
            {
                // null is how F# represents unit in .NET, so this step finishes at once with no
                // effects.
                return Script.NewValue(null, FSharpList<GlobalEffect>.Empty);
            }
        }

        [Serializable]
        internal sealed class SpawnWorkerStep : ScriptContinuation
        {
            public World world;
            public Unit.Indicator indicator;
            /// <summary>
            /// Added on top of the fixed (-15, 250) shift from the indicator, so each worker can
            /// land at a different spot.
            /// </summary>
            public Telnobex.Geometry.DomainTypes.Vec offset;

            internal SpawnWorkerStep(World world, Unit.Indicator indicator, Telnobex.Geometry.DomainTypes.Vec offset)
            {
                this.world = world;
                this.indicator = indicator;
                this.offset = offset;
            }

            public override ScriptStep Invoke(FUnit unitVar)
            {
                // The indicator position is read when the step runs, not when the factory built
                // it, so a moved indicator moves the spawn point. For example, an indicator at
                // (100, 100) with offset (20, 0) gives (105, 350).
                Telnobex.Geometry.DomainTypes.Vec indicatorPos = indicator.Pos;
                Telnobex.Geometry.DomainTypes.Vec spawnOffset = Telnobex.Geometry.DomainTypes.vec(-15d, 250d);
                Telnobex.Geometry.DomainTypes.Vec basePos = indicatorPos + spawnOffset;
                Unit.Worker worker = new Unit.Worker(world, basePos + offset);
                // Adding the worker to the world is the only side effect; nothing is reported
                // through the effect list.
                world.Add(worker);
                // Ends the continuation with a step that yields unit and no effects.
                return new EmptyStep();
            }
        }

        [Serializable]
        internal sealed partial class SequencedStep : ScriptStep
        {
            public ScriptContinuation func;
            public ScriptStep @this;
            internal SequencedStep(ScriptContinuation func, ScriptStep @this) { this.func = func; this.@this = @this; }

            public override Script Invoke(World config)
            {
                return Telnobex.Behavior.StateMachine.Detail.bind<FUnit, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        [Serializable]
        internal sealed class WorkerSpawnFactory : FSharpFunc<Telnobex.Geometry.DomainTypes.Vec, ScriptStep>
        {
            public World world;
            public Unit.Indicator indicator;

            internal WorkerSpawnFactory(World world, Unit.Indicator indicator)
            {
                this.world = world;
                this.indicator = indicator;
            }

            /// <summary>
            /// Same shape as SpawnDelayStep: a 0.1 wait bound to the spawn continuation, rebuilt
            /// for each offset.
            /// </summary>
            public override ScriptStep Invoke(Telnobex.Geometry.DomainTypes.Vec offset)
            {
                ScriptContinuation spawn = new SpawnWorkerStep(world, indicator, offset);
                ScriptStep wait = Telnobex.Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(0.1);
                return new SequencedStep(spawn, wait);
            }
        }

        [Serializable]
        internal sealed class CountUnitsCondition : FSharpFunc<FUnit, bool>
        {
            public World world;
            /// <summary>
            /// Spawner count taken before the build phase; progress is measured relative to it.
            /// </summary>
            public int startingUnitCount;

            internal CountUnitsCondition(World world, int startingUnitCount)
            {
                this.world = world;
                this.startingUnitCount = startingUnitCount;
            }

            public override bool Invoke(FUnit unitVar)
            {
                // True while fewer than 4 units have been added over the start. For example, a
                // start of 3 keeps it true for counts 3 to 6 and false from 7 on. It recounts on
                // every call, so it reflects units added or removed since the last check.
                return SeqModule.Length<DomainTypes.IUnit>(FilterSpawners(world, null)) < startingUnitCount + 4;
            }
        }

        [Serializable]
        internal sealed class EmitEffectStep : ScriptStep
        {
            public GlobalEffect item;

            internal EmitEffectStep(GlobalEffect item)
            {
                this.item = item;
            }

            public override Script Invoke(World config)
            {
                // Finishes at once with unit as the value and item as the only effect.
                return Script.NewValue(null, FSharpList<GlobalEffect>.Cons(item, FSharpList<GlobalEffect>.Empty));
            }
        }

        [Serializable]
        internal sealed class EmptyDelayedStep : OptimizedClosures.FSharpFunc<FUnit, World, Script>
        {
            internal EmptyDelayedStep()
            {
            }

            /// <summary>
            /// Takes the unit and the world in one call, which fits the continuation signature
            /// without an intermediate closure. It returns unit and no effects.
            /// </summary>
            public override Script Invoke(FUnit unitVar, World config)
            {
                return Script.NewValue(null, FSharpList<GlobalEffect>.Empty);
            }
        }

        [Serializable]
        internal sealed partial class ContinueStep : ScriptStep
        {
            public ScriptContinuation func;
            public ScriptStep @this;
            internal ContinueStep(ScriptContinuation func, ScriptStep @this) { this.func = func; this.@this = @this; }

            public override Script Invoke(World config)
            {
                return Telnobex.Behavior.StateMachine.Detail.bind<FUnit, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        [Serializable]
        internal sealed class WaitOnceStep : ScriptContinuation
        {
            internal WaitOnceStep()
            {
            }

            public override ScriptStep Invoke(FUnit unitVar)
            {
                // After waitOnce, this continuation only ends with no effects, so the net result
                // of the whole step is a pause.
                ScriptContinuation next = new EmptyDelayedStep();
                ScriptStep wait = Telnobex.Behavior.StateMachine.waitOnce<World, ScriptState, GlobalEffect>();
                return new ContinueStep(next, wait);
            }
        }

        [Serializable]
        internal sealed class DelayedStep : ScriptStep
        {
            public ScriptContinuation func;

            internal DelayedStep(ScriptContinuation func)
            {
                this.func = func;
            }

            public override Script Invoke(World config)
            {
                // The continuation is not invoked until this step itself runs, so it builds its
                // step from the state at that moment.
                return Telnobex.Behavior.StateMachine.Detail.delay<World, FUnit, ScriptState, GlobalEffect>(func, config);
            }
        }

        [Serializable]
        internal sealed class BuildMarinesFilterStep : ScriptContinuation
        {
            public World world;
            /// <summary>
            /// Shared reference cell. A write here replaces the filter for every holder of the
            /// cell, and the next pass reads the updated objectives.
            /// </summary>
            public FSharpRef<DomainTypes.UIFilter> filter;
            public int startingUnitCount;

            internal BuildMarinesFilterStep(World world, FSharpRef<DomainTypes.UIFilter> filter, int startingUnitCount)
            {
                this.world = world;
                this.filter = filter;
                this.startingUnitCount = startingUnitCount;
            }

            public override ScriptStep Invoke(FUnit unitVar)
            {
                // Counted at run time; for example, a start of 3 with 5 spawners now gives built
                // 2. The value can be negative if the count falls below the start.
                int built = SeqModule.Length<DomainTypes.IUnit>(FilterSpawners(world, null)) - startingUnitCount;
                DomainTypes.UIFilter current = filter.contents;
                // Drops the last objective by reversing, taking the tail and reversing again.
                // ListModule.Tail throws on an empty list, so objectives must hold at least one
                // entry.
                FSharpList<Objective> remaining =
                    ListModule.Reverse<Objective>(ListModule.Tail<Objective>(ListModule.Reverse<Objective>(current.objectives)));

                // Rebuilds the filter, keeping move, camera and abilityProcessor and appending the
                // progress line. For example, [A; B] becomes [A; Build extra marines [2/4]] with
                // the flag false. Each pass replaces the previous progress line as long as it is
                // still last.
                filter.contents = new DomainTypes.UIFilter(
                    current.move,
                    current.camera,
                    current.abilityProcessor,
                    Microsoft.FSharp.Core.Operators.op_Append<Objective>(
                        remaining,
                        FSharpList<Objective>.Cons(
                            new Objective(false, $"Build extra marines [{built}/4]"),
                            FSharpList<Objective>.Empty)));

                // Built from the cell after the write, so the effect carries the new objectives.
                GlobalEffect update = GlobalEffect.NewSetUIFilter(filter.contents);
                ScriptContinuation wait = new WaitOnceStep();
                // combine puts the effect emission first and the delayed single wait after it, so
                // one pass publishes the UI change and then pauses.
                return Telnobex.Behavior.StateMachine.Detail.combine<World, ScriptState, GlobalEffect, FUnit>(new EmitEffectStep(update), new DelayedStep(wait));
            }
        }

        [Serializable]
        internal sealed class DelayedFilterAction : ScriptStep
        {
            public ScriptContinuation func;

            internal DelayedFilterAction(ScriptContinuation func)
            {
                this.func = func;
            }

            public override Script Invoke(World config)
            {
                return Telnobex.Behavior.StateMachine.Detail.delay<World, FUnit, ScriptState, GlobalEffect>(func, config);
            }
        }

        [Serializable]
        internal sealed class FilterCombinedStep : ScriptStep
        {
            public FSharpFunc<FUnit, bool> pred;
            public ScriptStep body;

            internal FilterCombinedStep(FSharpFunc<FUnit, bool> pred, ScriptStep body)
            {
                this.pred = pred;
                this.body = body;
            }

            public override Script Invoke(World config)
            {
                // pred takes only unit, so it must read any state it needs from its own captured
                // fields, as CountUnitsCondition does with its world.
                return Telnobex.Behavior.StateMachine.Detail.whileLoop<World, FUnit, ScriptState, GlobalEffect>(pred, body, config);
            }
        }

        [Serializable]
        internal sealed class PushEffectStep : ScriptStep
        {
            public GlobalEffect item;

            internal PushEffectStep(GlobalEffect item)
            {
                this.item = item;
            }

            public override Script Invoke(World config)
            {
                // Same result as EmitEffectStep and SendEffectStep: unit as the value and one
                // effect.
                return Script.NewValue(null, FSharpList<GlobalEffect>.Cons(item, FSharpList<GlobalEffect>.Empty));
            }
        }

        [Serializable]
        internal sealed class SendEffectStep : ScriptStep
        {
            public GlobalEffect item;

            internal SendEffectStep(GlobalEffect item)
            {
                this.item = item;
            }

            public override Script Invoke(World config)
            {
                return Script.NewValue(null, FSharpList<GlobalEffect>.Cons(item, FSharpList<GlobalEffect>.Empty));
            }
        }

        [Serializable]
        internal sealed class VictoryStep : ScriptContinuation
        {
            internal VictoryStep()
            {
            }

            public override ScriptStep Invoke(FUnit unitVar)
            {
                // The level identifier carried by the victory effect.
                GlobalEffect victory = GlobalEffect.NewVictory("square-cave");
                return new SendEffectStep(victory);
            }
        }

        [Serializable]
        internal sealed partial class ChainedStep : ScriptStep
        {
            public ScriptContinuation func;
            public ScriptStep @this;
            internal ChainedStep(ScriptContinuation func, ScriptStep @this) { this.func = func; this.@this = @this; }

            public override Script Invoke(World config)
            {
                return Telnobex.Behavior.StateMachine.Detail.bind<FUnit, World, FUnit, ScriptState, GlobalEffect>(func, this.@this, config);
            }
        }

        [Serializable]
        internal sealed class WaitBeforeVictoryStep : ScriptContinuation
        {
            internal WaitBeforeVictoryStep()
            {
            }

            public override ScriptStep Invoke(FUnit unitVar)
            {
                ScriptContinuation victory = new VictoryStep();
                // A wait of 4, forty times the 0.1 used between spawns, before the victory effect
                // goes out.
                ScriptStep wait = Telnobex.Behavior.StateMachine.waitFor<World, ScriptState, GlobalEffect>(4d);
                // Bound so that VictoryStep runs only after the wait completes.
                return new ChainedStep(victory, wait);
            }
        }
    }
}
