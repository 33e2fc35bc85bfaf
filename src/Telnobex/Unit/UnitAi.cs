/*
 * Builds unit behaviours as composable state-machine steps: moving, closing to firing range,
 * attacking until a target dies, threatening a target, guarding a post, attack-moving and plain
 * moving. Each public builder returns an F# function from a movement or attack config to a
 * StateMachine whose first type slot is the step's value, whose second is the IContext type and
 * whose third is the type of the emitted effects. Small closure classes do the wiring: Delayed*
 * hand a builder to Machine.Detail.delay, Bind* pair a step with the continuation that takes its
 * value, and Yield* put an effect into the output list. Behaviours reuse one another, and both
 * attackMove and move end in seekPassively.
 */
#nullable enable
namespace Telnobex.Unit
{
    using System;
    using System.Linq;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Collections;
    using static Telnobex.Behavior.DomainTypes;
    using FUnit = Microsoft.FSharp.Core.Unit;
    using Vec = Telnobex.Geometry.DomainTypes.Vec;
    using IRandom = Telnobex.Common.DomainTypes.IRandom;
    using Machine = Telnobex.Behavior.StateMachine;

    public static partial class UnitAi
    {
        /// <summary>
        /// Every step whose OwnerT is constrained to IContext reads these members while it runs,
        /// either through Machine.state or directly, so the context passed to a step has to
        /// describe the unit being driven at that moment and the world it stands in.
        /// </summary>
        public interface IContext : IWithDt
        {
            /// <summary>
            /// World supplies the unit lookup used by the enemy searches (Find) and the map that
            /// FiringPositionBuilder tests for traversability.
            /// </summary>
            DomainTypes.IWorld World { get; }
            /// <summary>
            /// This is the unit being driven. Its position, Range, SpotRange and Radius anchor the
            /// distance, range and search tests in this file.
            /// </summary>
            DomainTypes.IUnit This { get; }
            /// <summary>
            /// In this file only tryFindRandomEnemyOf draws from the random source, to pick one
            /// enemy among the close candidates; the random accessor below merely returns it.
            /// </summary>
            IRandom Random { get; }
        }

        /// <summary>
        /// This is the movement configuration. It turns positions into GoTo effects, supplies the
        /// Consume effect, filters which units count as targets, and provides the distance
        /// TargetDelta.
        /// </summary>
        public interface IMobile<Effect>
        {
            /// <summary>
            /// GoToPosition calls this with its stored position. The returned effect becomes the
            /// value of a step, and a Yield* continuation bound after that step moves it into the
            /// output list.
            /// </summary>
            FSharpFunc<Vec, Effect> GoTo { get; }
            /// <summary>
            /// Issued once after a plain move arrives, and on each guard pass in seekPassively that
            /// finds no enemy.
            /// </summary>
            Effect Consume { get; }
            /// <summary>
            /// Reached through the Filter helper. It is applied to candidates after the enemy test
            /// in tryFindNearestEnemyOf, and to the target itself when FiringPositionBuilder
            /// decides whether to aim for the firing point or for the target.
            /// </summary>
            bool Filter(DomainTypes.IUnit unit);
            /// <summary>
            /// This distance is taken off the firing distance (ZeroDelay reads it), so a unit that
            /// stops within it of the firing point is still in range.
            /// </summary>
            double TargetDelta { get; }
        }

        /// <summary>
        /// This extends the movement config with the effect used to attack a given unit.
        /// </summary>
        public interface IAttackMoveConfig<Effect> : IMobile<Effect>
        {
            /// <summary>
            /// AttackTarget invokes this on each pass of the attack loop, after goToUnit has
            /// brought the unit into range and only while the target is not dead.
            /// </summary>
            FSharpFunc<DomainTypes.IUnit, Effect> Attack { get; }
        }

        /// <summary>
        /// The fields are internal so that the game loop can refill one instance each tick. The
        /// interfaces expose them read-only to the behaviours.
        /// </summary>
        [Serializable]
        public class Context : IContext
        {
            /// <summary>
            /// The three fields back the explicit IContext members. The constructor stores its
            /// arguments without checks, so whatever is passed, null included, reaches the
            /// behaviours unchanged.
            /// </summary>
            internal DomainTypes.IWorld world;
            internal DomainTypes.IUnit @this;
            internal IRandom random;
            /// <summary>
            /// This is the frame time that threatenUnit subtracts from its timeout.
            /// </summary>
            internal double DeltaTime;

            /// <summary>
            /// Positional callers must pass dt first, then the world, the random source and last
            /// the unit, which is not the order in which the fields are declared.
            /// </summary>
            public Context(double dt, DomainTypes.IWorld world, IRandom random, DomainTypes.IUnit @this)
            {
                this.DeltaTime = dt;
                this.world = world;
                this.random = random;
                this.@this = @this;
            }

            /// <summary>
            /// These are explicit interface implementations, so behaviours reach the values only
            /// through IWithDt and IContext; Context itself exposes no public members for them.
            /// </summary>
            double IWithDt.Dt => DeltaTime;
            DomainTypes.IWorld IContext.World => world;
            DomainTypes.IUnit IContext.This => @this;
            IRandom IContext.Random => random;
        }

        /// <summary>
        /// The three accessors read through the IContext constraint. For a Context they therefore
        /// return its internal fields through the explicit implementations above.
        /// </summary>
        public static DomainTypes.IUnit GetThisUnit<T>(T state) where T : IContext => state.This;
        public static DomainTypes.IWorld world<T>(T state) where T : IContext => state.World;
        public static IRandom random<T>(T state) where T : IContext => state.Random;

        /// <summary>
        /// Returns a closure rather than a step: given a config it yields a machine whose value is
        /// config.GoTo(pos) and whose output list is empty. In this signature the parameter named
        /// OwnerT fills the output-list slot and TContext the context slot. Callers write
        /// GoTo&lt;IMobile&lt;T&gt;, T, OwnerT, T&gt;, which places the effect type T in both the
        /// value slot and the list slot, and this is what lets a Yield* continuation pass the value
        /// on as output.
        /// </summary>
        public static FSharpFunc<T, StateMachine<Effect, TContext, OwnerT>> GoTo<T, Effect, TContext, OwnerT>(Vec pos)
            where T : IMobile<Effect>
        {
            return new GoToPosition<T, Effect, TContext, OwnerT>(pos);
        }

        /// <summary>
        /// Same pattern as GoTo but takes no argument: each invoke produces a machine whose value
        /// is the config's Consume effect and whose output list is empty.
        /// </summary>
        public static FSharpFunc<T, StateMachine<Effect, TContext, OwnerT>> Consume<T, Effect, TContext, OwnerT>()
            where T : IMobile<Effect>
        {
            return new ConsumeAction<T, Effect, TContext, OwnerT>();
        }

        /// <summary>
        /// Wraps the config's Filter method in an FSharpFunc so that it can travel as the value of
        /// a step (FilterConfig, FilterState, MoveFilterState) and be handed to the search helpers,
        /// which take F# functions.
        /// </summary>
        public static FSharpFunc<DomainTypes.IUnit, bool> Filter<T, Effect>(T config) where T : IMobile<Effect>
        {
            return new FilterUnit<T, Effect>(config);
        }

        /// <summary>
        /// Returns the same figure that ZeroDelay reads from the config inside goToFiringPosition.
        /// </summary>
        public static double TargetDelta<T, Effect>(T config) where T : IMobile<Effect> => config.TargetDelta;

        /// <summary>
        /// This moves to a point at firing distance from the target when that point is traversable,
        /// and otherwise moves to the target itself.
        /// </summary>
        public static FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> goToFiringPosition<T, OwnerT>(
            DomainTypes.IUnit @this,
            DomainTypes.IWorld world,
            DomainTypes.IUnit target
        )
        {
            // Nothing is computed here. The builder is wrapped as it is, so TargetDelta, the
            // filter, the range, the radii and the positions are read only when the returned
            // function runs, through FiringDelayStep, ZeroDelay, FilterConfig and
            // FiringPositionBuilder. The unit and world objects, however, are fixed now.
            FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func =
                new FiringDelayStep<T, OwnerT>(@this, world, target);

            // Unlike goToUnit, this method takes the unit and world from its caller rather than
            // from the context, which is why its OwnerT carries no IContext constraint.
            return new DelayedFiringMove<T, OwnerT>(func);
        }

        /// <summary>
        /// This closes in repeatedly until the target is within this unit's range. A target already
        /// in range finishes the step immediately.
        /// </summary>
        public static FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> goToUnit<T, OwnerT>(
            DomainTypes.IUnit target
        )
            where OwnerT : IContext
        {
            // The context read and the range check happen inside the built chain on each pass, so
            // every repeated pass sees the unit's current position and range rather than values
            // from when goToUnit was first called.
            FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func =
                new GoToUnitBuilder<T, OwnerT>(target);

            // Calling goToUnit allocates only these two objects. That is why GoToTargetStep can
            // call it again from inside a pass without recursing while the chain is being built.
            return new DelayedGoToUnit<T, OwnerT>(func);
        }

        /// <summary>
        /// The type parameters are ordered differently from the other builders: TConfig is the
        /// config type and T the output element type. The found unit becomes the value of the step,
        /// so a continuation bound after it receives that unit.
        /// </summary>
        public static FSharpFunc<TConfig, StateMachine<DomainTypes.IUnit, OwnerT, T>> keepSearching<TConfig, OwnerT, T>(FSharpFunc<DomainTypes.IUnit, bool> unitFilter)
            where OwnerT : IContext
        {
            // The machine keeps polling every tick until a unit matching the filter appears.
            return Machine.waitUntilSome<OwnerT, DomainTypes.IUnit, TConfig, T>(new FindEnemyFilter<OwnerT>(unitFilter));
        }

