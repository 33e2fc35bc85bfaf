/*
 * Holds the bindings the worker unit's code uses: the default AI config, a default state machine
 * built from a factory, unit predicates for "in use" and "available", and getter/setter pairs over
 * a WorkerCore's queue and ground body. The static constructor fills every readonly field on first
 * access to the class. Nested function objects capture state and do the per-call work, such as
 * rebuilding a core with a new queue, committing a new core and its actions to a worker, and
 * forwarding particles to a context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using FSharpPlus.Control;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static Telnobex.Behavior.DomainTypes;
using static Telnobex.Common.DomainTypes;
using static Telnobex.DomainTypes;
using static Telnobex.Geometry.DomainTypes;
using static Telnobex.Presentation.DomainTypes;
using static Telnobex.Unit.Component.DomainTypes;
using Telnobex.Unit;
namespace App.Spawning
{
    internal static class WorkerBindings
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Telnobex.Unit.WorkerAI.Config DefaultConfig;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.WorkerAI.Config, Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.Unit.UnitAi.Context, Telnobex.Unit.WorkerAI.Action>> DefaultStateMachine;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Microsoft.FSharp.Core.FSharpFunc<Telnobex.DomainTypes.IUnit, bool> IsAvailable;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Microsoft.FSharp.Core.FSharpFunc<Telnobex.DomainTypes.IUnit, bool> IsInUse;
        /// <summary>
        /// Pairs a getter with a setter curried as queue first and then core; GroundStep below has
        /// the same shape for the ground body.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.WorkerCore, Telnobex.Unit.Component.DomainTypes.Queue>, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.Component.DomainTypes.Queue, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.WorkerCore, Telnobex.Unit.WorkerCore>>> QueueStep;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Tuple<Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.WorkerCore, Telnobex.Behavior.DomainTypes.GroundBody>, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Behavior.DomainTypes.GroundBody, Microsoft.FSharp.Core.FSharpFunc<Telnobex.Unit.WorkerCore, Telnobex.Unit.WorkerCore>>> GroundStep;
        /// <summary>
        /// The only field that is neither readonly nor set in the static constructor, so it starts
        /// at 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static int BindingVersion;

        static WorkerBindings() {
            DefaultConfig = new Telnobex.Unit.WorkerAI.Config();
            // The factory takes F# unit and then a Config; wrapping it in DelayedAction gives
            // DefaultStateMachine the type "Config to state machine".
            FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpFunc<Telnobex.Unit.WorkerAI.Config, StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.Unit.UnitAi.Context, Telnobex.Unit.WorkerAI.Action>>> factory = new Telnobex.Unit.WorkerAI.EnableRepulsionThenFactory();
            DefaultStateMachine = new Telnobex.Unit.WorkerAI.DelayedAction(factory);
            // Partially applying hasTag to the InUse tag yields a predicate over units.
            IsInUse = Telnobex.Unit.Unit.hasTag(Telnobex.DomainTypes.Tag.InUse);
            IsAvailable = new Telnobex.Unit.WorkerAI.NotOccupiedPredicate();
            QueueStep = new Tuple<FSharpFunc<WorkerCore, Queue>, FSharpFunc<Queue, FSharpFunc<WorkerCore, WorkerCore>>>(new WorkerCoreModule.WorkerCoreQueueGetter(), new WorkerCoreModule.WorkerCoreWithQueue());
            GroundStep = new Tuple<FSharpFunc<WorkerCore, GroundBody>, FSharpFunc<GroundBody, FSharpFunc<WorkerCore, WorkerCore>>>(new WorkerCoreModule.WorkerCoreBodyGetter(), new WorkerCoreModule.WorkerCoreWithBody());
        }

        /// <summary>
        /// The envelope of the worker's mining wobble: a sine, within [-1, 1].
        /// </summary>
        internal static double Oscillate(double phase) {
            // For example, phase 0 gives 0, phase π/2 gives 1 and phase 3π/2 gives -1.
            return Math.Sin(phase);
        }

        [Serializable]
        internal sealed class CoreWithQueue : FSharpFunc<Queue, WorkerCore> {
            public WorkerCore @this;

            internal CoreWithQueue(WorkerCore @this) {
                this.@this = @this;
            }

            public override WorkerCore Invoke(Queue x) {
                // Copies every field of the captured core except the queue, which becomes x; the
                // arguments must stay in WorkerCore's constructor order, so a field added to
                // WorkerCore has to be added here too.
                return new WorkerCore(this.@this.OwnerUnit, this.@this.BodyState, this.@this.HealthValue, this.@this.MineralsValue, this.@this.RepulsionFlag, this.@this.AiMachine, x, this.@this.ParticleCooldown1, this.@this.ParticleCooldown2, this.@this.LfoValue);
            }
        }

        [Serializable]
        internal sealed class FalseAbilityPredicate : FSharpFunc<Ability, bool> {
            [DebuggerNonUserCode]
            internal FalseAbilityPredicate() {
            }
            /// <summary>
            /// Ignores the ability and answers false for every input.
            /// </summary>
            public override bool Invoke(Ability _arg1) {
                return false;
            }
        }

        [Serializable]
        internal sealed class PerformAbility : OptimizedClosures.FSharpFunc<Ability, Vec, WorkerCore, WorkerCore> {
            [DebuggerNonUserCode]
            internal PerformAbility() {
            }
            public override WorkerCore Invoke(Ability action, Vec pos, WorkerCore core) {
                // Passes all three arguments unchanged to WorkerCoreModule.perform, so callers can
                // supply them in one call instead of one at a time.
                return WorkerCoreModule.perform(action, pos, core);
            }
        }

        [Serializable]
        internal sealed class ApplyActions : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> {
            public Worker @this;
            public IContext ctx;
            public WorkerCore newCore;
            public FSharpList<Telnobex.Unit.WorkerAI.Action> actions;

            internal ApplyActions(Worker @this, IContext ctx, WorkerCore newCore, FSharpList<Telnobex.Unit.WorkerAI.Action> actions) {
                this.@this = @this;
                this.ctx = ctx;
                this.newCore = newCore;
                this.actions = actions;
            }

            /// <summary>
            /// Actions go into the worker's actionLog only when the context has logging on, but the
            /// new core is stored either way; returning null stands for F# unit.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit unitVar0) {
                if (ctx.LoggingEnabled)
                    this.@this.actionLog.AddRange(actions);

                this.@this.core = newCore;
                return null;
            }
        }

        [Serializable]
        internal sealed class FromInt32Partial : FSharpFunc<Tuple<FromInt32, double>, FSharpFunc<int, double>> {
            [DebuggerNonUserCode]
            internal FromInt32Partial() {
            }
            /// <summary>
            /// Takes a converter and a double as one tuple and passes them to FromInt32.FromInt32
            /// with the double first, giving back a function from int to double.
            /// </summary>
            public override FSharpFunc<int, double> Invoke(Tuple<FromInt32, double> tupledArg) {
                return FromInt32.FromInt32(tupledArg.Item2, tupledArg.Item1);
            }
        }

        [Serializable]
        internal sealed class YieldParticle : FSharpFunc<Particle.Any, Microsoft.FSharp.Core.Unit> {
            public IContext ctx;
            [DebuggerNonUserCode]
            internal YieldParticle(IContext ctx) {
                this.ctx = ctx;
            }
            /// <summary>
            /// Every particle goes to the context captured at construction, and the null return
            /// stands for F# unit.
            /// </summary>
            public override Microsoft.FSharp.Core.Unit Invoke(Particle.Any arg00) {
                ctx.Yield(arg00);
                return null;
            }
        }
    }
}
