/*
 * Drives unit behaviour around immutable core records that are copied with one field changed
 * rather than edited. UnitWiring builds shared AI objects and getter/setter pairs for KamiCore
 * once, when the type is first initialized, and holds small closures that copy a KamiCore or
 * advance a Kami's presentation state. WorkerCoreModule runs a worker each frame: update steps the
 * AI machine, moves the body, emits trail particles through two cooldowns, then passes the AI's
 * actions one by one through apply. apply either returns a changed copy of the core or yields
 * effects through the context. Orders reach perform directly or from the order queue via
 * PerformStep, and goTo replaces the AI machine instead of moving the body.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Telnobex.Unit;
using Ability = Telnobex.Common.DomainTypes.Ability;
using GroundBody = Telnobex.Behavior.DomainTypes.GroundBody;
using Particle = Telnobex.Presentation.DomainTypes.Particle;
using Queue = Telnobex.Unit.Component.DomainTypes.Queue;
using Tail = Telnobex.Presentation.DomainTypes.Tail;
using UpdateInfo = Telnobex.Common.DomainTypes.UpdateInfo;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using Unit = Microsoft.FSharp.Core.Unit;

namespace App.Spawning
{
	internal static class UnitWiring
	{
		/// <summary>
		/// One ActionMobile instance, built in the static constructor and held for the life of the
		/// process.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly Telnobex.Unit.UnitAi.IMobile<Telnobex.Unit.KamiAI.Action> DefaultMobileAI;

		/// <summary>
		/// Function from a mobile AI to its state machine, built from a WhileIdleFactory wrapped in
		/// DelayedBody.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly FSharpFunc<Telnobex.Unit.UnitAi.IMobile<Telnobex.Unit.KamiAI.Action>, Telnobex.Behavior.DomainTypes.StateMachine<Unit, Telnobex.Unit.UnitAi.IContext, Telnobex.Unit.KamiAI.Action>> MobileStateMachine;

		/// <summary>
		/// Getter and curried setter for a KamiCore's queue; the setter takes the new queue first,
		/// then the core, and returns a new core.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly Tuple<FSharpFunc<KamiCore, Queue>, FSharpFunc<Queue, FSharpFunc<KamiCore, KamiCore>>> QueueLens;

		/// <summary>
		/// Same getter/setter shape as QueueLens, for the core's ground body.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static readonly Tuple<FSharpFunc<KamiCore, GroundBody>, FSharpFunc<GroundBody, FSharpFunc<KamiCore, KamiCore>>> BodyLens;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static int Counter;

		static UnitWiring()
		{
			// The idle factory must exist before DelayedBody because it is passed to its
			// constructor; both are built once here, not per unit.
			DefaultMobileAI = new Telnobex.Unit.KamiAI.ActionMobile();
			FSharpFunc<Unit, FSharpFunc<Telnobex.Unit.UnitAi.IMobile<Telnobex.Unit.KamiAI.Action>, Telnobex.Behavior.DomainTypes.StateMachine<Unit, Telnobex.Unit.UnitAi.IContext, Telnobex.Unit.KamiAI.Action>>> whileIdle = new Telnobex.Unit.KamiAI.WhileIdleFactory();
			MobileStateMachine = new Telnobex.Unit.KamiAI.DelayedBody(whileIdle);
			QueueLens = new Tuple<FSharpFunc<KamiCore, Queue>, FSharpFunc<Queue, FSharpFunc<KamiCore, KamiCore>>>(
				new Telnobex.Unit.KamiCoreModule.QueueGetter(),
				new Telnobex.Unit.KamiCoreModule.QueueSetter());
			BodyLens = new Tuple<FSharpFunc<KamiCore, GroundBody>, FSharpFunc<GroundBody, FSharpFunc<KamiCore, KamiCore>>>(
				new Telnobex.Unit.KamiCoreModule.BodyGetter(),
				new Telnobex.Unit.KamiCoreModule.BodySetter());
		}

		/// <summary>
		/// Curried form of "copy this core with a new queue": it captures the core, and Invoke
		/// builds a fresh KamiCore that differs only in its last argument.
		/// </summary>
		[Serializable]
		internal sealed class KamiCoreWithQueue : FSharpFunc<Queue, KamiCore>
		{
			public KamiCore @this;

			internal KamiCoreWithQueue(KamiCore @this)
			{
				this.@this = @this;
			}

			public override KamiCore Invoke(Queue x)
			{
				return new KamiCore(@this.OwnerUnit, @this.BodyState, @this.HealthValue, @this.EnergyValue, @this.MineralsValue, @this.AiMachine, x);
			}
		}

		/// <summary>
		/// Captures a core and, on Invoke, copies it with the given double placed in the
		/// EnergyValue position; every other field is carried over unchanged.
		/// </summary>
		[Serializable]
		internal sealed class KamiCoreWithDouble : FSharpFunc<double, KamiCore>
		{
			public KamiCore @this;

			internal KamiCoreWithDouble(KamiCore @this)
			{
				this.@this = @this;
			}

			public override KamiCore Invoke(double x)
			{
				return new KamiCore(@this.OwnerUnit, @this.BodyState, @this.HealthValue, x, @this.MineralsValue, @this.AiMachine, @this.QueueSlot);
			}
		}

		/// <summary>
		/// Per-frame step that mutates a Kami in place, unlike the copying closures above: it
		/// stores the new core, advances the oscillator and updates both tails.
		/// </summary>
		[Serializable]
		internal sealed class UpdateTails : FSharpFunc<Unit, Unit>
		{
			public Kami @this;

			public Telnobex.DomainTypes.IContext ctx;

			public KamiCore newCore;

			internal UpdateTails(Kami @this, Telnobex.DomainTypes.IContext ctx, KamiCore newCore)
			{
				this.@this = @this;
				this.ctx = ctx;
				this.newCore = newCore;
			}

			public override Unit Invoke(Unit unitVar0)
			{
				// The core is assigned first, so the Pos and Rotation reads below happen after the
				// Kami already holds newCore.
				@this.core = newCore;
				// Oscillator wraps into [0, 1): with 0.95 and Dt 0.1, 1.05 % 1.0 gives about 0.05.
				@this.oscillator = (@this.oscillator + 1.0 * ctx.Dt) % 1.0;
				Kami first = this.@this;
				Tail tail = this.@this.tail1;
				// Both tails use the same dt, position and rotation, but each starts from its own
				// previous tail state.
				first.tail1 = Telnobex.Presentation.Tail.update(ctx.Dt, @this.Pos, this.@this.Rotation, tail);
				Kami second = this.@this;
				tail = this.@this.tail2;
				second.tail2 = Telnobex.Presentation.Tail.update(ctx.Dt, @this.Pos, this.@this.Rotation, tail);
				// F# unit is represented as null, so null is the normal return here.
				return null;
			}
		}

		/// <summary>
		/// Adapts ctx.Yield into a function value, so a particle producer can emit particles
		/// straight into the context.
		/// </summary>
		[Serializable]
		internal sealed class YieldParticle : FSharpFunc<Particle.Any, Unit>
		{
			public Telnobex.DomainTypes.IContext ctx;

			[DebuggerNonUserCode]
			internal YieldParticle(Telnobex.DomainTypes.IContext ctx)
			{
				this.ctx = ctx;
			}

			public override Unit Invoke(Particle.Any arg00)
			{
				ctx.Yield(arg00);
				return null;
			}
		}
	}
}
namespace Telnobex.Unit
{
	[CompilationMapping(SourceConstructFlags.Module)]
	public static partial class WorkerCoreModule
	{
		/// <summary>
		/// Getter/setter pair for a WorkerCore's queue, returned from WorkerBindings on each read.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Value)]
		public static Tuple<FSharpFunc<WorkerCore, Queue>, FSharpFunc<Queue, FSharpFunc<WorkerCore, WorkerCore>>> queue
		{
			get
			{
				return global::App.Spawning.WorkerBindings.QueueStep;
			}
		}

		/// <summary>
		/// Getter/setter pair for a WorkerCore's ground body, returned from WorkerBindings on each
		/// read.
		/// </summary>
		[CompilationMapping(SourceConstructFlags.Value)]
		public static Tuple<FSharpFunc<WorkerCore, GroundBody>, FSharpFunc<GroundBody, FSharpFunc<WorkerCore, WorkerCore>>> body
		{
			get
			{
				return global::App.Spawning.WorkerBindings.GroundStep;
			}
		}

		/// <summary>
		/// Applies one ability order at a target position. PerformStep hands this to Queue.consume,
		/// so orders taken from the queue run through here.
		/// </summary>
		[CompilationArgumentCounts(new int[]
		{
			1,
			1,
			1
		})]
		public static WorkerCore perform(Ability action, Vec pos, WorkerCore core)
		{
			// Move and attack-move orders both send the worker to the target position; any ability
			// that is not move, attack-move or stop returns the core unchanged.
			if (action.IsMove)
			{
				// Both branches hand back a core with a new AI machine; the body is not moved
				// directly.
				return goTo(core, pos);
			}
			if (action.IsAttackMove)
			{
				return goTo(core, pos);
			}
			if (action.Tag != Ability.Tags.Stop)
			{
				return core;
			}
			// A stop order sets the body's goal to its own current position and resets the AI
			// machine to idle, while the queue, cooldowns and oscillator value are kept.
			return new WorkerCore(core.OwnerUnit, global::Telnobex.Behavior.GroundBody.goTo(core.BodyState.pos, core.BodyState), core.HealthValue, core.MineralsValue, core.RepulsionFlag, WorkerAI.idleImpl.Invoke(WorkerAI.config), core.QueueSlot, core.ParticleCooldown1, core.ParticleCooldown2, core.LfoValue);
		}

		/// <summary>
		/// Sends the worker to pos through its AI: mineImpl mines the resources found there and
		/// carries their minerals home, or, when there are none, walks to pos and idles.
		/// </summary>
		public static WorkerCore goTo(WorkerCore core, Vec pos)
		{
			// Only the AI machine changes here. The body's goal moves later, when update steps the
			// new machine and apply handles a GoTo action it emits.
			return new WorkerCore(core.OwnerUnit, core.BodyState, core.HealthValue, core.MineralsValue, core.RepulsionFlag, WorkerAI.mineImpl(pos, global::Telnobex.Behavior.GroundBody.targetDelta).Invoke(WorkerAI.config), core.QueueSlot, core.ParticleCooldown1, core.ParticleCooldown2, core.LfoValue);
		}

		/// <summary>
		/// One frame: the AI steps, the body moves, trail particles come out (sideways while the
		/// worker is locked to a field, behind it while walking), and the AI's actions are applied
		/// in order. The actions are handed back for the worker's log.
		/// </summary>
		public static Tuple<WorkerCore, Microsoft.FSharp.Collections.FSharpList<WorkerAI.Action>> update(DomainTypes.IContext ctx, DomainTypes.IWorld world, WorkerCore core)
		{
			// The step yields a pair: Item1 is the next AI machine, Item2 the list of actions it
			// wants this frame.
			var stepped = global::Telnobex.Behavior.StateMachine.step<UnitAi.Context, Microsoft.FSharp.Core.Unit, WorkerAI.Action>().Invoke(new UnitAi.Context(ctx.Dt, world, ctx.Random, core.OwnerUnit)).Invoke(core.AiMachine);
			// The body moves with the repulsion flag as it was before this frame's actions, so a
			// SetRepulsion below only affects the next frame.
			GroundBody body = new RepulseStep(world, new UpdateInfo(ctx.Dt, ctx.Random), core.RepulsionFlag).Invoke(core.BodyState);
			// LfoValue wraps into [0, 1): with 0.9 and Dt 0.25, 1.15 % 1.0 gives 0.15.
			WorkerCore moved = new WorkerCore(core.OwnerUnit, body, core.HealthValue, core.MineralsValue, core.RepulsionFlag, stepped.Item1, core.QueueSlot, core.ParticleCooldown1, core.ParticleCooldown2, (core.LfoValue + ctx.Dt) % 1.0);
			// The particle closures read the core through this ref when triggered, so they see the
			// moved body, not the one from before this frame.
			FSharpRef<WorkerCore> current = new FSharpRef<WorkerCore>(moved);
			// Both cooldowns tick every frame, even when no particle is triggered, so they count
			// down while idle.
			global::Telnobex.Behavior.CooldownCore pairCooldown = global::Telnobex.Behavior.CooldownCoreModule.update(ctx.Dt, core.ParticleCooldown1);
			global::Telnobex.Behavior.CooldownCore tailCooldown = global::Telnobex.Behavior.CooldownCoreModule.update(ctx.Dt, core.ParticleCooldown2);
			if (world.IsLocked(core.OwnerUnit))
			{
				// trigger returns a pair whose first item is the cooldown after the attempt; only
				// that item is kept.
				pairCooldown = global::Telnobex.Behavior.CooldownCoreModule.trigger<Microsoft.FSharp.Core.Unit>(new TailPairYield(ctx, current), pairCooldown).Item1;
			}
			// A single trail is emitted only while the body has a destination; a locked worker
			// with a destination can emit both kinds in one frame.
			if (body.dest != null)
			{
				tailCooldown = global::Telnobex.Behavior.CooldownCoreModule.trigger<Microsoft.FSharp.Core.Unit>(new TailYield(ctx, current), tailCooldown).Item1;
			}
			// Cooldowns are put back before the actions run, so apply works on a core that already
			// has this frame's particle timing.
			WorkerCore result = new WorkerCore(moved.OwnerUnit, moved.BodyState, moved.HealthValue, moved.MineralsValue, moved.RepulsionFlag, moved.AiMachine, moved.QueueSlot, pairCooldown, tailCooldown, moved.LfoValue);
			foreach (WorkerAI.Action action in stepped.Item2)
			{
				// Actions are applied in list order, each seeing the core left by the one before;
				// a GoTo here only sets the goal, and movement toward it starts next frame.
				result = apply(ctx, result, action);
			}
			// The returned list is the AI's raw action list, not a record of what apply changed.
			return Tuple.Create(result, stepped.Item2);
		}

		/// <summary>
		/// A worker's action: GoTo moves the body, TryStartMining locks worker and field together,
		/// FinishMining takes 5 minerals from the field and frees it, Deposit hands the carried
		/// minerals to the player, Unlock frees the worker, SetRepulsion switches pushing, and
		/// Consume runs the next queued order.
		/// </summary>
		internal static WorkerCore apply(DomainTypes.IContext ctx, WorkerCore core, WorkerAI.Action action)
		{
			// Several cases only yield effects and return the core unchanged; whatever they cause,
			// such as locking or a mineral transfer, happens outside this method.
			switch (action.Tag)
			{
				case 0:
					return new WorkerCore(core.OwnerUnit, global::Telnobex.Behavior.GroundBody.goTo(((WorkerAI.Action.GoTo)action).item, core.BodyState), core.HealthValue, core.MineralsValue, core.RepulsionFlag, core.AiMachine, core.QueueSlot, core.ParticleCooldown1, core.ParticleCooldown2, core.LfoValue);
				case 1:
					ctx.Yield(DomainTypes.Effect.NewTryLock(core.OwnerUnit, ((WorkerAI.Action.TryStartMining)action).item));
					return core;
				case 2:
					// The transfer is yielded before the unlock, so the 5 minerals move while the
					// worker still holds the field.
					ctx.Yield(DomainTypes.Effect.NewTransferMinerals(5, ((WorkerAI.Action.FinishMining)action).item, core.OwnerUnit));
					ctx.Yield(DomainTypes.Effect.NewUnlock(core.OwnerUnit));
					return core;
				case 3:
					// The carried amount is yielded as it is, even when it is 0, and the core's
					// minerals are then reset to 0.
					ctx.Yield(DomainTypes.Effect.NewYieldMinerals(core.MineralsValue));
					return new WorkerCore(core.OwnerUnit, core.BodyState, core.HealthValue, 0, core.RepulsionFlag, core.AiMachine, core.QueueSlot, core.ParticleCooldown1, core.ParticleCooldown2, core.LfoValue);
				case 4:
					ctx.Yield(DomainTypes.Effect.NewUnlock(core.OwnerUnit));
					return core;
				case 5:
					return new WorkerCore(core.OwnerUnit, core.BodyState, core.HealthValue, core.MineralsValue, ((WorkerAI.Action.SetRepulsion)action).item, core.AiMachine, core.QueueSlot, core.ParticleCooldown1, core.ParticleCooldown2, core.LfoValue);
				default:
					// Any tag above 5 falls here; Queue.consume gets PerformStep so the queued
					// order is carried out through perform.
					return Component.Queue.consume<WorkerCore>(new PerformStep(), core);
			}
		}

		/// <summary>
		/// A small trail particle at the body's back, drifting away at angle.
		/// </summary>
		public static Particle.Any tail(Telnobex.Common.DomainTypes.IRandom random, double angle, GroundBody body)
		{
			// The back point is one radius behind the centre: with the body at (10, 0), rotation 0
			// and radius 3, it is (7, 0).
			Vec back = body.pos - global::Telnobex.Geometry.Vec.rotate(body.rotation, global::Telnobex.Geometry.DomainTypes.vec(body.radius, 0.0));
			// Velocity is a speed of 20 rotated to angle, so angle alone sets the drift direction.
			return Particle.Any.NewSimple(new Particle.Simple(back, global::Telnobex.Presentation.Color.ally, 0.49f, global::Telnobex.Geometry.Vec.rotate(angle, global::Telnobex.Geometry.DomainTypes.vec(20.0, 0.0)), global::Telnobex.Presentation.DomainTypes.SpriteImage.WhiteSquare, 4.0, 0.4, 0.4, random.Float() * global::Common.Pi, 5.0));
		}

		/// <summary>
		/// Getter half of the worker queue pair: it reads QueueSlot without copying.
		/// </summary>
		[Serializable]
		internal sealed class WorkerCoreQueueGetter : FSharpFunc<WorkerCore, Queue>
		{
			[DebuggerNonUserCode]
			internal WorkerCoreQueueGetter()
			{
			}

			public override Queue Invoke(WorkerCore x)
			{
				return x.QueueSlot;
			}
		}

		/// <summary>
		/// Setter half of the worker queue pair: it takes the new queue, then the core, and returns
		/// a copy with only QueueSlot replaced.
		/// </summary>
		[Serializable]
		internal sealed class WorkerCoreWithQueue : OptimizedClosures.FSharpFunc<Queue, WorkerCore, WorkerCore>
		{
			[DebuggerNonUserCode]
			internal WorkerCoreWithQueue()
			{
			}

			public override WorkerCore Invoke(Queue f, WorkerCore x)
			{
				return new WorkerCore(x.OwnerUnit, x.BodyState, x.HealthValue, x.MineralsValue, x.RepulsionFlag, x.AiMachine, f, x.ParticleCooldown1, x.ParticleCooldown2, x.LfoValue);
			}
		}

		/// <summary>
		/// Getter half of the worker body pair: it returns BodyState.
		/// </summary>
		[Serializable]
		internal sealed class WorkerCoreBodyGetter : FSharpFunc<WorkerCore, GroundBody>
		{
			[DebuggerNonUserCode]
			internal WorkerCoreBodyGetter()
			{
			}

			public override GroundBody Invoke(WorkerCore x)
			{
				return x.BodyState;
			}
		}

		/// <summary>
		/// Setter half of the worker body pair: it returns a copy with only BodyState replaced.
		/// </summary>
		[Serializable]
		internal sealed class WorkerCoreWithBody : OptimizedClosures.FSharpFunc<GroundBody, WorkerCore, WorkerCore>
		{
			[DebuggerNonUserCode]
			internal WorkerCoreWithBody()
			{
			}

			public override WorkerCore Invoke(GroundBody f, WorkerCore x)
			{
				return new WorkerCore(x.OwnerUnit, f, x.HealthValue, x.MineralsValue, x.RepulsionFlag, x.AiMachine, x.QueueSlot, x.ParticleCooldown1, x.ParticleCooldown2, x.LfoValue);
			}
		}

		[Serializable]
		internal sealed partial class RepulseStep : FSharpFunc<GroundBody, GroundBody>
		{
			public DomainTypes.IWorld world;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public UpdateInfo info;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public bool repulse;

			[DebuggerNonUserCode]
			internal RepulseStep(DomainTypes.IWorld world, UpdateInfo info, bool repulse)
			{
				this.world = world;
				this.info = info;
				this.repulse = repulse;
			}

			public override GroundBody Invoke(GroundBody body)
			{
				return global::Telnobex.Behavior.GroundBody.Detail.update(repulse, info, world, body);
			}
		}

		/// <summary>
		/// Curried form of GroundBody.goTo that captures the target position.
		/// </summary>
		[Serializable]
		internal sealed class GoToStep : FSharpFunc<GroundBody, GroundBody>
		{
			public Vec pos;

			[DebuggerNonUserCode]
			internal GoToStep(Vec pos)
			{
				this.pos = pos;
			}

			public override GroundBody Invoke(GroundBody body)
			{
				return global::Telnobex.Behavior.GroundBody.goTo(pos, body);
			}
		}

		/// <summary>
		/// Adapts perform into the three-argument closure shape that Queue.consume calls.
		/// </summary>
		[Serializable]
		internal sealed class PerformStep : OptimizedClosures.FSharpFunc<Ability, Vec, WorkerCore, WorkerCore>
		{
			[DebuggerNonUserCode]
			internal PerformStep()
			{
			}

			public override WorkerCore Invoke(Ability action, Vec pos, WorkerCore core)
			{
				return WorkerCoreModule.perform(action, pos, core);
			}
		}

		[Serializable]
		internal sealed class TailPairYield : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
		{
			public DomainTypes.IContext ctx;

			public FSharpRef<WorkerCore> core;

			[DebuggerNonUserCode]
			internal TailPairYield(DomainTypes.IContext ctx, FSharpRef<WorkerCore> core)
			{
				this.ctx = ctx;
				this.core = core;
			}

			public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit _arg1)
			{
				// 90/180*Pi is a quarter turn, so with rotation 0 the two angles are Pi/2 and
				// -Pi/2, at right angles to the facing.
				double num = core.contents.BodyState.rotation + 90.0 / 180.0 * global::Common.Pi;
				double num2 = core.contents.BodyState.rotation - 90.0 / 180.0 * global::Common.Pi;
				// The -90 degree particle is yielded first, then the +90 one, both from the same
				// back point.
				ctx.Yield(WorkerCoreModule.tail(ctx.Random, num2, core.contents.BodyState));
				ctx.Yield(WorkerCoreModule.tail(ctx.Random, num, core.contents.BodyState));
				return null;
			}
		}

		[Serializable]
		internal sealed class TailYield : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>
		{
			public DomainTypes.IContext ctx;

			public FSharpRef<WorkerCore> core;

			[DebuggerNonUserCode]
			internal TailYield(DomainTypes.IContext ctx, FSharpRef<WorkerCore> core)
			{
				this.ctx = ctx;
				this.core = core;
			}

			public override Microsoft.FSharp.Core.Unit Invoke(Microsoft.FSharp.Core.Unit _arg2)
			{
				// The single trail particle drifts along the body's current rotation, starting
				// from its back point.
				ctx.Yield(WorkerCoreModule.tail(ctx.Random, core.contents.BodyState.rotation, core.contents.BodyState));
				return null;
			}
		}
	}
}
