/*
 * Simulates and draws a tank unit that switches between a mobile mode and a deployed siege mode.
 * Its game state lives in an immutable Core record, and a mutable Shell holds that record for the
 * world. Shell.Update ticks buffs and steps the core through Core.update, which dispatches on the
 * Mode tag (0 Unsieged, 1 Sieging, 2 Sieged, 3 Unsieging). Update then returns a function that
 * stores the new core and spins the target marker. Player commands enter through Core.command,
 * queued abilities reach the mode through Core.perform, and AI actions from the unsieged state
 * machine are folded in through Core.apply. Sieged tanks pick the nearest non-flying enemy each
 * tick in SiegeMode.update, and Render draws three leg segments interpolated by transition
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.Xna.Framework.Graphics;
using Cooldown = Telnobex.Behavior.CooldownCore;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using FSharpUnit = Microsoft.FSharp.Core.Unit;
using XnaColor = Microsoft.Xna.Framework.Color;
using BuffList = Microsoft.FSharp.Collections.FSharpList<System.Tuple<Telnobex.DomainTypes.Buff, double>>;
using CooldownStep = Microsoft.FSharp.Core.FSharpFunc<Telnobex.Behavior.CooldownCore, System.Tuple<Telnobex.Behavior.CooldownCore, Microsoft.FSharp.Core.FSharpOption<Microsoft.FSharp.Core.FSharpOption<Microsoft.FSharp.Core.Unit>>>>;
using TankCore = Telnobex.Unit.Tank.DomainTypes.Core;
using TankMode = Telnobex.Unit.Tank.DomainTypes.Mode;
using TankAction = Telnobex.Unit.Tank.DomainTypes.Action;
using TankSiegeMode = Telnobex.Unit.Tank.DomainTypes.SiegeMode;
using TankStateMachine = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.Unit.UnitAi.IContext, Telnobex.Unit.Tank.DomainTypes.Action>;
using IUnit = Telnobex.DomainTypes.IUnit;
using IWorld = Telnobex.DomainTypes.IWorld;
using IContext = Telnobex.DomainTypes.IContext;
using FlyingBody = Telnobex.Behavior.DomainTypes.FlyingBody;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;

namespace Telnobex.Unit
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static partial class Tank
    {
        /// <summary>
        /// Getter and curried setter for the core's buff list, in the two-part lens shape that
        /// Aether's Get, Set and Map operators take elsewhere in this file. The pair itself is read
        /// from StartupCode.Unit.Tank on every access.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static Tuple<FSharpFunc<TankCore, BuffList>, FSharpFunc<BuffList, FSharpFunc<TankCore, TankCore>>> buffs
        {
            get
            {
                return StartupCode.Unit.Tank.buffsLens;
            }
        }

        /// <summary>
        /// Getter in the buff-list lens shape: it returns the core's own buff list reference, with
        /// no copy and no filtering of expired entries.
        /// </summary>
        [Serializable]
        internal sealed class BuffsSelector : FSharpFunc<TankCore, BuffList>
        {
            [DebuggerNonUserCode]
            internal BuffsSelector()
            {
            }

            public override BuffList Invoke(TankCore x)
            {
                return x.buffList;
            }
        }

        /// <summary>
        /// Setter in the buff-list lens shape, taking the new list first and the core second, which
        /// matches the curried setter half of the buffs tuple.
        /// </summary>
        [Serializable]
        internal sealed class CoreBuffsSetter : OptimizedClosures.FSharpFunc<BuffList, TankCore, TankCore>
        {
            [DebuggerNonUserCode]
            internal CoreBuffsSetter()
            {
            }

            public override TankCore Invoke(BuffList f, TankCore x)
            {
                // Only the buff list is replaced; the other four fields are copied as they are.
                return new TankCore(x.thisUnit, x.modeState, x.actionQueue, f, x.lastTargetUnit);
            }
        }

        /// <summary>
        /// Mutable unit object that the world works with. It owns the current immutable core
        /// together with health, team, textures and the marker spin angle, and replaces the whole
        /// core whenever an operation returns a new one. Every member declared here checks
        /// initState before doing anything else.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.ObjectType)]
        public class Shell : IUnit, Telnobex.DomainTypes.IBuffable
        {
            internal IWorld world;
            internal Telnobex.DomainTypes.Team team;
            internal Texture2D texture;
            internal Texture2D targetTexture;
            internal Texture2D siegedTexture;
            /// <summary>
            /// The whole game-logic state of the tank. It is never edited in place; Command,
            /// IBuffable.Buff, the Pos setter and the function returned from Update each store a
            /// newly built core here.
            /// </summary>
            internal TankCore core;
            /// <summary>
            /// Angle of the spinning target marker. Only ShellUpdateAction changes it, and only
            /// Render reads it, passing it as the marker sprite's rotation.
            /// </summary>
            internal double targetRotation;
            /// <summary>
            /// Starts at 100 and only Damage changes it. Nothing in this class raises it again, so
            /// a tank never heals here.
            /// </summary>
            internal int health;
            /// <summary>
            /// Set to 1 as the constructor's last step. Every member calls FailInit while it is
            /// still below 1, so a member reached through the this reference that the constructor
            /// hands to Core.create before then fails instead of reading half-built fields.
            /// </summary>
            internal int initState;

            public Shell(IWorld world, Vec pos, Telnobex.DomainTypes.Team team)
            {
                this.world = world;
                this.team = team;
                // Three textures are looked up by name once per tank: the normal icon, the target
                // marker drawn by Render, and the sieged icon that UIInfo shows while isSieged
                // holds.
                texture = world.ResourceManager.Texture("Tank");
                targetTexture = world.ResourceManager.Texture("Target");
                siegedTexture = world.ResourceManager.Texture("Sentry");
                // The core starts unsieged at pos with facing 0 and holds this Shell as its unit,
                // so the body and the core both refer back to this object from the first frame.
                core = Tank.Core.create(this, pos, 0.0);
                health = 100;
                initState = 1;
            }

            public override double Range
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Only the Sieged tag (2) gets the long base range of 500; every other mode
                    // uses 100. The range buff is added on top in both cases.
                    double baseRange = core.modeState.Tag == 2 ? 500.0 : 100.0;
                    // The range buff is added after the mode base is chosen; for example a buff of
                    // 50 gives 550 while sieged and 150 in the other three modes.
                    return Telnobex.Unit.Component.Buffs.rangeBuff<TankCore>(core) + baseRange;
                }
            }

            public override double SpotRange
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Spotting range is a flat 300 in every mode and, unlike Range and
                    // VisionRange, ignores the range buff.
                    return 300d;
                }
            }

            public override double VisionRange
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Vision stays at 500 in every mode and also takes the range buff, so while
                    // sieged, vision and attack range grow together.
                    return 500.0 + Telnobex.Unit.Component.Buffs.rangeBuff<TankCore>(core);
                }
            }

            public override bool Dead
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Health can go below zero, because Damage subtracts without clamping, so any
                    // value at or under zero counts as dead.
                    return health <= 0;
                }
            }

            public override Vec Pos
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    TankCore arg = core;
                    // Position is not a stored field of the Shell; it is read out of the core
                    // through PosLens each time, so it follows whatever mode the core is in at the
                    // moment of the read.
                    return Aether.Optic.Get.op_HatDot<TankCore, Vec>(Aether.Optic.Get.Get, Tank.Core.PosLens).Invoke(arg);
                }
                set
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    Shell shell = this;
                    TankCore arg = core;
                    // Position writes go through PosLens, so which field changes depends on the
                    // current mode: the body position when mobile, the site position when
                    // deployed.
                    shell.core = Aether.Optic.Set.op_HatEquals<TankCore, Vec>(Aether.Optic.Set.Set, Tank.Core.PosLens).Invoke(value).Invoke(arg);
                }
            }

            public override double Radius
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // Fixed at 20, the same value Core.create gives the flying body's radius.
                    // Render derives the front segment length (40) and the rear leg lengths (30 to
                    // 40) from it.
                    return 20.0;
                }
            }

            public override FSharpSet<Telnobex.DomainTypes.Tag> Tags
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // The tag set is rebuilt from the current mode on each read. It always holds
                    // Offensive and Collidable, plus Deployed when sieged or Deploying while
                    // sieging or unsieging.
                    return new FSharpSet<Telnobex.DomainTypes.Tag>(new TagSequence(this, 0, null));
                }
            }

            [CompilationArgumentCounts(new int[] { 1, 1 })]
            public override void Command(IContext _ctx, Tuple<AbilityScheduling, Ability, Vec> command)
            {
                if (!(initState >= 1))
                {
                    LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                Shell shell = this;
                TankCore arg = core;
                // Core.command returns a core-to-core function for this command, which is applied
                // to the current core immediately and stored. Unlike Update, there is no deferred
                // step, so the command is visible to the next read right away.
                shell.core = Tank.Core.command.Invoke(command).Invoke(arg);
            }

            /// <summary>
            /// The returned function must be invoked for this frame to count. Until then nothing is
            /// stored; if it is never invoked, this frame's buff tick, mode step and marker spin
            /// are lost, and invoking it twice stores the same core again but advances the marker
            /// spin twice.
            /// </summary>
            public override FSharpFunc<FSharpUnit, FSharpUnit> Update(IContext ctx)
            {
                if (!(initState >= 1))
                {
                    LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                // Buffs tick first so this frame's mode update already sees the changed buff
                // timers, for example a range buff that has just expired.
                TankCore arg = Telnobex.Unit.Component.Buffs.update<TankCore>(ctx.Dt, core);
                // Core.update receives the world and this Shell as the unit. Sieged targeting and
                // the unsieged AI therefore query position and range through this object, which at
                // this point still holds the core from before this frame.
                TankCore newCore = Tank.Core.update(ctx, world, this, arg);
                // The new core is not stored here. ShellUpdateAction stores it when the returned
                // function runs, so reads made before then still see the old core.
                return new ShellUpdateAction(this, ctx, newCore);
            }

            /// <summary>
            /// Adds indicator, leg, path and sprite entries to the renderer's lists and changes no
            /// state of the tank. It reads only the core, the settings and the selection, so
            /// calling it several times per frame is harmless to the simulation.
            /// </summary>
            [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
            public override void Render(Telnobex.Presentation.Renderer renderer, Telnobex.Common.DomainTypes.Settings settings, Telnobex.DomainTypes.Selection selection)
            {
                Shell shell = this;
                if (!(initState >= 1))
                {
                    LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                // Selection indicators are queued before any leg sprite, using the same core the
                // rest of this method reads.
                Telnobex.Unit.Component.Indicators.render<TankCore>(renderer, world.CommonTextures, selection, core);
                // progress runs from 0, legs folded and mobile, to 1, legs spread and deployed.
                // Width, leg length, every anchor blend and every leg angle below are interpolated
                // by it.
                double progress;
                TankMode mode = core.modeState;
                switch (mode.Tag)
                {
                    // Unsieged draws fully folded, so each blend returns its starting point and
                    // every extra leg angle is zero.
                    case 0:
                        progress = 0.0;
                        break;
                    case 1:
                        {
                            Cooldown cooldown = ((TankMode.Sieging)mode).item3;
                            // Sieging shows deploy progress rising from 0 to 1 as the cooldown's
                            // remaining share (Remaining over Duration) drains; for example 0.25 of 1.0 left
                            // gives progress 0.75. A zero Duration would divide by zero here.
                            progress = 1.0 - cooldown.Remaining / cooldown.Duration;
                            break;
                        }
                    case 3:
                        {
                            Cooldown cooldown = ((TankMode.Unsieging)mode).item2;
                            // Unsieging keeps progress equal to the remaining share of its
                            // cooldown, so the legs fold back from 1 toward 0 as it drains;
                            // Mode.unsiege starts it full, so the first frame still draws fully
                            // deployed.
                            progress = cooldown.Remaining / cooldown.Duration;
                            break;
                        }
                    // Every tag other than 0, 1 and 3, which means Sieged in practice, draws fully
                    // deployed.
                    default:
                        progress = 1.0;
                        break;
                }

                Vec center = Aether.Optic.Get.op_HatDot<TankCore, Vec>(Aether.Optic.Get.Get, Tank.Core.PosLens).Invoke(core);
                // Facing comes from Core.rotation. While sieging, this is the angle kept in the
                // mode, which turns as the tank deploys, not the stopped body's own rotation.
                double rotation = shell.Rotation;
                XnaColor color = Unit.color(selection, this);
                // The leg width narrows with progress: 10 when folded, 7 when fully deployed, and
                // 8.5 at progress 0.5.
                double width = (7.0 - 10.0) * progress + 10.0;
                double radius = this.Radius;
                // Rear anchors sit 5 units behind the centre and 15 units to each side, turned
                // with the facing. At progress 0 the second and third segments start exactly here,
                // offset from the centre.
                Vec rearLeft = Telnobex.Geometry.Vec.rotate(rotation, Telnobex.Geometry.DomainTypes.vec(-5.0, -15.0));
                Vec rearRight = Telnobex.Geometry.Vec.rotate(rotation, Telnobex.Geometry.DomainTypes.vec(-5.0, 15.0));
                // With the radius fixed at 20, the rear legs run from 30 long when folded to 40
                // when spread, so 35 at progress 0.5.
                double foldedLength = this.Radius * 2.0 - 10.0;
                double spreadLength = this.Radius * 2.0;
                double legLength = (spreadLength - foldedLength) * progress + foldedLength;
                // This interpolates linearly from "from" toward "to" by the current progress: 0
                // gives "from", 1 gives "to". Every leg position below depends on it.
                Func<Vec, Vec, Vec> blend = (from, to) => (to - from) * progress + from;

                xa<double, Vec, double> first;
                xa<double, Vec, double> second;
                xa<double, Vec, double> third;
                // While unsieging, the leg set is mirrored, using negated angles and swapped rear
                // anchors, so the legs fold back along the opposite side from the one used while
                // deploying.
                if (core.modeState.Tag == 3)
                {
                    // The front segment is always twice the radius long and swings from the centre
                    // out to 60 degrees off the facing, turning by up to 150 degrees at full
                    // progress.
                    first = new xa<double, Vec, double>(
                        radius * 2.0,
                        center + blend(Vec.Zero, Telnobex.Geometry.Vec.rotate(-60.0 / 180.0 * global::Common.Pi + rotation, Telnobex.Geometry.DomainTypes.vec(radius, 0.0))),
                        rotation + (-150.0 / 180.0 * global::Common.Pi) * progress);
                    // While unsieging, the second leg moves from the right rear anchor toward a
                    // point 20 units out at +60 degrees from the facing. Its angle turns by up to
                    // -30 degrees, so at progress 0.5 it sits 15 degrees clockwise of the facing.
                    second = new xa<double, Vec, double>(
                        legLength,
                        center + blend(rearRight, Telnobex.Geometry.Vec.rotate(60.0 / 180.0 * global::Common.Pi + rotation, Telnobex.Geometry.DomainTypes.vec(this.Radius, 0.0))),
                        rotation + (-30.0 / 180.0 * global::Common.Pi) * progress);
                    // The third leg moves from the left rear anchor toward a point 20 units
                    // straight behind the centre. Its angle turns by up to -90 degrees, -45 at
                    // progress 0.5.
                    third = new xa<double, Vec, double>(
                        legLength,
                        center + blend(rearLeft, Telnobex.Geometry.Vec.rotate(rotation, Telnobex.Geometry.DomainTypes.vec(-this.Radius, 0.0))),
                        rotation + (-90.0 / 180.0 * global::Common.Pi) * progress);
                }
                else
                {
                    // In every mode except Unsieging, the front segment is anchored at the centre
                    // when folded and slides toward a point 20 units out at +60 degrees. It turns
                    // by up to +150 degrees, which is 75 degrees at progress 0.5 and nothing at
                    // all while unsieged.
                    first = new xa<double, Vec, double>(
                        radius * 2.0,
                        center + blend(Vec.Zero, Telnobex.Geometry.Vec.rotate(60.0 / 180.0 * global::Common.Pi + rotation, Telnobex.Geometry.DomainTypes.vec(this.Radius, 0.0))),
                        rotation + (150.0 / 180.0 * global::Common.Pi) * progress);
                    // The second leg goes from the left rear anchor toward 20 units out at -60
                    // degrees and turns by up to +30 degrees. At full progress it has left the
                    // anchor entirely and sits on the circle of radius 20.
                    second = new xa<double, Vec, double>(
                        legLength,
                        center + blend(rearLeft, Telnobex.Geometry.Vec.rotate(-60.0 / 180.0 * global::Common.Pi + rotation, Telnobex.Geometry.DomainTypes.vec(this.Radius, 0.0))),
                        rotation + (30.0 / 180.0 * global::Common.Pi) * progress);
                    // The third leg goes from the right rear anchor toward the point 20 units
                    // behind the centre and turns by up to +90 degrees. The Unsieging branch above
                    // uses the opposite anchor and negated angles for the same roles.
                    third = new xa<double, Vec, double>(
                        legLength,
                        center + blend(rearRight, Telnobex.Geometry.Vec.rotate(rotation, Telnobex.Geometry.DomainTypes.vec(-this.Radius, 0.0))),
                        rotation + (90.0 / 180.0 * global::Common.Pi) * progress);
                }
                // All three segments go through the same renderer closure, so they share one color
                // and the width worked out above.
                FSharpList<xa<double, Vec, double>> segments = ListModule.OfArray(new xa<double, Vec, double>[] { first, second, third });
                // Each of the three entries becomes one sprite through SegmentRenderer, added in
                // the order first, second, third, all with the color and width computed for this
                // call.
                SeqModule.Iterate<xa<double, Vec, double>>(new SegmentRenderer(renderer, color, width), segments);

                FSharpOption<IUnit> lastTarget = core.lastTargetUnit;
                // The target marker only appears for a remembered target that is still alive. A
                // dead target keeps its entry in lastTargetUnit and is simply not drawn.
                if (lastTarget != null)
                {
                    IUnit target = lastTarget.Value;
                    if (!target.Dead)
                    {
                        // The aim path runs from the target's position to this tank's position.
                        // Both are read during this call, so the line follows either unit as it
                        // moves from frame to frame.
                        FSharpList<Vec> points = FSharpList<Vec>.Cons(target.Pos, FSharpList<Vec>.Cons(this.Pos, FSharpList<Vec>.Empty));
                        XnaColor projectile = Telnobex.Presentation.Color.projectile;
                        // The aim line uses the projectile color with every channel, alpha
                        // included, scaled to a quarter, which keeps it fainter than the spinning
                        // marker.
                        XnaColor faded = new XnaColor((byte)(projectile.R * 0.25), (byte)(projectile.G * 0.25), (byte)(projectile.B * 0.25), (byte)(projectile.A * 0.25));
                        Telnobex.Presentation.DomainTypes.Path path = new Telnobex.Presentation.DomainTypes.Path(faded, points, 0.5f);
                        renderer.paths.Add(path);
                        // targetRotation advances in ShellUpdateAction at 1.5 radians per second
                        // of Dt, which makes the marker spin at a steady rate.
                        renderer.sprites.Add(new Telnobex.Presentation.DomainTypes.Sprite(Telnobex.Presentation.DomainTypes.SpriteTarget.NewWorld(new ValueTuple<Vec, Vec>(target.Pos, Telnobex.Geometry.Vec.xy(10d))), targetRotation, Telnobex.Presentation.Color.projectile, 0.5f, Telnobex.Presentation.DomainTypes.SpriteImage.NewTexture(targetTexture)));
                    }
                }
                // The mode is read again from core; Render never replaces core, so this is the
                // same mode the progress switch used.
                mode = core.modeState;
                // The flying body overlay only exists while unsieged, and it is drawn only when
                // the showConsole setting is on.
                if (mode.Tag == 0)
                {
                    TankMode.Unsieged unsieged = (TankMode.Unsieged)mode;
                    FlyingBody flyingBody = unsieged.item1;
                    if (settings.showConsole)
                    {
                        Telnobex.Behavior.FlyingBody.render(renderer, flyingBody);
                    }
                }
            }

            public override Telnobex.DomainTypes.Team Team
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    return team;
                }
            }

            public override void Damage(int amount)
            {
                if (!(initState >= 1))
                {
                    LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                Shell shell = this;
                int num = health;
                // Armor lowers each hit, but a hit always removes at least 1 health. An amount of
                // 12 against armor 20 still costs 1, and 50 against armor 20 costs 30.
                int num2 = amount - Telnobex.Unit.Component.Buffs.armorBuff<TankCore>(core);
                int num3 = ((1 >= num2) ? 1 : num2);
                // The armor-adjusted loss is taken off with no floor. For example, health 40 hit
                // for 50 against armor 20 drops to 10, and a second such hit leaves -20, which
                // Dead still reports as dead.
                shell.health = num - num3;
            }

            public override void OnDeath(IContext ctx)
            {
                if (!(initState >= 1))
                {
                    LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                // Death particles are built from this tank's current position, its radius of 20
                // and the color Unit.color2 picks for it. They are then handed to the context one
                // at a time through ParticleYielder, in the order the particle sequence yields
                // them.
                SeqModule.Iterate<Telnobex.Presentation.DomainTypes.Particle.Any>(
                    new ParticleYielder(ctx),
                    Telnobex.Presentation.Particle.death(world.ResourceManager, ctx.Random, this.Pos, this.Radius, Unit.color2(this)));
            }

            public double Rotation
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // The same per-mode facing that Render uses for the legs and UIInfo passes for
                    // the icon.
                    return Tank.Core.rotation(core);
                }
            }

            public override FSharpOption<Telnobex.DomainTypes.AbilityGroup> AbilityGroup
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    // The tank ability group is returned in every mode, so the abilities on offer
                    // do not change when the tank deploys.
                    return FSharpOption<Telnobex.DomainTypes.AbilityGroup>.Some(Telnobex.DomainTypes.AbilityGroup.TankGroup);
                }
            }

            public override Telnobex.DomainTypes.UnitUIInfo UIInfo
            {
                get
                {
                    if (!(initState >= 1))
                    {
                        LanguagePrimitives.IntrinsicFunctions.FailInit();
                    }
                    string name = "Tank";
                    // The health gauge always uses 100 as its maximum.
                    FSharpOption<Gauge<int, int>> healthGauge = FSharpOption<Gauge<int, int>>.Some(new Gauge<int, int>(health, 100));
                    // The icon counts Sieged and Unsieging as sieged, following isSieged, so it
                    // shows the sieged texture for the whole time the tank is packing up.
                    Texture2D icon = Tank.Core.isSieged(core) ? siegedTexture : texture;
                    // The facing passed here uses the same Core.rotation as the rest of the class,
                    // so the icon turns with the deploying angle while sieging.
                    return new Telnobex.DomainTypes.UnitUIInfo(name, healthGauge, null, null, icon, 1.0, Tank.Core.rotation(core));
                }
            }

            [CompilationArgumentCounts(new int[] { 1, 1 })]
            void Telnobex.DomainTypes.IBuffable.Buff(Telnobex.DomainTypes.Buff buff, double time)
            {
                if (!(initState >= 1))
                {
                    LanguagePrimitives.IntrinsicFunctions.FailInit();
                }
                // The buff is added to the stored core at once, not through Update's deferred
                // store; Buffs.update then ticks it down at the start of every later Update.
                core = Telnobex.Unit.Component.Buffs.add<TankCore>(buff, time, core);
            }
        }

        /// <summary>
        /// Lazy tag sequence that Shell.Tags turns into a set, written as a numbered step machine.
        /// stepIndex 0 yields Offensive, 1 yields Collidable, and 2 either yields the mode tag or
        /// ends. Steps 3, 4 and 5 end after that tag, and 6 means finished.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class TagSequence : Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<Telnobex.DomainTypes.Tag>
        {
            /// <summary>
            /// The owner's mode is read at step 2, when enumeration reaches it, not when the
            /// sequence object is built.
            /// </summary>
            public Shell owner;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int stepIndex;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public Telnobex.DomainTypes.Tag current;

            public TagSequence(Shell owner, int stepIndex, Telnobex.DomainTypes.Tag current)
            {
                this.owner = owner;
                this.stepIndex = stepIndex;
                this.current = current;
            }

            /// <summary>
            /// Returns 1 after putting the next tag in current to yield it, and 0 to end the
            /// sequence. The caller reads the yielded tag through LastGenerated.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<Telnobex.DomainTypes.Tag> next)
            {
                switch (stepIndex)
                {
                    case 1:
                        stepIndex = 2;
                        current = Telnobex.DomainTypes.Tag.Collidable;
                        return 1;
                    case 2:
                        // An Unsieged tank adds no mode tag and the sequence ends after
                        // Collidable.
                        switch (owner.core.modeState.Tag)
                        {
                            case 0:
                                break;
                            case 2:
                                stepIndex = 4;
                                current = Telnobex.DomainTypes.Tag.Deployed;
                                return 1;
                            case 3:
                                stepIndex = 5;
                                current = Telnobex.DomainTypes.Tag.Deploying;
                                return 1;
                            // The default case is tag 1, Sieging, which yields Deploying just as
                            // Unsieging does. The different stepIndex values 3 and 5 both lead to
                            // the same ending on the next call.
                            default:
                                stepIndex = 3;
                                current = Telnobex.DomainTypes.Tag.Deploying;
                                return 1;
                        }
                        stepIndex = 6;
                        current = null;
                        return 0;
                    case 3:
                    case 4:
                    case 5:
                        stepIndex = 6;
                        current = null;
                        return 0;
                    case 6:
                        current = null;
                        return 0;
                    // stepIndex 0, the state every fresh sequence starts in, yields Offensive
                    // first. Offensive therefore always comes before Collidable and any mode tag.
                    default:
                        stepIndex = 1;
                        current = Telnobex.DomainTypes.Tag.Offensive;
                        return 1;
                }
            }

            public override void Close()
            {
                // Closing jumps to the finished state, so any later GenerateNext call yields
                // nothing more.
                stepIndex = 6;
            }

            /// <summary>
            /// No step holds a resource, so the sequence asks for no close handling when
            /// enumeration stops early.
            /// </summary>
            public override bool CheckClose
            {
                get
                {
                    return false;
                }
            }

            [DebuggerNonUserCode]
            public override Telnobex.DomainTypes.Tag LastGenerated
            {
                get
                {
                    return current;
                }
            }

            /// <summary>
            /// Each new enumeration restarts at step 0 with the same owner. A second pass therefore
            /// reads the owner's mode again and may yield a different mode tag if the mode has
            /// changed meanwhile.
            /// </summary>
            [DebuggerNonUserCode]
            public override IEnumerator<Telnobex.DomainTypes.Tag> GetFreshEnumerator()
            {
                return new TagSequence(owner, 0, null);
            }
        }

        [Serializable]
        internal sealed partial class ShellUpdateAction : FSharpFunc<FSharpUnit, FSharpUnit>
        {
            public Shell @this;

            public IContext ctx;

            /// <summary>
            /// The core that Shell.Update computed from the core stored at that time, with buffs
            /// ticked and the mode stepped.
            /// </summary>
            public TankCore newCore;

            internal ShellUpdateAction(Shell @this, IContext ctx, TankCore newCore)
            {
                this.@this = @this;
                this.ctx = ctx;
                this.newCore = newCore;
            }

            public override FSharpUnit Invoke(FSharpUnit unitVar0)
            {
                // This replaces whatever core the Shell holds at the moment of the call. A buff,
                // command or position change made after Update and before this function runs is
                // overwritten by newCore.
                @this.core = newCore;
                // The core is stored and the marker spin advanced together, once per applied
                // update.
                @this.targetRotation = @this.targetRotation + 1.5 * ctx.Dt;
                return null;
            }
        }

        /// <summary>
        /// Turns one leg segment into a white-square world sprite at the segment's Pos, sized from
        /// its Length and the shared width, turned by its Rotation and drawn in the shared color.
        /// </summary>
        [Serializable]
        internal sealed class SegmentRenderer : FSharpFunc<xa<double, Vec, double>, FSharpUnit>
        {
            public Telnobex.Presentation.Renderer renderer;

            public XnaColor color;

            /// <summary>
            /// One width for all three segments of a single Render call, ranging from 10 when
            /// folded to 7 when fully deployed.
            /// </summary>
            public double width;

            [DebuggerNonUserCode]
            internal SegmentRenderer(Telnobex.Presentation.Renderer renderer, XnaColor color, double width)
            {
                this.renderer = renderer;
                this.color = color;
                this.width = width;
            }

            public override FSharpUnit Invoke(xa<double, Vec, double> segment)
            {
                renderer.sprites.Add(new Telnobex.Presentation.DomainTypes.Sprite(Telnobex.Presentation.DomainTypes.SpriteTarget.NewWorld(new ValueTuple<Vec, Vec>(segment.Pos, Telnobex.Geometry.DomainTypes.vec(segment.Length, width))), segment.Rotation, color, 0.5f, Telnobex.Presentation.DomainTypes.SpriteImage.WhiteSquare));
                return null;
            }
        }

        /// <summary>
        /// Forwards each death particle to ctx.Yield. OnDeath runs the whole particle sequence
        /// through one instance of it.
        /// </summary>
        [Serializable]
        internal sealed class ParticleYielder : FSharpFunc<Telnobex.Presentation.DomainTypes.Particle.Any, FSharpUnit>
        {
            public IContext ctx;

            [DebuggerNonUserCode]
            internal ParticleYielder(IContext ctx)
            {
                this.ctx = ctx;
            }

            public override FSharpUnit Invoke(Telnobex.Presentation.DomainTypes.Particle.Any arg00)
            {
                ctx.Yield(arg00);
                return null;
            }
        }

        [CompilationMapping(SourceConstructFlags.Module)]
        public static partial class Core
        {
            /// <summary>
            /// Getter and curried setter pair for the core's mode, read from StartupCode.Unit.Tank.
            /// perform maps through it, and isSieged reads through it.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static Tuple<FSharpFunc<TankCore, TankMode>, FSharpFunc<TankMode, FSharpFunc<TankCore, TankCore>>> ModeLens
            {
                get
                {
                    return StartupCode.Unit.Tank.modeLens;
                }
            }

            /// <summary>
            /// Applies one ability to the mode alone. Map runs ModeActionApplier on the current
            /// mode and writes the result back, so the queue, buffs, last target and unit are
            /// carried over untouched.
            /// </summary>
            [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
            public static TankCore perform(Ability action, Vec pos, TankCore core)
            {
                FSharpFunc<TankMode, TankMode> arg = new ModeActionApplier(action, pos, core);
                return Aether.Optic.Map.op_HatPercent<TankCore, TankMode>(Aether.Optic.Map.Map, ModeLens).Invoke(arg).Invoke(core);
            }

            /// <summary>
            /// Getter and curried setter pair for the action queue, read from
            /// StartupCode.Unit.Tank.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static Tuple<FSharpFunc<TankCore, Telnobex.Unit.Component.DomainTypes.Queue>, FSharpFunc<Telnobex.Unit.Component.DomainTypes.Queue, FSharpFunc<TankCore, TankCore>>> _queue
            {
                get
                {
                    return StartupCode.Unit.Tank.queueLens;
                }
            }

            /// <summary>
            /// Turns a (scheduling, ability, position) command into a core-to-core function, read
            /// from StartupCode.Unit.Tank. Shell.Command applies the result to the stored core at
            /// once.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static FSharpFunc<Tuple<AbilityScheduling, Ability, Vec>, FSharpFunc<TankCore, TankCore>> command
            {
                get
                {
                    return StartupCode.Unit.Tank.performAbility;
                }
            }

            /// <summary>
            /// Applies one action produced by the unsieged state machine. update folds a whole
            /// frame's actions through this method in order, so each call receives the core left by
            /// the previous one.
            /// </summary>
            [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
            public static TankCore apply(IContext ctx, TankAction action, TankCore core)
            {
                if (action is TankAction.Attack)
                {
                    TankAction.Attack attack = (TankAction.Attack)action;
                    IUnit target = attack.item;
                    TankMode mode = core.modeState;
                    if (mode.Tag == 0)
                    {
                        TankMode.Unsieged unsieged = (TankMode.Unsieged)mode;
                        // An attack only fires while unsieged. In that case it also records the
                        // target so the marker can show it; in any other mode the core comes back
                        // unchanged.
                        return Telnobex.Unit.Component.ProjectileLauncher.update<TankCore>(ctx, target, new TankCore(core.thisUnit, TankMode.NewUnsieged(unsieged.item1, unsieged.item2, unsieged.item3), core.actionQueue, core.buffList, FSharpOption<IUnit>.Some(target)));
                    }
                    return core;
                }
                if (action is TankAction._Consume)
                {
                    // The queue is handed to Queue.consume together with PerformFunc, so whatever
                    // ability it takes from the queue reaches the mode through perform, exactly as
                    // if it had been performed directly.
                    return Telnobex.Unit.Component.Queue.consume<TankCore>(new PerformFunc(), core);
                }
                // The cast assumes GoTo is the only case left after Attack and _Consume have been
                // handled.
                TankAction.GoTo goTo = (TankAction.GoTo)action;
                Vec destination = goTo.item;
                TankMode mode2 = core.modeState;
                if (mode2.Tag == 0)
                {
                    TankMode.Unsieged unsieged2 = (TankMode.Unsieged)mode2;
                    // A go-to is ignored unless the tank is unsieged, because a deployed tank
                    // cannot move.
                    return new TankCore(core.thisUnit, TankMode.NewUnsieged(Telnobex.Behavior.FlyingBody.goTo(destination, unsieged2.item1), unsieged2.item2, unsieged2.item3), core.actionQueue, core.buffList, core.lastTargetUnit);
                }
                return core;
            }

            /// <summary>
            /// One simulation step of the core for ctx.Dt, chosen by mode tag. Sieging counts
            /// toward Sieged, Sieged hands off to SiegeMode.update, Unsieging counts back toward a
            /// fresh unsieged core, and Unsieged runs the AI, moves the body and ticks the launcher
            /// cooldown. Queue, buffs and unit are carried through every branch.
            /// </summary>
            [CompilationArgumentCounts(new int[] { 1, 1, 1, 1 })]
            public static TankCore update(IContext ctx, IWorld world, IUnit @this, TankCore core)
            {
                double dt = ctx.Dt;
                TankMode mode = core.modeState;
                switch (mode.Tag)
                {
                    case 1:
                        {
                            TankMode.Sieging sieging = (TankMode.Sieging)mode;
                            // updateWith receives the deploy cooldown in a ref cell. The cell is
                            // read back afterwards, so whatever updateWith leaves in it becomes
                            // the cooldown stored in the new Sieging mode.
                            FSharpRef<Cooldown> cooldown = new FSharpRef<Cooldown>(sieging.item3);
                            // angle is the facing that turns while deploying. At dt 0.1 it grows
                            // by half pi times 0.1, about 0.157 radians, per frame.
                            double angle = sieging.item2;
                            // flyingBody is the body as it was before this frame. The finishing
                            // branch below places the site at this earlier position and uses angle
                            // without this frame's turn.
                            FlyingBody flyingBody = sieging.item1;
                            FSharpFunc<FSharpUnit, FSharpOption<FSharpUnit>> wrap = new SomeUnitWrapper();
                            // The step given to updateWith is CooldownTicker, which first counts
                            // the cooldown down by dt and then has CooldownProducer trigger it,
                            // with SomeUnitWrapper building the payload option.
                            CooldownStep produce = new CooldownProducer(wrap);
                            if (global::Common.updateWith<Cooldown, FSharpOption<FSharpOption<FSharpUnit>>>(cooldown, new CooldownTicker(dt, produce)) == null)
                            {
                                // A null result from updateWith means the deploy cooldown has not
                                // finished. The body keeps updating and the facing turns at half
                                // pi radians per second while it deploys.
                                return new TankCore(core.thisUnit, TankMode.NewSieging(Telnobex.Behavior.FlyingBody.update(new Telnobex.Common.DomainTypes.UpdateInfo(ctx.Dt, ctx.Random), world, flyingBody), angle + global::Common.Pi * 0.5 * ctx.Dt, cooldown.contents), core.actionQueue, core.buffList, core.lastTargetUnit);
                            }
                            // Once the deploy cooldown ends, the tank fixes itself at the body's
                            // position and current facing and starts a fresh 2.0 cooldown in siege
                            // mode.
                            return new TankCore(core.thisUnit, TankMode.NewSieged(new TankSiegeMode(flyingBody.pos, angle, Telnobex.Behavior.CooldownCoreModule.create(2.0))), core.actionQueue, core.buffList, core.lastTargetUnit);
                        }
                    case 2:
                        {
                            TankMode.Sieged sieged = (TankMode.Sieged)mode;
                            // Targeting, firing and the weapon cooldown tick for a deployed tank
                            // all happen in SiegeMode.update, which receives the site record
                            // directly.
                            return Tank.SiegeMode.update(ctx, @this, world, core, sieged.item);
                        }
                    case 3:
                        {
                            TankMode.Unsieging unsieging = (TankMode.Unsieging)mode;
                            FSharpRef<Cooldown> cooldown = new FSharpRef<Cooldown>(unsieging.item2);
                            // site keeps the deployed position, facing and weapon cooldown while
                            // the tank packs up. Only the transition cooldown in item2 decides
                            // when packing up ends.
                            TankSiegeMode site = unsieging.item1;
                            FSharpFunc<FSharpUnit, FSharpOption<FSharpUnit>> wrap = new SomeUnitFunc();
                            // The same tick-then-trigger step as the Sieging branch, built from
                            // separate SomeUnitFunc and CooldownProducerWrapper instances.
                            CooldownStep produce = new CooldownProducerWrapper(wrap);
                            if (global::Common.updateWith<Cooldown, FSharpOption<FSharpOption<FSharpUnit>>>(cooldown, new CooldownTickerUnsieging(dt, produce)) == null)
                            {
                                // While packing up, the site keeps ticking through modeUpdate
                                // until the unsiege cooldown runs out.
                                return new TankCore(core.thisUnit, TankMode.NewUnsieging(Tank.SiegeMode.modeUpdate(ctx, site), cooldown.contents), core.actionQueue, core.buffList, core.lastTargetUnit);
                            }
                            // When unsieging ends, only the mode part of a freshly made core is
                            // kept. The queue, buffs and last target carry over.
                            return new TankCore(core.thisUnit, create(@this, site.sitePosition, site.facingAngle).modeState, core.actionQueue, core.buffList, core.lastTargetUnit);
                        }
                    default:
                        {
                            TankMode.Unsieged unsieged = (TankMode.Unsieged)mode;
                            // Ref cells hold the body, state machine and launcher cooldown, so
                            // that updateWith and the assignments below can replace each of them
                            // before the new Unsieged mode is assembled.
                            FSharpRef<FlyingBody> flyingBody = new FSharpRef<FlyingBody>(unsieged.item1);
                            FSharpRef<TankStateMachine> stateMachine = new FSharpRef<TankStateMachine>(unsieged.item2);
                            FSharpRef<Cooldown> cooldown = new FSharpRef<Cooldown>(unsieged.item3);
                            // The AI context carries the frame time, the world, the context's
                            // random source and this unit, which is what the state machine step
                            // reads.
                            Telnobex.Unit.UnitAi.IContext aiContext = new Telnobex.Unit.UnitAi.Context(ctx.Dt, world, ctx.Random, @this);
                            // The state machine steps before the body moves, so the actions it
                            // produces are applied to the already updated body and cooldown during
                            // the fold below.
                            FSharpList<TankAction> actions = global::Common.updateWith<TankStateMachine, FSharpList<TankAction>>(stateMachine, Telnobex.Behavior.StateMachine.step<Telnobex.Unit.UnitAi.IContext, FSharpUnit, TankAction>().Invoke(aiContext));
                            Telnobex.Common.DomainTypes.UpdateInfo info = new Telnobex.Common.DomainTypes.UpdateInfo(ctx.Dt, ctx.Random);
                            FSharpFunc<FlyingBody, FlyingBody> updateBody = new FlyingBodyUpdater(world, info);
                            flyingBody.contents = updateBody.Invoke(flyingBody.contents);
                            // The launcher cooldown counts down on every unsieged frame, whether
                            // or not an Attack action follows in the fold.
                            cooldown.contents = Telnobex.Behavior.CooldownCoreModule.update(dt, cooldown.contents);
                            // Actions are applied in the order the state machine gave them. Each
                            // one sees the core left by the previous action.
                            return SeqModule.Fold<TankAction, TankCore>(new ApplyActionFunc(ctx), new TankCore(core.thisUnit, TankMode.NewUnsieged(flyingBody.contents, stateMachine.contents, cooldown.contents), core.actionQueue, core.buffList, core.lastTargetUnit), actions);
                        }
                }
            }

            /// <summary>
            /// Position getter and curried setter pair for a whole core, read from
            /// StartupCode.Unit.Tank. Shell.Pos reads and writes through it.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static Tuple<FSharpFunc<TankCore, Vec>, FSharpFunc<Vec, FSharpFunc<TankCore, TankCore>>> PosLens
            {
                get
                {
                    return StartupCode.Unit.Tank.posLens;
                }
            }

            /// <summary>
            /// A fresh unsieged tank at pos facing angle: idle AI, empty queue, no buffs, no target.
            /// </summary>
            [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
            public static TankCore create(IUnit @this, Vec pos, double angle)
            {
                // Taken in FlyingBody field order, as ModePosSetter copies them, the arguments
                // are: destination Stop, rotation angle, no path, max speed 60, speed 0,
                // acceleration 120, angular speed 0, angular acceleration 8, radius 20, zero
                // desink velocity, and not flying.
                FlyingBody body = new FlyingBody(@this, pos, Telnobex.Behavior.DomainTypes.Detail.Dest.Stop, angle, null, 60.0, 0.0, 120.0, 0.0, 8.0, 20.0, Vec.Zero, false);
                // The launcher cooldown is a fresh 1.0 one, the queue starts empty, and
                // lastTargetUnit starts as None.
                return new TankCore(@this, TankMode.NewUnsieged(body, Tank.AI.seekPassively, Telnobex.Behavior.CooldownCoreModule.create(1.0)), Telnobex.Unit.Component.Queue.empty, FSharpList<Tuple<Telnobex.DomainTypes.Buff, double>>.Empty, null);
            }

            /// <summary>
            /// Facing per mode: the body's rotation when unsieged, the site facing when sieged or
            /// unsieging, and the turning angle item2 while sieging.
            /// </summary>
            public static double rotation(TankCore core)
            {
                TankMode mode = core.modeState;
                switch (mode.Tag)
                {
                    case 0:
                        return ((TankMode.Unsieged)mode).item1.rotation;
                    case 2:
                        return ((TankMode.Sieged)mode).item.facingAngle;
                    case 3:
                        return ((TankMode.Unsieging)mode).item1.facingAngle;
                    default:
                        return ((TankMode.Sieging)mode).item2;
                }
            }

            public static bool isSieged(TankCore core)
            {
                // Sieged and Unsieging count as sieged, while Sieging does not yet.
                switch (Aether.Optic.Get.op_HatDot<TankCore, TankMode>(Aether.Optic.Get.Get, ModeLens).Invoke(core).Tag)
                {
                    case 0:
                    case 1:
                        return false;
                    default:
                        return true;
                }
            }

            /// <summary>
            /// Getter in the mode lens shape; returns the mode unchanged.
            /// </summary>
            [Serializable]
            internal sealed class CoreModeGetter : FSharpFunc<TankCore, TankMode>
            {
                [DebuggerNonUserCode]
                internal CoreModeGetter()
                {
                }

                public override TankMode Invoke(TankCore core)
                {
                    return core.modeState;
                }
            }

            /// <summary>
            /// Setter in the mode lens shape: builds a new core with only the mode replaced and the
            /// other four fields copied.
            /// </summary>
            [Serializable]
            internal sealed class CoreModeSetter : OptimizedClosures.FSharpFunc<TankMode, TankCore, TankCore>
            {
                [DebuggerNonUserCode]
                internal CoreModeSetter()
                {
                }

                public override TankCore Invoke(TankMode value, TankCore core)
                {
                    return new TankCore(core.thisUnit, value, core.actionQueue, core.buffList, core.lastTargetUnit);
                }
            }

            /// <summary>
            /// Maps one ability onto a mode. Only Unsieged and Sieged react to abilities. core is
            /// kept to read the current mode, which equals the mode passed in whenever this runs
            /// through perform.
            /// </summary>
            [Serializable]
            internal sealed class ModeActionApplier : FSharpFunc<TankMode, TankMode>
            {
                public Ability action;

                public Vec pos;

                public TankCore core;

                [DebuggerNonUserCode]
                internal ModeActionApplier(Ability action, Vec pos, TankCore core)
                {
                    this.action = action;
                    this.pos = pos;
                    this.core = core;
                }

                public override TankMode Invoke(TankMode _arg1)
                {
                    switch (_arg1.Tag)
                    {
                        case 0:
                            {
                                TankMode.Unsieged unsieged = (TankMode.Unsieged)_arg1;
                                Cooldown cooldown = unsieged.item3;
                                FlyingBody flyingBody = unsieged.item1;
                                switch (action.Tag)
                                {
                                    case 0:
                                        // Ability tag 0 keeps the body and cooldown and swaps in a
                                        // move state machine toward pos, configured with
                                        // AI.config. The body itself starts moving only when that
                                        // machine emits GoTo actions.
                                        return TankMode.NewUnsieged(flyingBody, Telnobex.Unit.UnitAi.move<TankAction, Telnobex.Unit.UnitAi.IContext>(pos).Invoke(AI.config), cooldown);
                                    case 1:
                                        // Ability tag 1 stops the body and resets the AI to
                                        // seekPassively, keeping the launcher cooldown.
                                        return TankMode.NewUnsieged(Telnobex.Behavior.FlyingBody.stop(flyingBody), Tank.AI.seekPassively, cooldown);
                                    case 2:
                                        // Ability tag 2 starts deploying through Mode.siege. The
                                        // state machine and launcher cooldown are not carried into
                                        // Sieging; create supplies new ones after a later unsiege.
                                        return Tank.Mode.siege(flyingBody);
                                    case 7:
                                        // Ability tag 7 swaps in an attack-move state machine
                                        // toward pos, configured like the move order.
                                        return TankMode.NewUnsieged(flyingBody, Telnobex.Unit.UnitAi.attackMove<TankAction, Telnobex.Unit.UnitAi.IContext>(pos).Invoke(AI.config), cooldown);
                                    default:
                                        // An ability this switch does not handle leaves the
                                        // unsieged mode as it is.
                                        return core.modeState;
                                }
                            }
                        case 2:
                            {
                                TankMode.Sieged sieged = (TankMode.Sieged)_arg1;
                                TankSiegeMode site = sieged.item;
                                if (action.Tag == 3)
                                {
                                    // This passes core.modeState rather than _arg1. The two are
                                    // the same value here, since Map applies this function to the
                                    // current mode.
                                    return Tank.Mode.unsiege(core.modeState);
                                }
                                // Any ability other than 3 leaves a sieged tank where it is.
                                return TankMode.NewSieged(site);
                            }
                        default:
                            // Orders given during Sieging or Unsieging are dropped; the mode stays
                            // as it is.
                            return _arg1;
                    }
                }
            }

            /// <summary>
            /// Getter in the queue lens shape; returns the core's queue as is.
            /// </summary>
            [Serializable]
            internal sealed class CoreQueueGetter : FSharpFunc<TankCore, Telnobex.Unit.Component.DomainTypes.Queue>
            {
                [DebuggerNonUserCode]
                internal CoreQueueGetter()
                {
                }

                public override Telnobex.Unit.Component.DomainTypes.Queue Invoke(TankCore x)
                {
                    return x.actionQueue;
                }
            }

            /// <summary>
            /// Setter in the queue lens shape: a new core with only the queue replaced.
            /// </summary>
            [Serializable]
            internal sealed class CoreQueueSetter : OptimizedClosures.FSharpFunc<Telnobex.Unit.Component.DomainTypes.Queue, TankCore, TankCore>
            {
                [DebuggerNonUserCode]
                internal CoreQueueSetter()
                {
                }

                public override TankCore Invoke(Telnobex.Unit.Component.DomainTypes.Queue x, TankCore t)
                {
                    return new TankCore(t.thisUnit, t.modeState, x, t.buffList, t.lastTargetUnit);
                }
            }

            /// <summary>
            /// Answers false for every ability. Wherever it is passed as isImmediate, no ability is
            /// ever treated as immediate.
            /// </summary>
            [Serializable]
            internal sealed class NeverImmediate : FSharpFunc<Ability, bool>
            {
                [DebuggerNonUserCode]
                internal NeverImmediate()
                {
                }

                public override bool Invoke(Ability _arg1)
                {
                    return false;
                }
            }

            /// <summary>
            /// perform as one three-argument function object, for callers that take perform in that
            /// form.
            /// </summary>
            [Serializable]
            internal sealed class PerformAbility : OptimizedClosures.FSharpFunc<Ability, Vec, TankCore, TankCore>
            {
                [DebuggerNonUserCode]
                internal PerformAbility()
                {
                }

                public override TankCore Invoke(Ability action, Vec pos, TankCore core)
                {
                    return Tank.Core.perform(action, pos, core);
                }
            }

            /// <summary>
            /// Holds one split command. When run on a core, it passes the command along with
            /// isImmediate and perform to Queue.command, which decides how the scheduling and the
            /// isImmediate answer are used.
            /// </summary>
            [Serializable]
            internal sealed class CommandApplier : FSharpFunc<TankCore, TankCore>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Ability, bool> isImmediate;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<TankCore, TankCore>>> perform;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public AbilityScheduling scheduling;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public Ability ability;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public Vec targetPos;

                [DebuggerNonUserCode]
                internal CommandApplier(FSharpFunc<Ability, bool> isImmediate, FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<TankCore, TankCore>>> perform, AbilityScheduling scheduling, Ability ability, Vec targetPos)
                {
                    this.isImmediate = isImmediate;
                    this.perform = perform;
                    this.scheduling = scheduling;
                    this.ability = ability;
                    this.targetPos = targetPos;
                }

                public override TankCore Invoke(TankCore core)
                {
                    return Telnobex.Unit.Component.Queue.command<TankCore>(isImmediate, perform, scheduling, ability, targetPos, core);
                }
            }

            /// <summary>
            /// Splits a (scheduling, ability, position) tuple and returns a CommandApplier. No core
            /// is touched until that applier is run on one.
            /// </summary>
            [Serializable]
            internal sealed class CommandFunc : FSharpFunc<Tuple<AbilityScheduling, Ability, Vec>, FSharpFunc<TankCore, TankCore>>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Ability, bool> isImmediate;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<TankCore, TankCore>>> perform;

                [DebuggerNonUserCode]
                internal CommandFunc(FSharpFunc<Ability, bool> isImmediate, FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<TankCore, TankCore>>> perform)
                {
                    this.isImmediate = isImmediate;
                    this.perform = perform;
                }

                public override FSharpFunc<TankCore, TankCore> Invoke(Tuple<AbilityScheduling, Ability, Vec> tupledArg)
                {
                    AbilityScheduling scheduling = tupledArg.Item1;
                    Ability ability = tupledArg.Item2;
                    Vec targetPos = tupledArg.Item3;
                    return new CommandApplier(isImmediate, perform, scheduling, ability, targetPos);
                }
            }

            /// <summary>
            /// Handed to Queue.consume by apply, so an ability taken from the queue is run through
            /// perform.
            /// </summary>
            [Serializable]
            internal sealed class PerformFunc : OptimizedClosures.FSharpFunc<Ability, Vec, TankCore, TankCore>
            {
                [DebuggerNonUserCode]
                internal PerformFunc()
                {
                }

                public override TankCore Invoke(Ability action, Vec pos, TankCore core)
                {
                    return Tank.Core.perform(action, pos, core);
                }
            }

            [Serializable]
            internal sealed partial class FlyingBodyUpdater : FSharpFunc<FlyingBody, FlyingBody>
            {
                public IWorld world;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public Telnobex.Common.DomainTypes.UpdateInfo info;

                [DebuggerNonUserCode]
                internal FlyingBodyUpdater(IWorld world, Telnobex.Common.DomainTypes.UpdateInfo info)
                {
                    this.world = world;
                    this.info = info;
                }

                /// <summary>
                /// Steps the body using the frame time and random source held in info, together
                /// with the world.
                /// </summary>
                public override FlyingBody Invoke(FlyingBody body)
                {
                    return Telnobex.Behavior.FlyingBody.update(info, world, body);
                }
            }

            /// <summary>
            /// Fold step for update: the core accumulator comes first and the action second, and
            /// both are forwarded to apply.
            /// </summary>
            [Serializable]
            internal sealed class ApplyActionFunc : OptimizedClosures.FSharpFunc<TankCore, TankAction, TankCore>
            {
                public IContext ctx;

                [DebuggerNonUserCode]
                internal ApplyActionFunc(IContext ctx)
                {
                    this.ctx = ctx;
                }

                public override TankCore Invoke(TankCore core, TankAction action)
                {
                    return Tank.Core.apply(ctx, action, core);
                }
            }

            /// <summary>
            /// Payload maker for the Sieging trigger; it wraps the unit value in Some.
            /// </summary>
            [Serializable]
            internal sealed class SomeUnitWrapper : FSharpFunc<FSharpUnit, FSharpOption<FSharpUnit>>
            {
                [DebuggerNonUserCode]
                internal SomeUnitWrapper()
                {
                }

                public override FSharpOption<FSharpUnit> Invoke(FSharpUnit arg0)
                {
                    return FSharpOption<FSharpUnit>.Some(arg0);
                }
            }

            [Serializable]
            internal sealed partial class CooldownProducer : CooldownStep
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<FSharpUnit, FSharpOption<FSharpUnit>> producer;

                [DebuggerNonUserCode]
                internal CooldownProducer(FSharpFunc<FSharpUnit, FSharpOption<FSharpUnit>> producer)
                {
                    this.producer = producer;
                }

                /// <summary>
                /// Triggers the already ticked cooldown through CooldownCoreModule.trigger and
                /// returns the resulting cooldown together with an option built from producer's
                /// output.
                /// </summary>
                public override Tuple<Cooldown, FSharpOption<FSharpOption<FSharpUnit>>> Invoke(Cooldown x)
                {
                    return Telnobex.Behavior.CooldownCoreModule.trigger<FSharpOption<FSharpUnit>>(producer, x);
                }
            }

            /// <summary>
            /// Ticks first and triggers second, so the trigger always sees the cooldown after this
            /// frame's dt has been taken off.
            /// </summary>
            [Serializable]
            internal sealed class CooldownTicker : CooldownStep
            {
                public double dt;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public CooldownStep func2;

                [DebuggerNonUserCode]
                internal CooldownTicker(double dt, CooldownStep func2)
                {
                    this.dt = dt;
                    this.func2 = func2;
                }

                public override Tuple<Cooldown, FSharpOption<FSharpOption<FSharpUnit>>> Invoke(Cooldown x)
                {
                    return func2.Invoke(Telnobex.Behavior.CooldownCoreModule.update(dt, x));
                }
            }

            /// <summary>
            /// Payload maker for the Unsieging trigger, wrapping the unit value in Some just as
            /// SomeUnitWrapper does.
            /// </summary>
            [Serializable]
            internal sealed class SomeUnitFunc : FSharpFunc<FSharpUnit, FSharpOption<FSharpUnit>>
            {
                [DebuggerNonUserCode]
                internal SomeUnitFunc()
                {
                }

                public override FSharpOption<FSharpUnit> Invoke(FSharpUnit arg0)
                {
                    return FSharpOption<FSharpUnit>.Some(arg0);
                }
            }

            [Serializable]
            internal sealed partial class CooldownProducerWrapper : CooldownStep
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<FSharpUnit, FSharpOption<FSharpUnit>> producer;

                [DebuggerNonUserCode]
                internal CooldownProducerWrapper(FSharpFunc<FSharpUnit, FSharpOption<FSharpUnit>> producer)
                {
                    this.producer = producer;
                }

                public override Tuple<Cooldown, FSharpOption<FSharpOption<FSharpUnit>>> Invoke(Cooldown x)
                {
                    return Telnobex.Behavior.CooldownCoreModule.trigger<FSharpOption<FSharpUnit>>(producer, x);
                }
            }

            /// <summary>
            /// Unsieging counterpart of CooldownTicker, with the same tick-then-trigger order.
            /// </summary>
            [Serializable]
            internal sealed class CooldownTickerUnsieging : CooldownStep
            {
                public double dt;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public CooldownStep func2;

                [DebuggerNonUserCode]
                internal CooldownTickerUnsieging(double dt, CooldownStep func2)
                {
                    this.dt = dt;
                    this.func2 = func2;
                }

                public override Tuple<Cooldown, FSharpOption<FSharpOption<FSharpUnit>>> Invoke(Cooldown x)
                {
                    return func2.Invoke(Telnobex.Behavior.CooldownCoreModule.update(dt, x));
                }
            }
        }

        [CompilationMapping(SourceConstructFlags.Module)]
        public static partial class Mode
        {
            /// <summary>
            /// Stops the body and starts deploying with a full 1.0 cooldown, facing where it was.
            /// </summary>
            public static TankMode siege(FlyingBody body)
            {
                // Only the Duration of a fresh 1.0 cooldown is used.
                Cooldown fresh = Telnobex.Behavior.CooldownCoreModule.create(1.0);
                // Both cooldown values are set from that Duration, so deploying starts full and
                // Render's progress starts at 1 - 1/1 = 0. The Sieging angle starts at the body's
                // rotation.
                return TankMode.NewSieging(Telnobex.Behavior.FlyingBody.stop(body), body.rotation, new Cooldown(fresh.Duration, fresh.Duration));
            }

            public static TankMode unsiege(TankMode _arg1)
            {
                if (_arg1.Tag == 2)
                {
                    TankMode.Sieged sieged = (TankMode.Sieged)_arg1;
                    TankSiegeMode site = sieged.item;
                    // The unsiege cooldown is built fresh with a 1.0 duration and its remaining
                    // time clamped into the range 0 to Duration, so the transition always starts from
                    // its full length.
                    Cooldown fresh = Telnobex.Behavior.CooldownCoreModule.create(1.0);
                    return TankMode.NewUnsieging(site, new Cooldown(fresh.Duration, global::Common.clamp<double>(0.0, fresh.Duration).Invoke(1.0)));
                }
                // Any mode other than Sieged comes back unchanged, so an unsiege order given
                // mid-transition has no effect.
                return _arg1;
            }

            /// <summary>
            /// Position getter and curried setter pair over a mode alone, read from
            /// StartupCode.Unit.Tank.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static Tuple<FSharpFunc<TankMode, Vec>, FSharpFunc<Vec, FSharpFunc<TankMode, TankMode>>> ModePosLens
            {
                get
                {
                    return StartupCode.Unit.Tank.modePosLens;
                }
            }

            /// <summary>
            /// Where each mode keeps its position: the body's pos while unsieged or sieging, and
            /// the site position while sieged or unsieging. This is the same choice Core.Pos makes.
            /// </summary>
            [Serializable]
            internal sealed class ModePosGetter : FSharpFunc<TankMode, Vec>
            {
                [DebuggerNonUserCode]
                internal ModePosGetter()
                {
                }

                public override Vec Invoke(TankMode _arg1)
                {
                    switch (_arg1.Tag)
                    {
                        case 0:
                            return ((TankMode.Unsieged)_arg1).item1.pos;
                        case 2:
                            return ((TankMode.Sieged)_arg1).item.sitePosition;
                        case 3:
                            return ((TankMode.Unsieging)_arg1).item1.sitePosition;
                        default:
                            return ((TankMode.Sieging)_arg1).item1.pos;
                    }
                }
            }

            /// <summary>
            /// Moves a mode to pos by rebuilding only the record that holds the position. Every
            /// other body field, the facing, the state machine and every cooldown are copied
            /// across.
            /// </summary>
            [Serializable]
            internal sealed class ModePosSetter : OptimizedClosures.FSharpFunc<Vec, TankMode, TankMode>
            {
                [DebuggerNonUserCode]
                internal ModePosSetter()
                {
                }

                public override TankMode Invoke(Vec pos, TankMode mode)
                {
                    switch (mode.Tag)
                    {
                        case 0:
                            {
                                TankMode.Unsieged unsieged = (TankMode.Unsieged)mode;
                                FlyingBody body = unsieged.item1;
                                // All thirteen body fields are passed back in their order, with
                                // only the second one, pos, replaced.
                                return TankMode.NewUnsieged(new FlyingBody(body.thisUnit, pos, body.dest, body.rotation, body.path, body.maxSpeed, body.speed, body.acceleration, body.angularSpeed, body.angularAcceleration, body.radius, body.desinkVelocity, body.flying), unsieged.item2, unsieged.item3);
                            }
                        case 2:
                            {
                                TankSiegeMode site = ((TankMode.Sieged)mode).item;
                                return TankMode.NewSieged(new TankSiegeMode(pos, site.facingAngle, site.cooldownState));
                            }
                        case 3:
                            {
                                TankMode.Unsieging unsieging = (TankMode.Unsieging)mode;
                                TankSiegeMode site = unsieging.item1;
                                // The transition cooldown item2 is kept, so moving an unsieging
                                // tank does not restart its packing up.
                                return TankMode.NewUnsieging(new TankSiegeMode(pos, site.facingAngle, site.cooldownState), unsieging.item2);
                            }
                        default:
                            {
                                TankMode.Sieging sieging = (TankMode.Sieging)mode;
                                FlyingBody body = sieging.item1;
                                return TankMode.NewSieging(new FlyingBody(body.thisUnit, pos, body.dest, body.rotation, body.path, body.maxSpeed, body.speed, body.acceleration, body.angularSpeed, body.angularAcceleration, body.radius, body.desinkVelocity, body.flying), sieging.item2, sieging.item3);
                            }
                    }
                }
            }
        }

        [CompilationMapping(SourceConstructFlags.Module)]
        public static partial class SiegeMode
        {
            /// <summary>
            /// Counts the site's weapon cooldown down by the frame time.
            /// </summary>
            public static TankSiegeMode modeUpdate(IContext ctx, TankSiegeMode mode)
            {
                // Position and facing stay fixed. During Unsieging this keeps the weapon cooldown
                // running on its own while the transition cooldown counts separately.
                return new TankSiegeMode(mode.sitePosition, mode.facingAngle, Telnobex.Behavior.CooldownCoreModule.update(ctx.Dt, mode.cooldownState));
            }

            /// <summary>
            /// Sieged step: ticks the weapon cooldown, picks the nearest non-flying enemy around
            /// the unit, stores it as the last target, and when there is one, runs the projectile
            /// launcher against it.
            /// </summary>
            [CompilationArgumentCounts(new int[] { 1, 1, 1, 1, 1 })]
            public static TankCore update(IContext ctx, IUnit @this, IWorld world, TankCore core, TankSiegeMode mode)
            {
                // The search radius is this unit's Range, which is 500 plus the range buff while
                // sieged.
                IEnumerable<IUnit> nearby = world.Find(@this.Pos, @this.Range);
                FSharpFunc<IUnit, bool> isFlying = Unit.hasTag(Telnobex.DomainTypes.Tag.Flying);
                // isFlying tests the Flying tag and NotFlyingFilter negates it. EnemyFilter asks
                // this test only after isEnemyOf has passed.
                FSharpFunc<IUnit, bool> notFlying = new NotFlyingFilter(isFlying);
                // When @this is a Shell, its Range and Pos read the core it stores, which has not
                // yet taken this frame's buff tick, rather than the core passed in here.
                IEnumerable<IUnit> enemies = SeqModule.Filter<IUnit>(new EnemyFilter(@this, notFlying), nearby);
                // Distances are measured from the unit's position, read once here rather than once
                // per candidate.
                FSharpFunc<Vec, double> distance = new DistanceFromPos(@this.Pos);
                // The target is the nearest non-flying enemy in range. When there is none, the
                // target comes back as None, which clears the stored last target.
                FSharpOption<IUnit> target = Telnobex.Extensions.Seq.tryMinBy<IUnit, double>(new DistanceFromUnit(distance)).Invoke(enemies);
                // lastTargetUnit is overwritten on every sieged tick, so it always reflects the
                // current nearest candidate.
                TankCore updated = new TankCore(core.thisUnit, TankMode.NewSieged(modeUpdate(ctx, mode)), core.actionQueue, core.buffList, target);
                FSharpFunc<TankCore, TankCore> next;
                if (target != null)
                {
                    // The launcher runs on the updated core. Its cooldown, read through
                    // GetCooldown case 2, is the weapon cooldown that modeUpdate has just ticked,
                    // so a shot can become ready within the same frame.
                    next = new SiegeTargetCommand(ctx, target.Value);
                }
                else
                {
                    next = new IdentityCore();
                }
                return next.Invoke(updated);
            }

            [Serializable]
            internal sealed class NotFlyingFilter : FSharpFunc<IUnit, bool>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<IUnit, bool> func1;

                [DebuggerNonUserCode]
                internal NotFlyingFilter(FSharpFunc<IUnit, bool> func1)
                {
                    this.func1 = func1;
                }

                public override bool Invoke(IUnit x)
                {
                    return !func1.Invoke(x);
                }
            }

            [Serializable]
            internal sealed partial class EnemyFilter : FSharpFunc<IUnit, bool>
            {
                public IUnit @this;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<IUnit, bool> right;

                internal EnemyFilter(IUnit @this, FSharpFunc<IUnit, bool> right)
                {
                    this.@this = @this;
                    this.right = right;
                }

                /// <summary>
                /// Both checks must pass. Non-enemies are rejected before the flying test is run.
                /// </summary>
                public override bool Invoke(IUnit value)
                {
                    if (Unit.isEnemyOf(this.@this, value))
                    {
                        return right.Invoke(value);
                    }
                    return false;
                }
            }

            [Serializable]
            internal sealed class DistanceFromPos : FSharpFunc<Vec, double>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public Vec origin;

                [DebuggerNonUserCode]
                internal DistanceFromPos(Vec origin)
                {
                    this.origin = origin;
                }

                public override double Invoke(Vec other)
                {
                    return Telnobex.Geometry.Vec.distance(origin, other);
                }
            }

            /// <summary>
            /// Adapts the position distance to units by reading each unit's Pos; tryMinBy minimises
            /// this value.
            /// </summary>
            [Serializable]
            internal sealed class DistanceFromUnit : FSharpFunc<IUnit, double>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public FSharpFunc<Vec, double> func2;

                [DebuggerNonUserCode]
                internal DistanceFromUnit(FSharpFunc<Vec, double> func2)
                {
                    this.func2 = func2;
                }

                public override double Invoke(IUnit x)
                {
                    return func2.Invoke(x.Pos);
                }
            }

            [Serializable]
            internal sealed partial class SiegeTargetCommand : FSharpFunc<TankCore, TankCore>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public IContext ctx;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public IUnit target;

                [DebuggerNonUserCode]
                internal SiegeTargetCommand(IContext ctx, IUnit target)
                {
                    this.ctx = ctx;
                    this.target = target;
                }

                /// <summary>
                /// Runs ProjectileLauncher.update for this tick's chosen target on the core already
                /// carrying that target as lastTargetUnit.
                /// </summary>
                public override TankCore Invoke(TankCore core)
                {
                    return Telnobex.Unit.Component.ProjectileLauncher.update<TankCore>(ctx, target, core);
                }
            }

            /// <summary>
            /// Used when no enemy is found, so the updated core, with its ticked cooldown and
            /// cleared target, passes through unchanged.
            /// </summary>
            [Serializable]
            internal sealed class IdentityCore : FSharpFunc<TankCore, TankCore>
            {
                [DebuggerNonUserCode]
                internal IdentityCore()
                {
                }

                public override TankCore Invoke(TankCore x)
                {
                    return Operators.Identity<TankCore>(x);
                }
            }
        }

        [CompilationMapping(SourceConstructFlags.Module)]
        public static class AI
        {
            /// <summary>
            /// Configuration object passed to the move and attack-move state machines built in
            /// ModeActionApplier. Its value is read from StartupCode.Unit.Tank.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static Config config
            {
                get
                {
                    return StartupCode.Unit.Tank.defaultConfig;
                }
            }

            /// <summary>
            /// State machine that every core from create starts with and that ability tag 1
            /// restores.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Value)]
            public static TankStateMachine seekPassively
            {
                get
                {
                    return StartupCode.Unit.Tank.attackMove;
                }
            }

            [CompilationMapping(SourceConstructFlags.Value)]
            internal static FSharpFunc<Telnobex.Unit.UnitAi.IAttackMoveConfig<TankAction>, TankStateMachine> AttackMoveFactory
            {
                get
                {
                    return StartupCode.Unit.Tank.seekPassively;
                }
            }

            [CompilationMapping(SourceConstructFlags.Value)]
            internal static Config FallbackConfig
            {
                get
                {
                    return StartupCode.Unit.Tank.config;
                }
            }

            /// <summary>
            /// Tells the shared unit AI how to build tank actions and which units it may consider.
            /// The actions it builds are the ones Core.apply handles.
            /// </summary>
            [Serializable]
            [CompilationMapping(SourceConstructFlags.ObjectType)]
            public class Config : Telnobex.Unit.UnitAi.IAttackMoveConfig<TankAction>
            {
                FSharpFunc<Vec, TankAction> Telnobex.Unit.UnitAi.IMobile<TankAction>.GoTo
                {
                    get
                    {
                        // Each read returns a new factory; the factories carry no state, so
                        // separate instances behave the same.
                        return new GoToFactory();
                    }
                }

                FSharpFunc<IUnit, TankAction> Telnobex.Unit.UnitAi.IAttackMoveConfig<TankAction>.Attack
                {
                    get
                    {
                        return new AttackFactory();
                    }
                }

                TankAction Telnobex.Unit.UnitAi.IMobile<TankAction>.Consume
                {
                    get
                    {
                        // Always the single shared Consume instance.
                        return TankAction.Consume;
                    }
                }

                /// <summary>
                /// Flying units are filtered out, so the AI never picks them as attack targets.
                /// </summary>
                bool Telnobex.Unit.UnitAi.IMobile<TankAction>.Filter(IUnit unit)
                {
                    return !Unit.hasTag(Telnobex.DomainTypes.Tag.Flying).Invoke(unit);
                }

                double Telnobex.Unit.UnitAi.IMobile<TankAction>.TargetDelta
                {
                    get
                    {
                        return Telnobex.Behavior.FlyingBody.targetDelta;
                    }
                }
            }

            [Serializable]
            internal sealed class GoToFactory : FSharpFunc<Vec, TankAction>
            {
                [DebuggerNonUserCode]
                internal GoToFactory()
                {
                }

                public override TankAction Invoke(Vec arg0)
                {
                    return TankAction.NewGoTo(arg0);
                }
            }

            [Serializable]
            internal sealed class AttackFactory : FSharpFunc<IUnit, TankAction>
            {
                [DebuggerNonUserCode]
                internal AttackFactory()
                {
                }

                public override TankAction Invoke(IUnit arg0)
                {
                    return TankAction.NewAttack(arg0);
                }
            }
        }

        [AutoOpen]
        [CompilationMapping(SourceConstructFlags.Module)]
        public static partial class DomainTypes
        {
            /// <summary>
            /// Union of AI actions with tags GoTo 0, Attack 1 and Consume 2. Consume has no payload
            /// and is one shared instance.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [CompilationMapping(SourceConstructFlags.SumType)]
            public abstract class Action : IEquatable<Action>, System.Collections.IStructuralEquatable
            {
                /// <summary>
                /// The single Consume instance, returned by every read of Action.Consume.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal static readonly Action _unique_Consume = new _Consume();

                [DebuggerNonUserCode]
                internal Action()
                {
                }

                [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
                public static Action NewGoTo(Vec item)
                {
                    return new GoTo(item);
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsGoTo
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this is GoTo;
                    }
                }

                [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
                public static Action NewAttack(IUnit item)
                {
                    return new Attack(item);
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsAttack
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this is Attack;
                    }
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public static Action Consume
                {
                    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
                    get
                    {
                        return _unique_Consume;
                    }
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsConsume
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this is _Consume;
                    }
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public int Tag
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        // Consume is checked first; anything that is neither Consume nor Attack
                        // reports tag 0, the GoTo tag.
                        if (this is _Consume)
                        {
                            return 2;
                        }
                        if (this is Attack)
                        {
                            return 1;
                        }
                        return 0;
                    }
                }

                [DebuggerNonUserCode]
                internal object __DebugDisplay()
                {
                    return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Action, string>>(new PrintfFormat<FSharpFunc<Action, string>, FSharpUnit, string, string, string>("%+0.8A")).Invoke(this);
                }

                public override string ToString()
                {
                    return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Action, string>>(new PrintfFormat<FSharpFunc<Action, string>, FSharpUnit, string, string, Action>("%+A")).Invoke(this);
                }

                public int GetHashCode(System.Collections.IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        // GoTo and Attack mix a per-case seed with the payload hash. GoTo starts
                        // from 0, giving -1640531527 plus the vector hash, while Attack starts
                        // from 1, whose shift terms add (1<<6)+(1>>2) = 64.
                        int hash = 0;
                        if (this is GoTo)
                        {
                            GoTo goTo = (GoTo)this;
                            hash = 0;
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, goTo.item) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        if (this is Attack)
                        {
                            Attack attack = (Attack)this;
                            hash = 1;
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, attack.item) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        // Consume has no payload, so its hash is just its tag, 2.
                        return Tag;
                    }
                    return 0;
                }

                public sealed override int GetHashCode()
                {
                    return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
                }

                /// <summary>
                /// Equal only when the tags match and, for GoTo and Attack, the payloads match
                /// under comp. Two Consume values are always equal.
                /// </summary>
                public bool Equals(object obj, System.Collections.IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        Action other = obj as Action;
                        if (other != null)
                        {
                            if (Tag == other.Tag)
                            {
                                if (this is GoTo)
                                {
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, ((GoTo)this).item, ((GoTo)other).item);
                                }
                                if (this is Attack)
                                {
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IUnit>(comp, ((Attack)this).item, ((Attack)other).item);
                                }
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                    return obj == null;
                }

                /// <summary>
                /// Same rule as the comparer form, but payloads use ER equality, under which NaN
                /// components compare equal.
                /// </summary>
                public bool Equals(Action obj)
                {
                    if (this != null)
                    {
                        if (obj != null)
                        {
                            if (Tag == obj.Tag)
                            {
                                if (this is GoTo)
                                {
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(((GoTo)this).item, ((GoTo)obj).item);
                                }
                                if (this is Attack)
                                {
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IUnit>(((Attack)this).item, ((Attack)obj).item);
                                }
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                    return obj == null;
                }

                /// <summary>
                /// Anything that is not an Action, null included, is unequal.
                /// </summary>
                public sealed override bool Equals(object obj)
                {
                    Action action = obj as Action;
                    if (action != null)
                    {
                        return Equals(action);
                    }
                    return false;
                }

                /// <summary>
                /// Move order carrying a world position; Core.apply passes it to the body's goTo
                /// while unsieged.
                /// </summary>
                [Serializable]
                [DebuggerTypeProxy(typeof(GoToDebugProxy))]
                [DebuggerDisplay("{__DebugDisplay(),nq}")]
                public class GoTo : Action
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly Vec item;

                    [DebuggerNonUserCode]
                    internal GoTo(Vec item)
                    {
                        this.item = item;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                    [DebuggerNonUserCode]
                    public Vec Item
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item;
                        }
                    }
                }

                /// <summary>
                /// Attack order carrying a unit; Core.apply fires at it only while unsieged.
                /// </summary>
                [Serializable]
                [DebuggerTypeProxy(typeof(AttackDebugProxy))]
                [DebuggerDisplay("{__DebugDisplay(),nq}")]
                public class Attack : Action
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly IUnit item;

                    [DebuggerNonUserCode]
                    internal Attack(IUnit item)
                    {
                        this.item = item;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                    [DebuggerNonUserCode]
                    public IUnit Item
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item;
                        }
                    }
                }

                /// <summary>
                /// Payload-free case; only the shared instance is ever created.
                /// </summary>
                [Serializable]
                [DebuggerTypeProxy(typeof(ConsumeDebugProxy))]
                [DebuggerDisplay("{__DebugDisplay(),nq}")]
                internal class _Consume : Action
                {
                    [DebuggerNonUserCode]
                    internal _Consume()
                    {
                    }
                }

                /// <summary>
                /// Debugger views that show each case's payload through an Item property.
                /// </summary>
                internal class GoToDebugProxy
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal GoTo _obj;

                    [DebuggerNonUserCode]
                    public GoToDebugProxy(GoTo obj)
                    {
                        _obj = obj;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                    [DebuggerNonUserCode]
                    public Vec Item
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item;
                        }
                    }
                }

                internal class AttackDebugProxy
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal Attack _obj;

                    [DebuggerNonUserCode]
                    public AttackDebugProxy(Attack obj)
                    {
                        _obj = obj;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                    [DebuggerNonUserCode]
                    public IUnit Item
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item;
                        }
                    }
                }

                internal class ConsumeDebugProxy
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal _Consume _obj;

                    [DebuggerNonUserCode]
                    public ConsumeDebugProxy(_Consume obj)
                    {
                        _obj = obj;
                    }
                }
            }

            /// <summary>
            /// Deployed site record: a fixed position, a facing and a weapon cooldown. Sieged holds
            /// one directly, and Unsieging keeps one while packing up.
            /// </summary>
            [Serializable]
            [CompilationMapping(SourceConstructFlags.RecordType)]
            public sealed class SiegeMode : IEquatable<SiegeMode>, System.Collections.IStructuralEquatable, IComparable<SiegeMode>, IComparable, System.Collections.IStructuralComparable
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal Vec sitePosition;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal double facingAngle;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal Telnobex.Behavior.CooldownCore cooldownState;

                [CompilationMapping(SourceConstructFlags.Field, 0)]
                public Vec Pos
                {
                    get
                    {
                        return sitePosition;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 1)]
                public double Rotation
                {
                    get
                    {
                        return facingAngle;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 2)]
                public Telnobex.Behavior.CooldownCore Cooldown
                {
                    get
                    {
                        return cooldownState;
                    }
                }

                public SiegeMode(Vec pos, double rotation, Telnobex.Behavior.CooldownCore cooldown)
                {
                    sitePosition = pos;
                    facingAngle = rotation;
                    cooldownState = cooldown;
                }

                public override string ToString()
                {
                    return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SiegeMode, string>>(new PrintfFormat<FSharpFunc<SiegeMode, string>, FSharpUnit, string, string, SiegeMode>("%+A")).Invoke(this);
                }

                /// <summary>
                /// Orders by position, then facing, then cooldown; the first nonzero result
                /// decides.
                /// </summary>
                public int CompareTo(SiegeMode obj)
                {
                    if (this != null)
                    {
                        if (obj != null)
                        {
                            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Vec>(LanguagePrimitives.GenericComparer, sitePosition, obj.sitePosition);
                            if (num < 0)
                            {
                                return num;
                            }
                            if (num > 0)
                            {
                                return num;
                            }
                            System.Collections.IComparer comparer = LanguagePrimitives.GenericComparer;
                            double left = facingAngle;
                            double right = obj.facingAngle;
                            int angleOrder;
                            if (left < right)
                            {
                                angleOrder = -1;
                            }
                            else if (left > right)
                            {
                                angleOrder = 1;
                            }
                            else if (left == right)
                            {
                                angleOrder = 0;
                            }
                            else
                            {
                                // This branch runs only when a NaN is involved; the generic
                                // comparer then decides the order.
                                angleOrder = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comparer, left, right);
                            }
                            if (angleOrder < 0)
                            {
                                return angleOrder;
                            }
                            if (angleOrder > 0)
                            {
                                return angleOrder;
                            }
                            comparer = LanguagePrimitives.GenericComparer;
                            return cooldownState.CompareTo(obj.cooldownState, comparer);
                        }
                        // A null argument sorts before any non-null receiver.
                        return 1;
                    }
                    if (obj != null)
                    {
                        return -1;
                    }
                    return 0;
                }

                /// <summary>
                /// Casts obj to SiegeMode, so an object of another type throws
                /// InvalidCastException, while null reaches the null handling of the typed
                /// overload.
                /// </summary>
                public int CompareTo(object obj)
                {
                    return CompareTo((SiegeMode)obj);
                }

                /// <summary>
                /// Same order as CompareTo(SiegeMode), but every step, including the NaN fallback
                /// and the cooldown, uses comp.
                /// </summary>
                public int CompareTo(object obj, System.Collections.IComparer comp)
                {
                    SiegeMode other = (SiegeMode)obj;
                    if (this != null)
                    {
                        if ((SiegeMode)obj != null)
                        {
                            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Vec>(comp, sitePosition, other.sitePosition);
                            if (num < 0)
                            {
                                return num;
                            }
                            if (num > 0)
                            {
                                return num;
                            }
                            double left = facingAngle;
                            double right = other.facingAngle;
                            int angleOrder;
                            if (left < right)
                            {
                                angleOrder = -1;
                            }
                            else if (left > right)
                            {
                                angleOrder = 1;
                            }
                            else if (left == right)
                            {
                                angleOrder = 0;
                            }
                            else
                            {
                                angleOrder = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, left, right);
                            }
                            if (angleOrder < 0)
                            {
                                return angleOrder;
                            }
                            if (angleOrder > 0)
                            {
                                return angleOrder;
                            }
                            return cooldownState.CompareTo(other.cooldownState, comp);
                        }
                        return 1;
                    }
                    if ((SiegeMode)obj != null)
                    {
                        return -1;
                    }
                    return 0;
                }

                public int GetHashCode(System.Collections.IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        int num = 0;
                        // Fields are hashed from last to first, cooldown, then angle, then
                        // position, each mixed in with the golden-ratio constant.
                        num = -1640531527 + (cooldownState.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, facingAngle) + ((num << 6) + (num >> 2)));
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, sitePosition) + ((num << 6) + (num >> 2)));
                        return num;
                    }
                    return 0;
                }

                public sealed override int GetHashCode()
                {
                    return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
                }

                public bool Equals(object obj, System.Collections.IEqualityComparer comp)
                {
                    if (this != null)
                    {
                        SiegeMode siegeMode = obj as SiegeMode;
                        if (siegeMode != null)
                        {
                            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, sitePosition, siegeMode.sitePosition))
                            {
                                // Unlike Equals(SiegeMode), this path compares facings with ==, so
                                // a NaN facing never matches here.
                                if (facingAngle == siegeMode.facingAngle)
                                {
                                    return cooldownState.Equals(siegeMode.cooldownState, comp);
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return obj == null;
                }

                public bool Equals(SiegeMode obj)
                {
                    if (this != null)
                    {
                        if (obj != null)
                        {
                            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(sitePosition, obj.sitePosition))
                            {
                                double left = facingAngle;
                                double right = obj.facingAngle;
                                bool sameAngle;
                                if (left == right)
                                {
                                    sameAngle = true;
                                }
                                else if (left != left)
                                {
                                    // NaN counts as equal to NaN here, so a record holding a NaN
                                    // angle still equals itself.
                                    sameAngle = !(right == right);
                                }
                                else
                                {
                                    sameAngle = false;
                                }
                                if (sameAngle)
                                {
                                    return cooldownState.Equals(obj.cooldownState);
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return obj == null;
                }

                /// <summary>
                /// Anything that is not a SiegeMode, null included, is unequal.
                /// </summary>
                public sealed override bool Equals(object obj)
                {
                    SiegeMode siegeMode = obj as SiegeMode;
                    if (siegeMode != null)
                    {
                        return Equals(siegeMode);
                    }
                    return false;
                }
            }

            /// <summary>
            /// Four-case union for the tank's state. Each case passes its number to the base
            /// constructor, so Tag is a stored field rather than a type test.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [CompilationMapping(SourceConstructFlags.SumType)]
            public abstract class Mode
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly int _tag;

                [DebuggerNonUserCode]
                internal Mode(int _tag)
                {
                    this._tag = _tag;
                }

                [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
                public static Mode NewUnsieged(FlyingBody item1, TankStateMachine item2, Telnobex.Behavior.CooldownCore item3)
                {
                    return new Unsieged(item1, item2, item3);
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsUnsieged
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return Tag == 0;
                    }
                }

                [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
                public static Mode NewSieging(FlyingBody item1, double item2, Telnobex.Behavior.CooldownCore item3)
                {
                    return new Sieging(item1, item2, item3);
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsSieging
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return Tag == 1;
                    }
                }

                [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
                public static Mode NewSieged(SiegeMode item)
                {
                    return new Sieged(item);
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsSieged
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return Tag == 2;
                    }
                }

                [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
                public static Mode NewUnsieging(SiegeMode item1, Telnobex.Behavior.CooldownCore item2)
                {
                    return new Unsieging(item1, item2);
                }

                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public bool IsUnsieging
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return Tag == 3;
                    }
                }

                /// <summary>
                /// The tag gives the case: 0 Unsieged, 1 Sieging, 2 Sieged, 3 Unsieging. Every
                /// switch on modeState.Tag in this file relies on these numbers.
                /// </summary>
                [DebuggerNonUserCode]
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                public int Tag
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return _tag;
                    }
                }

                [DebuggerNonUserCode]
                internal object __DebugDisplay()
                {
                    return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Mode, string>>(new PrintfFormat<FSharpFunc<Mode, string>, FSharpUnit, string, string, string>("%+0.8A")).Invoke(this);
                }

                public override string ToString()
                {
                    return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Mode, string>>(new PrintfFormat<FSharpFunc<Mode, string>, FSharpUnit, string, string, Mode>("%+A")).Invoke(this);
                }

                /// <summary>
                /// Mobile case: item1 is the flying body, item2 the AI state machine, and item3 the
                /// launcher cooldown.
                /// </summary>
                [Serializable]
                [DebuggerTypeProxy(typeof(UnsiegedDebugProxy))]
                [DebuggerDisplay("{__DebugDisplay(),nq}")]
                public class Unsieged : Mode
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly FlyingBody item1;

                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly TankStateMachine item2;

                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly Telnobex.Behavior.CooldownCore item3;

                    [DebuggerNonUserCode]
                    internal Unsieged(FlyingBody item1, TankStateMachine item2, Telnobex.Behavior.CooldownCore item3) : base(0)
                    {
                        this.item1 = item1;
                        this.item2 = item2;
                        this.item3 = item3;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                    [DebuggerNonUserCode]
                    public FlyingBody Item1
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item1;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
                    [DebuggerNonUserCode]
                    public TankStateMachine Item2
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item2;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 0, 2)]
                    [DebuggerNonUserCode]
                    public Telnobex.Behavior.CooldownCore Item3
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item3;
                        }
                    }
                }

                /// <summary>
                /// Deploying case: item1 is the stopped body, item2 the facing that turns while
                /// deploying, and item3 the deploy cooldown.
                /// </summary>
                [Serializable]
                [DebuggerTypeProxy(typeof(SiegingDebugProxy))]
                [DebuggerDisplay("{__DebugDisplay(),nq}")]
                public class Sieging : Mode
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly FlyingBody item1;

                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly double item2;

                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly Telnobex.Behavior.CooldownCore item3;

                    [DebuggerNonUserCode]
                    internal Sieging(FlyingBody item1, double item2, Telnobex.Behavior.CooldownCore item3) : base(1)
                    {
                        this.item1 = item1;
                        this.item2 = item2;
                        this.item3 = item3;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                    [DebuggerNonUserCode]
                    public FlyingBody Item1
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item1;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
                    [DebuggerNonUserCode]
                    public double Item2
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item2;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 1, 2)]
                    [DebuggerNonUserCode]
                    public Telnobex.Behavior.CooldownCore Item3
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item3;
                        }
                    }
                }

                /// <summary>
                /// Deployed case: item is the site record, which holds position, facing and weapon
                /// cooldown.
                /// </summary>
                [Serializable]
                [DebuggerTypeProxy(typeof(SiegedDebugProxy))]
                [DebuggerDisplay("{__DebugDisplay(),nq}")]
                public class Sieged : Mode
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly SiegeMode item;

                    [DebuggerNonUserCode]
                    internal Sieged(SiegeMode item) : base(2)
                    {
                        this.item = item;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
                    [DebuggerNonUserCode]
                    public SiegeMode Item
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item;
                        }
                    }
                }

                /// <summary>
                /// Packing-up case: item1 is the site record, still used for position, facing and
                /// weapon cooldown, and item2 is the transition cooldown.
                /// </summary>
                [Serializable]
                [DebuggerTypeProxy(typeof(UnsiegingDebugProxy))]
                [DebuggerDisplay("{__DebugDisplay(),nq}")]
                public class Unsieging : Mode
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly SiegeMode item1;

                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal readonly Telnobex.Behavior.CooldownCore item2;

                    [DebuggerNonUserCode]
                    internal Unsieging(SiegeMode item1, Telnobex.Behavior.CooldownCore item2) : base(3)
                    {
                        this.item1 = item1;
                        this.item2 = item2;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
                    [DebuggerNonUserCode]
                    public SiegeMode Item1
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item1;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
                    [DebuggerNonUserCode]
                    public Telnobex.Behavior.CooldownCore Item2
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return item2;
                        }
                    }
                }

                /// <summary>
                /// Debugger views over each case's payload, one per case.
                /// </summary>
                internal class UnsiegedDebugProxy
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal Unsieged _obj;

                    [DebuggerNonUserCode]
                    public UnsiegedDebugProxy(Unsieged obj)
                    {
                        _obj = obj;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                    [DebuggerNonUserCode]
                    public FlyingBody Item1
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item1;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
                    [DebuggerNonUserCode]
                    public TankStateMachine Item2
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item2;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 0, 2)]
                    [DebuggerNonUserCode]
                    public Telnobex.Behavior.CooldownCore Item3
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item3;
                        }
                    }
                }

                internal class SiegingDebugProxy
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal Sieging _obj;

                    [DebuggerNonUserCode]
                    public SiegingDebugProxy(Sieging obj)
                    {
                        _obj = obj;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                    [DebuggerNonUserCode]
                    public FlyingBody Item1
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item1;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
                    [DebuggerNonUserCode]
                    public double Item2
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item2;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 1, 2)]
                    [DebuggerNonUserCode]
                    public Telnobex.Behavior.CooldownCore Item3
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item3;
                        }
                    }
                }

                internal class SiegedDebugProxy
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal Sieged _obj;

                    [DebuggerNonUserCode]
                    public SiegedDebugProxy(Sieged obj)
                    {
                        _obj = obj;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
                    [DebuggerNonUserCode]
                    public SiegeMode Item
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item;
                        }
                    }
                }

                internal class UnsiegingDebugProxy
                {
                    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                    internal Unsieging _obj;

                    [DebuggerNonUserCode]
                    public UnsiegingDebugProxy(Unsieging obj)
                    {
                        _obj = obj;
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
                    [DebuggerNonUserCode]
                    public SiegeMode Item1
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item1;
                        }
                    }

                    [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
                    [DebuggerNonUserCode]
                    public Telnobex.Behavior.CooldownCore Item2
                    {
                        [DebuggerNonUserCode]
                        get
                        {
                            return _obj.item2;
                        }
                    }
                }
            }

            [Serializable]
            [CompilationMapping(SourceConstructFlags.RecordType)]
            public sealed partial class Core : Telnobex.Unit.Component.DomainTypes.IWithThis, Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<TankCore>, Telnobex.Unit.Component.DomainTypes.IWithQueue<TankCore>, Telnobex.Unit.Component.DomainTypes.IWithBuffs<TankCore>
            {
                /// <summary>
                /// The unit this core belongs to, given to create and copied into every core
                /// rebuilt in this file.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal IUnit thisUnit;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal TankMode modeState;

                /// <summary>
                /// Carried unchanged by every mode step in this file; only the queue setters build
                /// a core with a different queue.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal Telnobex.Unit.Component.DomainTypes.Queue actionQueue;

                /// <summary>
                /// Buffs paired with a double each, added through IBuffable.Buff and ticked by
                /// Buffs.update.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal BuffList buffList;

                /// <summary>
                /// Set by an unsieged Attack and overwritten on every sieged tick. Render is its
                /// only reader in this file.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal FSharpOption<IUnit> lastTargetUnit;

                public Core(IUnit thisUnit, TankMode modeState, Telnobex.Unit.Component.DomainTypes.Queue actionQueue, BuffList buffList, FSharpOption<IUnit> lastTargetUnit)
                {
                    this.thisUnit = thisUnit;
                    this.modeState = modeState;
                    this.actionQueue = actionQueue;
                    this.buffList = buffList;
                    this.lastTargetUnit = lastTargetUnit;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0)]
                public IUnit This
                {
                    get
                    {
                        return thisUnit;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 1)]
                public TankMode Mode
                {
                    get
                    {
                        return modeState;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 2)]
                public Telnobex.Unit.Component.DomainTypes.Queue Queue
                {
                    get
                    {
                        return actionQueue;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 3)]
                public BuffList Buffs
                {
                    get
                    {
                        return buffList;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 4)]
                public FSharpOption<IUnit> LastTarget
                {
                    get
                    {
                        return lastTargetUnit;
                    }
                }

                public override string ToString()
                {
                    return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TankCore, string>>(new PrintfFormat<FSharpFunc<TankCore, string>, FSharpUnit, string, string, TankCore>("%+A")).Invoke(this);
                }

                /// <summary>
                /// Builds a new getter and setter pair on every read; SetCooldown maps through it.
                /// </summary>
                public static Tuple<FSharpFunc<TankCore, TankMode>, FSharpFunc<TankMode, FSharpFunc<TankCore, TankCore>>> mode
                {
                    get
                    {
                        return new Tuple<FSharpFunc<TankCore, TankMode>, FSharpFunc<TankMode, FSharpFunc<TankCore, TankCore>>>(new ModeFromCore(), new CoreWithMode());
                    }
                }

                /// <summary>
                /// Same per-mode position as ModePosGetter, read straight from the case fields.
                /// </summary>
                public Vec Pos
                {
                    get
                    {
                        TankMode current = modeState;
                        switch (current.Tag)
                        {
                            case 1:
                                return ((TankMode.Sieging)current).item1.pos;
                            case 2:
                                return ((TankMode.Sieged)current).item.sitePosition;
                            case 3:
                                return ((TankMode.Unsieging)current).item1.sitePosition;
                            default:
                                return ((TankMode.Unsieged)current).item1.pos;
                        }
                    }
                }

                /// <summary>
                /// The cooldown the projectile launcher sees: the launcher cooldown while unsieged,
                /// the deploy cooldown while sieging, and the site cooldown when sieged.
                /// </summary>
                public Telnobex.Behavior.CooldownCore GetCooldown()
                {
                    TankMode current = modeState;
                    switch (current.Tag)
                    {
                        case 1:
                            return ((TankMode.Sieging)current).item3;
                        case 2:
                            return ((TankMode.Sieged)current).item.cooldownState;
                        case 3:
                            // While unsieging, the launcher reads the site's cooldown, not the
                            // transition cooldown stored in item2.
                            return ((TankMode.Unsieging)current).item1.cooldownState;
                        default:
                            return ((TankMode.Unsieged)current).item3;
                    }
                }

                /// <summary>
                /// Returns a new core and leaves this one as it is. GetCooldown still returns a
                /// value while Sieging or Unsieging, so reading works in those modes where writing
                /// through CooldownSetter does not.
                /// </summary>
                public TankCore SetCooldown(Telnobex.Behavior.CooldownCore value)
                {
                    Tuple<FSharpFunc<TankCore, TankMode>, FSharpFunc<TankMode, FSharpFunc<TankCore, TankCore>>> lens = mode;
                    FSharpFunc<TankMode, TankMode> setter = new CooldownSetter(value);
                    return Aether.Optic.Map.op_HatPercent<TankCore, TankMode>(Aether.Optic.Map.Map, lens).Invoke(setter).Invoke(this);
                }

                /// <summary>
                /// Each proxy pairs the current value with a setter bound to this core. A write
                /// through it rebuilds from this snapshot, not from any later core.
                /// </summary>
                Telnobex.Unit.Component.DomainTypes.Proxy<TankCore, BuffList> Telnobex.Unit.Component.DomainTypes.IWithBuffs<TankCore>.Buffs
                {
                    get
                    {
                        return new Telnobex.Unit.Component.DomainTypes.Proxy<TankCore, BuffList>(new BuffsProxySetter(this), buffList);
                    }
                }

                Telnobex.Unit.Component.DomainTypes.Proxy<TankCore, Telnobex.Unit.Component.DomainTypes.Queue> Telnobex.Unit.Component.DomainTypes.IWithQueue<TankCore>.Queue
                {
                    get
                    {
                        return new Telnobex.Unit.Component.DomainTypes.Proxy<TankCore, Telnobex.Unit.Component.DomainTypes.Queue>(new QueueProxySetter(this), actionQueue);
                    }
                }

                Telnobex.Unit.Component.DomainTypes.Proxy<TankCore, Telnobex.Behavior.CooldownCore> Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<TankCore>.Cooldown
                {
                    get
                    {
                        TankCore core = this;
                        return new Telnobex.Unit.Component.DomainTypes.Proxy<TankCore, Telnobex.Behavior.CooldownCore>(new CooldownProxySetter(this), core.GetCooldown());
                    }
                }

                /// <summary>
                /// The launcher fires from the same per-mode position as Pos.
                /// </summary>
                Vec Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<TankCore>.Pos
                {
                    get
                    {
                        TankCore core = this;
                        return core.Pos;
                    }
                }

                int Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<TankCore>.Damage
                {
                    get
                    {
                        switch (modeState.Tag)
                        {
                            case 2:
                            case 3:
                                // Sieged and Unsieging shots do 50 damage at speed 500. Unsieged
                                // and Sieging shots do 12 damage at speed 200.
                                return 50;
                            default:
                                return 12;
                        }
                    }
                }

                double Telnobex.Unit.Component.DomainTypes.IWithProjectileLauncher<TankCore>.Speed
                {
                    get
                    {
                        switch (modeState.Tag)
                        {
                            case 2:
                            case 3:
                                return 500.0;
                            default:
                                return 200.0;
                        }
                    }
                }

                IUnit Telnobex.Unit.Component.DomainTypes.IWithThis.This
                {
                    get
                    {
                        return thisUnit;
                    }
                }
            }

            /// <summary>
            /// Getter half of the mode pair that Core.mode builds.
            /// </summary>
            [Serializable]
            internal sealed class ModeFromCore : FSharpFunc<TankCore, TankMode>
            {
                [DebuggerNonUserCode]
                internal ModeFromCore()
                {
                }

                public override TankMode Invoke(TankCore core)
                {
                    return core.modeState;
                }
            }

            /// <summary>
            /// Setter half of the mode pair that Core.mode builds, keeping the other four fields.
            /// </summary>
            [Serializable]
            internal sealed class CoreWithMode : OptimizedClosures.FSharpFunc<TankMode, TankCore, TankCore>
            {
                [DebuggerNonUserCode]
                internal CoreWithMode()
                {
                }

                public override TankCore Invoke(TankMode value, TankCore core)
                {
                    return new TankCore(core.thisUnit, value, core.actionQueue, core.buffList, core.lastTargetUnit);
                }
            }

            /// <summary>
            /// Writes value into the slot where the mode keeps its launcher-facing cooldown. The
            /// Sieged case also keeps the position and facing.
            /// </summary>
            [Serializable]
            internal sealed class CooldownSetter : FSharpFunc<TankMode, TankMode>
            {
                public Telnobex.Behavior.CooldownCore value;

                [DebuggerNonUserCode]
                internal CooldownSetter(Telnobex.Behavior.CooldownCore value)
                {
                    this.value = value;
                }

                public override TankMode Invoke(TankMode _arg1)
                {
                    switch (_arg1.Tag)
                    {
                        case 1:
                            // Sieging and Unsieging have no settable launcher cooldown. A set here
                            // throws, so only Unsieged and Sieged shots may write their cooldown.
                            throw new Exception("Cooldown does not exist");
                        case 2:
                            {
                                TankSiegeMode site = ((TankMode.Sieged)_arg1).item;
                                return TankMode.NewSieged(new TankSiegeMode(site.sitePosition, site.facingAngle, value));
                            }
                        case 3:
                            throw new Exception("Cooldown does not exist");
                        default:
                            {
                                TankMode.Unsieged unsieged = (TankMode.Unsieged)_arg1;
                                return TankMode.NewUnsieged(unsieged.item1, unsieged.item2, value);
                            }
                    }
                }
            }

            [Serializable]
            internal sealed partial class BuffsProxySetter : FSharpFunc<BuffList, TankCore>
            {
                /// <summary>
                /// The core the buff proxy was taken from; only its buff list is replaced.
                /// </summary>
                public TankCore @this;

                internal BuffsProxySetter(TankCore @this)
                {
                    this.@this = @this;
                }

                public override TankCore Invoke(BuffList x)
                {
                    return new TankCore(this.@this.thisUnit, this.@this.modeState, this.@this.actionQueue, x, this.@this.lastTargetUnit);
                }
            }

            [Serializable]
            internal sealed partial class QueueProxySetter : FSharpFunc<Telnobex.Unit.Component.DomainTypes.Queue, TankCore>
            {
                public TankCore @this;

                internal QueueProxySetter(TankCore @this)
                {
                    this.@this = @this;
                }

                public override TankCore Invoke(Telnobex.Unit.Component.DomainTypes.Queue x)
                {
                    return new TankCore(this.@this.thisUnit, this.@this.modeState, x, this.@this.buffList, this.@this.lastTargetUnit);
                }
            }

            [Serializable]
            internal sealed partial class CooldownProxySetter : FSharpFunc<Telnobex.Behavior.CooldownCore, TankCore>
            {
                public TankCore @this;

                internal CooldownProxySetter(TankCore @this)
                {
                    this.@this = @this;
                }

                public override TankCore Invoke(Telnobex.Behavior.CooldownCore arg00)
                {
                    // Routes the write through SetCooldown, so writing while Sieging or Unsieging
                    // throws, even though the proxy read a cooldown in those modes.
                    return this.@this.SetCooldown(arg00);
                }
            }
        }
    }
}