        /// <summary>
        /// This picks at random among the enemies in spot range that lie within 30 of the nearest
        /// one.
        /// </summary>
        public static FSharpOption<DomainTypes.IUnit> tryFindRandomEnemyOf<T>(T ctx) where T : IContext
        {
            // The search is centred on this unit's position and bounded by its SpotRange.
            var _this = ctx.This;

            // findClusterAt receives EnemyPredicate, so only units that isEnemyOf accepts are
            // gathered. No config filter takes part, unlike in tryFindNearestEnemyOf.
            var enemies = Telnobex.Environment.World.findClusterAt(_this.Pos, _this.SpotRange, new EnemyPredicate(_this), ctx.World);
            // Sorting by distance from this unit puts the nearest enemy first. Both the Head read
            // below and the TakeWhile cut-off depend on that order.
            var sorted = SeqModule.ToList<DomainTypes.IUnit>(
                SeqModule.SortBy<DomainTypes.IUnit, double>(new UnitDistance(new DistanceFromOrigin(_this.Pos)), enemies));

            // In F#, None is represented as null, so an empty search result returns None here.
            if (sorted.IsEmpty)
            {
                // Returning null here is F# None, not a null reference. Callers test for it with
                // "is null".
                return null;
            }

            // Head cannot throw here, because an empty list has already returned None above.
            var nearest = sorted.Head;
            // Only enemies within 30 units beyond the nearest one count as candidates. Example:
            // nearest at 40 gives a cut-off of 70, so enemies at 55 and 69 qualify and one at 75
            // does not.
            double maxDistance = Telnobex.Geometry.Vec.distance(nearest.Pos, _this.Pos) + 30d;
            // The list is sorted by distance, so TakeWhile stops at the first unit at or beyond
            // the cut-off and every later unit is excluded as well. The nearest unit always
            // passes, because its distance is below its own distance plus 30, so the candidate
            // list is never empty.
            var candidates = ListModule.TakeWhile<DomainTypes.IUnit>(
                new ComposedPredicate(new UnitDistanceSelector(new DistanceFromPos(_this.Pos)), new GreaterThan(maxDistance)),
                FSharpList<DomainTypes.IUnit>.Cons(nearest, sorted.Tail));

            // The choice among the candidates is left to the context's random source, so the same
            // world can yield different targets on different runs.
            return FSharpOption<DomainTypes.IUnit>.Some(candidates[ctx.Random.Int(0, candidates.Length)]);
        }

        /// <summary>
        /// Unlike tryFindRandomEnemyOf, this searches with World.Find, applies both the enemy test
        /// and the caller's filter, and returns the single closest match rather than a random one.
        /// NearestEnemyFinder in seekPassively and ArriveOrTarget in attack-move both call it with
        /// the config's filter.
        /// </summary>
        public static FSharpOption<DomainTypes.IUnit> tryFindNearestEnemyOf<T>(FSharpFunc<DomainTypes.IUnit, bool> filter, T ctx)
            where T : IContext
        {
            var _this = ctx.This;

            // Only units that are enemies of this unit and also pass the caller's filter are
            // candidates. Allies are never handed to the filter.
            var enemies = SeqModule.Filter<DomainTypes.IUnit>(new EnemyFilter(filter, _this), ctx.World.Find(_this.Pos, _this.SpotRange));

            // This yields None when no candidate remains. Otherwise it returns the closest
            // candidate.
            return Telnobex.Extensions.Seq.tryMinBy<DomainTypes.IUnit, double>(new UnitDistanceTo(new DistanceTo(_this.Pos))).Invoke(enemies);
        }

        /// <summary>
        /// Returns a closure whose machine has config.Attack(target) as its value and an empty
        /// output list. The generic slots work as in GoTo, so AttackIfAlive passes the effect type
        /// in both the value and list positions.
        /// </summary>
        public static FSharpFunc<T, StateMachine<Effect, TContext, OwnerT>> Attack<T, Effect, TContext, OwnerT>(DomainTypes.IUnit target)
            where T : IAttackMoveConfig<Effect>
        {
            return new AttackTarget<T, Effect, TContext, OwnerT>(target);
        }

        /// <summary>
        /// This keeps closing in and attacking until the target is dead.
        /// </summary>
        public static FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> attack<T, OwnerT>(DomainTypes.IUnit target)
            where OwnerT : IContext
        {
            // The loop is made of passes. Each pass closes to range through goToUnit and then
            // attacks if the target still lives, and NotDead is tested before each pass.
            FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func =
                new WhileNotDead<T, OwnerT>(target);

            return new DelayedWhile<T, OwnerT>(func);
        }

        /// <summary>
        /// This pursues the target until the timeout runs out, and then returns to startingPos. It
        /// attacks until death once the target is in range.
        /// </summary>
        public static FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> threatenUnit<T, OwnerT>(Vec startingPos, double timeout, DomainTypes.IUnit target)
            where OwnerT : IContext
        {
            // The remaining time is passed on by value: ThreatenCombine builds a new threatenUnit
            // with the reduced timeout rather than changing the fields of an existing builder.
            FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func =
                new ThreatenBuilder<T, OwnerT>(startingPos, timeout, target);

            return new DelayedThreaten<T, OwnerT>(func);
        }

        /** '''The agent guards its current position and engages hostile forces that come near.''' */
        public static FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> seekPassively<T, OwnerT>()
            where OwnerT : IContext
        {
            // seekPassively takes no arguments. The post is read from the unit's position when the
            // built step first runs, not when this method is called.
            FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func =
                new SeekPassivelyBuilder<T, OwnerT>();

            return new DelayedSeekPassively<T, OwnerT>(func);
        }

        /** '''This moves the agent towards the specified position until a hostile force is nearby or the destination is reached.''' */
        public static FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>> attackMoveImpl<T, OwnerT>(Vec dest)
            where OwnerT : IContext
        {
            // The outcome is the value of the step, so attackMove can bind a continuation that
            // branches on TargetFound or DestinationReached.
            FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>> func =
                new AttackMoveImplBuilder<T, OwnerT>(dest);

            return new DelayedAttackMoveImpl<T, OwnerT>(func);
        }

        /** '''Causes the agent to move to the destination, engaging unit with higher priority.''' */
        public static FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> attackMove<T, OwnerT>(Vec dest) where OwnerT : IContext
        {
            // After each kill, attackMove starts over through OutcomeDispatcher and
            // AttackMoveStepBuilder. On arrival it hands over to seekPassively instead.
            FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func =
                new AttackMoveTargetBuilder<T, OwnerT>(dest);

            return new DelayedAttackMoveTarget<T, OwnerT>(func);
        }

        /** '''Causes the agent to move to the destination, ignoring enemies along the way.''' */
        public static FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> move<T, OwnerT>(Vec destination) where OwnerT : IContext
        {
            // move emits one GoTo, waits until the unit is within 50 of the destination, issues
            // Consume and then calls seekPassively. It makes no enemy checks before arrival.
            FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func =
                new MoveBuilder<T, OwnerT>(destination);

            return new DelayedMove<T, OwnerT>(func);
        }

        /// <summary>
        /// This is the result of attackMoveImpl. Either an enemy appeared along the way, carrying
        /// that unit, or the destination was reached.
        /// </summary>
        [Serializable]
        public abstract class AttackMoveOutcome : IEquatable<AttackMoveOutcome>
        {
            /// <summary>
            /// The single shared instance lets DestinationReached be compared by case alone.
            /// </summary>
            internal static readonly AttackMoveOutcome UniqueDestinationReached = new DestinationReachedCase();

            /// <summary>
            /// The constructor is internal, so code outside this assembly cannot add cases. In the
            /// shown code only TargetFound and DestinationReachedCase derive from the class.
            /// </summary>
            internal AttackMoveOutcome()
            {
            }

            /// <summary>
            /// Each call allocates a new TargetFound. Two of them that carry the same unit still
            /// compare equal through Equals.
            /// </summary>
            public static AttackMoveOutcome NewTargetFound(DomainTypes.IUnit item) => new TargetFound(item);

            /// <summary>
            /// This is a plain type test, so it holds for any TargetFound instance however it was
            /// made.
            /// </summary>
            public bool IsTargetFound => this is TargetFound;

            /// <summary>
            /// Always returns the one shared instance, so reference comparison also identifies this
            /// case.
            /// </summary>
            public static AttackMoveOutcome DestinationReached => UniqueDestinationReached;

            public bool IsDestinationReached => this is DestinationReachedCase;

            /// <summary>
            /// Tag 0 marks TargetFound and tag 1 marks DestinationReached, following the F# union
            /// layout.
            /// </summary>
            public int Tag => this is DestinationReachedCase ? 1 : 0;

            /// <summary>
            /// Hash and equality are sealed so that both cases compare by case and by the unit they
            /// carry. This keeps the type usable as a dictionary key.
            /// </summary>
            public sealed override int GetHashCode()
            {
                // Example: a unit whose GetHashCode is 10 hashes to -1640531527 + 10 =
                // -1640531517. A TargetFound with a null unit hashes to -1640531527 itself, and
                // DestinationReached hashes to 1.
                if (this is TargetFound found)
                {
                    // Found targets hash by the unit's own hash offset by a constant. A null unit
                    // hashes as 0 before the offset is added.
                    return -1640531527 + (found.item == null ? 0 : found.item.GetHashCode());
                }
                // DestinationReached is a singleton, so its hash is simply its tag.
                return Tag;
            }

