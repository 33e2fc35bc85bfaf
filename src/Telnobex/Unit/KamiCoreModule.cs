/*
 * Drives a Kami unit's core record on each command and each tick. Commands go through command,
 * which hands every ability to the queue component along with a perform callback. perform turns
 * moves into a new walking AI and turns the three abilities into ground casts with fixed buffs.
 * update charges energy, advances the ground body through BodyLens, steps the AI state machine,
 * and then folds the actions the AI emits back into the core: casting buffs, retargeting the body
 * or consuming the queue. Every step returns a new KamiCore built field by field, and the nested
 * getter and setter classes read or replace one field the same way.
 */
using System;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Geometry.DomainTypes;
using static Telnobex.DomainTypes;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using GroundBody = Telnobex.Behavior.DomainTypes.GroundBody;
using Queue = Telnobex.Unit.Component.DomainTypes.Queue;
using Energy = Telnobex.Unit.Component.Energy;

namespace Telnobex.Unit
{
    public static partial class KamiCoreModule
    {
        /// <summary>
        /// Lens pair: the first function reads a core's queue, and the second takes a queue and a
        /// core and returns that core with the queue replaced.
        /// </summary>
        public static Tuple<FSharpFunc<KamiCore, Queue>, FSharpFunc<Queue, FSharpFunc<KamiCore, KamiCore>>>
            queue => App.Spawning.UnitWiring.QueueLens;
        
        /// <summary>
        /// Same shape for the ground body; yieldBuffs and update map functions over the body
        /// through it with Aether's Map optic.
        /// </summary>
        public static Tuple<FSharpFunc<KamiCore, GroundBody>, FSharpFunc<GroundBody, FSharpFunc<KamiCore, KamiCore>>>
            BodyLens => App.Spawning.UnitWiring.BodyLens;

        /// <summary>
        /// Collects the owner's allies near pos: every unit that world.Find returns for pos and
        /// radius and that shares the owner's team, minus the owner itself. The list keeps the
        /// order of the sequence world.Find yields, and an empty search gives an empty list.
        /// </summary>
        public static FSharpList<IUnit> findBuffTargets(IWorld world,
            Vec pos,
            double radius,
            KamiCore core)
        {
            IUnit @this = core.OwnerUnit;
            Team team = @this.Team;
            FSharpFunc<Team, bool> sameTeam = FuncConvert.FromFunc<Team, bool>(y => team.Equals(y));
            FSharpFunc<IUnit, bool> isAlly = FuncConvert.FromFunc<IUnit, bool>(x => sameTeam.Invoke(x.Team));
            return SeqModule.ToList(
                SeqModule.Filter(
                    FuncConvert.FromFunc<IUnit, bool>(value =>
                    {
                        if (isAlly.Invoke(value))
                        {
                            // F# structural equality, so the caster never buffs itself even when
                            // it stands inside the area.
                            return !LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(@this, value);
                        }
                        return false;
                    }),
                    world.Find(pos, radius)
                    )
                );
        }
        
        /// <summary>
        /// Hands the AI a fresh walk to pos; the body follows the GoTo the AI emits.
        /// </summary>
        public static KamiCore goTo(KamiCore core, Vec pos)
        {
            return new KamiCore(core.OwnerUnit, core.BodyState, core.HealthValue, core.EnergyValue, core.MineralsValue, KamiAI.move(pos), core.QueueSlot);
        }

