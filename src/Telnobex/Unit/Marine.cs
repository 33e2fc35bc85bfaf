/*
 * Models one marine unit as a mutable Shell that holds an immutable Core record and swaps in a new
 * Core whenever its state changes. Shell meets the game's IUnit and IBuffable contracts. Pos set,
 * Command, Damage and Buff each build a replacement Core and store it in Shell.core. Core shows
 * its fields to the generic Ranged and Buffs components as Proxy values, each pairing the current
 * value with a closure that rebuilds Core with that one field replaced. Update runs Buffs.update
 * and then Ranged.update, and returns a continuation that commits the result and advances the
 * spawn animation and tail. Every Shell member refuses to run until the constructor has set
 * initStage.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.Tweening;
using System;
using System.Collections.Generic;

namespace Telnobex.Unit
{
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class Marine
    {
        /// <summary>
        /// A lens over Core's body: a getter paired with a curried setter that returns a new Core.
        /// Its value is built once in the static constructor of StartupCode.Unit.Marine.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static Tuple<global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.DomainTypes.FlyingBody>, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Behavior.DomainTypes.FlyingBody, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Unit.Marine.Core>>> body
        {
            get
            {
                // Returns the one tuple stored by the StartupCode.Unit.Marine static constructor,
                // so reading it first runs that constructor. Shell's Pos setter composes this lens
                // with FlyingBody.pos to reach the position inside the body.
                return global::StartupCode.Unit.Marine.bodyLens;
            }
        }

        [Serializable]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
        public sealed partial class Core : global::Telnobex.Unit.Component.DomainTypes.IWithThis, global::Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<global::Telnobex.Unit.Marine.Core>, global::Telnobex.Unit.Component.DomainTypes.IWithQueue<global::Telnobex.Unit.Marine.Core>, global::Telnobex.Unit.Component.DomainTypes.IWithBuffs<global::Telnobex.Unit.Marine.Core>, global::Telnobex.Unit.Component.DomainTypes.IRanged<global::Telnobex.Unit.Marine.Core>
        {
            /// <summary>
            /// Core never changes after construction: its ten fields are set only by the
            /// constructor. Every update in this file builds a new Core that copies the nine
            /// untouched fields. The index in each field attribute matches that field's place in
            /// the constructor's parameter list. This is the owning Shell, so a component holding
            /// only the Core can still reach the live unit.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
            public DomainTypes.IUnit This
            {
                get
                {
                    return this.unit;
                }
            }

            /// <summary>
            /// Starts at 100 in the Shell constructor and is lowered only by Shell.Damage.
            /// Shell.Dead treats zero or below as dead, and UIInfo shows it against a maximum of
            /// 100.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
            public int Health
            {
                get
                {
                    return this.health;
                }
            }

            /// <summary>
            /// Holds the position, radius and rotation that Shell reads for Pos, Radius, Rotation
            /// and rendering.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
            public global::Telnobex.Behavior.DomainTypes.FlyingBody Body
            {
                get
                {
                    return this.body2;
                }
            }

            /// <summary>
            /// Created with 0.5 in the Shell constructor. It is exposed both as IRanged.Cooldown
            /// and as IWithProjectileLauncher.Cooldown, and both setters replace this same field,
            /// so the two interfaces share one timer.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
            public global::Telnobex.Behavior.CooldownCore Cooldown
            {
                get
                {
                    return this.cooldown;
                }
            }

            /// <summary>
            /// A second, separate cooldown, created with 0.05, kept apart from the firing cooldown
            /// above.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4)]
            public global::Telnobex.Behavior.CooldownCore ParticleCooldown
            {
                get
                {
                    return this.particleCooldown;
                }
            }

            /// <summary>
            /// Loaded from the "Square-Particle" resource when the Shell is built. IRanged reads it
            /// directly, with no setter.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 5)]
            public global::Microsoft.Xna.Framework.Graphics.Texture2D ParticleTexture
            {
                get
                {
                    return this.particleTexture;
                }
            }

            /// <summary>
            /// Starts from UnitAi.seekPassively configured with RangedAI.config. Ranged.update
            /// reads it and can replace it through the IRanged.Ai proxy.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 6)]
            public global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, global::Telnobex.Unit.UnitAi.Context, global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> Ai
            {
                get
                {
                    return this.ai;
                }
            }

            /// <summary>
            /// Set from the same constructor argument as Shell.team, so the two agree unless one is
            /// replaced separately.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 7)]
            public DomainTypes.Team Team
            {
                get
                {
                    return this.team2;
                }
            }

            /// <summary>
            /// Starts as Component.Queue.empty and is replaced only through the IWithQueue proxy.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 8)]
            public global::Telnobex.Unit.Component.DomainTypes.Queue Queue
            {
                get
                {
                    return this.queue;
                }
            }

            /// <summary>
            /// Each entry pairs a buff with the time value passed to Buffs.add. Buffs.update, given
            /// ctx.Dt, returns the Core that Update continues with.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 9)]
            public FSharpList<Tuple<DomainTypes.Buff, double>> Buffs
            {
                get
                {
                    return this.buffs;
                }
            }

            /// <summary>
            /// Uses F#'s "%+A" structured formatting, so the text lists every record field, nested
            /// values included.
            /// </summary>
            public override string ToString()
            {
                return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, string>>(new PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, string>, global::Microsoft.FSharp.Core.Unit, string, string, global::Telnobex.Unit.Marine.Core>("%+A")).Invoke(this);
            }

            #region "Implementation of IRanged<global::Telnobex.Unit.Marine.Core>"

            /// <summary>
            /// Given as a plain value rather than a Proxy, so the Ranged component can read the
            /// texture but cannot replace it.
            /// </summary>
            global::Microsoft.Xna.Framework.Graphics.Texture2D global::Telnobex.Unit.Component.DomainTypes.IRanged<global::Telnobex.Unit.Marine.Core>.ParticleTexture
            {
                get
                {
                    return this.particleTexture;
                }
            }

            /// <summary>
            /// Read-only to the component, for the same reason.
            /// </summary>
            DomainTypes.Team global::Telnobex.Unit.Component.DomainTypes.IRanged<global::Telnobex.Unit.Marine.Core>.Team
            {
                get
                {
                    return this.team2;
                }
            }

            /// <summary>
            /// The Proxy carries the current body and a closure over this exact Core. Applying the
            /// closure returns a new Core and leaves this one untouched, so the caller must keep
            /// the returned Core or the change is lost.
            /// </summary>
            global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.DomainTypes.FlyingBody> global::Telnobex.Unit.Component.DomainTypes.IRanged<global::Telnobex.Unit.Marine.Core>.Body
            {
                get
                {
                    return new global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.DomainTypes.FlyingBody>(new global::Telnobex.Unit.Marine.WithBodyClosure(this), this.body2);
                }
            }

            /// <summary>
            /// Same Proxy pattern for the firing cooldown; the closure replaces the fourth
            /// constructor field.
            /// </summary>
            global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.CooldownCore> global::Telnobex.Unit.Component.DomainTypes.IRanged<global::Telnobex.Unit.Marine.Core>.Cooldown
            {
                get
                {
                    return new global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.CooldownCore>(new global::Telnobex.Unit.Marine.WithCooldownClosure(this), this.cooldown);
                }
            }

            /// <summary>
            /// Proxy for the particle cooldown; the closure replaces only the fifth constructor
            /// field.
            /// </summary>
            global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.CooldownCore> global::Telnobex.Unit.Component.DomainTypes.IRanged<global::Telnobex.Unit.Marine.Core>.ParticleCooldown
            {
                get
                {
                    return new global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.CooldownCore>(new global::Telnobex.Unit.Marine.WithParticleCooldownClosure(this), this.particleCooldown);
                }
            }

            /// <summary>
            /// Proxy for the AI state machine, so Ranged.update can advance it and hand back a Core
            /// with the new machine.
            /// </summary>
            global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, global::Telnobex.Unit.UnitAi.Context, global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action>> global::Telnobex.Unit.Component.DomainTypes.IRanged<global::Telnobex.Unit.Marine.Core>.Ai
            {
                get
                {
                    return new global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, global::Telnobex.Unit.UnitAi.Context, global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action>>(new global::Telnobex.Unit.Marine.WithAiClosure(this), this.ai);
                }
            }
            #endregion

            #region "Implementation of IWithBuffs<global::Telnobex.Unit.Marine.Core>"

            /// <summary>
            /// Proxy that lets the Buffs component add, age or drop entries and receive a Core with
            /// the new list.
            /// </summary>
            global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, FSharpList<Tuple<DomainTypes.Buff, double>>> global::Telnobex.Unit.Component.DomainTypes.IWithBuffs<global::Telnobex.Unit.Marine.Core>.Buffs
            {
                get
                {
                    return new global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, FSharpList<Tuple<DomainTypes.Buff, double>>>(new global::Telnobex.Unit.Marine.WithBuffsClosure(this), this.buffs);
                }
            }
            #endregion

            #region "Implementation of IWithQueue<global::Telnobex.Unit.Marine.Core>"

            /// <summary>
            /// Proxy for the command queue that Ranged.command and Ranged.update work on.
            /// </summary>
            global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Unit.Component.DomainTypes.Queue> global::Telnobex.Unit.Component.DomainTypes.IWithQueue<global::Telnobex.Unit.Marine.Core>.Queue
            {
                get
                {
                    return new global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Unit.Component.DomainTypes.Queue>(new global::Telnobex.Unit.Marine.WithQueueClosure(this), this.queue);
                }
            }
            #endregion

            #region "Implementation of IWithProjectileLauncher<global::Telnobex.Unit.Marine.Core>"

            /// <summary>
            /// Uses a different closure class from IRanged.Cooldown, but both write the same
            /// cooldown field, so firing through either interface resets one shared timer.
            /// </summary>
            global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.CooldownCore> global::Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<global::Telnobex.Unit.Marine.Core>.Cooldown
            {
                get
                {
                    return new global::Telnobex.Unit.Component.DomainTypes.Proxy<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.CooldownCore>(new global::Telnobex.Unit.Marine.WithLauncherCooldownClosure(this), this.cooldown);
                }
            }

            /// <summary>
            /// Launch position is the body's position in this Core, read fresh on each access.
            /// </summary>
            global::Telnobex.Geometry.DomainTypes.Vec global::Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<global::Telnobex.Unit.Marine.Core>.Pos
            {
                get
                {
                    return this.body2.pos;
                }
            }

            /// <summary>
            /// Every projectile carries a fixed 10 damage; no buff is applied here.
            /// </summary>
            int global::Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<global::Telnobex.Unit.Marine.Core>.Damage
            {
                get
                {
                    return 10;
                }
            }

            /// <summary>
            /// Projectile speed is a fixed 200.
            /// </summary>
            double global::Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<global::Telnobex.Unit.Marine.Core>.Speed
            {
                get
                {
                    return 200;
                }
            }
            #endregion

            #region "Implementation of IWithThis"

            /// <summary>
            /// Returns the same owner as the public This property, for callers that only know the
            /// IWithThis interface.
            /// </summary>
            DomainTypes.IUnit global::Telnobex.Unit.Component.DomainTypes.IWithThis.This
            {
                get
                {
                    return this.unit;
                }
            }
            #endregion
            /// <summary>
            /// The backing fields are internal so that Shell and the closures in this file can copy
            /// them directly when building a new Core. The debugger attribute hides them in favour
            /// of the properties above.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal DomainTypes.IUnit unit;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal int health;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal global::Telnobex.Behavior.DomainTypes.FlyingBody body2;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal global::Telnobex.Behavior.CooldownCore cooldown;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal global::Telnobex.Behavior.CooldownCore particleCooldown;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal global::Microsoft.Xna.Framework.Graphics.Texture2D particleTexture;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, global::Telnobex.Unit.UnitAi.Context, global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> ai;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal DomainTypes.Team team2;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal global::Telnobex.Unit.Component.DomainTypes.Queue queue;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal FSharpList<Tuple<DomainTypes.Buff, double>> buffs;

            /// <summary>
            /// Stores every argument unchanged, with no checks. A Core can therefore hold any
            /// health, including zero or below, which Shell.Dead reads as dead.
            /// </summary>
            public Core(DomainTypes.IUnit unit, int health, global::Telnobex.Behavior.DomainTypes.FlyingBody body2, global::Telnobex.Behavior.CooldownCore cooldown, global::Telnobex.Behavior.CooldownCore particleCooldown, global::Microsoft.Xna.Framework.Graphics.Texture2D particleTexture, global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, global::Telnobex.Unit.UnitAi.Context, global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> ai, DomainTypes.Team team2, global::Telnobex.Unit.Component.DomainTypes.Queue queue, FSharpList<Tuple<DomainTypes.Buff, double>> buffs)
            {
                this.unit = unit;
                this.health = health;
                this.body2 = body2;
                this.cooldown = cooldown;
                this.particleCooldown = particleCooldown;
                this.particleTexture = particleTexture;
                this.ai = ai;
                this.team2 = team2;
                this.queue = queue;
                this.buffs = buffs;
            }
        }

        [Serializable]
        internal sealed partial class WithBodyClosure : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Behavior.DomainTypes.FlyingBody, global::Telnobex.Unit.Marine.Core>
        {
            /// <summary>
            /// The Core this closure was made from. Because Core is immutable, Invoke always starts
            /// from that snapshot. If two proxies taken from the same Core are applied one after
            /// the other, the second result drops the first change unless it was taken from the
            /// first result.
            /// </summary>
            public global::Telnobex.Unit.Marine.Core @this;

            internal WithBodyClosure(global::Telnobex.Unit.Marine.Core @this)
            {
                this.@this = @this;
            }

            public override global::Telnobex.Unit.Marine.Core Invoke(global::Telnobex.Behavior.DomainTypes.FlyingBody v)
            {
                // Replaces only the third constructor field, the body, and copies the other nine
                // from the snapshot.
                return new global::Telnobex.Unit.Marine.Core(this.@this.unit, this.@this.health, v, this.@this.cooldown, this.@this.particleCooldown, this.@this.particleTexture, this.@this.ai, this.@this.team2, this.@this.queue, this.@this.buffs);
            }
        }

        [Serializable]
        internal sealed partial class WithCooldownClosure : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Behavior.CooldownCore, global::Telnobex.Unit.Marine.Core>
        {
            public global::Telnobex.Unit.Marine.Core @this;

            internal WithCooldownClosure(global::Telnobex.Unit.Marine.Core @this)
            {
                this.@this = @this;
            }

            public override global::Telnobex.Unit.Marine.Core Invoke(global::Telnobex.Behavior.CooldownCore v)
            {
                // Replaces only the fourth constructor field, the firing cooldown.
                return new global::Telnobex.Unit.Marine.Core(this.@this.unit, this.@this.health, this.@this.body2, v, this.@this.particleCooldown, this.@this.particleTexture, this.@this.ai, this.@this.team2, this.@this.queue, this.@this.buffs);
            }
        }

        [Serializable]
        internal sealed partial class WithParticleCooldownClosure : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Behavior.CooldownCore, global::Telnobex.Unit.Marine.Core>
        {
            public global::Telnobex.Unit.Marine.Core @this;

            internal WithParticleCooldownClosure(global::Telnobex.Unit.Marine.Core @this)
            {
                this.@this = @this;
            }

            public override global::Telnobex.Unit.Marine.Core Invoke(global::Telnobex.Behavior.CooldownCore v)
            {
                // Replaces only the fifth constructor field, the particle cooldown.
                return new global::Telnobex.Unit.Marine.Core(this.@this.unit, this.@this.health, this.@this.body2, this.@this.cooldown, v, this.@this.particleTexture, this.@this.ai, this.@this.team2, this.@this.queue, this.@this.buffs);
            }
        }

        [Serializable]
        internal sealed partial class WithAiClosure : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, global::Telnobex.Unit.UnitAi.Context, global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action>, global::Telnobex.Unit.Marine.Core>
        {
            public global::Telnobex.Unit.Marine.Core @this;

            internal WithAiClosure(global::Telnobex.Unit.Marine.Core @this)
            {
                this.@this = @this;
            }

            public override global::Telnobex.Unit.Marine.Core Invoke(global::Telnobex.Behavior.DomainTypes.StateMachine<global::Microsoft.FSharp.Core.Unit, global::Telnobex.Unit.UnitAi.Context, global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> v)
            {
                // Replaces only the seventh constructor field, the AI state machine.
                return new global::Telnobex.Unit.Marine.Core(this.@this.unit, this.@this.health, this.@this.body2, this.@this.cooldown, this.@this.particleCooldown, this.@this.particleTexture, v, this.@this.team2, this.@this.queue, this.@this.buffs);
            }
        }

        [Serializable]
        internal sealed partial class WithBuffsClosure : global::Microsoft.FSharp.Core.FSharpFunc<FSharpList<Tuple<DomainTypes.Buff, double>>, global::Telnobex.Unit.Marine.Core>
        {
            public global::Telnobex.Unit.Marine.Core @this;

            internal WithBuffsClosure(global::Telnobex.Unit.Marine.Core @this)
            {
                this.@this = @this;
            }

            public override global::Telnobex.Unit.Marine.Core Invoke(FSharpList<Tuple<DomainTypes.Buff, double>> v)
            {
                // Replaces only the last constructor field, the buff list.
                return new global::Telnobex.Unit.Marine.Core(this.@this.unit, this.@this.health, this.@this.body2, this.@this.cooldown, this.@this.particleCooldown, this.@this.particleTexture, this.@this.ai, this.@this.team2, this.@this.queue, v);
            }
        }

        [Serializable]
        internal sealed partial class WithQueueClosure : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Component.DomainTypes.Queue, global::Telnobex.Unit.Marine.Core>
        {
            public global::Telnobex.Unit.Marine.Core @this;

            internal WithQueueClosure(global::Telnobex.Unit.Marine.Core @this)
            {
                this.@this = @this;
            }

            public override global::Telnobex.Unit.Marine.Core Invoke(global::Telnobex.Unit.Component.DomainTypes.Queue v)
            {
                // Replaces only the ninth constructor field, the queue.
                return new global::Telnobex.Unit.Marine.Core(this.@this.unit, this.@this.health, this.@this.body2, this.@this.cooldown, this.@this.particleCooldown, this.@this.particleTexture, this.@this.ai, this.@this.team2, v, this.@this.buffs);
            }
        }

        [Serializable]
        internal sealed partial class WithLauncherCooldownClosure : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Behavior.CooldownCore, global::Telnobex.Unit.Marine.Core>
        {
            public global::Telnobex.Unit.Marine.Core @this;

            internal WithLauncherCooldownClosure(global::Telnobex.Unit.Marine.Core @this)
            {
                this.@this = @this;
            }

            public override global::Telnobex.Unit.Marine.Core Invoke(global::Telnobex.Behavior.CooldownCore v)
            {
                // Writes the same fourth field as WithCooldownClosure, which is what makes the
                // launcher and ranged cooldowns one timer.
                return new global::Telnobex.Unit.Marine.Core(this.@this.unit, this.@this.health, this.@this.body2, v, this.@this.particleCooldown, this.@this.particleTexture, this.@this.ai, this.@this.team2, this.@this.queue, this.@this.buffs);
            }
        }

        /// <summary>
        /// Getter half of the body lens. It keeps no state, and one instance is created in the
        /// static constructor.
        /// </summary>
        [Serializable]
        internal sealed class BodyGetter : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.DomainTypes.FlyingBody>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal BodyGetter()
            {
            }
            public override global::Telnobex.Behavior.DomainTypes.FlyingBody Invoke(global::Telnobex.Unit.Marine.Core x)
            {
                return x.body2;
            }
        }

        /// <summary>
        /// Setter half of the body lens. It takes the new body first and the Core second, matching
        /// the curried FlyingBody -&gt; Core -&gt; Core shape in the lens tuple, and its
        /// two-argument form lets both be applied in one call.
        /// </summary>
        [Serializable]
        internal sealed class BodySetter : global::Microsoft.FSharp.Core.OptimizedClosures.FSharpFunc<global::Telnobex.Behavior.DomainTypes.FlyingBody, global::Telnobex.Unit.Marine.Core, global::Telnobex.Unit.Marine.Core>
        {
            [System.Diagnostics.DebuggerNonUserCode]
            internal BodySetter()
            {
            }
            public override global::Telnobex.Unit.Marine.Core Invoke(global::Telnobex.Behavior.DomainTypes.FlyingBody f, global::Telnobex.Unit.Marine.Core x)
            {
                // Produces the same result as WithBodyClosure.Invoke: a copy of x with only the
                // body swapped.
                return new global::Telnobex.Unit.Marine.Core(x.unit, x.health, f, x.cooldown, x.particleCooldown, x.particleTexture, x.ai, x.team2, x.queue, x.buffs);
            }
        }

        [Serializable]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
        public partial class Shell : DomainTypes.IUnit, DomainTypes.IBuffable
        {
            /// <summary>
            /// Every Shell member first checks initStage, which the constructor sets to 1 as its
            /// final step. FailInit throws if a member runs earlier, for instance if code reached
            /// during construction calls back into this Shell. Health of exactly zero already
            /// counts as dead.
            /// </summary>
            public override bool Dead
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    return this.core.health <= 0;
                }
            }

            public override global::Telnobex.Geometry.DomainTypes.Vec Pos
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Reads the position from the current Core, so a value set through the setter
                    // is visible right away.
                    return this.core.body2.pos;
                }
                set
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    Marine.Shell unitVar = this;
                    global::Telnobex.Unit.Marine.Core core = this.core;
                    // Composes the body lens (Core to FlyingBody) with FlyingBody.pos into one
                    // Core-to-Vec lens.
                    Tuple<global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Geometry.DomainTypes.Vec>, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Geometry.DomainTypes.Vec, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Unit.Marine.Core>>> tuple = global::Aether.Compose.Lens.op_GreaterMinusGreater<global::Telnobex.Behavior.DomainTypes.FlyingBody, global::Telnobex.Geometry.DomainTypes.Vec, global::Telnobex.Unit.Marine.Core>(global::Aether.Compose.Lens.Lens, global::Telnobex.Behavior.FlyingBody.pos).Invoke(global::Telnobex.Unit.Marine.body);
                    // Setting Pos to (50, 20) yields a Core whose body equals the old one except
                    // for its position, with the other nine fields copied. The tail moves only
                    // when the next Update continuation runs.
                    unitVar.core = global::Aether.Optic.Set.op_HatEquals<global::Telnobex.Unit.Marine.Core, global::Telnobex.Geometry.DomainTypes.Vec>(global::Aether.Optic.Set.Set, tuple).Invoke(value).Invoke(core);
                }
            }

            public override double Radius
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    return this.core.body2.radius;
                }
            }

            /// <summary>
            /// Builds a fresh set of Collidable and Offensive on each read; the tags never depend
            /// on state.
            /// </summary>
            public override FSharpSet<DomainTypes.Tag> Tags
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    return new FSharpSet<DomainTypes.Tag>(FSharpList<DomainTypes.Tag>.Cons(DomainTypes.Tag.Collidable, FSharpList<DomainTypes.Tag>.Cons(DomainTypes.Tag.Offensive, FSharpList<DomainTypes.Tag>.Empty)));
                }
            }

            /// <summary>
            /// Passes the scheduling, ability and target vector to Ranged.command and keeps the
            /// Core it returns. The context argument is not read here.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1 })]
            public override void Command(DomainTypes.IContext _ctx, Tuple<global::Telnobex.Common.DomainTypes.AbilityScheduling, global::Telnobex.Common.DomainTypes.Ability, global::Telnobex.Geometry.DomainTypes.Vec> command)
            {
                if (this.initStage < 1)
                {
                    global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                Marine.Shell unitVar = this;
                global::Telnobex.Unit.Marine.Core core = this.core;
                unitVar.core = global::Telnobex.Unit.Component.Ranged.command<global::Telnobex.Unit.Marine.Core>(command.Item1, command.Item2, command.Item3).Invoke(core);
            }

            /// <summary>
            /// Buffs are aged by ctx.Dt first, and Ranged.update then works on that buffed Core
            /// with the context and this Shell's world. Nothing is stored yet: Shell.core keeps its
            /// old value until the caller invokes the returned continuation, which commits newCore
            /// and the produced actions.
            /// </summary>
            public override FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit> Update(DomainTypes.IContext ctx)
            {
                if (this.initStage < 1)
                {
                    global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                DomainTypes.IContext ctx_ = ctx;
                DomainTypes.IWorld world_ = this.world;
                Tuple<global::Telnobex.Unit.Marine.Core, FSharpList<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action>> tuple = global::Telnobex.Unit.Component.Ranged.update<global::Telnobex.Unit.Marine.Core>(ctx_, world_, global::Telnobex.Unit.Component.Buffs.update<global::Telnobex.Unit.Marine.Core>(ctx.Dt, this.core));
                global::Telnobex.Unit.Marine.Core newCore = tuple.Item1;
                FSharpList<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> actions = tuple.Item2;
                return new global::Telnobex.Unit.Marine.PostUpdateContinuation(this, ctx, newCore, actions);
            }

            [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1, 1 })]
            public override void Render(global::Telnobex.Presentation.Renderer renderer, global::Telnobex.Common.DomainTypes.Settings settings, DomainTypes.Selection selection)
            {
                Marine.Shell shell = this;
                if (this.initStage < 1)
                {
                    global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                // Draws the indicators from the current Core before the body and tail sprites, so
                // those two are added after them.
                global::Telnobex.Unit.Component.Indicators.render<global::Telnobex.Unit.Marine.Core>(renderer, shell.world.CommonTextures, selection, shell.core);
                // animationProgress runs from 0 to 1. The ElasticOut result scales both the body
                // and tail sprites, giving the grow-in effect after spawning.
                double easingCoeff = shell.easingFunction(this.animationProgress);
                // One colour, chosen from the selection and this unit, tints both the body and the
                // tail sprites.
                global::Microsoft.Xna.Framework.Color color = Unit.color(selection, this);
                // The body sprite is a square of side radius × 2 × easing at the body's position
                // and rotation, at layer 0.5. With radius 8 and easing at 1, it is 16 by 16.
                renderer.sprites.Add(new global::Telnobex.Presentation.DomainTypes.Sprite(global::Telnobex.Presentation.DomainTypes.SpriteTarget.NewWorld(new ValueTuple<global::Telnobex.Geometry.DomainTypes.Vec, global::Telnobex.Geometry.DomainTypes.Vec>(this.core.body2.pos, global::Telnobex.Geometry.Vec.xy(this.core.body2.radius * 2 * easingCoeff))), this.core.body2.rotation, color, 1f / 2f, global::Telnobex.Presentation.DomainTypes.SpriteImage.NewTexture(this.texture)));
                // The tail is a white square stretched to width 4 and length radius × 2 × easing ×
                // 59/64, at the tail position and turned to the tail direction. With radius 8 and
                // easing 1 that length is 16 × 59/64 = 14.75.
                renderer.sprites.Add(new global::Telnobex.Presentation.DomainTypes.Sprite(global::Telnobex.Presentation.DomainTypes.SpriteTarget.NewWorld(new ValueTuple<global::Telnobex.Geometry.DomainTypes.Vec, global::Telnobex.Geometry.DomainTypes.Vec>(this.tail.tailPos, global::Telnobex.Geometry.DomainTypes.vec(4, this.core.body2.radius * 2 * easingCoeff * (59.0 / 64.0)))), global::Telnobex.Geometry.Vec.atan(this.tail.tailDir), color, 1f / 2f, global::Telnobex.Presentation.DomainTypes.SpriteImage.WhiteSquare));
                // Only in debug mode does the body also draw its own debug rendering.
                if (settings.debugMode)
                {
                    global::Telnobex.Behavior.FlyingBody.render(renderer, this.core.body2);
                }
            }

            public override DomainTypes.Team Team
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Returns the Shell's own team field, set from the same constructor argument
                    // as Core's team.
                    return this.team;
                }
            }

            public override void Damage(int amount)
            {
                if (this.initStage < 1)
                {
                    global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                Marine.Shell unitVar = this;
                global::Telnobex.Unit.Marine.Core core = this.core;
                DomainTypes.IUnit thisUnit_ = core.unit;
                int health_ = core.health;
                // Armor from active buffs reduces each hit, but at least 1 damage always lands.
                // With amount 10 and armor 3, health drops by 7. With armor 15 the result is -5,
                // which is raised to 1.
                int damage = amount - global::Telnobex.Unit.Component.Buffs.armorBuff<global::Telnobex.Unit.Marine.Core>(this.core);
                // Builds the next Core by hand with only health lowered, keeping the buffs list as
                // it was, so armor is not used up by the hit.
                unitVar.core = new global::Telnobex.Unit.Marine.Core(thisUnit_, health_ - (1 < damage ? damage : 1), core.body2, core.cooldown, core.particleCooldown, core.particleTexture, core.ai, core.team2, core.queue, core.buffs);
            }

            public override double Range
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // All three ranges add the same range buff to their own base of 100, 300 or
                    // 500. A buff of 20 gives 120, 320 and 520.
                    return 100 + global::Telnobex.Unit.Component.Buffs.rangeBuff<global::Telnobex.Unit.Marine.Core>(this.core);
                }
            }

            public override double SpotRange
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    return 300 + global::Telnobex.Unit.Component.Buffs.rangeBuff<global::Telnobex.Unit.Marine.Core>(this.core);
                }
            }

            public override double VisionRange
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    return 500 + global::Telnobex.Unit.Component.Buffs.rangeBuff<global::Telnobex.Unit.Marine.Core>(this.core);
                }
            }

            /// <summary>
            /// Explicit interface member, so it is reachable only through IBuffable. Buffs.add
            /// returns the Core with the new buff and duration, and that Core becomes the current
            /// one.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1 })]
            void DomainTypes.IBuffable.Buff(DomainTypes.Buff buff, double time)
            {
                if (this.initStage < 1)
                {
                    global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                Marine.Shell unitVar = this;
                unitVar.core = global::Telnobex.Unit.Component.Buffs.@add<global::Telnobex.Unit.Marine.Core>(buff, time, this.core);
            }

            /// <summary>
            /// Not an override. The update continuation reads it, together with Pos, to steer the
            /// tail.
            /// </summary>
            public double Rotation
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    return this.core.body2.rotation;
                }
            }

            /// <summary>
            /// Copies actionLog into a new F# list on each read, so callers get a snapshot that
            /// later updates do not change. Entries are added only when the context has logging
            /// enabled, and nothing in this file removes them.
            /// </summary>
            public FSharpList<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> ActionLog
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    return SeqModule.ToList<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action>(this.actionLog);
                }
            }

            public override void OnDeath(DomainTypes.IContext ctx)
            {
                if (this.initStage < 1)
                {
                    global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                // Builds death particles at the current position and radius, using the world's
                // resource manager and the context's random source, and hands each to ctx.Yield
                // through ParticleYielder. The Core is not changed.
                SeqModule.Iterate<global::Telnobex.Presentation.DomainTypes.Particle.Any>(new Marine.ParticleYielder(ctx), global::Telnobex.Presentation.Particle.death(this.world.ResourceManager, ctx.Random, this.Pos, this.Radius, Unit.color2(this)));
            }

            public override FSharpOption<DomainTypes.AbilityGroup> AbilityGroup
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Always reports the marine ability group; it never returns None.
                    return FSharpOption<DomainTypes.AbilityGroup>.Some(DomainTypes.AbilityGroup.MarineGroup);
                }
            }

            public override DomainTypes.UnitUIInfo UIInfo
            {
                get
                {
                    if (this.initStage < 1)
                    {
                        global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Labels the unit "Marine" and shows a health gauge of current health against
                    // 100, with this Shell's icon and the body's current rotation.
                    return new DomainTypes.UnitUIInfo("Marine", FSharpOption<global::Gauge<int, int>>.Some(new global::Gauge<int, int>(this.core.health, 100)), null, null, this.icon, 1, this.core.body2.rotation);
                }
            }

            /// <summary>
            /// Used by Render with animationProgress as input.
            /// </summary>
            internal float easingFunction(float arg00)
            {
                return EasingFunctions.ElasticOut(arg00);
            }
            /// <summary>
            /// Supplies the resource manager for textures and particles, the common textures for
            /// indicators, and the world argument for Ranged.update.
            /// </summary>
            internal DomainTypes.IWorld world;

            internal DomainTypes.Team team;

            /// <summary>
            /// Both textures are loaded once in the constructor and reused on every frame.
            /// </summary>
            internal global::Microsoft.Xna.Framework.Graphics.Texture2D texture;

            internal global::Microsoft.Xna.Framework.Graphics.Texture2D icon;

            /// <summary>
            /// Starts at 0 and rises by 2 × dt per committed update, capped at 1, so the grow-in
            /// lasts half a second. With dt 0.1 it goes 0.2, 0.4, 0.6, 0.8, then 1 after the fifth
            /// update.
            /// </summary>
            internal float animationProgress;

            /// <summary>
            /// Replaced in each update continuation from the new position and rotation.
            /// </summary>
            internal global::Telnobex.Presentation.DomainTypes.Tail tail;

            /// <summary>
            /// The only reference to the unit's current state. Every change replaces it with a
            /// whole new Core instead of editing one.
            /// </summary>
            internal global::Telnobex.Unit.Marine.Core core;

            /// <summary>
            /// Stays at 0 until the last constructor line sets it to 1; each member's guard
            /// compares against it.
            /// </summary>
            internal int initStage;

            /// <summary>
            /// Created by the field initializer before the constructor body runs, so it already
            /// exists when initStage becomes 1.
            /// </summary>
            internal List<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> actionLog = new List<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action>();

            /// <summary>
            /// A marine starts with 100 health, idle and seeking enemies on its own, and grows in
            /// over half a second.
            /// </summary>
            public Shell(DomainTypes.IWorld world, global::Telnobex.Geometry.DomainTypes.Vec pos, DomainTypes.Team team)
            {
                this.world = world;
                this.team = team;
                // Both textures are looked up by fixed resource names on the world's resource
                // manager.
                this.texture = world.ResourceManager.Texture("Marine");
                this.icon = world.ResourceManager.Texture("Marine-Icon");
                // The tail starts at pos + (-8, 0), that is 8 to the left of the spawn point, the
                // same offset passed to the Tail, with direction (1, 0).
                this.tail = new global::Telnobex.Presentation.DomainTypes.Tail(8.0, global::Telnobex.Geometry.DomainTypes.vec(-8.0, 0.0), global::Telnobex.Geometry.DomainTypes.vec(1.0, 0.0), pos + global::Telnobex.Geometry.DomainTypes.vec(-8.0, 0.0));
                // The body receives this Shell and starts with destination Stop at the spawn
                // position, so the marine does not move until it is commanded.
                global::Telnobex.Behavior.DomainTypes.FlyingBody body = new global::Telnobex.Behavior.DomainTypes.FlyingBody(this, pos, global::Telnobex.Behavior.DomainTypes.Detail.Dest.Stop, 0.0, null, 100.0, 0.0, 300.0, 0.0, 10.0, 8.0, global::Telnobex.Geometry.DomainTypes.Vec.Zero, false);
                // The new Core starts with 100 health, firing and particle cooldowns of 0.5 and
                // 0.05, the "Square-Particle" texture, a seekPassively AI built from
                // RangedAI.config, the given team, an empty queue and no buffs.
                this.core = new global::Telnobex.Unit.Marine.Core(this, 100, body, global::Telnobex.Behavior.CooldownCoreModule.create(0.5), global::Telnobex.Behavior.CooldownCoreModule.create(0.05), world.ResourceManager.Texture("Square-Particle"),
                    UnitAi.seekPassively<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action, UnitAi.Context>().Invoke(global::Telnobex.Unit.Component.DomainTypes.RangedAI.config), team, global::Telnobex.Unit.Component.Queue.empty, FSharpList<Tuple<DomainTypes.Buff, double>>.Empty);
                // Set only after core exists, so no guarded member can read a missing Core.
                this.initStage = 1;
            }
        }

        [Serializable]
        internal sealed partial class PostUpdateContinuation : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit>
        {
            /// <summary>
            /// Holds everything Update computed, so the commit can happen later, when the caller
            /// invokes this function.
            /// </summary>
            public Marine.Shell @this;

            public DomainTypes.IContext ctx;

            public global::Telnobex.Unit.Marine.Core newCore;

            public FSharpList<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> actions;

            internal PostUpdateContinuation(Marine.Shell @this, DomainTypes.IContext ctx, global::Telnobex.Unit.Marine.Core newCore, FSharpList<global::Telnobex.Unit.Component.DomainTypes.RangedAI.Action> actions)
            {
                this.@this = @this;
                this.ctx = ctx;
                this.newCore = newCore;
                this.actions = actions;
            }

            /// <summary>
            /// Order matters. The log and core are updated first, so the tail update below reads
            /// Pos and Rotation from the newly committed Core rather than the previous one.
            /// </summary>
            public override global::Microsoft.FSharp.Core.Unit Invoke(global::Microsoft.FSharp.Core.Unit unitVar0)
            {
                // Actions are kept only while the context has logging on; otherwise they are
                // dropped.
                if (this.ctx.LoggingEnabled)
                {
                    this.@this.actionLog.AddRange(this.actions);
                }
                this.@this.core = this.newCore;
                if (this.@this.animationProgress < 1f)
                {
                    // Adds 2 × Dt and clamps at 1. At 0.9 with Dt 0.1, 0.9 + 0.2 = 1.1 is reduced
                    // to 1. Once progress is 1 this step is skipped.
                    this.@this.animationProgress = this.@this.animationProgress + 2 * (float)this.ctx.Dt >= 1f ? 1f : this.@this.animationProgress + 2 * (float)this.ctx.Dt;
                }
                Marine.Shell unitVar = this.@this;
                global::Telnobex.Presentation.DomainTypes.Tail tail = this.@this.tail;
                // Moves the tail by Dt toward the marine's current position and rotation.
                unitVar.tail = global::Telnobex.Presentation.Tail.update(ctx.Dt, @this.Pos, this.@this.Rotation, tail);
                // Null stands for F#'s unit return value.
                return null;
            }
        }

        /// <summary>
        /// Adapter for SeqModule.Iterate. It forwards each death particle to ctx.Yield and returns
        /// null as the unit value.
        /// </summary>
        [Serializable]
        internal sealed class ParticleYielder : global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Presentation.DomainTypes.Particle.Any, global::Microsoft.FSharp.Core.Unit>
        {
            public DomainTypes.IContext ctx;

            [System.Diagnostics.DebuggerNonUserCode]
            internal ParticleYielder(DomainTypes.IContext ctx)
            {
                this.ctx = ctx;
            }
            public override global::Microsoft.FSharp.Core.Unit Invoke(global::Telnobex.Presentation.DomainTypes.Particle.Any arg00)
            {
                ctx.Yield(arg00);
                return null;
            }
        }
    }
}
namespace StartupCode.Unit
{
    /// <summary>
    /// Holds the module-level values of Telnobex.Unit.Marine, which are built once when this type
    /// is first used.
    /// </summary>
    internal static class Marine
    {
        /// <summary>
        /// Getter and curried setter for Core's body, returned by Marine.body.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly Tuple<global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.DomainTypes.FlyingBody>, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Behavior.DomainTypes.FlyingBody, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Unit.Marine.Core>>> bodyLens;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static int unusedFlag;

        /// <summary>
        /// Creates the lens from a new BodyGetter and BodySetter. It runs once, before the first
        /// read of bodyLens.
        /// </summary>
        static Marine()
        {
            global::StartupCode.Unit.Marine.bodyLens = new Tuple<global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Behavior.DomainTypes.FlyingBody>, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Behavior.DomainTypes.FlyingBody, global::Microsoft.FSharp.Core.FSharpFunc<global::Telnobex.Unit.Marine.Core, global::Telnobex.Unit.Marine.Core>>>(new global::Telnobex.Unit.Marine.BodyGetter(), new global::Telnobex.Unit.Marine.BodySetter());
        }
    }
}
