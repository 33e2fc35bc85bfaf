/*
 * Defines a flying ranged unit in two parts: an immutable Core record holding its health, flying
 * body, cooldowns, AI state machine, team, command queue and timed buffs, and a mutable Shell that
 * owns one Core and presents it to the world through IUnit and IBuffable. Shell changes its state
 * by replacing the Core with a modified copy made with `with`, never by editing it in place.
 * Core's interface properties hand out Proxy values that pair a field with a function rebuilding
 * the record, so generic Ranged, Buffs and Queue components can update one field without knowing
 * the whole type. Update computes the next Core and returns a function that commits it later.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Buff = Telnobex.DomainTypes.Buff;
using static Telnobex.DomainTypes;
using UnitUIInfo = Telnobex.DomainTypes.UnitUIInfo;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using AbilityGroup = Telnobex.DomainTypes.AbilityGroup;
using CooldownCore = Telnobex.Behavior.CooldownCore;

namespace Telnobex.Unit {

    public static class Wraith {

        /// <summary>
        /// Each explicit interface property returns a Proxy holding the current field value and a
        /// converter that returns a copy of this record with that field replaced.
        /// </summary>
        [Serializable]
        public sealed record Core(
                IUnit This,
                int Health,
                Behavior.DomainTypes.FlyingBody Body,
                CooldownCore Cooldown,
                CooldownCore ParticleCooldown,
                Microsoft.Xna.Framework.Graphics.Texture2D ParticleTexture,
                Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.Context, Component.DomainTypes.RangedAI.Action> Ai,
                Team Team,
                Component.DomainTypes.Queue Queue,
                FSharpList<Tuple<Buff, double>> Buffs
            ) : Component.DomainTypes.IWithThis, Component.DomainTypes.IWithProjectileLauncher<Core>, Component.DomainTypes.IWithQueue<Core>, Component.DomainTypes.IWithBuffs<Core>, Component.DomainTypes.IRanged<Core> {

            Microsoft.Xna.Framework.Graphics.Texture2D Component.DomainTypes.IRanged<Wraith.Core>.ParticleTexture => this.ParticleTexture;

            Team Component.DomainTypes.IRanged<Wraith.Core>.Team => this.Team;

            /// <summary>
            /// The converter closes over this instance, so applying it rebuilds from the record the
            /// proxy was taken from, not from any later copy.
            /// </summary>
            Component.DomainTypes.Proxy<Wraith.Core, Behavior.DomainTypes.FlyingBody> Component.DomainTypes.IRanged<Wraith.Core>.Body => new(FSharpFunc<Behavior.DomainTypes.FlyingBody, Core>.FromConverter(p => this with { Body = p }), Body);

            /// <summary>
            /// Shares the same Cooldown field as the launcher's Cooldown proxy below, so ranged
            /// logic and projectile firing read and reset one timer.
            /// </summary>
            Component.DomainTypes.Proxy<Core, CooldownCore> Component.DomainTypes.IRanged<Core>.Cooldown => new(FSharpFunc<CooldownCore, Core>.FromConverter(p => this with { Cooldown = p }), Cooldown);

            /// <summary>
            /// Kept separate from Cooldown so particle emission runs on its own timer.
            /// </summary>
            Component.DomainTypes.Proxy<Core, CooldownCore> Component.DomainTypes.IRanged<Core>.ParticleCooldown => new(FSharpFunc<CooldownCore, Core>.FromConverter(p => this with { ParticleCooldown = p }), ParticleCooldown);

            Component.DomainTypes.Proxy<Core, Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.Context, Component.DomainTypes.RangedAI.Action>> Component.DomainTypes.IRanged<Core>.Ai => new(FSharpFunc<Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, UnitAi.Context, Component.DomainTypes.RangedAI.Action>, Core>.FromConverter(p => this with { Ai = p }), Ai);

            Component.DomainTypes.Proxy<Core, FSharpList<Tuple<Buff, double>>> Component.DomainTypes.IWithBuffs<Wraith.Core>.Buffs => new(FSharpFunc<FSharpList<Tuple<Buff, double>>, Core>.FromConverter(p => this with { Buffs = p }), Buffs);

            Component.DomainTypes.Proxy<Core, Component.DomainTypes.Queue> Component.DomainTypes.IWithQueue<Wraith.Core>.Queue => new(FSharpFunc<Component.DomainTypes.Queue, Core>.FromConverter(p => this with { Queue = p }), Queue);

            Component.DomainTypes.Proxy<Core, CooldownCore> Component.DomainTypes.IWithProjectileLauncher<Wraith.Core>.Cooldown => new(FSharpFunc<CooldownCore, Core>.FromConverter(p => this with { Cooldown = p }), Cooldown);

            Geometry.DomainTypes.Vec Component.DomainTypes.IWithProjectileLauncher<Wraith.Core>.Pos => this.Body.pos;

            /// <summary>
            /// Every projectile uses this fixed damage and the fixed speed below; buffs do not
            /// change them here.
            /// </summary>
            int Component.DomainTypes.IWithProjectileLauncher<Wraith.Core>.Damage => 10;

            double Component.DomainTypes.IWithProjectileLauncher<Wraith.Core>.Speed => 200;
            IUnit Component.DomainTypes.IWithThis.This => this.This;

            /// <summary>
            /// Formats the record with F# `%+A` structured printing, which lists every field.
            /// </summary>
            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Core, string>, Microsoft.FSharp.Core.Unit, string, string, Core>("%+A")).Invoke(this);
        }
        /// <summary>
        /// Getter and curried setter (new body, then core) in the tuple form Aether lenses use; the
        /// Pos setter composes it with the FlyingBody position lens.
        /// </summary>
        public static Tuple<FSharpFunc<Core, Behavior.DomainTypes.FlyingBody>, FSharpFunc<Behavior.DomainTypes.FlyingBody, FSharpFunc<Core, Core>>>
            body { get; } = new Tuple<FSharpFunc<Core, Behavior.DomainTypes.FlyingBody>, FSharpFunc<Behavior.DomainTypes.FlyingBody, FSharpFunc<Core, Core>>>
                (
                    FSharpFunc<Core, Behavior.DomainTypes.FlyingBody>.FromConverter(x => x.Body),
                    FSharpFunc<Behavior.DomainTypes.FlyingBody, FSharpFunc<Core, Core>>.FromConverter(f => FSharpFunc<Core, Core>.FromConverter(x => x with { Body = f }))
                );


        [Serializable]
        public class Shell : IUnit, IBuffable {
            internal IWorld world;
            internal Team team;
            internal Microsoft.Xna.Framework.Graphics.Texture2D texture;
            /// <summary>
            /// Current immutable state; every mutation below swaps in a new record.
            /// </summary>
            internal Wraith.Core core;

            /// <summary>
            /// A wraith starts with 100 health, idle and seeking enemies on its own.
            /// </summary>
            public Shell(IWorld world, Vec pos, Team team) {
                this.world = world;
                this.team = team;
                this.texture = world.ResourceManager.Texture("X-Wing");
                // The body starts at the given position with a Stop destination, so it does not
                // move until commanded or driven by the AI.
                Behavior.DomainTypes.FlyingBody body = new Behavior.DomainTypes.FlyingBody(this, pos, Behavior.DomainTypes.Detail.Dest.Stop, 0.0, null, 120.0, 0.0, 200.0, 0.0, 10.0, 12.0, Vec.Zero, true);
                // Shots use a 1.0 cooldown and particles a 0.05 cooldown; the 100 starting health
                // matches the gauge maximum in UIInfo, and the queue and buff list start empty.
                this.core = new Core(this, 100, body, Behavior.CooldownCoreModule.create(1.0), Behavior.CooldownCoreModule.create(0.05), world.ResourceManager.Texture("Square-Particle"),
                    UnitAi.seekPassively<Component.DomainTypes.RangedAI.Action, UnitAi.Context>().Invoke(Component.DomainTypes.RangedAI.config), team, Component.Queue.empty, FSharpList<Tuple<Buff, double>>.Empty);
            }
            /// <summary>
            /// Checked as at or below zero because Damage can take health past zero.
            /// </summary>
            public override bool Dead => this.core.Health <= 0;
            /// <summary>
            /// Sets position by composing the body lens with FlyingBody.pos and applying it to the
            /// current core, leaving every other field unchanged.
            /// </summary>
            public override Vec Pos { get => this.core.Body.pos; set => this.core = Aether.Optic.Set.op_HatEquals<Core, Vec>(Aether.Optic.Set.Set, Aether.Compose.Lens.op_GreaterMinusGreater<Behavior.DomainTypes.FlyingBody, Vec, Core>(Aether.Compose.Lens.Lens, Behavior.FlyingBody.pos).Invoke(Wraith.body)).Invoke(value).Invoke(this.core); }
            public override double Radius => this.core.Body.radius;
            /// <summary>
            /// A new set is built on each read.
            /// </summary>
            public override FSharpSet<Telnobex.DomainTypes.Tag> Tags => new FSharpSet<Telnobex.DomainTypes.Tag>(ListModule.OfSeq(new[] { Telnobex.DomainTypes.Tag.Collidable, Telnobex.DomainTypes.Tag.Offensive, Telnobex.DomainTypes.Tag.Flying }));
            /// <summary>
            /// The context is ignored; scheduling, ability and target are passed to Ranged.command,
            /// whose result replaces the core.
            /// </summary>
            public override void Command(IContext _ctx, Tuple<AbilityScheduling, Ability, Vec> command) => this.core = Component.Ranged.command<Core>(command.Item1, command.Item2, command.Item3).Invoke(this.core);
            public override FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit> Update(IContext ctx) {
                // Buffs are advanced by ctx.Dt first, so Ranged.update sees the expired or
                // remaining buffs for this tick; its second result is discarded.
                var (newCore, _) = Component.Ranged.update(ctx, this.world, Component.Buffs.update(ctx.Dt, core));
                // The new core is only stored when the returned function is invoked; anything
                // written to core between Update and that call is overwritten by newCore.
                return FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>.FromConverter(unitVar0 => { this.core = newCore; return null; });
            }

            public override void Render(Telnobex.Presentation.Renderer renderer, Common.DomainTypes.Settings settings, Telnobex.DomainTypes.Selection selection) {
                // Indicators are added before the unit's own sprites.
                Component.Indicators.render(renderer, this.world.CommonTextures, selection, this.core);
                // Main sprite, sized to the body's diameter and turned to its rotation, at depth
                // 0.55.
                renderer.sprites.Add(new Telnobex.Presentation.DomainTypes.Sprite(Telnobex.Presentation.DomainTypes.SpriteTarget.NewWorld(new ValueTuple<Vec, Vec>(this.core.Body.pos, Telnobex.Geometry.Vec.xy(this.Radius * 2))), this.core.Body.rotation, Unit.color(selection, this), 0.55f, Telnobex.Presentation.DomainTypes.SpriteImage.NewTexture(this.texture)));
                // Shadow copy of the same texture offset by (5, 5), tinted with a dark color at
                // 0.3 and placed at depth 0.54, just below the main sprite's depth value.
                renderer.sprites.Add(new Telnobex.Presentation.DomainTypes.Sprite(Telnobex.Presentation.DomainTypes.SpriteTarget.NewWorld(new ValueTuple<Vec, Vec>(this.core.Body.pos + Telnobex.Geometry.DomainTypes.vec(5, 5), Telnobex.Geometry.Vec.xy(this.Radius * 2))), this.core.Body.rotation, Telnobex.Presentation.Color.Solarized.Base03 * 0.3f, 0.54f, Telnobex.Presentation.DomainTypes.SpriteImage.NewTexture(this.texture)));
                if (settings.debugMode) {
                    // The body's own debug drawing appears only in debug mode.
                    Behavior.FlyingBody.render(renderer, this.core.Body);
                }
            }
            public override DomainTypes.Team Team => this.team;
            /// <summary>
            /// Armor from buffs reduces each hit but never below 1; for example 10 damage with 4
            /// armor removes 6 health, and with 15 armor it still removes 1.
            /// </summary>
            public override void Damage(int amount) => this.core = this.core with { Health = this.core.Health - Math.Max(1, amount - Component.Buffs.armorBuff(this.core)) };
            public override void OnDeath(IContext ctx) {
                // Each death particle is yielded to the context one at a time.
                Telnobex.Presentation.Particle.death(this.world.ResourceManager, ctx.Random, this.Pos, this.Radius, Unit.color2(this))
                .ToList().ForEach(particle => ctx.Yield(particle));
            }
            /// <summary>
            /// The same range buff raises attack, spot and vision ranges alike; a buff of 20 gives
            /// 120, 320 and 520.
            /// </summary>
            public override double Range => 100.0 + Component.Buffs.rangeBuff(this.core);
            public override double SpotRange => 300.0 + Component.Buffs.rangeBuff(this.core);
            public override double VisionRange => 500.0 + Component.Buffs.rangeBuff(this.core);
            public double Rotation => this.core.Body.rotation;
            public override FSharpOption<Telnobex.DomainTypes.AbilityGroup> AbilityGroup => FSharpOption<Telnobex.DomainTypes.AbilityGroup>.Some(DomainTypes.AbilityGroup.WraithGroup);
            /// <summary>
            /// Health is shown as a gauge out of 100, and the current value is passed as stored, so
            /// it can show values at or below zero.
            /// </summary>
            public override UnitUIInfo UIInfo => new UnitUIInfo("Wraith", FSharpOption<Gauge<int, int>>.Some(new Gauge<int, int>(this.core.Health, 100)), null, null, this.texture, 1.1, this.core.Body.rotation);

            /// <summary>
            /// Adds the buff with its duration through Buffs.add; Buffs.update in Update later
            /// advances it by ctx.Dt.
            /// </summary>
            void IBuffable.Buff(Buff buff, double time) => this.core = Component.Buffs.add(buff, time, this.core);
        }
    }
}
