/*
 * Holds shared, once-built values for the mothership AI: an idle state machine, selector and
 * setter pairs over MothershipCore fields, and a generic F# list membership test. The nested
 * FSharpFunc subclasses each capture arguments in fields so that F# code can apply them later.
 * Among them are a queue setter, ability commands built from a tuple, a per-tick update that
 * advances the pulse and swaps the core, rally-point drawers, and a particle forwarder. Another
 * reads the first build-queue task and returns a progress entry wrapped in an option. The static
 * constructor fills every readonly field before any static member is first used.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using MothershipCore = Telnobex.Unit.MothershipCore;
using Mothership = Telnobex.Unit.Mothership;
using Queue = Telnobex.Unit.Component.DomainTypes.Queue;
using BuildQueue = Telnobex.Behavior.DomainTypes.BuildQueue;
using FlyingBody = Telnobex.Behavior.DomainTypes.FlyingBody;
using BuildQueueTask = Telnobex.DomainTypes.BuildQueueTask;
using IContext = Telnobex.DomainTypes.IContext;
using IdleMachine = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.Unit.UnitAi.IContext, Telnobex.Unit.MothershipAI.Action>;
using ProgressEntry = global::BuildQueueProgress<double, double, Microsoft.FSharp.Collections.FSharpList<Telnobex.DomainTypes.BuildQueueTask>>;

namespace App.Spawning
{
    internal static partial class MothershipAiStatics
    {
        internal static readonly FSharpFunc<Unit, IdleMachine> IdleStateFunc;

        /// <summary>
        /// Produced by invoking idleImpl with null, which is how the F# unit value is represented
        /// in C#.
        /// </summary>
        internal static readonly IdleMachine IdleState;

        /// <summary>
        /// By its type, Item1 reads a state machine out of a core, and Item2 takes a machine and
        /// then a core and returns a core.
        /// </summary>
        internal static readonly Tuple<FSharpFunc<MothershipCore, IdleMachine>,
            FSharpFunc<IdleMachine, FSharpFunc<MothershipCore, MothershipCore>>> StateTransitionPair;

        internal static readonly Tuple<FSharpFunc<MothershipCore, FlyingBody>,
            FSharpFunc<FlyingBody, FSharpFunc<MothershipCore, MothershipCore>>> FlyingBodyPair;

        internal static readonly Tuple<FSharpFunc<MothershipCore, Queue>,
            FSharpFunc<Queue, FSharpFunc<MothershipCore, MothershipCore>>> QueuePair;

        internal static readonly Tuple<FSharpFunc<MothershipCore, BuildQueue>,
            FSharpFunc<BuildQueue, FSharpFunc<MothershipCore, MothershipCore>>> BuildQueuePair;

        internal static int PendingCount;

        /// <summary>
        /// Walks the F# list node by node and returns true on the first element equal to e under F#
        /// generic equality. For example, e = 2 and [1; 2] fails on 1 and then matches on 2. An
        /// empty list's TailOrNull is null, so the loop never runs and the result is false.
        /// </summary>
        internal static bool Contains<T>(T e, FSharpList<T> xs1)
        {
            while (xs1.TailOrNull != null)
            {
                FSharpList<T> l = xs1;
                FSharpList<T> tl = l.TailOrNull;
                T x = l.HeadOrDefault;
                if (LanguagePrimitives.HashCompare
                    .GenericEqualityIntrinsic(e, x)) return true;
                T temp = e;
                xs1 = tl;
                e = temp;
            }

            return false;
        }

        /// <summary>
        /// Runs once, before the first access to any static member of the class. The idle factory
        /// must exist before IdleStateFunc wraps it, which is why it is built first.
        /// </summary>
        static MothershipAiStatics()
        {
            FSharpFunc<Unit, FSharpFunc<Unit, IdleMachine>> factory = new Telnobex.Unit.MothershipAI.IdleStateFactory();
            IdleStateFunc = new Telnobex.Unit.MothershipAI.IdleStateMachine(factory);
            IdleState = Telnobex.Unit.MothershipAI.idleImpl.Invoke(null);
            // Each pair below is built the same way: a selector object that reads one
            // MothershipCore field, and a setter object that writes it.
            StateTransitionPair = new(
                new Telnobex.Unit.MothershipCoreModule.StateMachineSelector(),
                new Telnobex.Unit.MothershipCoreModule.StateMachineSetter());
            FlyingBodyPair = new(
                new Telnobex.Unit.MothershipCoreModule.FlyingBodySelector(),
                new Telnobex.Unit.MothershipCoreModule.FlyingBodySetter());
            QueuePair = new(
                new Telnobex.Unit.MothershipCoreModule.QueueSelector(),
                new Telnobex.Unit.MothershipCoreModule.QueueSetter());
            BuildQueuePair = new(
                new Telnobex.Unit.MothershipCoreModule.BuildQueueSelector(),
                new Telnobex.Unit.MothershipCoreModule.BuildQueueSetter());
        }

        /// <summary>
        /// Turns a Queue into a new MothershipCore that copies every field of the captured core
        /// except the queue, which becomes the argument. The captured core itself is not modified
        /// here.
        /// </summary>
        internal sealed class MothershipQueueSource : FSharpFunc<Queue, MothershipCore>
        {
            public MothershipCore @this;

            internal MothershipQueueSource(MothershipCore @this)
            {
                this.@this = @this;
            }

            public override MothershipCore Invoke(Queue v)
            {
                // Arguments follow the MothershipCore constructor's parameter order, so reordering
                // them would place values in the wrong fields.
                return new MothershipCore(@this.stateMachine, @this.hitPoints, @this.flyingBody, @this.buildOrders,
                    @this.rallyTarget, @this.workerRally, @this.spinningActor, v);
            }
        }

        internal sealed class ImmediateAbilityTest : FSharpFunc<Ability, bool>
        {
            internal ImmediateAbilityTest()
            {
            }

            /// <summary>
            /// Forwards to MothershipCoreModule.isImmediate, so the test can be passed as a
            /// first-class function value.
            /// </summary>
            public override bool Invoke(Ability action)
            {
                return Telnobex.Unit.MothershipCoreModule.isImmediate(action);
            }
        }

        /// <summary>
        /// Three-argument closure over the context, world and producer. Deriving from
        /// OptimizedClosures lets callers supply all three arguments in one call rather than
        /// currying them one at a time.
        /// </summary>
        internal sealed class AbilityPerformer : OptimizedClosures.FSharpFunc<Ability, Vec, MothershipCore, MothershipCore>
        {
            public IContext ctx;
            public Telnobex.DomainTypes.IWorld world;
            public Telnobex.DomainTypes.IProducer @this;

            internal AbilityPerformer(IContext ctx, Telnobex.DomainTypes.IWorld world, Telnobex.DomainTypes.IProducer @this)
            {
                this.ctx = ctx;
                this.world = world;
                this.@this = @this;
            }

            public override MothershipCore Invoke(Ability action, Vec pos, MothershipCore core)
            {
                return Telnobex.Unit.MothershipCoreModule.perform(ctx, world, @this, action, pos, core);
            }
        }

        /// <summary>
        /// Holds every argument of Queue.command except the core. Invoking it with a core runs the
        /// command, using the captured scheduling, ability and position together with the
        /// isImmediate and perform functions.
        /// </summary>
        internal sealed class AbilityCommand : FSharpFunc<MothershipCore, MothershipCore>
        {
            public FSharpFunc<Ability, bool> isImmediate;
            public FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform;
            public AbilityScheduling scheduling;
            public Ability ability;
            public Vec position;

            internal AbilityCommand(FSharpFunc<Ability, bool> isImmediate,
                FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform,
                AbilityScheduling scheduling, Ability ability, Vec position)
            {
                this.isImmediate = isImmediate;
                this.perform = perform;
                this.scheduling = scheduling;
                this.ability = ability;
                this.position = position;
            }

            public override MothershipCore Invoke(MothershipCore core)
            {
                return Telnobex.Unit.Component.Queue.command<MothershipCore>(isImmediate, perform, scheduling, ability, position, core);
            }
        }

        /// <summary>
        /// Unpacks a (scheduling, ability, position) tuple into an AbilityCommand. The result is a
        /// function still waiting for the core, so the same isImmediate and perform pair serves
        /// every tuple.
        /// </summary>
        internal sealed class AbilityTupleCommand : FSharpFunc<Tuple<AbilityScheduling, Ability, Vec>, FSharpFunc<MothershipCore, MothershipCore>>
        {
            public FSharpFunc<Ability, bool> isImmediate;
            public FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform;

            internal AbilityTupleCommand(FSharpFunc<Ability, bool> isImmediate,
                FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform)
            {
                this.isImmediate = isImmediate;
                this.perform = perform;
            }

            public override FSharpFunc<MothershipCore, MothershipCore> Invoke(Tuple<AbilityScheduling, Ability, Vec> tupledArg)
            {
                AbilityScheduling scheduling = tupledArg.Item1;
                Ability ability = tupledArg.Item2;
                Vec position = tupledArg.Item3;
                return new AbilityCommand(isImmediate, perform, scheduling, ability, position);
            }
        }

        /// <summary>
        /// Deferred per-tick mutation of a Mothership: nothing changes until Invoke runs, and the
        /// new core is fixed when the object is constructed.
        /// </summary>
        internal sealed class MothershipTickUpdate : FSharpFunc<Unit, Unit>
        {
            public Mothership @this;
            public IContext ctx;
            public MothershipCore newCore;

            internal MothershipTickUpdate(Mothership @this, IContext ctx, MothershipCore newCore)
            {
                this.@this = @this;
                this.ctx = ctx;
                this.newCore = newCore;
            }

            public override Unit Invoke(Unit unitVar0)
            {
                // The pulse advances by five times Dt and wraps at 1. For example, pulse 0.9 and
                // Dt 0.05 give 0.9 + 0.25 = 1.15, which becomes 0.15. With a non-negative pulse
                // and Dt, the value stays in [0, 1).
                @this.pulse = (@this.pulse + ctx.Dt * 5d) % 1d;
                // Replaced after the pulse update, so any later reader of mothership.core sees
                // newCore.
                @this.core = newCore;
                return null;
            }
        }

        /// <summary>
        /// Draws one rally-point marker from the captured unit position to the given target, using
        /// the rallyPoint color and the captured lfo and texture.
        /// </summary>
        internal sealed class RallyPointDrawer : FSharpFunc<Vec, Unit>
        {
            public Telnobex.Presentation.Renderer renderer;
            public double lfo;
            public Microsoft.Xna.Framework.Graphics.Texture2D texture;
            public Vec thisPos;

            internal RallyPointDrawer(Telnobex.Presentation.Renderer renderer, double lfo,
                Microsoft.Xna.Framework.Graphics.Texture2D texture, Vec thisPos)
            {
                this.renderer = renderer;
                this.lfo = lfo;
                this.texture = texture;
                this.thisPos = thisPos;
            }

            public override Unit Invoke(Vec pos)
            {
                Telnobex.Unit.Detail.renderRallyPoint(renderer, Telnobex.Presentation.Color.rallyPoint, lfo, texture, thisPos, pos);
                return null;
            }
        }

        /// <summary>
        /// Same as RallyPointDrawer, except it uses the workerRallyPoint color.
        /// </summary>
        internal sealed class WorkerRallyPointDrawer : FSharpFunc<Vec, Unit>
        {
            public Telnobex.Presentation.Renderer renderer;
            public double lfo;
            public Microsoft.Xna.Framework.Graphics.Texture2D texture;
            public Vec thisPos;

            internal WorkerRallyPointDrawer(Telnobex.Presentation.Renderer renderer, double lfo,
                Microsoft.Xna.Framework.Graphics.Texture2D texture, Vec thisPos)
            {
                this.renderer = renderer;
                this.lfo = lfo;
                this.texture = texture;
                this.thisPos = thisPos;
            }

            public override Unit Invoke(Vec pos)
            {
                Telnobex.Unit.Detail.renderRallyPoint(renderer, Telnobex.Presentation.Color.workerRallyPoint, lfo, texture, thisPos, pos);
                return null;
            }
        }

        internal sealed class ParticleYielder : FSharpFunc<Telnobex.Presentation.DomainTypes.Particle.Any, Unit>
        {
            public IContext ctx;

            internal ParticleYielder(IContext ctx)
            {
                this.ctx = ctx;
            }

            /// <summary>
            /// Hands each particle to the context's Yield and returns unit.
            /// </summary>
            public override Unit Invoke(Telnobex.Presentation.DomainTypes.Particle.Any particle)
            {
                ctx.Yield(particle);
                return null;
            }
        }

        /// <summary>
        /// Calls the FSharpPlus Return overload picked by the argument types. The
        /// FSharpOption-typed Item2 selects the option overload, which yields a function that wraps
        /// a value in Some. Only the types of the tuple values matter here, so callers pass nulls.
        /// </summary>
        internal sealed class ReturnTupleInvoker : FSharpFunc<Tuple<FSharpPlus.Control.Return, FSharpOption<ProgressEntry>>, FSharpFunc<ProgressEntry, FSharpOption<ProgressEntry>>>
        {
            internal ReturnTupleInvoker()
            {
            }

            public override FSharpFunc<ProgressEntry, FSharpOption<ProgressEntry>> Invoke(Tuple<FSharpPlus.Control.Return, FSharpOption<ProgressEntry>> tupledArg)
            {
                return FSharpPlus.Control.Return.Return<ProgressEntry>(tupledArg.Item2, tupledArg.Item1);
            }
        }

        internal sealed class BuildQueueProgressStep : FSharpFunc<BuildQueueTask, FSharpOption<ProgressEntry>>
        {
            public FSharpList<BuildQueueTask> tasks;
            public double progress;

            internal BuildQueueProgressStep(FSharpList<BuildQueueTask> tasks, double progress)
            {
                this.tasks = tasks;
                this.progress = progress;
            }

            /// <summary>
            /// Builds an entry from the captured progress, the head task's time and the whole
            /// captured task list, with the head still included, and then wraps that entry in Some.
            /// For example, progress 0.4 and a head task with time 3 give Some(entry(0.4, 3,
            /// tasks)).
            /// </summary>
            public override FSharpOption<ProgressEntry> Invoke(BuildQueueTask head)
            {
                ProgressEntry entry = new ProgressEntry(progress, Telnobex.Behavior.BuildQueueTask.time(head), tasks);
                // InvokeFast applies ReturnTupleInvoker to the null pair and then to the entry in
                // a single call.
                return FSharpFunc<Tuple<FSharpPlus.Control.Return, FSharpOption<ProgressEntry>>, ProgressEntry>
                    .InvokeFast<FSharpOption<ProgressEntry>>(
                        new ReturnTupleInvoker(),
                        new Tuple<FSharpPlus.Control.Return, FSharpOption<ProgressEntry>>(null, null),
                        entry);
            }
        }

        /// <summary>
        /// Reads mothership.core.buildOrders when invoked rather than when constructed, so any core
        /// swapped in since then, for example by MothershipTickUpdate, is the one used.
        /// </summary>
        internal sealed class FirstBuildTaskSelector : FSharpFunc<Unit, FSharpOption<ProgressEntry>>
        {
            public Mothership mothership;

            internal FirstBuildTaskSelector(Mothership mothership)
            {
                this.mothership = mothership;
            }

            public override FSharpOption<ProgressEntry> Invoke(Unit unitVar)
            {
                BuildQueue queue = mothership.core.buildOrders;
                FSharpList<BuildQueueTask> tasks = queue.tasks;
                double progress = queue.progress;
                // On an empty task list, TryHead gives None and Bind returns None without running
                // the step. Otherwise the step receives the first task.
                FSharpOption<BuildQueueTask> head = SeqModule.TryHead<BuildQueueTask>(tasks);
                FSharpFunc<BuildQueueTask, FSharpOption<ProgressEntry>> step = new BuildQueueProgressStep(tasks, progress);
                return OptionModule.Bind<BuildQueueTask, ProgressEntry>(step, head);
            }
        }

        /// <summary>
        /// Same pattern as ReturnTupleInvoker, but the option overload here wraps a unit value.
        /// </summary>
        internal sealed class UnitReturnInvoker : FSharpFunc<Tuple<FSharpPlus.Control.Return, FSharpOption<Unit>>, FSharpFunc<Unit, FSharpOption<Unit>>>
        {
            internal UnitReturnInvoker()
            {
            }

            public override FSharpFunc<Unit, FSharpOption<Unit>> Invoke(Tuple<FSharpPlus.Control.Return, FSharpOption<Unit>> tupledArg)
            {
                return FSharpPlus.Control.Return.Return<Unit>(tupledArg.Item2, tupledArg.Item1);
            }
        }

        internal sealed partial class BuildTaskCapture : FSharpFunc<BuildQueue, BuildQueue>
        {
            /// <summary>
            /// Captures one task, and Invoke enqueues it into whatever BuildQueue it is given,
            /// returning the queue produced by BuildQueue.enqueue.
            /// </summary>
            public BuildQueueTask task;

            internal BuildTaskCapture(BuildQueueTask task)
            {
                this.task = task;
            }

            public override BuildQueue Invoke(BuildQueue queue) => Telnobex.Behavior.BuildQueue.enqueue(task, queue);
        }
    }
}