            /// <summary>
            /// Compares by case first, through Tag, and then by the unit carried.
            /// </summary>
            public bool Equals(AttackMoveOutcome? obj)
            {
                // Differing cases are never equal. Two DestinationReached values are always equal.
                if (obj is null || Tag != obj.Tag)
                {
                    return false;
                }
                if (this is TargetFound found && obj is TargetFound other)
                {
                    // object.Equals treats two null units as equal and a null against a non-null
                    // unit as unequal before it calls the unit's own Equals.
                    return object.Equals(found.item, other.item);
                }
                // Only a pair of DestinationReached values gets here, since matching tags with
                // TargetFound were handled just above.
                return true;
            }

            /// <summary>
            /// Anything that is not an AttackMoveOutcome, null included, is unequal.
            /// </summary>
            public sealed override bool Equals(object? obj) => obj is AttackMoveOutcome other && Equals(other);

            [Serializable]
            public class TargetFound : AttackMoveOutcome
            {
                /// <summary>
                /// Set once in the constructor. Item exposes it read-only, while Equals and
                /// GetHashCode read the field directly.
                /// </summary>
                internal readonly DomainTypes.IUnit item;

                internal TargetFound(DomainTypes.IUnit item)
                {
                    this.item = item;
                }

                public DomainTypes.IUnit Item => item;
            }

            [Serializable]
            internal class DestinationReachedCase : AttackMoveOutcome
            {
                internal DestinationReachedCase()
                {
                }
            }
        }

        /// <summary>
        /// Each instance captures one position, and GoTo creates a new instance per call.
        /// </summary>
        internal sealed class GoToPosition<T, Effect, TContext, OwnerT> : FSharpFunc<T, StateMachine<Effect, TContext, OwnerT>>
            where T : IMobile<Effect>
        {
            public Vec pos;

            internal GoToPosition(Vec pos)
            {
                this.pos = pos;
            }

            /// <summary>
            /// The effect is only the value here and the output list stays empty. A Yield*
            /// continuation bound after this step is what moves the effect into the output.
            /// </summary>
            public override StateMachine<Effect, TContext, OwnerT> Invoke(T config) =>
                StateMachine<Effect, TContext, OwnerT>.NewValue(config.GoTo.Invoke(pos), FSharpList<OwnerT>.Empty);
        }

        internal sealed class ConsumeAction<T, Effect, TContext, OwnerT> : FSharpFunc<T, StateMachine<Effect, TContext, OwnerT>>
            where T : IMobile<Effect>
        {
            internal ConsumeAction()
            {
            }

            /// <summary>
            /// Same shape as GoToPosition, but with the config's Consume effect and no captured
            /// data.
            /// </summary>
            public override StateMachine<Effect, TContext, OwnerT> Invoke(T config) =>
                StateMachine<Effect, TContext, OwnerT>.NewValue(config.Consume, FSharpList<OwnerT>.Empty);
        }

        /// <summary>
        /// Forwards to config.Filter, turning an interface method into the F# function type that
        /// SeqModule and the search helpers accept.
        /// </summary>
        internal sealed class FilterUnit<T, Effect> : FSharpFunc<DomainTypes.IUnit, bool>
            where T : IMobile<Effect>
        {
            public T config;

            internal FilterUnit(T config)
            {
                this.config = config;
            }

            public override bool Invoke(DomainTypes.IUnit unit) => config.Filter(unit);
        }

        /// <summary>
        /// Derives from OptimizedClosures.FSharpFunc, so F# treats it as a curried function of the
        /// effect and then the config, and the config argument is ignored. It is bound after the
        /// GoTo toward the firing point.
        /// </summary>
        internal sealed class YieldFiring<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IMobile<T>, StateMachine<FUnit, OwnerT, T>>
        {
            internal YieldFiring()
            {
            }