        /// <summary>
        /// Hands the AI a ground cast: walk until pos is in reach, then cast buff on the allies
        /// within radius of pos. A cast already in reach goes off at once.
        /// </summary>
        public static KamiCore castAoe(IContext ctx, IWorld world, Vec pos, KamiCore core, double radius, Buff buff)
        {
            IUnit @this = core.OwnerUnit;
            // Reach is the owner's radius plus its range, measured from its position. Example: a
            // radius of 10 and a range of 150 give 160, so a target 155 away is cast at once,
            // while one 170 away makes the AI walk and cast later.
            if (Telnobex.Geometry.Vec.inProximity(pos, @this.Radius + @this.Range, @this.Pos))
            {
                return yieldBuffs(ctx, buff, findBuffTargets(world, pos, radius, core), core);
            }
            // Out of reach, only the AI is replaced; body, energy and queue stay as they are until
            // update folds in the AI's actions.
            return new KamiCore(core.OwnerUnit, core.BodyState, core.HealthValue, core.EnergyValue, core.MineralsValue, KamiAI.castOnGround(pos, radius, buff), core.QueueSlot);
        }

        public static KamiCore perform(IContext ctx,
            IWorld world,
            Ability action,
            Vec pos,
            KamiCore core)
        {
            // Any ability tag not listed falls through to default and leaves the core unchanged.
            switch (action.Tag)
            {
                case Ability.Tags.Move:
                // AttackMove gets the same plain walk as Move; nothing here tells the two apart.
                case Ability.Tags.AttackMove:
                    return goTo(core, pos);
                case Ability.Tags.Stop:
                    // Stop makes the unit's current position its goal and resets the AI to its
                    // idle state, keeping the queue.
                    return new KamiCore(core.OwnerUnit,
                        Telnobex.Behavior.GroundBody.goTo(core.BodyState.pos, core.BodyState),
                        core.HealthValue,
                        core.EnergyValue,
                        core.MineralsValue,
                        KamiAI.idleImpl.Invoke(KamiAI.config),
                        core.QueueSlot);
                // Each ability is a ground cast with its own radius and buff. Ability1 passes a
                // radius of 0, so its targets are whatever world.Find returns for a zero radius
                // around pos.
                case Ability.Tags.Ability1:
                    return castAoe(ctx, world, pos, core, 0, Buff.NewRange(200));
                case Ability.Tags.Ability2:
                    return castAoe(ctx, world, pos, core, 50, Buff.NewDamage(10));
                case Ability.Tags.Ability3:
                    return castAoe(ctx, world, pos, core, 50, Buff.NewArmor(5));
                default: return core;
            }
        }
        
        /// <summary>
        /// Builds the command handler for one context and world. Given a scheduling, an ability and
        /// a position, it returns a core-to-core function that defers to Queue.command.
        /// </summary>
        public static FSharpFunc<Tuple<AbilityScheduling, Ability, Vec>, FSharpFunc<KamiCore, KamiCore>>
            command(IContext ctx,
                IWorld world)
        {
            // Reports no ability as immediate, so every ability reaches Queue.command as
            // non-immediate.
            FSharpFunc<Ability, bool> isImmediate = FuncConvert.FromFunc<Ability, bool>(_arg1 => false);
            // Curried wrapper that lets Queue.command apply perform to ability, position and core
            // one argument at a time; ctx and world are captured from command.
            FSharpFunc<Ability, FSharpFunc<Vec, FSharpFunc<KamiCore, KamiCore>>> perform = FuncConvert.FromFunc<Ability, FSharpFunc<Vec, FSharpFunc<KamiCore, KamiCore>>>(_arg2 => {
                return FuncConvert.FromFunc<Vec, FSharpFunc<KamiCore, KamiCore>>(_arg3 => {
                    return FuncConvert.FromFunc<KamiCore, KamiCore>(_arg4 =>
                    {
                        return KamiCoreModule.perform(ctx, world, _arg2, _arg3, _arg4);
                    });
                });
            });
            return FuncConvert.FromFunc<Tuple<AbilityScheduling, Ability, Vec>, FSharpFunc<KamiCore, KamiCore>>(
                tupledArg =>
                {
                    AbilityScheduling scheduling = tupledArg.Item1;
                    Ability action = tupledArg.Item2;
                    Vec pos = tupledArg.Item3;
                    return FuncConvert.FromFunc<KamiCore, KamiCore>(core =>
                    {
                        return Telnobex.Unit.Component.Queue.command(isImmediate, perform, scheduling, action, pos, core);
                    });
                }
            );
        }
        
