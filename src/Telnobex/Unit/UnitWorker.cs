/*
 * Models a friendly mining unit whose whole state lives in a WorkerCore. Worker changes that state
 * by building a new core and assigning it back. Damage and Store copy every field but one, the Pos
 * setter goes through composed Aether lenses, and Command hands the core to Queue.command. Update
 * computes the next core and the tick's AI actions through WorkerCoreModule.update, then returns
 * them inside a WorkerBindings.ApplyActions function object. While the world reports the worker as
 * locked, its tags gain InUse and its sprite wobbles.
 */
namespace Telnobex.Unit
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using App.Spawning;
    using static Telnobex.Common.DomainTypes;
    using Behavior;
    using static Telnobex.Behavior.DomainTypes;
    using static Telnobex.Unit.Component.DomainTypes;
    using static Telnobex.DomainTypes;
    using static Telnobex.Geometry.DomainTypes;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using Presentation;
    using static Telnobex.Presentation.DomainTypes;
    using GroundBody = Telnobex.Behavior.DomainTypes.GroundBody;
    using static global::Common;

    /// <summary>
    /// Worker unit state.
    /// </summary>
    [Serializable]
    public sealed partial class WorkerCore :
        IWithQueue<WorkerCore> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal IUnit OwnerUnit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal GroundBody BodyState;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int HealthValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int MineralsValue;
        /// <summary>
        /// The Worker constructor passes true, and RepulsionEnabled exposes this flag unchanged.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool RepulsionFlag;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal StateMachine<Microsoft.FSharp.Core.Unit,UnitAi.Context,WorkerAI.Action> AiMachine;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Queue QueueSlot;
        /// <summary>
        /// The Worker constructor creates the two cooldowns with 0.2 and 0.1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CooldownCore ParticleCooldown1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CooldownCore ParticleCooldown2;
        /// <summary>
        /// The Worker constructor starts this at 0.0, and Render uses it as the phase of the
        /// locked-state wobble.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal double LfoValue;

        /// <summary>
        /// Each argument is stored as given. Worker relies on this by passing every field of the
        /// old core and changing just one of them.
        /// </summary>
        public WorkerCore(IUnit OwnerUnit, GroundBody BodyState, int HealthValue, int MineralsValue, bool RepulsionFlag, StateMachine<Microsoft.FSharp.Core.Unit,UnitAi.Context,WorkerAI.Action> AiMachine, Queue QueueSlot, CooldownCore ParticleCooldown1, CooldownCore ParticleCooldown2, double LfoValue)
        {
            this.OwnerUnit = OwnerUnit;
            this.BodyState = BodyState;
            this.HealthValue = HealthValue;
            this.MineralsValue = MineralsValue;
            this.RepulsionFlag = RepulsionFlag;
            this.AiMachine = AiMachine;
            this.QueueSlot = QueueSlot;
            this.ParticleCooldown1 = ParticleCooldown1;
            this.ParticleCooldown2 = ParticleCooldown2;
            this.LfoValue = LfoValue;
        }

        public IUnit This
        {
            get
            {
                return this.OwnerUnit;
            }
        }

        public GroundBody Body
        {
            get
            {
                return this.BodyState;
            }
        }

        public int Health
        {
            get
            {
                return this.HealthValue;
            }
        }

        public int Minerals
        {
            get
            {
                return this.MineralsValue;
            }
        }

        public bool RepulsionEnabled
        {
            get
            {
                return this.RepulsionFlag;
            }
        }

        public StateMachine<Microsoft.FSharp.Core.Unit,UnitAi.Context,WorkerAI.Action> Ai
        {
            get
            {
                return this.AiMachine;
            }
        }

        public Queue Queue
        {
            get
            {
                return this.QueueSlot;
            }
        }

        public CooldownCore ParticleCd1
        {
            get
            {
                return this.ParticleCooldown1;
            }
        }

        public CooldownCore ParticleCd2
        {
            get
            {
                return this.ParticleCooldown2;
            }
        }

        public double Lfo
        {
            get
            {
                return this.LfoValue;
            }
        }

        /// <summary>
        /// Returns the debug string.
        /// </summary>
        /// <returns>The debug string.</returns>
        public override string ToString()
        {
            // F# "%+A" structured formatting prints every field of the core.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<WorkerCore, string>>(new PrintfFormat<FSharpFunc<WorkerCore, string>, Microsoft.FSharp.Core.Unit, string, string, WorkerCore>("%+A")).Invoke(this);
        }

        Proxy<WorkerCore, Queue> IWithQueue<WorkerCore>.Queue
        {
            get
            {
                // A new proxy is built on each read, from a WorkerBindings.CoreWithQueue wrapping
                // this core and the queue value held at that moment.
                return new Proxy<WorkerCore, Queue>(new WorkerBindings.CoreWithQueue(this), this.QueueSlot);
            }
        }
    }

    /// <summary>
    /// Worker unit; capable of mining
    /// </summary>
    [Serializable]
    public partial class Worker :
        IUnit {
        internal IWorld world;
        internal WorkerCore core;
        internal Microsoft.Xna.Framework.Graphics.Texture2D texture;
        internal int initLevel;
        /// <summary>
        /// Each worker gets its own empty list. ActionLog returns this same list object, not a
        /// copy.
        /// </summary>
        internal List<WorkerAI.Action> actionLog = new List<WorkerAI.Action>();

        /// <summary>
        /// A worker starts with 50 health, carrying nothing, idle.
        /// </summary>
        public Worker(IWorld world, Vec pos)
        {
            this.world = world;
            // The texture is looked up once by the name "Worker" and reused by Render and UIInfo.
            this.texture = world.ResourceManager.Texture("Worker");
            // The starting health of 50 matches the maximum of the UIInfo gauge. Minerals start at
            // 0, repulsion is on, the AI begins from WorkerAI.idleImpl applied to WorkerAI.config,
            // and the queue starts empty.
            this.core = new WorkerCore(this, new GroundBody(this, pos, null, 0.0, null, 100.0, 10.0, Vec.Zero), 50, 0, true, WorkerAI.idleImpl.Invoke(WorkerAI.config), Component.Queue.empty, Behavior.CooldownCoreModule.create(0.2), Behavior.CooldownCoreModule.create(0.1), 0.0);
        }

        /// <summary>
        /// Gets tags.
        /// </summary>
        public override FSharpSet<Telnobex.DomainTypes.Tag> Tags
        {
            get
            {
                // A new set is built on each read and always holds Collidable and Miner.
                FSharpSet<Telnobex.DomainTypes.Tag> tags = new FSharpSet<Telnobex.DomainTypes.Tag>(new List<Telnobex.DomainTypes.Tag>(new Telnobex.DomainTypes.Tag[] { Telnobex.DomainTypes.Tag.Collidable, Telnobex.DomainTypes.Tag.Miner }));
                // FSharpSet.Add returns a new set, so InUse appears only in this result, and only
                // while the world reports this worker as locked.
                if (this.world.IsLocked(this))
                    return tags.Add(Telnobex.DomainTypes.Tag.InUse);
                return tags;
            }
        }

        /// <summary>
        /// Gets if dead.
        /// </summary>
        public override bool Dead
        {
            get
            {
                // Health is not clamped, so it can go below zero. For example, 50 health followed
                // by Damage(60) leaves -10, and Dead is true.
                return this.core.HealthValue <= 0;
            }
        }

        /// <summary>
        /// Gets or sets pos.
        /// </summary>
        public override Vec Pos
        {
            get
            {
                return this.core.BodyState.pos;
            }

            set
            {
                Worker c = this;
                WorkerCore a = this.core;
                // Composes the lens to the core's body with the lens to the body's position,
                // giving one lens from the core straight to its position.
                Tuple<FSharpFunc<WorkerCore, Vec>,FSharpFunc<Vec, FSharpFunc<WorkerCore, WorkerCore>>> b = Aether.Compose.Lens.op_GreaterMinusGreater<GroundBody, Vec, WorkerCore>(Aether.Compose.Lens.Lens, Telnobex.Behavior.GroundBody.pos).Invoke(WorkerCoreModule.body);
                // Setting through the composed lens yields a new core that differs from the old
                // one only in its position, and that core replaces the current one.
                c.core = Aether.Optic.Set.op_HatEquals<WorkerCore, Vec>(Aether.Optic.Set.Set, b).Invoke(value).Invoke(a);
            }
        }

        /// <summary>
        /// Commands the unit.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1,1 })]
        public override void Command(IContext _ctx, Tuple<AbilityScheduling,Ability,Vec> command)
        {
            // The tuple's three items are passed on as the scheduling, the ability and the target
            // position, together with the predicate and PerformAbility binding objects. The core
            // that comes back replaces the current one.
            this.core = Component.Queue.command<WorkerCore>(new WorkerBindings.FalseAbilityPredicate(), new WorkerBindings.PerformAbility(), command.Item1, command.Item2, command.Item3, this.core);
        }

        /// <summary>
        /// Performs a game tick.
        /// </summary>
        /// <returns>A function that applies the tick's result.</returns>
        public override FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(IContext ctx)
        {
            // update returns a pair: the next core and the AI actions for this tick.
            Tuple<WorkerCore, FSharpList<WorkerAI.Action>> a = WorkerCoreModule.update(ctx, this.world, this.core);
            WorkerCore b = a.Item1;
            var action = a.Item2;
            // This method does not assign the new core itself. The returned function object holds
            // the worker, the context, the new core and the actions, and this.core keeps its old
            // value until the caller invokes that function.
            return new WorkerBindings.ApplyActions(this, ctx, b, action);
        }

        /// <summary>
        /// Gets radius.
        /// </summary>
        public override double Radius
        {
            get
            {
                return this.core.BodyState.radius;
            }
        }

        /// <summary>
        /// Gets team.
        /// </summary>
        public override Team Team
        {
            get
            {
                return Team.Friendly;
            }
        }

        /// <summary>
        /// Renders the unit.
        /// </summary>
        [CompilationArgumentCounts(new int[] { 1,1,1 })]
        public override void Render(Renderer renderer, Settings settings, Telnobex.DomainTypes.Selection selection)
        {
            double a;
            // The wobble applies only while the world locks this worker. Otherwise the rotation
            // offset is zero.
            if (this.world.IsLocked(this))
            {
                // The product of LfoValue and 10π is used as a sine angle. For example, LfoValue
                // 0.05 gives 0.5π, so b is 1.
                double c = this.core.LfoValue * 10.0 * global::Common.Pi;
                double b = Math.Sin(c);
                // The offset is the Oscillate result for LfoValue times tau, scaled by 0.07π
                // radians and by the sine above. When that sine is 0, the sprite is not rotated.
                a = WorkerBindings.Oscillate(this.core.LfoValue * global::Common.Tau) * global::Common.Pi * 0.07 * b;
            }
            else
            {
                a = 0.0;
            }
            double d = a;
            // The sprite is drawn at the body's position, with width and height each twice the
            // radius. Its rotation is the body's rotation plus the wobble, and its colour comes
            // from the selection.
            renderer.sprites.Add(new Sprite(SpriteTarget.NewWorld((this.core.BodyState.pos, Geometry.Vec.xy(this.Radius) * 2.0)), this.core.BodyState.rotation + d, Unit.color(selection, this), 0.5f, SpriteImage.NewTexture(this.texture)));
            // The collision body overlay is drawn only when debugMode is set.
            if (settings.debugMode)
                Behavior.GroundBody.render(renderer, this.core.BodyState);
        }

        /// <summary>
        /// Gets range.
        /// </summary>
        public override double Range
        {
            get
            {
                // A range of 0 is reported for this unit.
                return 0.0;
            }
        }

        /// <summary>
        /// Gets ability group.
        /// </summary>
        public override FSharpOption<Telnobex.DomainTypes.AbilityGroup> AbilityGroup
        {
            get
            {
                return FSharpOption<Telnobex.DomainTypes.AbilityGroup>.Some(Telnobex.DomainTypes.AbilityGroup.WorkerGroup);
            }
        }

        /// <summary>
        /// Gets spot range.
        /// </summary>
        public override double SpotRange
        {
            get
            {
                // Both spot range and vision range are fixed at 500.
                return 500.0;
            }
        }

        /// <summary>
        /// Gets vision range.
        /// </summary>
        public override double VisionRange
        {
            get
            {
                return 500.0;
            }
        }

        /// <summary>
        /// Applies damage to the unit.
        /// </summary>
        /// <param name="amount">The health to subtract.</param>
        public override void Damage(int amount)
        {
            Worker b = this;
            WorkerCore a = this.core;
            // The new health is the current health minus amount. Nothing clamps it, so a negative
            // amount raises health, even past the starting 50.
            b.core = new WorkerCore(a.OwnerUnit, a.BodyState, this.core.HealthValue - amount, a.MineralsValue, a.RepulsionFlag, a.AiMachine, a.QueueSlot, a.ParticleCooldown1, a.ParticleCooldown2, a.LfoValue);
        }

        /// <summary>
        /// Gets ui info for the hud.
        /// </summary>
        public override UnitUIInfo UIInfo
        {
            get
            {
                // The HUD gauge shows the current health against a fixed maximum of 50, the same
                // as the starting health.
                return new UnitUIInfo("Worker", FSharpOption<Gauge<int,int>>.Some(new Gauge<int,int>(this.core.HealthValue, 50)), null, null, this.texture, 0.8, this.core.BodyState.rotation);
            }
        }

        /// <summary>
        /// Gets dest.
        /// </summary>
        public FSharpOption<Vec> Dest
        {
            get
            {
                // Returns the body's destination option as stored.
                return this.core.BodyState.dest;
            }
        }

        /// <summary>
        /// Gets rotation.
        /// </summary>
        public double Rotation
        {
            get
            {
                return this.core.BodyState.rotation;
            }
        }

        /// <summary>
        /// Called when the unit dies.
        /// </summary>
        public override void OnDeath(IContext ctx)
        {
            // Death particles are created at the worker's position and radius with its second
            // colour, and each one goes to a YieldParticle built from ctx.
            SeqModule.Iterate(new WorkerBindings.YieldParticle(ctx), Presentation.Particle.death(this.world.ResourceManager, ctx.Random, this.Pos, this.Radius, Unit.color2(this)));
        }

        /// <summary>
        /// Store some mineral.
        /// </summary>
        /// <param name="mineralAmount">The carried mineral amount.</param>
        public void Store(int mineralAmount)
        {
            Worker b = this;
            WorkerCore a = this.core;
            // The carried amount is replaced, not added to. For example, carrying 3 and calling
            // Store(5) leaves 5.
            b.core = new WorkerCore(a.OwnerUnit, a.BodyState, a.HealthValue, mineralAmount, a.RepulsionFlag, a.AiMachine, a.QueueSlot, a.ParticleCooldown1, a.ParticleCooldown2, a.LfoValue);
        }

        /// <summary>
        /// Gets action log.
        /// </summary>
        public List<WorkerAI.Action> ActionLog
        {
            get
            {
                // Callers get the worker's own list, so any change they make to it is seen by
                // every other reader.
                return this.actionLog;
            }
        }
    }
}