            /// <summary>
            /// This yields the effect to the runner as the single output of the step, with no
            /// result value.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IMobile<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindFiringSearch<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
        {
            public FSharpFunc<T, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IMobile<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindFiringSearch(FSharpFunc<T, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IMobile<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            /// <summary>
            /// bind receives the continuation, the first step and the config. Its type arguments
            /// name T as the first step's value type and unit as the final result.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.bind<T, IMobile<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        /// <summary>
        /// Same body as YieldFiring; it is used on the branch that walks straight at the target's
        /// position.
        /// </summary>
        internal sealed class YieldItem<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IMobile<T>, StateMachine<FUnit, OwnerT, T>>
        {
            internal YieldItem()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IMobile<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindMoveStep<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
        {
            public FSharpFunc<T, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IMobile<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindMoveStep(FSharpFunc<T, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IMobile<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.bind<T, IMobile<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed partial class FiringPositionBuilder<T, OwnerT> : FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>>
        {
            /// <summary>
            /// The driving unit, the world and the target come from FiringDelayStep, and
            /// targetDelta arrives from ZeroDelay through FiringDelayBuilder.
            /// </summary>
            public DomainTypes.IUnit @this;
            public DomainTypes.IWorld world;
            public DomainTypes.IUnit target;
            public double targetDelta;

            internal FiringPositionBuilder(DomainTypes.IUnit @this, DomainTypes.IWorld world, DomainTypes.IUnit target, double targetDelta)
            {
                this.@this = @this;
                this.world = world;
                this.target = target;
                this.targetDelta = targetDelta;
            }

            /// <summary>
            /// The filter argument is the config's Filter, produced by FilterConfig as the value of
            /// the previous step.
            /// </summary>
            public override FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FSharpFunc<DomainTypes.IUnit, bool> filter)
            {
                // The standoff distance is the unit's own range, but never less than the two radii
                // combined, so the firing point does not overlap the target. The config's
                // TargetDelta is then taken off that distance. Example: range 100, radii 20 and
                // 15, and delta 10 give 100 - 10 = 90.
                double distance = Math.Max(@this.Range, target.Radius + @this.Radius) - targetDelta;
                // The firing point lies on the line from the target towards this unit, so the
                // approach comes from the side the unit already stands on. If the two positions
                // coincide, the direction comes from normalising a zero vector.
                Vec firingPos = target.Pos + Telnobex.Geometry.Vec.normalize(@this.Pos - target.Pos) * distance;

                // The unit heads for the firing point only when the world map says that point is
                // traversable and the config's filter accepts the target. Otherwise it walks
                // straight at the target's own position.
                if (Telnobex.Environment.WorldMap.traversable.Invoke(firingPos).Invoke(world.Map) && filter.Invoke(target))
                {
                    // Both branches bind a GoTo step to a yield continuation. Either way the
                    // movement effect reaches the output list through that continuation, and the
                    // two branches differ only in the point passed to GoTo.
                    return new BindFiringSearch<T, OwnerT>(new YieldFiring<T, OwnerT>(), GoTo<IMobile<T>, T, OwnerT, T>(firingPos));
                }

                return new BindMoveStep<T, OwnerT>(new YieldItem<T, OwnerT>(), GoTo<IMobile<T>, T, OwnerT, T>(target.Pos));
            }
        }

        /// <summary>
        /// Yields the config's filter as the value with an empty output list, so that
        /// BindFiringPosition can pass it to FiringPositionBuilder as its argument.
        /// </summary>
        internal sealed class FilterConfig<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>>
        {
            internal FilterConfig()
            {
            }

            public override StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T> Invoke(IMobile<T> config) =>
                StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>.NewValue(Filter<IMobile<T>, T>(config), FSharpList<T>.Empty);
        }

        internal sealed partial class BindFiringPosition<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
        {
            public FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IMobile<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>> @this;

            internal BindFiringPosition(FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IMobile<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.bind<FSharpFunc<DomainTypes.IUnit, bool>, IMobile<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed partial class FiringDelayBuilder<T, OwnerT> : FSharpFunc<double, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>>
        {
            /// <summary>
            /// Captured from FiringDelayStep and passed on unchanged to FiringPositionBuilder.
            /// </summary>
            public DomainTypes.IUnit @this;
            public DomainTypes.IWorld world;
            public DomainTypes.IUnit target;

            internal FiringDelayBuilder(DomainTypes.IUnit @this, DomainTypes.IWorld world, DomainTypes.IUnit target)
            {
                this.@this = @this;
                this.world = world;
                this.target = target;
            }

            /// <summary>
            /// The delta arriving here is the config's TargetDelta, read by ZeroDelay (a step that
            /// finishes at once) bound in FiringDelayStep.
            /// </summary>
            public override FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> Invoke(double targetDelta) =>
                new BindFiringPosition<T, OwnerT>(
                    new FiringPositionBuilder<T, OwnerT>(@this, world, target, targetDelta),
                    new FilterConfig<T, OwnerT>());
        }

        internal sealed partial class ZeroDelay<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<double, OwnerT, T>>
        {
            internal ZeroDelay()
            {
            }

            /// <summary>
            /// The config's TargetDelta becomes the value with no output, so the next builder
            /// receives it as its double argument.
            /// </summary>
            public override StateMachine<double, OwnerT, T> Invoke(IMobile<T> config) =>
                StateMachine<double, OwnerT, T>.NewValue(config.TargetDelta, FSharpList<T>.Empty);
        }

        internal sealed partial class BindFiringDelay<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
        {
            public FSharpFunc<double, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IMobile<T>, StateMachine<double, OwnerT, T>> @this;

            internal BindFiringDelay(FSharpFunc<double, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IMobile<T>, StateMachine<double, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.bind<double, IMobile<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed partial class FiringDelayStep<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>>
        {
            public DomainTypes.IUnit @this;
            public DomainTypes.IWorld world;
            public DomainTypes.IUnit target;

            internal FiringDelayStep(DomainTypes.IUnit @this, DomainTypes.IWorld world, DomainTypes.IUnit target)
            {
                this.@this = @this;
                this.world = world;
                this.target = target;
            }

            /// <summary>
            /// The unit argument is ignored. Each invoke builds a new chain, so every repeated
            /// goToUnit pass gets fresh step objects.
            /// </summary>
            public override FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindFiringDelay<T, OwnerT>(new FiringDelayBuilder<T, OwnerT>(@this, world, target), new ZeroDelay<T, OwnerT>());
        }

        internal sealed class DelayedFiringMove<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
        {
            public FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedFiringMove(FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            /// <summary>
            /// delay receives the builder and the config together. The builder was not invoked when
            /// goToFiringPosition returned this object.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.delay<IMobile<T>, FUnit, OwnerT, T>(func, config);
        }

        internal sealed class EmptyMove<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal EmptyMove()
            {
            }

            /// <summary>
            /// The null value is F# unit, and the empty list means that no effect is emitted.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Empty);
        }

        /// <summary>
        /// Invoked after the move toward the firing point, and it restarts goToUnit for the same
        /// target.
        /// </summary>
        internal sealed class GoToTargetStep<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public DomainTypes.IUnit target;

            internal GoToTargetStep(DomainTypes.IUnit target)
            {
                this.target = target;
            }

            public override FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                goToUnit<T, OwnerT>(target);
        }

        internal sealed partial class BindGoToTarget<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> @this;

            internal BindGoToTarget(FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.bind<FUnit, IMobile<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        /// <summary>
        /// Receives the unit and world read from the context, then either finishes at once or
        /// schedules one more approach.
        /// </summary>
        internal sealed class FiringMoveFactory<T, OwnerT> : FSharpFunc<Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public DomainTypes.IUnit target;

            internal FiringMoveFactory(DomainTypes.IUnit target)
            {
                this.target = target;
            }

            public override FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> Invoke(Tuple<DomainTypes.IUnit, DomainTypes.IWorld> state)
            {
                // Item1 is the context's unit and Item2 its world, matching the order in
                // ContextToTuple.
                var world = state.Item2;
                var self = state.Item1;

                // If the target is already within this unit's range, the step finishes at once
                // without moving.
                if (Unit.inRange(target, self.Range, self))
                {
                    return new EmptyMove<T, OwnerT>();
                }

                // The unit first walks to the firing point. Afterwards goToUnit runs again, so
                // range is checked anew and the unit keeps closing in until the target is in
                // range.
                return new BindGoToTarget<T, OwnerT>(
                    new GoToTargetStep<T, OwnerT>(target),
                    goToFiringPosition<T, OwnerT>(self, world, target));
            }
        }

        internal sealed class ContextToTuple<OwnerT> : FSharpFunc<OwnerT, Tuple<DomainTypes.IUnit, DomainTypes.IWorld>>
            where OwnerT : IContext
        {
            internal ContextToTuple()
            {
            }

            /// <summary>
            /// Reads the unit and world from the context at the time the step runs, not when
            /// goToUnit was called.
            /// </summary>
            public override Tuple<DomainTypes.IUnit, DomainTypes.IWorld> Invoke(OwnerT ctx) =>
                new Tuple<DomainTypes.IUnit, DomainTypes.IWorld>(ctx.This, ctx.World);
        }

        internal sealed class StateTuple<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<OwnerT, Tuple<DomainTypes.IUnit, DomainTypes.IWorld>> func;

            internal StateTuple(FSharpFunc<OwnerT, Tuple<DomainTypes.IUnit, DomainTypes.IWorld>> func)
            {
                this.func = func;
            }

            /// <summary>
            /// Machine.state receives a function of the context and the config. The step it returns
            /// has the tuple that func produces as its value type.
            /// </summary>
            public override StateMachine<Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.state<OwnerT, Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, IMobile<T>, T>(func, config);
        }

        internal sealed partial class BindTupleState<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IMobile<T>, StateMachine<Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, OwnerT, T>> @this;

            internal BindTupleState(FSharpFunc<Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IMobile<T>, StateMachine<Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.bind<Tuple<DomainTypes.IUnit, DomainTypes.IWorld>, IMobile<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class GoToUnitBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public DomainTypes.IUnit target;

            internal GoToUnitBuilder(DomainTypes.IUnit target)
            {
                this.target = target;
            }

            /// <summary>
            /// Builds the context read and the range decision for one pass. The delay in
            /// DelayedGoToUnit calls it afresh each time goToUnit is entered.
            /// </summary>
            public override FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindTupleState<T, OwnerT>(
                    new FiringMoveFactory<T, OwnerT>(target),
                    new StateTuple<T, OwnerT>(new ContextToTuple<OwnerT>()));
        }

        internal sealed class DelayedGoToUnit<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedGoToUnit(FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.delay<IMobile<T>, FUnit, OwnerT, T>(func, config);
        }

        /// <summary>
        /// keepSearching uses this as its poll function. None means no accepted unit was found on
        /// that poll, and a unit ends the wait as its value.
        /// </summary>
        internal sealed class FindEnemyFilter<OwnerT> : FSharpFunc<OwnerT, FSharpOption<DomainTypes.IUnit>>
            where OwnerT : IContext
        {
            public FSharpFunc<DomainTypes.IUnit, bool> unitFilter;

            internal FindEnemyFilter(FSharpFunc<DomainTypes.IUnit, bool> unitFilter)
            {
                this.unitFilter = unitFilter;
            }

            public override FSharpOption<DomainTypes.IUnit> Invoke(OwnerT ctx)
            {
                var _this = ctx.This;

                // This returns the first unit in spot range that the filter accepts, not the
                // nearest. There is no enemy check here, so the filter has to supply that itself.
                return SeqModule.TryFind<DomainTypes.IUnit>(unitFilter, ctx.World.Find(_this.Pos, _this.SpotRange));
            }
        }

        internal sealed partial class EnemyPredicate : FSharpFunc<DomainTypes.IUnit, bool>
        {
            /// <summary>
            /// self is the unit doing the search. Invoke passes the candidate first and self second
            /// to isEnemyOf.
            /// </summary>
            public DomainTypes.IUnit self;

            internal EnemyPredicate(DomainTypes.IUnit self)
            {
                this.self = self;
            }

            public override bool Invoke(DomainTypes.IUnit unit) => Unit.isEnemyOf(unit, self);
        }

        /// <summary>
        /// Measures distance from a fixed origin. tryFindRandomEnemyOf sorts the gathered enemies
        /// by it through UnitDistance.
        /// </summary>
        internal sealed class DistanceFromOrigin : FSharpFunc<Vec, double>
        {
            public Vec origin;

            internal DistanceFromOrigin(Vec origin)
            {
                this.origin = origin;
            }

            public override double Invoke(Vec pos) => Telnobex.Geometry.Vec.distance(origin, pos);
        }

        /// <summary>
        /// Turns a position measure into a unit measure by reading the unit's Pos.
        /// </summary>
        internal sealed class UnitDistance : FSharpFunc<DomainTypes.IUnit, double>
        {
            public FSharpFunc<Vec, double> distanceOf;

            internal UnitDistance(FSharpFunc<Vec, double> distanceOf)
            {
                this.distanceOf = distanceOf;
            }

            public override double Invoke(DomainTypes.IUnit x) => distanceOf.Invoke(x.Pos);
        }

        /// <summary>
        /// Same computation as DistanceFromOrigin. This copy feeds the TakeWhile cut-off through
        /// UnitDistanceSelector.
        /// </summary>
        internal sealed class DistanceFromPos : FSharpFunc<Vec, double>
        {
            public Vec origin;

            internal DistanceFromPos(Vec origin)
            {
                this.origin = origin;
            }

            public override double Invoke(Vec pos) => Telnobex.Geometry.Vec.distance(origin, pos);
        }

        internal sealed class UnitDistanceSelector : FSharpFunc<DomainTypes.IUnit, double>
        {
            public FSharpFunc<Vec, double> distanceOf;

            internal UnitDistanceSelector(FSharpFunc<Vec, double> distanceOf)
            {
                this.distanceOf = distanceOf;
            }

            public override double Invoke(DomainTypes.IUnit x) => distanceOf.Invoke(x.Pos);
        }

        internal sealed class GreaterThan : FSharpFunc<double, bool>
        {
            /// <summary>
            /// Holds maxDistance from tryFindRandomEnemyOf, which is the nearest enemy's distance
            /// plus 30.
            /// </summary>
            public double limit;

            internal GreaterThan(double limit)
            {
                this.limit = limit;
            }

            /// <summary>
            /// The test is true when the value is strictly below the stored limit, despite the
            /// class name. The caller in tryFindRandomEnemyOf relies on this to keep units closer
            /// than the cut-off.
            /// </summary>
            public override bool Invoke(double y) => limit > y;
        }

        internal sealed class ComposedPredicate : FSharpFunc<DomainTypes.IUnit, bool>
        {
            public FSharpFunc<DomainTypes.IUnit, double> selector;
            public FSharpFunc<double, bool> predicate;

            internal ComposedPredicate(FSharpFunc<DomainTypes.IUnit, double> selector, FSharpFunc<double, bool> predicate)
            {
                this.selector = selector;
                this.predicate = predicate;
            }

            /// <summary>
            /// Applies the selector and then the predicate. Example: with a limit of 70, a unit at
            /// 55 gives 70 &gt; 55, which is true, while a unit at exactly 70 gives false and stops
            /// the TakeWhile.
            /// </summary>
            public override bool Invoke(DomainTypes.IUnit x) => predicate.Invoke(selector.Invoke(x));
        }

        internal sealed partial class EnemyFilter : FSharpFunc<DomainTypes.IUnit, bool>
        {
            public FSharpFunc<DomainTypes.IUnit, bool> filter;
            public DomainTypes.IUnit @this;

            internal EnemyFilter(FSharpFunc<DomainTypes.IUnit, bool> filter, DomainTypes.IUnit @this)
            {
                this.filter = filter;
                this.@this = @this;
            }

            /// <summary>
            /// isEnemyOf is called here with the searching unit first, the reverse of the order in
            /// EnemyPredicate. The caller's filter runs only for units that pass the enemy test.
            /// </summary>
            public override bool Invoke(DomainTypes.IUnit value) =>
                Unit.isEnemyOf(@this, value) ? filter.Invoke(value) : false;
        }

        /// <summary>
        /// DistanceTo and UnitDistanceTo give the key that tryMinBy minimises in
        /// tryFindNearestEnemyOf.
        /// </summary>
        internal sealed class DistanceTo : FSharpFunc<Vec, double>
        {
            public Vec origin;

            internal DistanceTo(Vec origin)
            {
                this.origin = origin;
            }

            public override double Invoke(Vec pos) => Telnobex.Geometry.Vec.distance(origin, pos);
        }

        internal sealed class UnitDistanceTo : FSharpFunc<DomainTypes.IUnit, double>
        {
            public FSharpFunc<Vec, double> distanceOf;

            internal UnitDistanceTo(FSharpFunc<Vec, double> distanceOf)
            {
                this.distanceOf = distanceOf;
            }

            public override double Invoke(DomainTypes.IUnit x) => distanceOf.Invoke(x.Pos);
        }

        internal sealed class AttackTarget<T, Effect, TContext, OwnerT> : FSharpFunc<T, StateMachine<Effect, TContext, OwnerT>>
            where T : IAttackMoveConfig<Effect>
        {
            public DomainTypes.IUnit target;

            internal AttackTarget(DomainTypes.IUnit target)
            {
                this.target = target;
            }

            /// <summary>
            /// The target is fixed per instance. AttackIfAlive creates a new instance through the
            /// Attack helper on each pass.
            /// </summary>
            public override StateMachine<Effect, TContext, OwnerT> Invoke(T config) =>
                StateMachine<Effect, TContext, OwnerT>.NewValue(config.Attack.Invoke(target), FSharpList<OwnerT>.Empty);
        }

        internal sealed class NotDead : FSharpFunc<FUnit, bool>
        {
            public DomainTypes.IUnit target;

            internal NotDead(DomainTypes.IUnit target)
            {
                this.target = target;
            }

            /// <summary>
            /// Reads Dead each time it is called, so the loop notices a death that happened during
            /// the previous pass.
            /// </summary>
            public override bool Invoke(FUnit unitVar) => !target.Dead;
        }

        internal sealed class EmptyAttack<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal EmptyAttack()
            {
            }

            /// <summary>
            /// Ends a pass without output when the target is already dead.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Empty);
        }

        /// <summary>
        /// Emits the attack effect; it is bound after the Attack step in AttackIfAlive.
        /// </summary>
        internal sealed class YieldAttack<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal YieldAttack()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindAttack<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindAttack(FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<T, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class AttackIfAlive<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public DomainTypes.IUnit target;

            internal AttackIfAlive(DomainTypes.IUnit target)
            {
                this.target = target;
            }

            /// <summary>
            /// This runs after goToUnit in each pass, so the death check comes after the movement
            /// and before the attack.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar)
            {
                if (target.Dead)
                {
                    return new EmptyAttack<T, OwnerT>();
                }

                // The target is checked for death before each attack. A dead target ends the step
                // without issuing an Attack effect.
                return new BindAttack<T, OwnerT>(new YieldAttack<T, OwnerT>(), Attack<IAttackMoveConfig<T>, T, OwnerT, T>(target));
            }
        }

        /// <summary>
        /// FSharpFunc is a class and C# class generics are invariant, so a function over
        /// IMobile&lt;T&gt; cannot stand where one over IAttackMoveConfig&lt;T&gt; is expected.
        /// This wrapper forwards the call, which works because IAttackMoveConfig&lt;T&gt; extends
        /// IMobile&lt;T&gt;.
        /// </summary>
        internal sealed class MobileAdapter<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> inner;

            internal MobileAdapter(FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> inner)
            {
                this.inner = inner;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) => inner.Invoke(config);
        }

        internal sealed partial class BindAttackConfig<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this;

            internal BindAttackConfig(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FUnit, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class AttackUnitBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public DomainTypes.IUnit target;

            internal AttackUnitBuilder(DomainTypes.IUnit target)
            {
                this.target = target;
            }

            /// <summary>
            /// Each pass first closes to range using the movement config and then attacks. An
            /// IAttackMoveConfig is accepted wherever an IMobile is expected.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindAttackConfig<T, OwnerT>(
                    new AttackIfAlive<T, OwnerT>(target),
                    new MobileAdapter<T, OwnerT>(goToUnit<T, OwnerT>(target)));
        }

        internal sealed class DelayedAttack<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedAttack(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        internal sealed class WhileAttacking<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, bool> pred;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> body;

            internal WhileAttacking(FSharpFunc<FUnit, bool> pred, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> body)
            {
                this.pred = pred;
                this.body = body;
            }

            /// <summary>
            /// whileLoop receives the predicate, the body and the config. In attack, NotDead is the
            /// predicate and DelayedAttack the body.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.whileLoop<IAttackMoveConfig<T>, FUnit, OwnerT, T>(pred, body, config);
        }

        internal sealed class WhileNotDead<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public DomainTypes.IUnit target;

            internal WhileNotDead(DomainTypes.IUnit target)
            {
                this.target = target;
            }

            /// <summary>
            /// The loop re-tests the target for death before every pass, so a kill made during a
            /// move ends the attack cleanly.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new WhileAttacking<T, OwnerT>(
                    new NotDead(target),
                    new DelayedAttack<T, OwnerT>(new AttackUnitBuilder<T, OwnerT>(target)));
        }

        internal sealed class DelayedWhile<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedWhile(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        /// <summary>
        /// Emits the GoTo toward the starting position once a threat has run out of time.
        /// </summary>
        internal sealed class YieldAttackItem<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal YieldAttackItem()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindAttackStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindAttackStep(FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<T, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        /// <summary>
        /// A continuation that discards a unit value and emits nothing. It closes a chain whose
        /// last step's output is all that matters.
        /// </summary>
        internal sealed class EmptyAttackStep<T, OwnerT> : OptimizedClosures.FSharpFunc<FUnit, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal EmptyAttackStep()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(FUnit unitVar, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Empty);
        }

        internal sealed partial class BindWaitStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this;

            internal BindWaitStep(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FUnit, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class WaitTwoSeconds<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            internal WaitTwoSeconds()
            {
            }

            /// <summary>
            /// The figure 2 passed to Machine.waitFor sets the pause after returning home. Changing
            /// it affects only that pause.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindWaitStep<T, OwnerT>(
                    new EmptyAttackStep<T, OwnerT>(),
                    Machine.waitFor<IAttackMoveConfig<T>, OwnerT, T>(2d));
        }

        internal sealed class DelayedWait<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedWait(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        /// <summary>
        /// Runs after one approach toward the firing position and chooses between another timed
        /// pass and going home.
        /// </summary>
        internal sealed class ThreatenCombine<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec startingPos;
            public double timeout;
            public DomainTypes.IUnit target;
            /// <summary>
            /// dt is the frame time read at the start of this pass, and it is subtracted once per
            /// pass.
            /// </summary>
            public double dt;

            internal ThreatenCombine(Vec startingPos, double timeout, DomainTypes.IUnit target, double dt)
            {
                this.startingPos = startingPos;
                this.timeout = timeout;
                this.target = target;
                this.dt = dt;
            }

            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar)
            {
                // While time remains, the threat restarts with this tick's dt taken off. Example:
                // a timeout of 5 with dt 0.016 continues with 4.984.
                if (timeout > dt)
                {
                    // Example: a timeout of 0.02 with dt 0.016 continues with 0.004, and on the
                    // next pass 0.004 > 0.016 fails, so the unit goes home. With a dt of zero the
                    // timeout never shrinks, and only the in-range branch ends the chase.
                    return threatenUnit<T, OwnerT>(startingPos, timeout - dt, target);
                }

                // When the time runs out, the unit returns to its starting position and then waits
                // two seconds before finishing.
                var goBack = new BindAttackStep<T, OwnerT>(
                    new YieldAttackItem<T, OwnerT>(),
                    GoTo<IAttackMoveConfig<T>, T, OwnerT, T>(startingPos));

                // The go-home step is the first part of combine. The wait sits inside DelayedWait,
                // so its builder is not invoked while this step is being assembled.
                return Machine.Detail.combine<IAttackMoveConfig<T>, OwnerT, T, FUnit>(
                    goBack,
                    new DelayedWait<T, OwnerT>(new WaitTwoSeconds<T, OwnerT>()));
            }
        }

