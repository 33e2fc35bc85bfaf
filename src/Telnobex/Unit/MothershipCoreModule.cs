/*
 * Runs a mothership core as an immutable record. On each frame, update steps the core's AI state
 * machine and advances its build queue. It turns a finished task into spawn effects, moves the
 * flying body and spinning actor, and then folds the machine's actions back in through apply.
 * Player orders come in through command, which hands them with isImmediate and perform to
 * Component.Queue.command. A Consume action sends work through Component.Queue.consume back into
 * the same perform. The four optic properties each pair a getter with a curried setter for one
 * field, and state changes here build a new MothershipCore instead of mutating one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using FSharpPlus;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Unit
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class MothershipCoreModule
	{
        /// <summary>
        /// Getter and setter pair for the stateMachine field, read from MothershipAiStatics. The
        /// setter takes the new value first and the core second, matching the shape
        /// StateMachineSetter implements.
        /// </summary>
        public static Tuple<FSharpFunc<MothershipCore, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.IContext, MothershipAI.Action>>, FSharpFunc<
				Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.IContext, MothershipAI.Action>, FSharpFunc<MothershipCore, MothershipCore>>>
			AiStateMachine
		{
            get
			{
				return App.Spawning.MothershipAiStatics.StateTransitionPair;
			}
		}
        /// <summary>
        /// Lens over flyingBody. perform and apply use it with Aether's map operator, which reads
        /// the body, applies a body-to-body function and writes the result into a fresh core.
        /// </summary>
        public static Tuple<FSharpFunc<MothershipCore, Behavior.DomainTypes.FlyingBody>, FSharpFunc<Behavior.DomainTypes.FlyingBody, FSharpFunc<MothershipCore, MothershipCore>>> body
        {
            get
            {
                return App.Spawning.MothershipAiStatics.FlyingBodyPair;
            }
        }

        /// <summary>
        /// Getter and setter pair for the unitQueue field. The setter returns a new core with only
        /// that field replaced.
        /// </summary>
        public static Tuple<FSharpFunc<MothershipCore, Component.DomainTypes.Queue>, FSharpFunc<Component.DomainTypes.Queue, FSharpFunc<MothershipCore, MothershipCore>>> queue
        {
            get
            {
                return App.Spawning.MothershipAiStatics.QueuePair;
            }
        }

        /// <summary>
        /// Getter and setter pair for the buildOrders field, with the same get-then-curried-set
        /// shape as the other optics here.
        /// </summary>
        public static Tuple<FSharpFunc<MothershipCore, Behavior.DomainTypes.BuildQueue>, FSharpFunc<Behavior.DomainTypes.BuildQueue, FSharpFunc<MothershipCore, MothershipCore>>> buildQueue
        {
            get
            {
                return App.Spawning.MothershipAiStatics.BuildQueuePair;
            }
        }

        /// <summary>
        /// Classifies an ability by its numeric tag. This result is what command passes as
        /// isImmediate to Component.Queue.command.
        /// </summary>
        public static bool isImmediate(Common.DomainTypes.Ability action)
        {
            switch (action.Tag)
            {
                // Tags 0, 1 and 7 give false, and tags 2 to 6 and 8 to 10 give true.
                case 0:
                case 1:
                    return false;
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    return true;
                case 7:
                    return false;
                case 8:
                case 9:
                case 10:
                    return true;
            }
            // Any tag outside 0 to 10 falls through the switch and also counts as true.
            return true;
        }

        /// <summary>
        /// Carries out one order, as the producer palette gives them: Move (and AttackMove, having
        /// no weapon) and Stop steer the body, Ability1 to 5 order a Marine, Worker, Tank, Wraith
        /// or Kami, the rally points are set, and Cancel stops the current production. Orders
        /// reach the player's minerals through Produce and CancelProduction effects.
        /// </summary>
        public static MothershipCore perform(DomainTypes.IContext ctx, DomainTypes.IWorld world, DomainTypes.IProducer @this, Common.DomainTypes.Ability action, Geometry.DomainTypes.Vec pos, MothershipCore core)
        {
            // Each case returns either a new core or the same core instance. A case that only
            // yields an effect leaves the core untouched, so the core's own state does not change
            // when one of those orders is given.
            switch (action.Tag)
            {
                case Common.DomainTypes.Ability.Tags.Move:
                case Common.DomainTypes.Ability.Tags.AttackMove:
                    // Builds a GoToPositionMover for pos, maps it over the body lens and applies
                    // the result to core. Move and AttackMove therefore have the same effect here.
                    return Aether.Optic.Map.op_HatPercent<MothershipCore, Behavior.DomainTypes.FlyingBody>(Aether.Optic.Map.Map, body).Invoke(new GoToPositionMover(pos)).Invoke(core);
                case Common.DomainTypes.Ability.Tags.Stop:
                    return Aether.Optic.Map.op_HatPercent<MothershipCore, Behavior.DomainTypes.FlyingBody>(Aether.Optic.Map.Map, body).Invoke(new FlyingBodyStopper()).Invoke(core);
                case Common.DomainTypes.Ability.Tags.Ability1:
                    // The Produce effect names this producer and a task. The core is returned
                    // unchanged because yielding is the only thing these five cases do.
                    ctx.Yield(DomainTypes.Effect.NewProduce(@this, DomainTypes.BuildQueueTask.Marine));
                    return core;
                case Common.DomainTypes.Ability.Tags.Ability2:
                    ctx.Yield(DomainTypes.Effect.NewProduce(@this, DomainTypes.BuildQueueTask.Worker));
                    return core;
                case Common.DomainTypes.Ability.Tags.Ability3:
                    ctx.Yield(DomainTypes.Effect.NewProduce(@this, DomainTypes.BuildQueueTask.Tank));
                    return core;
                case Common.DomainTypes.Ability.Tags.Ability4:
                    ctx.Yield(DomainTypes.Effect.NewProduce(@this, DomainTypes.BuildQueueTask.Wraith));
                    return core;
                case Common.DomainTypes.Ability.Tags.Ability5:
                    ctx.Yield(DomainTypes.Effect.NewProduce(@this, DomainTypes.BuildQueueTask.Kami));
                    return core;
                case Common.DomainTypes.Ability.Tags.RallyPoint:
                    // Copies every field except rallyTarget, which becomes Some(pos). A later
                    // rally order replaces the earlier point rather than adding to it. update
                    // passes this value to BuildQueueSpawner.
                    return new MothershipCore(core.stateMachine, core.hitPoints, core.flyingBody, core.buildOrders, FSharpOption<Geometry.DomainTypes.Vec>.Some(pos), core.workerRally, core.spinningActor, core.unitQueue);
                case Common.DomainTypes.Ability.Tags.WorkerRallyPoint:
                    return new MothershipCore(core.stateMachine, core.hitPoints, core.flyingBody, core.buildOrders, core.rallyTarget, FSharpOption<Geometry.DomainTypes.Vec>.Some(pos), core.spinningActor, core.unitQueue);
                case Common.DomainTypes.Ability.Tags.Cancel:
                    ctx.Yield(DomainTypes.Effect.NewCancelProduction(@this));
                    return core;
                // Abilities not listed above leave the core as it was, with no effect yielded.
                default:
                    return core;
            }
        }

        /// <summary>
        /// Partially applies the context, world and producer, and returns a function from a
        /// (scheduling, ability, position) tuple to a core transformer. Nothing runs until that
        /// transformer is applied to a core, and effects then go to the ctx captured here.
        /// </summary>
        public static FSharpFunc<System.Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Geometry.DomainTypes.Vec>, FSharpFunc<MothershipCore, MothershipCore>> command(DomainTypes.IContext ctx, DomainTypes.IWorld world, DomainTypes.IProducer @this)
        {
            FSharpFunc<Common.DomainTypes.Ability, bool> isImmediate = new IsImmediateCheck();
            FSharpFunc<Common.DomainTypes.Ability, FSharpFunc<Geometry.DomainTypes.Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform = new AbilityPerformer(ctx, world, @this);
            // CommandFactory only stores the two closures. Each tuple it receives becomes a
            // separate ScheduledCommand.
            return new CommandFactory(isImmediate, perform);
        }

        /// <summary>
        /// Applies one AI action to the core. update calls it once per action, through
        /// ActionApplier, in the order the state machine produced the actions.
        /// </summary>
        public static MothershipCore apply(DomainTypes.IContext ctx, DomainTypes.IWorld world, DomainTypes.IProducer @this, MothershipAI.Action action, MothershipCore core)
        {
            // For a Consume action, Component.Queue.consume is given a handler that sends each
            // ability and position it passes to perform.
            if (action is MothershipAI.Action._Consume)
            {
                FSharpFunc<Common.DomainTypes.Ability, FSharpFunc<Geometry.DomainTypes.Vec, FSharpFunc<MothershipCore, MothershipCore>>> body = new ConsumeQueueHandler(ctx, world, @this);
                return Component.Queue.consume<MothershipCore>(body, core);
            }
            else
            {
                // Any action that is not _Consume is cast to GoTo. An action of any other kind
                // would make the cast throw InvalidCastException.
                var a = (MothershipAI.Action.GoTo)action;
                Geometry.DomainTypes.Vec pos = a.item;
                FSharpFunc<Behavior.DomainTypes.FlyingBody, Behavior.DomainTypes.FlyingBody> body = new GoToPositionMover(pos);
                return Aether.Optic.Map.op_HatPercent<MothershipCore, Behavior.DomainTypes.FlyingBody>(Aether.Optic.Map.Map, MothershipCoreModule.body).Invoke(body).Invoke(core);
            }
        }

        /// <summary>
        /// Advances the core by one frame and returns the new core. The order matters: the stepped
        /// machine, build queue, body and actor are combined first, and only then are the machine's
        /// actions applied on top of that result.
        /// </summary>
        public static MothershipCore update(DomainTypes.IContext ctx, DomainTypes.IWorld world, DomainTypes.IProducer @this, MothershipCore core)
        {
            Tuple<Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.IContext, MothershipAI.Action>, FSharpList<MothershipAI.Action>> tuple = null;
            // Builds a UnitAi.Context from the frame time, world, random source and the body's
            // thisUnit, then steps the state machine. The tuple holds the next machine and the
            // list of actions to apply.
            tuple = Behavior.StateMachine.step<UnitAi.IContext, Microsoft.FSharp.Core.Unit, MothershipAI.Action>().Invoke(new UnitAi.Context(ctx.Dt, world, ctx.Random, core.flyingBody.thisUnit)).Invoke(core.stateMachine);
            Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.IContext, MothershipAI.Action> item = tuple.Item1;
            FSharpList<MothershipAI.Action> item2 = tuple.Item2;

            Tuple<FSharpOption<DomainTypes.BuildQueueTask>, Behavior.DomainTypes.BuildQueue> tuple3 = null;
            // Advances the build queue by ctx.Dt. It gives an optional task that came out this
            // frame and the new queue to store.
            tuple3 = Behavior.BuildQueue.update(ctx.Dt, core.buildOrders);
            FSharpOption<DomainTypes.BuildQueueTask> item3 = tuple3.Item1;
            Behavior.DomainTypes.BuildQueue item4 = tuple3.Item2;
            // Spawn positions are taken around the body's position before FlyingBody.update moves
            // it this frame.
            Telnobex.Geometry.DomainTypes.Vec center = core.flyingBody.pos;
            FSharpFunc<DomainTypes.BuildQueueTask, FSharpList<DomainTypes.Effect>> spawn_effects = new BuildQueueSpawner(ctx.Random, center, core.rallyTarget, core.workerRally);
            // Iterate runs only when a task came out. For example, if item3 is Some(Marine), the
            // effects from Detail.spawn for Marine are yielded, and if it is None, nothing is
            // yielded.
            OptionModule.Iterate<DomainTypes.BuildQueueTask>(new BuildTaskEffectYielder(ctx, spawn_effects), item3);
            // hitPoints, both rally options and unitQueue are copied unchanged. The spinning actor
            // is told whether the new build queue has no tasks left.
            MothershipCore updated = new MothershipCore(item, core.hitPoints, Behavior.FlyingBody.update(new Common.DomainTypes.UpdateInfo(ctx.Dt, ctx.Random), world, core.flyingBody), item4, core.rallyTarget, core.workerRally, Presentation.SpinningActor.update(ctx.Dt, ListModule.IsEmpty(item4.tasks), core.spinningActor), core.unitQueue);
            // Fold threads the core through each action left to right, so a later GoTo in the same
            // list sets the body's target after an earlier one. With an empty list the fold
            // returns updated as it is.
            return SeqModule.Fold<MothershipAI.Action, MothershipCore>(new ActionApplier(ctx, world, @this), updated, item2);
        }
        /// <summary>
        /// Getter half of a stateMachine lens: returns the field without copying the core.
        /// </summary>
        [Serializable]
        internal sealed class StateMachineSelector : FSharpFunc<MothershipCore, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.IContext, MothershipAI.Action>>
        {
            [DebuggerNonUserCode]
            internal StateMachineSelector()
            {
            }

            public override Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.IContext, MothershipAI.Action> Invoke(MothershipCore x)
            {
                return x.stateMachine;
            }
        }
        /// <summary>
        /// Setter half with two arguments: the new value comes first, then the core, matching the
        /// curried setter shape of the optic properties.
        /// </summary>
        [Serializable]
        internal sealed class StateMachineSetter : OptimizedClosures.FSharpFunc<Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.IContext, MothershipAI.Action>, MothershipCore, MothershipCore>
        {
            [DebuggerNonUserCode]
            internal StateMachineSetter()
            {
            }

            public override MothershipCore Invoke(
                Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.IContext, MothershipAI.Action> f, MothershipCore x)
            {
                // Rebuilds the core with the constructor arguments in field order. Only the first
                // argument changes, so reordering these arguments would swap fields silently.
                return new MothershipCore(f, x.hitPoints, x.flyingBody, x.buildOrders, x.rallyTarget, x.workerRally, x.spinningActor, x.unitQueue);
            }
        }
        /// <summary>
        /// Reads flyingBody out of a core.
        /// </summary>
        [Serializable]
        internal sealed class FlyingBodySelector : FSharpFunc<MothershipCore, Behavior.DomainTypes.FlyingBody>
        {
            [DebuggerNonUserCode]
            internal FlyingBodySelector()
            {
            }

            public override Behavior.DomainTypes.FlyingBody Invoke(MothershipCore x)
            {
                return x.flyingBody;
            }
        }

        /// <summary>
        /// Replaces flyingBody and copies the other seven fields in constructor order.
        /// </summary>
        [Serializable]
        internal sealed class FlyingBodySetter : OptimizedClosures.FSharpFunc<Behavior.DomainTypes.FlyingBody, MothershipCore, MothershipCore>
        {
            [DebuggerNonUserCode]
            internal FlyingBodySetter()
            {
            }

            public override MothershipCore Invoke(Behavior.DomainTypes.FlyingBody f, MothershipCore x)
            {
                return new MothershipCore(x.stateMachine, x.hitPoints, f, x.buildOrders, x.rallyTarget, x.workerRally, x.spinningActor, x.unitQueue);
            }
        }
        /// <summary>
        /// Reads unitQueue out of a core.
        /// </summary>
        [Serializable]
        internal sealed class QueueSelector : FSharpFunc<MothershipCore, Component.DomainTypes.Queue>
        {
            [DebuggerNonUserCode]
            internal QueueSelector()
            {
            }

            public override Component.DomainTypes.Queue Invoke(MothershipCore x)
            {
                return x.unitQueue;
            }
        }
        /// <summary>
        /// Replaces unitQueue, the last constructor argument, and keeps everything else.
        /// </summary>
        [Serializable]
        internal sealed class QueueSetter : OptimizedClosures.FSharpFunc<Component.DomainTypes.Queue, MothershipCore, MothershipCore>
        {
            [DebuggerNonUserCode]
            internal QueueSetter()
            {
            }

            public override MothershipCore Invoke(Component.DomainTypes.Queue f, MothershipCore x)
            {
                return new MothershipCore(x.stateMachine, x.hitPoints, x.flyingBody, x.buildOrders, x.rallyTarget, x.workerRally, x.spinningActor, f);
            }
        }
        /// <summary>
        /// Reads buildOrders out of a core.
        /// </summary>
        [Serializable]
        internal sealed class BuildQueueSelector : FSharpFunc<MothershipCore, Behavior.DomainTypes.BuildQueue>
        {
            [DebuggerNonUserCode]
            internal BuildQueueSelector()
            {
            }

            public override Behavior.DomainTypes.BuildQueue Invoke(MothershipCore x)
            {
                return x.buildOrders;
            }
        }
        /// <summary>
        /// Replaces buildOrders, the fourth constructor argument, and copies the rest.
        /// </summary>
        [Serializable]
        internal sealed class BuildQueueSetter : OptimizedClosures.FSharpFunc<Behavior.DomainTypes.BuildQueue, MothershipCore, MothershipCore>
        {
            [DebuggerNonUserCode]
            internal BuildQueueSetter()
            {
            }

            public override MothershipCore Invoke(Behavior.DomainTypes.BuildQueue f, MothershipCore x)
            {
                return new MothershipCore(x.stateMachine, x.hitPoints, x.flyingBody, f, x.rallyTarget, x.workerRally, x.spinningActor, x.unitQueue);
            }
        }
        /// <summary>
        /// Function object passed to the body lens by perform's Stop case. It hands the body to
        /// Behavior.FlyingBody.stop.
        /// </summary>
        [Serializable]
        internal sealed class FlyingBodyStopper : FSharpFunc<Behavior.DomainTypes.FlyingBody, Behavior.DomainTypes.FlyingBody>
        {
            [DebuggerNonUserCode]
            internal FlyingBodyStopper()
            {
            }

            public override Behavior.DomainTypes.FlyingBody Invoke(Behavior.DomainTypes.FlyingBody body)
            {
                return Behavior.FlyingBody.stop(body);
            }
        }
        /// <summary>
        /// Wraps the static isImmediate so it can be passed as an F# function value.
        /// </summary>
        [Serializable]
        internal sealed class IsImmediateCheck : FSharpFunc<Common.DomainTypes.Ability, bool>
        {
            [DebuggerNonUserCode]
            internal IsImmediateCheck()
            {
            }

            public override bool Invoke(Common.DomainTypes.Ability action)
            {
                return isImmediate(action);
            }
        }
        /// <summary>
        /// Curried form of perform over ability, position and core, with the context, world and
        /// producer fixed when it is built in command.
        /// </summary>
        [Serializable]
        internal sealed class AbilityPerformer : OptimizedClosures.FSharpFunc<Common.DomainTypes.Ability, Geometry.DomainTypes.Vec, MothershipCore, MothershipCore>
        {
            public DomainTypes.IContext ctx;

            public DomainTypes.IWorld world;

            public DomainTypes.IProducer @this;

            internal AbilityPerformer(DomainTypes.IContext ctx, DomainTypes.IWorld world, DomainTypes.IProducer @this)
            {
                this.ctx = ctx;
                this.world = world;
                this.@this = @this;
            }

            public override MothershipCore Invoke(Common.DomainTypes.Ability action, Geometry.DomainTypes.Vec pos, MothershipCore core)
            {
                return perform(ctx, world, this.@this, action, pos, core);
            }
        }
        /// <summary>
        /// One order waiting for a core. It holds the scheduling, ability and position from the
        /// tuple together with the two closures from command.
        /// </summary>
        [Serializable]
        internal sealed class ScheduledCommand : FSharpFunc<MothershipCore, MothershipCore>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Common.DomainTypes.Ability, bool> isImmediate;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Common.DomainTypes.Ability, FSharpFunc<Geometry.DomainTypes.Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Common.DomainTypes.AbilityScheduling Scheduling;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Common.DomainTypes.Ability Ability;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Geometry.DomainTypes.Vec Position;

            [DebuggerNonUserCode]
            internal ScheduledCommand(FSharpFunc<Common.DomainTypes.Ability, bool> isImmediate, FSharpFunc<Common.DomainTypes.Ability, FSharpFunc<Geometry.DomainTypes.Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform, Common.DomainTypes.AbilityScheduling _arg3, Common.DomainTypes.Ability _arg2, Geometry.DomainTypes.Vec _arg1)
            {
                this.isImmediate = isImmediate;
                this.perform = perform;
                Scheduling = _arg3;
                Ability = _arg2;
                Position = _arg1;
            }

            /// <summary>
            /// Every invocation hands the same stored values to Component.Queue.command, so
            /// applying this transformer to two cores uses the same order for both.
            /// </summary>
            public override MothershipCore Invoke(MothershipCore core)
            {
                return Component.Queue.command<MothershipCore>(isImmediate, perform, Scheduling, Ability, Position, core);
            }
        }
        /// <summary>
        /// First stage of the function that command returns. It splits the incoming tuple into its
        /// three parts.
        /// </summary>
        [Serializable]
        internal sealed class CommandFactory : FSharpFunc<System.Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Geometry.DomainTypes.Vec>, FSharpFunc<MothershipCore, MothershipCore>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Common.DomainTypes.Ability, bool> isImmediate;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Common.DomainTypes.Ability, FSharpFunc<Geometry.DomainTypes.Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform;

            [DebuggerNonUserCode]
            internal CommandFactory(FSharpFunc<Common.DomainTypes.Ability, bool> isImmediate, FSharpFunc<Common.DomainTypes.Ability, FSharpFunc<Geometry.DomainTypes.Vec, FSharpFunc<MothershipCore, MothershipCore>>> perform)
            {
                this.isImmediate = isImmediate;
                this.perform = perform;
            }

            /// <summary>
            /// Item1 is the scheduling, Item2 the ability and Item3 the position.
            /// ScheduledCommand's constructor takes them in that order after the closures.
            /// </summary>
            public override FSharpFunc<MothershipCore, MothershipCore> Invoke(System.Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Geometry.DomainTypes.Vec> tupledArg)
            {
                Common.DomainTypes.AbilityScheduling _arg = tupledArg.Item1;
                Common.DomainTypes.Ability _arg_ = tupledArg.Item2;
                Geometry.DomainTypes.Vec _arg_1 = tupledArg.Item3;
                return new ScheduledCommand(isImmediate, perform, _arg, _arg_, _arg_1);
            }
        }
        /// <summary>
        /// Handler given to Component.Queue.consume in apply. It forwards each ability and position
        /// to perform exactly as AbilityPerformer does.
        /// </summary>
        [Serializable]
        internal sealed class ConsumeQueueHandler : OptimizedClosures.FSharpFunc<Common.DomainTypes.Ability, Geometry.DomainTypes.Vec, MothershipCore, MothershipCore>
        {
            public DomainTypes.IContext ctx;

            public DomainTypes.IWorld world;

            public DomainTypes.IProducer @this;

            internal ConsumeQueueHandler(DomainTypes.IContext ctx, DomainTypes.IWorld world, DomainTypes.IProducer @this)
            {
                this.ctx = ctx;
                this.world = world;
                this.@this = @this;
            }

            public override MothershipCore Invoke(Common.DomainTypes.Ability action, Geometry.DomainTypes.Vec pos, MothershipCore core)
            {
                return perform(ctx, world, this.@this, action, pos, core);
            }
        }
        /// <summary>
        /// Carries a target position and applies Behavior.FlyingBody.goTo to whatever body it is
        /// given. perform and apply both use it.
        /// </summary>
        [Serializable]
        internal sealed class GoToPositionMover : FSharpFunc<Behavior.DomainTypes.FlyingBody, Behavior.DomainTypes.FlyingBody>
        {
            public Geometry.DomainTypes.Vec pos;

            [DebuggerNonUserCode]
            internal GoToPositionMover(Geometry.DomainTypes.Vec pos)
            {
                this.pos = pos;
            }

            public override Behavior.DomainTypes.FlyingBody Invoke(Behavior.DomainTypes.FlyingBody body)
            {
                return Behavior.FlyingBody.goTo(pos, body);
            }
        }
        /// <summary>
        /// Turns a finished build task into a list of effects through Detail.spawn. It uses the
        /// body position and the two rally options captured when update built it.
        /// </summary>
        [Serializable]
        internal sealed class BuildQueueSpawner : FSharpFunc<DomainTypes.BuildQueueTask, FSharpList<DomainTypes.Effect>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Common.DomainTypes.IRandom random;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Telnobex.Geometry.DomainTypes.Vec center;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Telnobex.Geometry.DomainTypes.Vec> rallyPoint;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Telnobex.Geometry.DomainTypes.Vec> workerRallyPoint;

            [DebuggerNonUserCode]
            internal BuildQueueSpawner(Common.DomainTypes.IRandom random, Telnobex.Geometry.DomainTypes.Vec center, FSharpOption<Telnobex.Geometry.DomainTypes.Vec> rallyPoint, FSharpOption<Telnobex.Geometry.DomainTypes.Vec> workerRallyPoint)
            {
                this.random = random;
                this.center = center;
                this.rallyPoint = rallyPoint;
                this.workerRallyPoint = workerRallyPoint;
            }

            public override FSharpList<DomainTypes.Effect> Invoke(DomainTypes.BuildQueueTask task)
            {
                // The rally options may be None when no rally order has been given. Detail.spawn
                // receives them as they are.
                return Detail.spawn(random, center, rallyPoint, workerRallyPoint, task);
            }
        }

        /// <summary>
        /// Callback for OptionModule.Iterate in update. It yields every effect produced for the
        /// task.
        /// </summary>
        [Serializable]
        internal sealed class BuildTaskEffectYielder : FSharpFunc<DomainTypes.BuildQueueTask, Microsoft.FSharp.Core.Unit>
        {
            public DomainTypes.IContext ctx;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<DomainTypes.BuildQueueTask, FSharpList<DomainTypes.Effect>> func1;

            [DebuggerNonUserCode]
            internal BuildTaskEffectYielder(DomainTypes.IContext ctx, FSharpFunc<DomainTypes.BuildQueueTask, FSharpList<DomainTypes.Effect>> func1)
            {
                this.ctx = ctx;
                this.func1 = func1;
            }

            public override Microsoft.FSharp.Core.Unit Invoke(DomainTypes.BuildQueueTask x)
            {
                YieldEffects(ctx, func1.Invoke(x));
                // F# unit is represented as null here, so null is the result Iterate expects.
                return null;
            }
        }

        /// <summary>
        /// Yields each effect of an F# list in order. The loop stops when the current node's
        /// TailOrNull is null, which is true only for the empty list node.
        /// </summary>
        internal static void YieldEffects(DomainTypes.IContext ctx, FSharpList<DomainTypes.Effect> source)
        {
            FSharpList<DomainTypes.Effect> current = source;
            // Worked example: for [a; b], a is yielded while current is [a; b], b while current is
            // [b], and then current is empty with a null tail, so the loop ends. An empty source
            // yields nothing.
            for (FSharpList<DomainTypes.Effect> tail = current.TailOrNull; tail != null; tail = current.TailOrNull)
            {
                DomainTypes.Effect value = current.HeadOrDefault;
                ctx.Yield(value);
                current = tail;
            }
        }
        /// <summary>
        /// Folder for update's SeqModule.Fold: the accumulated core comes first and the action
        /// second.
        /// </summary>
        [Serializable]
        internal sealed class ActionApplier : OptimizedClosures.FSharpFunc<MothershipCore, MothershipAI.Action, MothershipCore>
        {
            public DomainTypes.IContext ctx;

            public DomainTypes.IWorld world;

            public DomainTypes.IProducer @this;

            internal ActionApplier(DomainTypes.IContext ctx, DomainTypes.IWorld world, DomainTypes.IProducer @this)
            {
                this.ctx = ctx;
                this.world = world;
                this.@this = @this;
            }

            public override MothershipCore Invoke(MothershipCore core, MothershipAI.Action action)
            {
                // The argument order is swapped here, because apply takes the action before the
                // core.
                return apply(ctx, world, this.@this, action, core);
            }
        }
    }
}