        /// <summary>
        /// Pays for a buff through Energy.tryConsume with a cost of 50. The callback yields one
        /// buff effect per target, with 20 as the effect's third argument. The core passed in has
        /// its body's goal reset to its own current position, which halts any walk toward the cast.
        /// Only the first item of tryConsume's result is kept.
        /// </summary>
        public static KamiCore yieldBuffs(
            IContext ctx,
            Buff buff,
            FSharpList<IUnit> targets,
            KamiCore core)
        {
            return Energy.tryConsume<Microsoft.FSharp.Core.Unit, KamiCore>(50, 
                    FuncConvert.FromFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(_ =>
                    {
                        FSharpList<IUnit> ts = targets;
                        // An empty F# list has a null tail, so this loop visits each element once
                        // and does nothing when there are no targets.
                        while (ts.TailOrNull != null)
                        {
                            IUnit target = ts.HeadOrDefault;
                            ctx.Yield(Effect.NewBuff(target, buff, 20));
                            ts = ts.TailOrNull;
                        }

                        return null;
                    }), 
                    Aether.Optic.Map.op_HatPercent<KamiCore, GroundBody>(Aether.Optic.Map.Map, KamiCoreModule.BodyLens).Invoke(FuncConvert.FromFunc<GroundBody, GroundBody>(body => {
                        // Uses core's position, which matches body's position here because the
                        // lens maps over core's own body.
                        return Telnobex.Behavior.GroundBody.goTo(core.BodyState.pos, body);
                    })).Invoke(core)
                ).Item1;
        }

        /// <summary>
        /// One tick: charge energy, advance the body, step the AI, then apply the AI's actions in
        /// the order emitted. The fold starts from the core holding the new AI state, and each
        /// action works on the core that the previous action returned.
        /// </summary>
        public static KamiCore
            update(
                IContext ctx,
                IWorld world,
                KamiCore core
            )
            {
            IUnit @this = core.OwnerUnit;
            GroundBody ground = core.BodyState;
            int size = core.HealthValue;
            KamiCore charged;
            // Energy rises by Dt each tick and is capped at 200 on the next line. Example: 199.9
            // plus a Dt of 0.5 gives 200.4, which is stored as 200.
            double energy = core.EnergyValue + ctx.Dt / 1;
           
            charged = new KamiCore(@this, ground, size, Math.Min(200, energy), core.MineralsValue, core.AiMachine, core.QueueSlot);
            // Maps UpdateStep over the body through BodyLens, so only the body changes and every
            // other field of charged carries over.
            KamiCore p = Aether.Optic.Map.op_HatPercent<KamiCore, GroundBody>(Aether.Optic.Map.Map, KamiCoreModule.BodyLens)
                .Invoke(new UpdateStep(world, new UpdateInfo(ctx.Dt, ctx.Random)))
                .Invoke(charged);
            // Steps the AI once; Item1 is the machine's next state and Item2 is the actions it
            // emitted this tick.
            var statemachine2 = Telnobex.Behavior.StateMachine.step<UnitAi.IContext, Microsoft.FSharp.Core.Unit, KamiAI.Action>().Invoke(new UnitAi.Context(ctx.Dt, world, ctx.Random, p.OwnerUnit)).Invoke(p.AiMachine);
            return SeqModule.Fold(
                FuncConvert.FromFunc<KamiCore, FSharpFunc<KamiAI.Action, KamiCore>>(state =>
                    FuncConvert.FromFunc<KamiAI.Action, KamiCore>(_arg1 =>
                    {
                        // CastAoe carries a position, radius and buff; CastTarget carries a single
                        // unit and a buff; GoTo carries a destination.
                        switch (_arg1)
                        {
                            case KamiAI.Action.CastAoe aoe:
                                return KamiCoreModule.yieldBuffs(
                                    ctx
                                    , aoe.Item3
                                    , KamiCoreModule.findBuffTargets(world, aoe.Item1, aoe.Item2, state)
                                    , state);
                            case KamiAI.Action.CastTarget cast:
                                return KamiCoreModule.yieldBuffs(
                                    ctx
                                    , cast.Item2
                                    , FSharpList<IUnit>.Cons(cast.Item1, FSharpList<IUnit>.Empty)
                                    , state);
                            case KamiAI.Action.GoTo move:
                                return Aether.Optic.Map.op_HatPercent<KamiCore, GroundBody>(Aether.Optic.Map.Map, KamiCoreModule.BodyLens)
                                    .Invoke(FuncConvert.FromFunc<GroundBody, GroundBody>(body => Telnobex.Behavior.GroundBody.goTo(move.Item, body)))
                                    .Invoke(state);
                            default:
                                // Any other action hands the core to Queue.consume, with perform
                                // as the callback for an ability, target and core.
                                return Telnobex.Unit.Component.Queue.consume(
                                    FuncConvert.FromFunc<Ability, Vec, KamiCore, KamiCore>((ability, target, current) =>
                                        KamiCoreModule.perform(ctx, world, ability, target, current)),
                                    state);
                        }
                    })), new KamiCore(p.OwnerUnit, p.BodyState, p.HealthValue, p.EnergyValue, p.MineralsValue, statemachine2.Item1, p.QueueSlot), statemachine2.Item2
                );
        }