        /// <summary>
        /// The same invariance adapter as MobileAdapter, used here for goToFiringPosition in
        /// threatenUnit.
        /// </summary>
        internal sealed class AdaptGoTo<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> inner;

            internal AdaptGoTo(FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>> inner)
            {
                this.inner = inner;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) => inner.Invoke(config);
        }

        internal sealed partial class BindThreaten<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this;

            internal BindThreaten(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FUnit, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class ThreatenUnitBuilder<T, OwnerT> : FSharpFunc<Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec startingPos;
            public double timeout;
            public DomainTypes.IUnit target;

            internal ThreatenUnitBuilder(Vec startingPos, double timeout, DomainTypes.IUnit target)
            {
                this.startingPos = startingPos;
                this.timeout = timeout;
                this.target = target;
            }

            /// <summary>
            /// The tuple carries the unit, the world and dt from ContextToTupleDt, all read at the
            /// start of the pass.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double> state)
            {
                var world = state.Item2;
                var self = state.Item1;
                var dt = state.Item3;

                // Once the target is within range, the threat turns into a full attack that lasts
                // until the target is dead. The timeout no longer applies from then on.
                if (Unit.inRange(target, self.Range, self))
                {
                    // startingPos is dropped as well, so this path makes no return trip after the
                    // kill.
                    return attack<T, OwnerT>(target);
                }

                // The unit moves towards the firing position first. Only after that step does the
                // timeout check in ThreatenCombine run.
                return new BindThreaten<T, OwnerT>(
                    new ThreatenCombine<T, OwnerT>(startingPos, timeout, target, dt),
                    new AdaptGoTo<T, OwnerT>(goToFiringPosition<T, OwnerT>(self, world, target)));
            }
        }

