/*
 * Holds the function objects and two resumable effect sequences that a world uses to apply unit
 * effects and to advance its script each tick. EffectProcessor turns one Effect into world
 * changes: spawning, pairing locks, moving minerals, damage, production and buffs. It yields the
 * resulting GlobalEffect notifications, and for a spawn it also applies the new unit's queued
 * effects through World.Apply and yields their output in turn. ScriptUpdateSequence yields the
 * script machine's effects, then applies every effect held in its context, then yields Defeat when
 * no friendly unit is left. Both keep their position in StateIndex and hold nested enumerators as
 * fields until they finish or are closed; the other classes are small predicates, selectors and
 * command appliers handed to list and seq functions.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static Telnobex.DomainTypes;
using Ability = Telnobex.Common.DomainTypes.Ability;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Color = Microsoft.Xna.Framework.Color;
using GlobalEffect = Telnobex.GlobalEffect;
using Particle = Telnobex.Presentation.DomainTypes.Particle;
using ScriptMachine = Telnobex.Behavior.DomainTypes.StateMachine<Microsoft.FSharp.Core.Unit, Telnobex.ScriptState, Telnobex.GlobalEffect>;
using UnitCommand = System.Tuple<Telnobex.Common.DomainTypes.AbilityScheduling, Telnobex.Common.DomainTypes.Ability, Telnobex.Geometry.DomainTypes.Vec>;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using World = Telnobex.World;

namespace App.Spawning
{
    internal static partial class ScriptClosures
    {
        /// <summary>
        /// Two-argument function that ignores the world and returns a state machine whose value is
        /// null and whose effect list is empty.
        /// </summary>
        [Serializable]
        internal sealed class EmptyStateMachineFactory : OptimizedClosures.FSharpFunc<Unit, World, ScriptMachine>
        {
            internal EmptyStateMachineFactory()
            {
            }

            public override ScriptMachine Invoke(Unit unitVar, World world)
            {
                return ScriptMachine.NewValue(null, FSharpList<GlobalEffect>.Empty);
            }
        }

        /// <summary>
        /// Keeps a factory that takes unit and returns a world-to-machine function, and on each
        /// call passes that factory and the given world to StateMachine.Detail.delay.
        /// </summary>
        [Serializable]
        internal sealed class DelayedStateMachine : FSharpFunc<World, ScriptMachine>
        {
            public FSharpFunc<Unit, FSharpFunc<World, ScriptMachine>> func;

            internal DelayedStateMachine(FSharpFunc<Unit, FSharpFunc<World, ScriptMachine>> func)
            {
                this.func = func;
            }

            public override ScriptMachine Invoke(World config)
            {
                return Telnobex.Behavior.StateMachine.Detail.delay<World, Unit, Telnobex.ScriptState, GlobalEffect>(func, config);
            }
        }

        /// <summary>
        /// Gives every command it receives to one unit, using the same context each time; the spawn
        /// branch of EffectProcessor iterates it over a spawn's starting commands.
        /// </summary>
        [Serializable]
        internal sealed class UnitCommandAction : FSharpFunc<UnitCommand, Unit>
        {
            public IUnit unit;
            public Telnobex.Unit.Context ctx;

            internal UnitCommandAction(IUnit unit, Telnobex.Unit.Context ctx)
            {
                this.unit = unit;
                this.ctx = ctx;
            }

            public override Unit Invoke(UnitCommand command)
            {
                unit.Command(ctx, command);
                return null;
            }
        }

        [Serializable]
        internal sealed partial class EffectProcessor : Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<GlobalEffect>
        {
            /// <summary>
            /// World the effect is applied to; units, locks, minerals and particles are all changed
            /// in place on it.
            /// </summary>
            public World @this;
            public Effect effect;
            /// <summary>
            /// task, producer and cost hold the production being checked, so that states 1 and 2
            /// can clear them after a warning has been yielded.
            /// </summary>
            public BuildQueueTask task;
            public IProducer producer;
            public int cost;
            /// <summary>
            /// Context created for a spawn; the new unit's commands write effects and particles
            /// into it, and it is set to null once its particles are moved to the world.
            /// </summary>
            public Telnobex.Unit.Context ctx;
            /// <summary>
            /// Walks the effects gathered in ctx by a spawn, while enum0 walks the GlobalEffects
            /// that applying the current one of them produced.
            /// </summary>
            public IEnumerator<Effect> @enum;
            public IEnumerator<GlobalEffect> enum0;
            /// <summary>
            /// 0 means not started, 9 means done; 1, 2 and 6 to 8 follow a single yield, and 3 to 5
            /// are inside the spawn's nested loop.
            /// </summary>
            public int StateIndex;
            public GlobalEffect current;

            internal EffectProcessor(World @this, Effect effect, BuildQueueTask task, IProducer producer, int cost, Telnobex.Unit.Context ctx, IEnumerator<Effect> @enum, IEnumerator<GlobalEffect> enum0, int StateIndex, GlobalEffect current)
            {
                this.@this = @this; this.effect = effect; this.task = task; this.producer = producer; this.cost = cost;
                this.ctx = ctx; this.@enum = @enum; this.enum0 = enum0; this.StateIndex = StateIndex; this.current = current;
            }

            /// <summary>
            /// Return value follows the sequence base protocol: 1 means current holds the next
            /// item, 2 means next holds a sequence to splice in, 0 means the sequence has ended.
            /// </summary>
            public override int GenerateNext(ref IEnumerable<GlobalEffect> next)
            {
                switch (StateIndex)
                {
                    // Resuming after a production warning: the pending task is dropped and nothing
                    // more is yielded, so no minerals are spent.
                    case 1:
                    case 2:
                        ClearProduction();
                        return Finish();
                    case 3:
                        return FinishSpawn();
                    // State 4 means an inner enumerator was opened but has yielded nothing yet; it
                    // is disposed and the outer loop moves to its next effect.
                    case 4:
                        StateIndex = 3;
                        LanguagePrimitives.IntrinsicFunctions.Dispose(enum0);
                        enum0 = null;
                        return IterateSpawnEffects(false);
                    case 5:
                        return IterateSpawnEffects(true);
                    case 6:
                    case 7:
                    case 8:
                        return Finish();
                    case 9:
                        current = null;
                        return 0;
                }

                // Reached only on the first call (state 0), so the effect is applied once per
                // enumeration.
                switch (effect)
                {
                    case Effect.Spawn spawnEffect:
                        IUnit unit = CreateUnit(spawnEffect.item1);
                        // Fresh context with time 0 and a new System.Random, so that the spawn's
                        // commands gather their effects and particles apart from any other
                        // context.
                        ctx = new Telnobex.Unit.Context(0d, new Telnobex.Common.Random(new System.Random()), false);
                        SeqModule.Iterate<UnitCommand>(new UnitCommandAction(unit, ctx), spawnEffect.item2);
                        // Units placed on ground that cannot be crossed are moved to the nearest
                        // traversable point for their radius, after their commands have been
                        // issued.
                        if (!Telnobex.Environment.WorldMap.traversable.Invoke(unit.Pos).Invoke(@this.map))
                        {
                            unit.Pos = Telnobex.Environment.WorldMap.findNearestTraversable(unit.Radius, unit.Pos, @this.map);
                        }
                        // New unit goes onto the front of the world's unit list before its own
                        // effects run, so those effects already see it in the world.
                        @this.units = FSharpList<IUnit>.Cons(unit, @this.units);
                        @enum = ((IEnumerable<Effect>)ctx.effects).GetEnumerator();
                        StateIndex = 3;
                        return IterateSpawnEffects(false);

                    case Effect.TryLock tryLock:
                        IUnit first = tryLock.item1;
                        IUnit second = tryLock.item2;
                        // Locks are made only in pairs and stored in both directions, so each unit
                        // maps to its partner; if either unit is already locked, the request is
                        // dropped without notice.
                        if (!@this.locked.ContainsKey(first) && !@this.locked.ContainsKey(second))
                        {
                            @this.locked.Add(first, second);
                            @this.locked.Add(second, first);
                        }
                        return Finish();

                    case Effect.Unlock unlock:
                        IUnit lockedUnit = unlock.item;
                        if (@this.locked.ContainsKey(lockedUnit))
                        {
                            // Partner's entry is removed first because it is found through this
                            // unit's entry, which would be gone if removed first.
                            @this.locked.Remove(@this.locked[lockedUnit]);
                            @this.locked.Remove(lockedUnit);
                        }
                        return Finish();

                    case Effect.TransferMinerals transfer:
                        // Second item must be a MineralField and third a Worker, or the casts
                        // throw; the amount Mine returns for the first item is what the worker
                        // stores.
                        int mined = ((Telnobex.Unit.MineralField)transfer.item2).Mine(transfer.item1);
                        ((Telnobex.Unit.Worker)transfer.item3).Store(mined);
                        return Finish();

                    case Effect.Damage damage:
                        IUnit target = damage.item1;
                        target.Damage(damage.item2);
                        // Only damage to friendly units raises a notification; it yields one
                        // Critical notice at the target's position, then state 6 ends the
                        // sequence.
                        if (target.Team.Equals(Team.Friendly, LanguagePrimitives.GenericEqualityComparer))
                        {
                            StateIndex = 6;
                            current = GlobalEffect.NewNotify(new Notification(target.Pos, "Army is under attack.", Severity.Critical, false));
                            return 1;
                        }
                        return Finish();

                    case Effect.Produce produce:
                        // Queue availability is checked before minerals, so a full queue reports
                        // that warning even when minerals are also short, and neither warning
                        // spends anything.
                        task = produce.item2;
                        producer = produce.item1;
                        cost = Telnobex.Behavior.BuildQueueTask.cost(task);
                        if (!producer.Available)
                        {
                            StateIndex = 1;
                            current = GlobalEffect.NewNotify(new Notification(((IUnit)producer).Pos, "Production queue is full.", Severity.Warning, false));
                            return 1;
                        }
                        // With cost 50, holding 40 gives the "Not enough minerals" warning;
                        // holding 120 sets minerals to 70 and starts the build.
                        if (cost > @this.humanPlayer.self.minerals)
                        {
                            StateIndex = 2;
                            current = GlobalEffect.NewNotify(new Notification(((IUnit)producer).Pos, "Not enough minerals.", Severity.Warning, false));
                            return 1;
                        }
                        // Minerals are read from self.minerals but written through the Minerals
                        // property.
                        @this.humanPlayer.Minerals = @this.humanPlayer.self.minerals - cost;
                        producer.Build(task);
                        ClearProduction();
                        return Finish();

                    case Effect.CancelProduction cancel:
                        // Cancel's return value is added back to the human player's minerals as
                        // the refund.
                        @this.humanPlayer.Minerals = @this.humanPlayer.self.minerals + cancel.item.Cancel();
                        return Finish();

                    case Effect.Notify notify:
                        StateIndex = 7;
                        current = GlobalEffect.NewNotify(notify.item);
                        return 1;

                    case Effect.Buff buffEffect:
                        // Targets that are not IBuffable are skipped; the branch returns 2 with an
                        // empty sequence, so it yields nothing and resumes in state 8, which ends.
                        StateIndex = 8;
                        if (buffEffect.item1 is IBuffable buffable)
                        {
                            buffable.Buff(buffEffect.item2, buffEffect.item3);
                        }
                        next = SeqModule.Empty<GlobalEffect>();
                        return 2;

                    default:
                        // Every Effect case not matched above is cast to YieldMinerals, whose
                        // amount is added to the human player's minerals.
                        Effect.YieldMinerals yieldMinerals = (Effect.YieldMinerals)effect;
                        @this.humanPlayer.Minerals = @this.humanPlayer.self.minerals + yieldMinerals.item;
                        return Finish();
                }
            }

            /// <summary>
            /// Builds the unit kind each Spawn case names, passing the world and that case's
            /// fields; any case not listed is cast to Marine.
            /// </summary>
            private IUnit CreateUnit(Spawn spawn)
            {
                switch (spawn)
                {
                    case Spawn.Tank tank:
                        return new Telnobex.Unit.Tank.Shell(@this, tank.item1, tank.item2);
                    case Spawn.Wraith wraith:
                        return new Telnobex.Unit.Wraith.Shell(@this, wraith.item1, wraith.item2);
                    case Spawn.Kami kami:
                        return new Telnobex.Unit.Kami(@this, kami.item1, kami.item2);
                    case Spawn.Worker worker:
                        return new Telnobex.Unit.Worker(@this, worker.item);
                    case Spawn.BoundProjectile projectile:
                        return new Telnobex.Unit.BoundProjectile(@this, projectile.item1, projectile.item2, projectile.item3, projectile.item4, projectile.item5);
                    case Spawn.Billboard billboard:
                        return new Telnobex.Unit.Billboard(@this, billboard.item1, billboard.item2);
                    default:
                        Spawn.Marine marine = (Spawn.Marine)spawn;
                        return new Telnobex.Unit.Marine.Shell(@this, marine.item1, marine.item2);
                }
            }

            /// <summary>
            /// Flattens a nested loop: for each effect in ctx, World.Apply is called and every
            /// GlobalEffect it returns is yielded before the next effect is taken; nextInner says
            /// whether enum0 is already open.
            /// </summary>
            private int IterateSpawnEffects(bool nextInner)
            {
                while (true)
                {
                    if (nextInner)
                    {
                        if (enum0.MoveNext())
                        {
                            StateIndex = 5;
                            current = enum0.Current;
                            return 1;
                        }
                        // Inner sequence used up: it is disposed and state 3 is stored before the
                        // outer enumerator moves, so Close never disposes it twice.
                        StateIndex = 3;
                        LanguagePrimitives.IntrinsicFunctions.Dispose(enum0);
                        enum0 = null;
                    }
                    if (!@enum.MoveNext())
                    {
                        return FinishSpawn();
                    }
                    // Apply is called lazily, one effect per step, so effects later in ctx see
                    // world changes made by earlier ones.
                    enum0 = ((IEnumerable<GlobalEffect>)@this.Apply(@enum.Current)).GetEnumerator();
                    StateIndex = 4;
                    nextInner = true;
                }
            }

            /// <summary>
            /// Runs once every spawn effect has been applied: the outer enumerator is disposed and
            /// the particles gathered in ctx are added after the world's existing particles. If
            /// enumeration stops early, Close disposes the enumerators without adding these
            /// particles.
            /// </summary>
            private int FinishSpawn()
            {
                StateIndex = 9;
                LanguagePrimitives.IntrinsicFunctions.Dispose(@enum);
                @enum = null;
                Telnobex.Presentation.ParticleSystem particleSystem = @this.particleSystem;
                particleSystem.particles = Operators.op_Append<Particle.Any>(particleSystem.particles, SeqModule.ToList<Particle.Any>(ctx.particles));
                ctx = null;
                return Finish();
            }

            /// <summary>
            /// Drops the pending production so its references are not kept once the sequence moves
            /// on.
            /// </summary>
            private void ClearProduction()
            {
                cost = 0;
                producer = null;
                task = null;
            }

            /// <summary>
            /// Terminal state; every path that ends the sequence goes through here or sets state 9
            /// itself.
            /// </summary>
            private int Finish()
            {
                StateIndex = 9;
                current = null;
                return 0;
            }

            /// <summary>
            /// Disposes whatever enumerators the current state holds, inner before outer.
            /// StateIndex is moved forward before each Dispose, so a Dispose that throws is not
            /// tried again; the last exception is kept and rethrown after the loop reaches state 9.
            /// </summary>
            public override void Close()
            {
                Exception error = null;
                while (StateIndex != 9)
                {
                    try
                    {
                        switch (StateIndex)
                        {
                            case 4:
                            case 5:
                                StateIndex = 3;
                                LanguagePrimitives.IntrinsicFunctions.Dispose(enum0);
                                StateIndex = 9;
                                LanguagePrimitives.IntrinsicFunctions.Dispose(@enum);
                                break;
                            case 3:
                                StateIndex = 9;
                                LanguagePrimitives.IntrinsicFunctions.Dispose(@enum);
                                break;
                        }
                        StateIndex = 9;
                        current = null;
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                }
                if (error != null)
                {
                    throw error;
                }
            }

            /// <summary>
            /// True only in states 3 to 5, the only ones holding enumerators that Close must
            /// dispose.
            /// </summary>
            public override bool CheckClose
            {
                get
                {
                    switch (StateIndex)
                    {
                        case 3:
                        case 4:
                        case 5:
                            return true;
                        default:
                            return false;
                    }
                }
            }

            public override GlobalEffect LastGenerated
            {
                get { return current; }
            }

            /// <summary>
            /// Each new enumeration starts at state 0 with only the world and effect kept, so
            /// enumerating the same sequence again applies the effect to the world again.
            /// </summary>
            public override IEnumerator<GlobalEffect> GetFreshEnumerator()
            {
                return new EffectProcessor(@this, effect, null, null, 0, null, null, null, 0, null);
            }
        }

        [Serializable]
        internal sealed class UnitPositionSelector : FSharpFunc<IUnit, Vec>
        {
            internal UnitPositionSelector()
            {
            }

            public override Vec Invoke(IUnit unit)
            {
                return unit.Pos;
            }
        }

        /// <summary>
        /// Returns the centre of the human player's current selection, found with smartAvg over the
        /// unit positions using 100 as its first argument; GetValue throws if smartAvg returns
        /// None.
        /// </summary>
        [Serializable]
        internal sealed class SquadCenterGetter : FSharpFunc<Unit, Vec>
        {
            public World World;

            internal SquadCenterGetter(World world)
            {
                this.World = world;
            }

            public override Vec Invoke(Unit unitVar)
            {
                return OptionModule.GetValue<Vec>(Telnobex.Detail.smartAvg(100d, ListModule.Map<IUnit, Vec>(new UnitPositionSelector(), World.humanPlayer.self.selection.unitList)));
            }
        }

        /// <summary>
        /// Turns one shared command into a per-unit command, so that a group ordered to a point
        /// spreads around it instead of every unit aiming at the same spot.
        /// </summary>
        [Serializable]
        internal sealed class AbilityTargetResolver : FSharpFunc<IUnit, Tuple<IUnit, UnitCommand>>
        {
            public World World;
            public UnitCommand command;
            /// <summary>
            /// Lazy centre of the group, computed at most once and only when a move lands on empty
            /// ground.
            /// </summary>
            public Lazy<Vec> middle;

            internal AbilityTargetResolver(World world, UnitCommand command, Lazy<Vec> middle)
            {
                this.World = world;
                this.command = command;
                this.middle = middle;
            }

            public override Tuple<IUnit, UnitCommand> Invoke(IUnit unit)
            {
                AbilityScheduling scheduling = command.Item1;
                Ability ability = command.Item2;
                Vec target = command.Item3;
                if (ability.Equals(Ability.AttackMove, LanguagePrimitives.GenericEqualityComparer)
                    || ability.Equals(Ability.Move, LanguagePrimitives.GenericEqualityComparer))
                {
                    // First unit found at the target point with a search radius of 0; if there is
                    // one, the move aims at that unit's current position.
                    FSharpOption<IUnit> targetUnit = SeqModule.TryHead<IUnit>(((IWorld)LanguagePrimitives.IntrinsicFunctions.CheckThis<World>(World.@this.contents)).Find(target, 0d));
                    if (targetUnit == null)
                    {
                        // Each unit keeps its direction from the group centre, at a distance
                        // clamped to 25–50. With the centre at (100,100): a unit at (130,100) aims
                        // at target+(30,0), one at (110,100) at target+(25,0), and one at
                        // (180,100) at target+(50,0).
                        Vec offset = unit.Pos - middle.Value;
                        double spread = Common.clamp<double>(25d, 50d).Invoke(Telnobex.Geometry.Vec.length(offset));
                        return new Tuple<IUnit, UnitCommand>(unit, new UnitCommand(scheduling, ability, target + Telnobex.Geometry.Vec.normalize(offset) * spread));
                    }
                    return new Tuple<IUnit, UnitCommand>(unit, new UnitCommand(scheduling, ability, targetUnit.Value.Pos));
                }
                // Abilities other than Move and AttackMove keep the target point unchanged.
                return new Tuple<IUnit, UnitCommand>(unit, new UnitCommand(scheduling, ability, target));
            }
        }

        /// <summary>
        /// Gives the same command and context to each unit it is called with.
        /// </summary>
        [Serializable]
        internal sealed class UnitCommandApplier : FSharpFunc<IUnit, Unit>
        {
            public Telnobex.Unit.Context ctx;
            public UnitCommand action;

            internal UnitCommandApplier(Telnobex.Unit.Context ctx, UnitCommand action)
            {
                this.ctx = ctx;
                this.action = action;
            }

            public override Unit Invoke(IUnit unit)
            {
                unit.Command(ctx, action);
                return null;
            }
        }

        /// <summary>
        /// For each position and colour, yields a move-indicator particle through the context,
        /// using the "Arrow" texture from the world's resource manager and the fixed argument 0.5.
        /// </summary>
        [Serializable]
        internal sealed class MoveIndicatorEmitter : FSharpFunc<Tuple<Vec, Color>, Unit>
        {
            public World @this;
            public Telnobex.Unit.Context ctx;

            internal MoveIndicatorEmitter(World @this, Telnobex.Unit.Context ctx)
            {
                this.@this = @this;
                this.ctx = ctx;
            }

            public override Unit Invoke(Tuple<Vec, Color> tupledArg)
            {
                Vec position = tupledArg.Item1;
                Color color = tupledArg.Item2;
                Particle.Any particle = Particle.Any.NewMoveIndicator(new Particle.MoveIndicator(position, 0.5, @this.resourceManager.Texture("Arrow"), color));
                ((IContext)ctx).Yield(particle);
                return null;
            }
        }

        /// <summary>
        /// Picks the marker colour for a command: LimeGreen for Move, Red for AttackMove, and None
        /// (null) for every other ability, so those get no marker.
        /// </summary>
        [Serializable]
        internal sealed class AbilityIndicatorColor : FSharpFunc<UnitCommand, FSharpOption<Tuple<Vec, Color>>>
        {
            internal AbilityIndicatorColor()
            {
            }

            public override FSharpOption<Tuple<Vec, Color>> Invoke(UnitCommand tupledArg)
            {
                Ability ability = tupledArg.Item2;
                Vec target = tupledArg.Item3;
                if (ability.IsMove)
                {
                    return FSharpOption<Tuple<Vec, Color>>.Some(new Tuple<Vec, Color>(target, Color.LimeGreen));
                }
                if (ability.IsAttackMove)
                {
                    return FSharpOption<Tuple<Vec, Color>>.Some(new Tuple<Vec, Color>(target, Color.Red));
                }
                return null;
            }
        }

        /// <summary>
        /// True when the given team equals the stored one, using F# generic equality.
        /// </summary>
        [Serializable]
        internal sealed class TeamEqualityPredicate : FSharpFunc<Team, bool>
        {
            public Team Team;

            internal TeamEqualityPredicate(Team team)
            {
                this.Team = team;
            }

            public override bool Invoke(Team other)
            {
                return this.Team.Equals(other, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        /// <summary>
        /// Tests a unit by passing its team to the wrapped team predicate.
        /// </summary>
        [Serializable]
        internal sealed class UnitTeamPredicate : FSharpFunc<IUnit, bool>
        {
            public FSharpFunc<Team, bool> teamPredicate;

            internal UnitTeamPredicate(FSharpFunc<Team, bool> teamPredicate)
            {
                this.teamPredicate = teamPredicate;
            }

            public override bool Invoke(IUnit unit)
            {
                return teamPredicate.Invoke(unit.Team);
            }
        }

        [Serializable]
        internal sealed partial class ScriptUpdateSequence : Microsoft.FSharp.Core.CompilerServices.GeneratedSequenceBase<GlobalEffect>
        {
            /// <summary>
            /// Inputs of one script tick: the world, the elapsed time and the commands passed to
            /// the script machine; ctx holds the unit effects to apply after the script's own.
            /// </summary>
            public World @this;
            public double DeltaTime;
            public FSharpList<UnitCommand> actions;
            public Telnobex.Unit.Context ctx;
            /// <summary>
            /// Walks the script machine's output; enum0 walks ctx's effects, and enum1 walks what
            /// applying the current one of them returned.
            /// </summary>
            public IEnumerator<GlobalEffect> @enum;
            public IEnumerator<Effect> enum0;
            public IEnumerator<GlobalEffect> enum1;
            /// <summary>
            /// 0 means not started and 7 means done; 1 and 2 are in the script phase, 3 to 5 in the
            /// unit-effect phase, and 6 follows the Defeat yield.
            /// </summary>
            public int StateIndex;
            public GlobalEffect current;

            internal ScriptUpdateSequence(World @this, double DeltaTime, FSharpList<UnitCommand> actions, Telnobex.Unit.Context ctx, IEnumerator<GlobalEffect> @enum, IEnumerator<Effect> enum0, IEnumerator<GlobalEffect> enum1, int StateIndex, GlobalEffect current)
            {
                this.@this = @this; this.DeltaTime = DeltaTime; this.actions = actions; this.ctx = ctx; this.@enum = @enum;
                this.enum0 = enum0; this.enum1 = enum1; this.StateIndex = StateIndex; this.current = current;
            }

            public override int GenerateNext(ref IEnumerable<GlobalEffect> next)
            {
                switch (StateIndex)
                {
                    case 1:
                        return StartUnitEffects();
                    case 2:
                        return IterateScriptEffects();
                    case 3:
                        return CheckDefeat();
                    case 4:
                        StateIndex = 3;
                        LanguagePrimitives.IntrinsicFunctions.Dispose(enum1);
                        enum1 = null;
                        return IterateUnitEffects(false);
                    case 5:
                        return IterateUnitEffects(true);
                    case 6:
                        return Finish();
                    case 7:
                        current = null;
                        return 0;
                    default:
                        // First call: the script machine is updated with this tick's time and
                        // commands, and its effects are yielded before any effect in ctx is
                        // applied.
                        @enum = ((IEnumerable<GlobalEffect>)@this.stateMachine.Update(new Telnobex.ScriptState(DeltaTime, actions))).GetEnumerator();
                        StateIndex = 1;
                        return IterateScriptEffects();
                }
            }

            private int IterateScriptEffects()
            {
                if (@enum.MoveNext())
                {
                    StateIndex = 2;
                    current = @enum.Current;
                    return 1;
                }
                return StartUnitEffects();
            }

            /// <summary>
            /// Moves from the script phase to the unit phase; the script enumerator is disposed
            /// before ctx's effects are read.
            /// </summary>
            private int StartUnitEffects()
            {
                StateIndex = 7;
                LanguagePrimitives.IntrinsicFunctions.Dispose(@enum);
                @enum = null;
                enum0 = ((IEnumerable<Effect>)ctx.effects).GetEnumerator();
                StateIndex = 3;
                return IterateUnitEffects(false);
            }

            /// <summary>
            /// Same nested loop as in the spawn branch: each effect in ctx is applied to the world
            /// in order, and its GlobalEffects are yielded before the next effect is applied.
            /// </summary>
            private int IterateUnitEffects(bool nextInner)
            {
                while (true)
                {
                    if (nextInner)
                    {
                        if (enum1.MoveNext())
                        {
                            StateIndex = 5;
                            current = enum1.Current;
                            return 1;
                        }
                        StateIndex = 3;
                        LanguagePrimitives.IntrinsicFunctions.Dispose(enum1);
                        enum1 = null;
                    }
                    if (!enum0.MoveNext())
                    {
                        return CheckDefeat();
                    }
                    enum1 = ((IEnumerable<GlobalEffect>)@this.Apply(enum0.Current)).GetEnumerator();
                    StateIndex = 4;
                    nextInner = true;
                }
            }

            /// <summary>
            /// Runs only after every effect has been applied, so units added or changed by them
            /// count; an empty unit list, or one with no Friendly unit, yields Defeat once.
            /// </summary>
            private int CheckDefeat()
            {
                StateIndex = 7;
                LanguagePrimitives.IntrinsicFunctions.Dispose(enum0);
                enum0 = null;
                FSharpFunc<Team, bool> isFriendly = new TeamEqualityPredicate(Team.Friendly);
                if (!ListModule.Exists<IUnit>(new UnitTeamPredicate(isFriendly), @this.units))
                {
                    StateIndex = 6;
                    current = GlobalEffect.Defeat;
                    return 1;
                }
                return Finish();
            }

            private int Finish()
            {
                StateIndex = 7;
                current = null;
                return 0;
            }

            /// <summary>
            /// Disposes the enumerator held by the current phase (inner before outer in states 4
            /// and 5) and ends in state 7, rethrowing the last error from a Dispose only after
            /// cleanup.
            /// </summary>
            public override void Close()
            {
                Exception error = null;
                while (StateIndex != 7)
                {
                    try
                    {
                        switch (StateIndex)
                        {
                            case 4:
                            case 5:
                                StateIndex = 3;
                                LanguagePrimitives.IntrinsicFunctions.Dispose(enum1);
                                StateIndex = 7;
                                LanguagePrimitives.IntrinsicFunctions.Dispose(enum0);
                                break;
                            case 3:
                                StateIndex = 7;
                                LanguagePrimitives.IntrinsicFunctions.Dispose(enum0);
                                break;
                            case 1:
                            case 2:
                                StateIndex = 7;
                                LanguagePrimitives.IntrinsicFunctions.Dispose(@enum);
                                break;
                        }
                        StateIndex = 7;
                        current = null;
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                }
                if (error != null)
                {
                    throw error;
                }
            }

            /// <summary>
            /// True in states 1 to 5, the ones in which a nested enumerator is open.
            /// </summary>
            public override bool CheckClose
            {
                get
                {
                    switch (StateIndex)
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            return true;
                        default:
                            return false;
                    }
                }
            }

            public override GlobalEffect LastGenerated
            {
                get { return current; }
            }

            /// <summary>
            /// Restarts from state 0 with the same world, time, commands and context, so
            /// enumerating again updates the script machine and applies ctx's effects a second
            /// time.
            /// </summary>
            public override IEnumerator<GlobalEffect> GetFreshEnumerator()
            {
                return new ScriptUpdateSequence(@this, DeltaTime, actions, ctx, null, null, null, 0, null);
            }
        }

        /// <summary>
        /// True for a live unit whose circle reaches pos; the unit's radius is added to the query
        /// radius, so a query of 10 around a unit of radius 5 tests against 15.
        /// </summary>
        [Serializable]
        internal sealed class UnitInRangePredicate : FSharpFunc<IUnit, bool>
        {
            public Vec pos;
            public double radius;

            internal UnitInRangePredicate(Vec pos, double radius)
            {
                this.pos = pos;
                this.radius = radius;
            }

            public override bool Invoke(IUnit unit)
            {
                if (unit.Dead)
                {
                    return false;
                }
                return Telnobex.Geometry.Vec.inProximity(pos, radius + unit.Radius, unit.Pos);
            }
        }

        /// <summary>
        /// Returns the bounding RectangleF of the circle given by the unit's position and radius.
        /// </summary>
        [Serializable]
        internal sealed class UnitBoundsSelector : FSharpFunc<IUnit, System.Drawing.RectangleF>
        {
            internal UnitBoundsSelector()
            {
            }

            public override System.Drawing.RectangleF Invoke(IUnit unit)
            {
                return Telnobex.Geometry.Circle.boundingRectangleF(unit.Pos, unit.Radius);
            }
        }

        /// <summary>
        /// Takes a flag and a unit list; when the flag is true, each unit's OnDeath runs with the
        /// stored context and an empty list is returned, otherwise the list comes back as it was.
        /// </summary>
        [Serializable]
        internal sealed class DeadUnitRemover : FSharpFunc<Tuple<bool, FSharpList<IUnit>>, FSharpList<IUnit>>
        {
            public IContext ctx;

            internal DeadUnitRemover(IContext ctx)
            {
                this.ctx = ctx;
            }

            public override FSharpList<IUnit> Invoke(Tuple<bool, FSharpList<IUnit>> group)
            {
                if (group.Item1)
                {
                    foreach (IUnit unit in group.Item2)
                    {
                        unit.OnDeath(ctx);
                    }
                    return FSharpList<IUnit>.Empty;
                }
                return group.Item2;
            }
        }

        /// <summary>
        /// True when the unit's Dead property is set.
        /// </summary>
        [Serializable]
        internal sealed class IsDeadPredicate : FSharpFunc<IUnit, bool>
        {
            internal IsDeadPredicate()
            {
            }

            public override bool Invoke(IUnit unit)
            {
                return unit.Dead;
            }
        }
    }
}