        /// <summary>
        /// Getter half of a queue lens: returns the queue slot as stored.
        /// </summary>
        internal sealed class QueueGetter : FSharpFunc<KamiCore, Queue>
        {
            internal QueueGetter()
            {
            }

            public override Queue Invoke(KamiCore x)
            {
                return x.QueueSlot;
            }
        }

        /// <summary>
        /// Setter half: copies every other field and puts the given queue in the slot.
        /// </summary>
        internal sealed class QueueSetter : OptimizedClosures.FSharpFunc<Queue, KamiCore, KamiCore>
        {
            internal QueueSetter()
            {
            }

            public override KamiCore Invoke(Queue f, KamiCore x)
            {
                return new KamiCore(x.OwnerUnit, x.BodyState, x.HealthValue, x.EnergyValue, x.MineralsValue, x.AiMachine, f);
            }
        }

        /// <summary>
        /// Getter half of a body lens: returns the stored body state.
        /// </summary>
        internal sealed class BodyGetter : FSharpFunc<KamiCore, GroundBody>
        {
            internal BodyGetter()
            {
            }

            public override GroundBody Invoke(KamiCore x)
            {
                return x.BodyState;
            }
        }

        /// <summary>
        /// Setter half: copies the other six fields and puts the given body in place.
        /// </summary>
        internal sealed class BodySetter : OptimizedClosures.FSharpFunc<GroundBody, KamiCore, KamiCore>
        {
            internal BodySetter()
            {
            }

            public override KamiCore Invoke(GroundBody f, KamiCore x)
            {
                return new KamiCore(x.OwnerUnit, f, x.HealthValue, x.EnergyValue, x.MineralsValue, x.AiMachine, x.QueueSlot);
            }
        }

        internal sealed partial class UpdateStep : FSharpFunc<GroundBody, GroundBody>
        {
            /// <summary>
            /// World and tick info captured for the body update, both set once by the constructor.
            /// </summary>
            public IWorld world;
            public UpdateInfo info;

            internal UpdateStep(IWorld world, UpdateInfo info)
            {
                this.world = world;
                this.info = info;
            }

            /// <summary>
            /// Advances the body one tick with GroundBody.update; update applies this step through
            /// BodyLens.
            /// </summary>
            public override GroundBody Invoke(GroundBody body)
            {
                return Telnobex.Behavior.GroundBody.update(info, world, body);
            }
        }
    }
}