        internal sealed class ContextToTupleDt<OwnerT> : FSharpFunc<OwnerT, Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>>
            where OwnerT : IContext
        {
            internal ContextToTupleDt()
            {
            }

            /// <summary>
            /// Adds Dt from IWithDt to the unit and world, so that ThreatenUnitBuilder can pass it
            /// to ThreatenCombine.
            /// </summary>
            public override Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double> Invoke(OwnerT ctx) =>
                new Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>(ctx.This, ctx.World, ctx.Dt);
        }

        internal sealed class StateTupleDt<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<OwnerT, Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>> func;

            internal StateTupleDt(FSharpFunc<OwnerT, Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>> func)
            {
                this.func = func;
            }

            public override StateMachine<Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.state<OwnerT, Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, IAttackMoveConfig<T>, T>(func, config);
        }

        internal sealed partial class BindTupleDt<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, OwnerT, T>> @this;

            internal BindTupleDt(FSharpFunc<Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<Tuple<DomainTypes.IUnit, DomainTypes.IWorld, double>, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class ThreatenBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec startingPos;
            public double timeout;
            public DomainTypes.IUnit target;

            internal ThreatenBuilder(Vec startingPos, double timeout, DomainTypes.IUnit target)
            {
                this.startingPos = startingPos;
                this.timeout = timeout;
                this.target = target;
            }

            /// <summary>
            /// Assembles one threat pass: read the context together with dt, then decide between
            /// attacking and approaching.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindTupleDt<T, OwnerT>(
                    new ThreatenUnitBuilder<T, OwnerT>(startingPos, timeout, target),
                    new StateTupleDt<T, OwnerT>(new ContextToTupleDt<OwnerT>()));
        }

        internal sealed class DelayedThreaten<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedThreaten(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        /// <summary>
        /// This is the condition for the endless guard loop in seekPassively.
        /// </summary>
        internal sealed class AlwaysTrue : FSharpFunc<FUnit, bool>
        {
            internal AlwaysTrue()
            {
            }

            public override bool Invoke(FUnit unitVar) => true;
        }

        /// <summary>
        /// Emits the Consume effect on a guard pass that found no enemy.
        /// </summary>
        internal sealed class YieldAttackConfig<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal YieldAttackConfig()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindGoToItem<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindGoToItem(FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<T, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        /// <summary>
        /// Emits the GoTo effect that takes a drifted guard back to its post.
        /// </summary>
        internal sealed class YieldAttackFactory<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal YieldAttackFactory()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindMoveOrAttack<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindMoveOrAttack(FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<T, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class EmptyMoveStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal EmptyMoveStep()
            {
            }

            /// <summary>
            /// Ends the guard pass without output when the unit is within 100 of its post.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Empty);
        }

        internal sealed class ThreatenNearby<T, OwnerT> : FSharpFunc<Vec, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            /// <summary>
            /// The post captured when seekPassively began.
            /// </summary>
            public Vec startingPos;

            internal ThreatenNearby(Vec startingPos)
            {
                this.startingPos = startingPos;
            }

            /// <summary>
            /// currentPos is the unit's position, read by ThisPosition at this point in the pass.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(Vec currentPos)
            {
                // A guard that has drifted more than 100 units from its post walks back to it.
                // Within that radius it stays where it is.
                if (Telnobex.Geometry.Vec.distance(startingPos, currentPos) > 100d)
                {
                    // Example: with the post at the origin, a unit 120 away emits a GoTo home,
                    // while a unit exactly 100 away stays put because the comparison is strict.
                    return new BindMoveOrAttack<T, OwnerT>(
                        new YieldAttackFactory<T, OwnerT>(),
                        GoTo<IAttackMoveConfig<T>, T, OwnerT, T>(startingPos));
                }

                return new EmptyMoveStep<T, OwnerT>();
            }
        }

        /// <summary>
        /// Same body as PositionOfSelf. This copy feeds the distance check against the post, while
        /// the other fixes the post itself.
        /// </summary>
        internal sealed class ThisPosition<OwnerT> : FSharpFunc<OwnerT, Vec>
            where OwnerT : IContext
        {
            internal ThisPosition()
            {
            }

            public override Vec Invoke(OwnerT ctx) => ctx.This.Pos;
        }

        internal sealed class StatePosition<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<Vec, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<OwnerT, Vec> func;

            internal StatePosition(FSharpFunc<OwnerT, Vec> func)
            {
                this.func = func;
            }

            /// <summary>
            /// The unit's current position becomes the value of this step, with no output.
            /// </summary>
            public override StateMachine<Vec, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.state<OwnerT, Vec, IAttackMoveConfig<T>, T>(func, config);
        }

        internal sealed partial class BindPosition<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<Vec, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<Vec, OwnerT, T>> @this;

            internal BindPosition(FSharpFunc<Vec, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<Vec, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<Vec, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class SeekPositionBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec startingPos;

            internal SeekPositionBuilder(Vec startingPos)
            {
                this.startingPos = startingPos;
            }

            /// <summary>
            /// Runs after the Consume of an empty guard pass: it reads the position and then either
            /// walks home or stays put.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindPosition<T, OwnerT>(
                    new ThreatenNearby<T, OwnerT>(startingPos),
                    new StatePosition<T, OwnerT>(new ThisPosition<OwnerT>()));
        }

        internal sealed class DelayedSeekPosition<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedSeekPosition(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        /// <summary>
        /// Discards the unit result of threatenUnit and so ends the guard pass.
        /// </summary>
        internal sealed class EmptySeekStep<T, OwnerT> : OptimizedClosures.FSharpFunc<FUnit, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal EmptySeekStep()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(FUnit unitVar, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Empty);
        }

        internal sealed partial class BindSeekStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this;

            internal BindSeekStep(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FUnit, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class FoundTargetBuilder<T, OwnerT> : FSharpFunc<FSharpOption<DomainTypes.IUnit>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec startingPos;

            internal FoundTargetBuilder(Vec startingPos)
            {
                this.startingPos = startingPos;
            }

            /// <summary>
            /// found is the option from NearestEnemyFinder, and F# None arrives as null, hence the
            /// null test. The timeout of 5 given to threatenUnit below is counted down by the
            /// context's Dt in ThreatenCombine.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FSharpOption<DomainTypes.IUnit> found)
            {
                // When no enemy is found, the unit spends one Consume step and then checks its
                // distance from the post.
                if (found is null)
                {
                    // Consume is emitted through YieldAttackConfig. SeekPositionBuilder sits
                    // inside a delay, so its position read is not taken while this pass is being
                    // built.
                    var consume = new BindGoToItem<T, OwnerT>(
                        new YieldAttackConfig<T, OwnerT>(),
                        Consume<IAttackMoveConfig<T>, T, OwnerT, T>());

                    return Machine.Detail.combine<IAttackMoveConfig<T>, OwnerT, T, FUnit>(
                        consume,
                        new DelayedSeekPosition<T, OwnerT>(new SeekPositionBuilder<T, OwnerT>(startingPos)));
                }

                // A found enemy is threatened for a timeout of 5, and the same post is used as the
                // point to return to.
                return new BindSeekStep<T, OwnerT>(
                    new EmptySeekStep<T, OwnerT>(),
                    threatenUnit<T, OwnerT>(startingPos, 5d, found.Value));
            }
        }

        internal sealed class NearestEnemyFinder<OwnerT> : FSharpFunc<OwnerT, FSharpOption<DomainTypes.IUnit>>
            where OwnerT : IContext
        {
            public FSharpFunc<DomainTypes.IUnit, bool> filter;

            internal NearestEnemyFinder(FSharpFunc<DomainTypes.IUnit, bool> filter)
            {
                this.filter = filter;
            }

            /// <summary>
            /// Turns tryFindNearestEnemyOf into a function of the context for Machine.state. The
            /// filter is the config's Filter, produced by FilterState.
            /// </summary>
            public override FSharpOption<DomainTypes.IUnit> Invoke(OwnerT ctx) => tryFindNearestEnemyOf<OwnerT>(filter, ctx);
        }

        internal sealed class StateFoundTarget<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FSharpOption<DomainTypes.IUnit>, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<OwnerT, FSharpOption<DomainTypes.IUnit>> func;

            internal StateFoundTarget(FSharpFunc<OwnerT, FSharpOption<DomainTypes.IUnit>> func)
            {
                this.func = func;
            }

            public override StateMachine<FSharpOption<DomainTypes.IUnit>, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.state<OwnerT, FSharpOption<DomainTypes.IUnit>, IAttackMoveConfig<T>, T>(func, config);
        }

        internal sealed partial class BindFoundTarget<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FSharpOption<DomainTypes.IUnit>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FSharpOption<DomainTypes.IUnit>, OwnerT, T>> @this;

            internal BindFoundTarget(FSharpFunc<FSharpOption<DomainTypes.IUnit>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FSharpOption<DomainTypes.IUnit>, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FSharpOption<DomainTypes.IUnit>, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class TargetFilterBuilder<T, OwnerT> : FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec startingPos;

            internal TargetFilterBuilder(Vec startingPos)
            {
                this.startingPos = startingPos;
            }

            /// <summary>
            /// Receives the config's filter and builds the search step along with the branch on its
            /// result.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FSharpFunc<DomainTypes.IUnit, bool> filter) =>
                new BindFoundTarget<T, OwnerT>(
                    new FoundTargetBuilder<T, OwnerT>(startingPos),
                    new StateFoundTarget<T, OwnerT>(new NearestEnemyFinder<OwnerT>(filter)));
        }

        internal sealed class FilterState<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>>
            where OwnerT : IContext
        {
            internal FilterState()
            {
            }

            /// <summary>
            /// Same as FilterConfig, but typed for IAttackMoveConfig&lt;T&gt;.
            /// </summary>
            public override StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>.NewValue(Filter<IAttackMoveConfig<T>, T>(config), FSharpList<T>.Empty);
        }

        internal sealed partial class BindFilterState<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>> @this;

            internal BindFilterState(FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FSharpFunc<DomainTypes.IUnit, bool>, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class FilterBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec startingPos;

            internal FilterBuilder(Vec startingPos)
            {
                this.startingPos = startingPos;
            }

            /// <summary>
            /// One guard pass: read the filter, search for the nearest enemy, then branch on the
            /// result.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindFilterState<T, OwnerT>(
                    new TargetFilterBuilder<T, OwnerT>(startingPos),
                    new FilterState<T, OwnerT>());
        }

        internal sealed class DelayedFilter<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedFilter(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        internal sealed class WhileFilter<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, bool> pred;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> body;

            internal WhileFilter(FSharpFunc<FUnit, bool> pred, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> body)
            {
                this.pred = pred;
                this.body = body;
            }

            /// <summary>
            /// Same as WhileAttacking; here it runs with AlwaysTrue as the guard loop.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.whileLoop<IAttackMoveConfig<T>, FUnit, OwnerT, T>(pred, body, config);
        }

        internal sealed class SeekBuilder<T, OwnerT> : FSharpFunc<Vec, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            internal SeekBuilder()
            {
            }

            /// <summary>
            /// This loop has no exit condition, so seekPassively only ends when the state machine
            /// is replaced from outside.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(Vec startingPos) =>
                new WhileFilter<T, OwnerT>(
                    new AlwaysTrue(),
                    new DelayedFilter<T, OwnerT>(new FilterBuilder<T, OwnerT>(startingPos)));
        }

        internal sealed class PositionOfSelf<OwnerT> : FSharpFunc<OwnerT, Vec>
            where OwnerT : IContext
        {
            internal PositionOfSelf()
            {
            }

            /// <summary>
            /// Reads the unit's position, which SeekPassivelyBuilder turns into the fixed post.
            /// </summary>
            public override Vec Invoke(OwnerT ctx) => ctx.This.Pos;
        }

        internal sealed class StateSelfPosition<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<Vec, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<OwnerT, Vec> func;

            internal StateSelfPosition(FSharpFunc<OwnerT, Vec> func)
            {
                this.func = func;
            }

            public override StateMachine<Vec, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.state<OwnerT, Vec, IAttackMoveConfig<T>, T>(func, config);
        }

        internal sealed partial class BindSelfPosition<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            /// <summary>
            /// func is SeekBuilder, so the position read once here becomes the loop's post.
            /// </summary>
            public FSharpFunc<Vec, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<Vec, OwnerT, T>> @this;

            internal BindSelfPosition(FSharpFunc<Vec, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<Vec, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<Vec, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class SeekPassivelyBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            internal SeekPassivelyBuilder()
            {
            }

            /// <summary>
            /// The post is the unit's position at the moment guarding begins, and it stays fixed
            /// for the whole loop.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindSelfPosition<T, OwnerT>(
                    new SeekBuilder<T, OwnerT>(),
                    new StateSelfPosition<T, OwnerT>(new PositionOfSelf<OwnerT>()));
        }

        internal sealed class DelayedSeekPassively<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedSeekPassively(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        /// <summary>
        /// Emits the GoTo toward the attack-move destination, once, before the wait begins.
        /// </summary>
        internal sealed class YieldMoveItem<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IMobile<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal YieldMoveItem()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IMobile<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindArriveOrTarget<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<T, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IMobile<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindArriveOrTarget(FSharpFunc<T, FSharpFunc<IMobile<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IMobile<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.bind<T, IMobile<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        /// <summary>
        /// The poll function for attack-move's waitUntilSome. None means neither an enemy nor
        /// arrival yet.
        /// </summary>
        internal sealed class ArriveOrTarget<OwnerT> : FSharpFunc<OwnerT, FSharpOption<AttackMoveOutcome>>
            where OwnerT : IContext
        {
            public Vec dest;
            /// <summary>
            /// filter is the config's Filter, produced by MoveFilterState.
            /// </summary>
            public FSharpFunc<DomainTypes.IUnit, bool> filter;

            internal ArriveOrTarget(Vec dest, FSharpFunc<DomainTypes.IUnit, bool> filter)
            {
                this.dest = dest;
                this.filter = filter;
            }

            public override FSharpOption<AttackMoveOutcome> Invoke(OwnerT ctx)
            {
                // An enemy found nearby always wins over arrival. The destination test runs only
                // when no enemy is in spot range.
                var nearest = tryFindNearestEnemyOf<OwnerT>(filter, ctx);

                if (nearest is null)
                {
                    // A unit within 20 of the destination counts as having arrived. The wait
                    // continues, with None, until either condition holds.
                    if (Telnobex.Geometry.Vec.inProximity(dest, 20d, ctx.This.Pos))
                    {
                        // DestinationReached is the shared instance, so arriving allocates
                        // nothing.
                        return FSharpOption<AttackMoveOutcome>.Some(AttackMoveOutcome.DestinationReached);
                    }
                    return null;
                }

                // nearest.Value is the closest enemy that passes the filter, carried on to
                // OutcomeDispatcher.
                return FSharpOption<AttackMoveOutcome>.Some(AttackMoveOutcome.NewTargetFound(nearest.Value));
            }
        }

        internal sealed class AttackMoveFilterBuilder<T, OwnerT> : FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec dest;

            internal AttackMoveFilterBuilder(Vec dest)
            {
                this.dest = dest;
            }

            /// <summary>
            /// Receives the config's filter and starts the wait that produces an AttackMoveOutcome.
            /// </summary>
            public override FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>> Invoke(FSharpFunc<DomainTypes.IUnit, bool> filter) =>
                Machine.waitUntilSome<OwnerT, AttackMoveOutcome, IMobile<T>, T>(new ArriveOrTarget<OwnerT>(dest, filter));
        }

        internal sealed class MoveFilterState<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>>
            where OwnerT : IContext
        {
            internal MoveFilterState()
            {
            }

            /// <summary>
            /// Same as FilterConfig, typed for the AttackMoveOutcome chain.
            /// </summary>
            public override StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T> Invoke(IMobile<T> config) =>
                StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>.NewValue(Filter<IMobile<T>, T>(config), FSharpList<T>.Empty);
        }

        internal sealed partial class BindMoveFilter<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>> func;
            public FSharpFunc<IMobile<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>> @this;

            internal BindMoveFilter(FSharpFunc<FSharpFunc<DomainTypes.IUnit, bool>, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>> func, FSharpFunc<IMobile<T>, StateMachine<FSharpFunc<DomainTypes.IUnit, bool>, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<AttackMoveOutcome, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.bind<FSharpFunc<DomainTypes.IUnit, bool>, IMobile<T>, AttackMoveOutcome, OwnerT, T>(func, @this, config);
        }

        internal sealed class AttackMoveBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec dest;

            internal AttackMoveBuilder(Vec dest)
            {
                this.dest = dest;
            }

            /// <summary>
            /// Builds the waiting part of attackMoveImpl: read the filter, then poll
            /// ArriveOrTarget.
            /// </summary>
            public override FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindMoveFilter<T, OwnerT>(
                    new AttackMoveFilterBuilder<T, OwnerT>(dest),
                    new MoveFilterState<T, OwnerT>());
        }

        internal sealed class DelayedAttackMove<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>> func;

            internal DelayedAttackMove(FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<AttackMoveOutcome, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.delay<IMobile<T>, AttackMoveOutcome, OwnerT, T>(func, config);
        }

        internal sealed class AttackMoveImplBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec dest;

            internal AttackMoveImplBuilder(Vec dest)
            {
                this.dest = dest;
            }

            public override FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>> Invoke(FUnit unitVar)
            {
                // The GoTo order is issued once. After that the machine waits on ArriveOrTarget
                // each tick rather than reissuing the move.
                var goToDest = new BindArriveOrTarget<T, OwnerT>(
                    new YieldMoveItem<T, OwnerT>(),
                    GoTo<IMobile<T>, T, OwnerT, T>(dest));

                // combine joins the GoTo step with the delayed wait. The AttackMoveOutcome type
                // argument is the value type of the combined step.
                return Machine.Detail.combine<IMobile<T>, OwnerT, T, AttackMoveOutcome>(
                    goToDest,
                    new DelayedAttackMove<T, OwnerT>(new AttackMoveBuilder<T, OwnerT>(dest)));
            }
        }

        internal sealed class DelayedAttackMoveImpl<T, OwnerT> : FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>> func;

            internal DelayedAttackMoveImpl(FSharpFunc<FUnit, FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<AttackMoveOutcome, OwnerT, T> Invoke(IMobile<T> config) =>
                Machine.Detail.delay<IMobile<T>, AttackMoveOutcome, OwnerT, T>(func, config);
        }

        internal sealed class EmptyAttackMoveStep<T, OwnerT> : OptimizedClosures.FSharpFunc<FUnit, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal EmptyAttackMoveStep()
            {
            }

            /// <summary>
            /// Discards the unit result of the restarted attackMove.
            /// </summary>
            public override StateMachine<FUnit, OwnerT, T> Invoke(FUnit unitVar, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Empty);
        }

        internal sealed partial class BindAttackMoveStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this;

            internal BindAttackMoveStep(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FUnit, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class AttackMoveStepBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec dest;

            internal AttackMoveStepBuilder(Vec dest)
            {
                this.dest = dest;
            }

            /// <summary>
            /// Runs after a kill and restarts attackMove toward the same destination, which again
            /// emits a GoTo and waits.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindAttackMoveStep<T, OwnerT>(
                    new EmptyAttackMoveStep<T, OwnerT>(),
                    attackMove<T, OwnerT>(dest));
        }

        internal sealed partial class BindAttackMoveTarget<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this;

            internal BindAttackMoveTarget(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FUnit, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class OutcomeDispatcher<T, OwnerT> : FSharpFunc<AttackMoveOutcome, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec dest;

            internal OutcomeDispatcher(Vec dest)
            {
                this.dest = dest;
            }

            /// <summary>
            /// Continuation on the outcome of attackMoveImpl. TargetFound leads to attack and then
            /// a restart, and any other outcome leads to guarding.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(AttackMoveOutcome outcome)
            {
                if (outcome is AttackMoveOutcome.TargetFound found)
                {
                    // After the attack ends because the target died, attack-move starts again
                    // towards the same destination. This is how a column clears several enemies in
                    // turn.
                    return new BindAttackMoveTarget<T, OwnerT>(
                        new AttackMoveStepBuilder<T, OwnerT>(dest),
                        attack<T, OwnerT>(found.Item));
                }

                // On reaching the destination, the unit switches to guarding the spot where it now
                // stands.
                return seekPassively<T, OwnerT>();
            }
        }

        /// <summary>
        /// Invariance adapter that lets attackMoveImpl's IMobile&lt;T&gt; function run under an
        /// IAttackMoveConfig&lt;T&gt;.
        /// </summary>
        internal sealed class AdaptAttackMoveImpl<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<AttackMoveOutcome, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>> inner;

            internal AdaptAttackMoveImpl(FSharpFunc<IMobile<T>, StateMachine<AttackMoveOutcome, OwnerT, T>> inner)
            {
                this.inner = inner;
            }

            public override StateMachine<AttackMoveOutcome, OwnerT, T> Invoke(IAttackMoveConfig<T> config) => inner.Invoke(config);
        }

        internal sealed partial class BindAttackMoveOutcome<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<AttackMoveOutcome, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<AttackMoveOutcome, OwnerT, T>> @this;

            internal BindAttackMoveOutcome(FSharpFunc<AttackMoveOutcome, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<AttackMoveOutcome, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<AttackMoveOutcome, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class AttackMoveTargetBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec dest;

            internal AttackMoveTargetBuilder(Vec dest)
            {
                this.dest = dest;
            }

            /// <summary>
            /// One attack-move round: move and watch, then dispatch on the outcome.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindAttackMoveOutcome<T, OwnerT>(
                    new OutcomeDispatcher<T, OwnerT>(dest),
                    new AdaptAttackMoveImpl<T, OwnerT>(attackMoveImpl<T, OwnerT>(dest)));
        }

        internal sealed class DelayedAttackMoveTarget<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedAttackMoveTarget(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        /// <summary>
        /// Emits the GoTo toward a plain move's destination.
        /// </summary>
        internal sealed class YieldAttackMoveItem<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal YieldAttackMoveItem()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindGoToStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindGoToStep(FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<T, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        /// <summary>
        /// Emits the Consume effect once a plain move arrives.
        /// </summary>
        internal sealed class YieldConfigItem<T, OwnerT> : OptimizedClosures.FSharpFunc<T, IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            internal YieldConfigItem()
            {
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(T item, IAttackMoveConfig<T> config) =>
                StateMachine<FUnit, OwnerT, T>.NewValue(null, FSharpList<T>.Cons(item, FSharpList<T>.Empty));
        }

        internal sealed partial class BindConsumeStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this;

            internal BindConsumeStep(FSharpFunc<T, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<T, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<T, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class EmptySeekPassively<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            internal EmptySeekPassively()
            {
            }

            /// <summary>
            /// Ignores its argument and starts seekPassively, so the post becomes the position
            /// where the unit arrived.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                seekPassively<T, OwnerT>();
        }

        internal sealed class DelayedSeekStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedSeekStep(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        internal sealed class ConsumeBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            internal ConsumeBuilder()
            {
            }

            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar)
            {
                var consume = new BindConsumeStep<T, OwnerT>(
                    new YieldConfigItem<T, OwnerT>(),
                    Consume<IAttackMoveConfig<T>, T, OwnerT, T>());

                // When a plain move arrives, it spends one Consume step and then starts guarding
                // the spot.
                return Machine.Detail.combine<IAttackMoveConfig<T>, OwnerT, T, FUnit>(
                    consume,
                    new DelayedSeekStep<T, OwnerT>(new EmptySeekPassively<T, OwnerT>()));
            }
        }

        /// <summary>
        /// The arrival test for plain moves, polled by Machine.waitUntil.
        /// </summary>
        internal sealed class DestinationReachedPredicate<OwnerT> : FSharpFunc<OwnerT, bool>
            where OwnerT : IContext
        {
            public Vec destination;

            internal DestinationReachedPredicate(Vec destination)
            {
                this.destination = destination;
            }

            /// <summary>
            /// A plain move treats the destination as reached within 50 units, which is a wider
            /// radius than the 20 used by attack-move.
            /// </summary>
            public override bool Invoke(OwnerT ctx) => Telnobex.Geometry.Vec.inProximity(destination, 50d, ctx.This.Pos);
        }

        internal sealed partial class BindWaitUntilStep<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;
            public FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this;

            internal BindWaitUntilStep(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> @this)
            {
                this.func = func;
                this.@this = @this;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.bind<FUnit, IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, @this, config);
        }

        internal sealed class WaitUntilBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec destination;

            internal WaitUntilBuilder(Vec destination)
            {
                this.destination = destination;
            }

            /// <summary>
            /// The unit waits until it is within 50 of the destination and ignores enemies
            /// meanwhile, because this path never looks for targets.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar) =>
                new BindWaitUntilStep<T, OwnerT>(
                    new ConsumeBuilder<T, OwnerT>(),
                    Machine.waitUntil<OwnerT, IAttackMoveConfig<T>, T>(new DestinationReachedPredicate<OwnerT>(destination)));
        }

        internal sealed class DelayedWaitUntil<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedWaitUntil(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }

        internal sealed class MoveBuilder<T, OwnerT> : FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>>
            where OwnerT : IContext
        {
            public Vec destination;

            internal MoveBuilder(Vec destination)
            {
                this.destination = destination;
            }

            /// <summary>
            /// Top-level builder for move. It pairs the single GoTo with the delayed wait for
            /// arrival.
            /// </summary>
            public override FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>> Invoke(FUnit unitVar)
            {
                var goToDest = new BindGoToStep<T, OwnerT>(
                    new YieldAttackMoveItem<T, OwnerT>(),
                    GoTo<IAttackMoveConfig<T>, T, OwnerT, T>(destination));

                // The GoTo order goes out first, and the arrival wait is built only after that
                // step yields.
                return Machine.Detail.combine<IAttackMoveConfig<T>, OwnerT, T, FUnit>(
                    goToDest,
                    new DelayedWaitUntil<T, OwnerT>(new WaitUntilBuilder<T, OwnerT>(destination)));
            }
        }

        internal sealed class DelayedMove<T, OwnerT> : FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>
            where OwnerT : IContext
        {
            public FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func;

            internal DelayedMove(FSharpFunc<FUnit, FSharpFunc<IAttackMoveConfig<T>, StateMachine<FUnit, OwnerT, T>>> func)
            {
                this.func = func;
            }

            public override StateMachine<FUnit, OwnerT, T> Invoke(IAttackMoveConfig<T> config) =>
                Machine.Detail.delay<IAttackMoveConfig<T>, FUnit, OwnerT, T>(func, config);
        }
    }
}
