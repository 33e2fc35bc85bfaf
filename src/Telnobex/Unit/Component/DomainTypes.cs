/*
 * Defines the value types shared by unit components: a queue of ability and target pairs with
 * structural equality, ordering and hashing, a proxy that pairs a field's current value with a
 * function that yields the owning value from a replacement, and the ranged AI's action union with
 * its attack-move config. The component interfaces expose fields as proxies over a type T. Callers
 * read a field through Get and obtain a T by passing a new value to Set or a function to Map.
 * Ranged AI state machines are typed over RangedAI.Action, so the config builds those actions for
 * them.
 */
namespace Telnobex.Unit.Component;


using Telnobex.Behavior;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.Collections.Generic;

using Ability = Telnobex.Common.DomainTypes.Ability;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using IUnit = Telnobex.DomainTypes.IUnit;
using Team = Telnobex.DomainTypes.Team;
using Buff = Telnobex.DomainTypes.Buff;
using FlyingBody = Telnobex.Behavior.DomainTypes.FlyingBody;
using Unit = Microsoft.FSharp.Core.Unit;

public static class DomainTypes {

    /// <summary>
    /// Wraps an F# list of ability and target position pairs, and compares, hashes and tests
    /// equality by the list's contents rather than by reference.
    /// </summary>
    [Serializable]
    public sealed class Queue
        : IEquatable<Queue>
        , System.Collections.IStructuralEquatable
        , IComparable<Queue>
        , IComparable
        , System.Collections.IStructuralComparable {
        /// <summary>
        /// List order is kept as given to the constructor; every comparison and hash below walks it
        /// element by element.
        /// </summary>
        internal FSharpList<Tuple<Ability, Vec>> abilities;
        public FSharpList<Tuple<Ability, Vec>> Abilities {
            get {
                return abilities;
            }
        }

        public Queue(FSharpList<Tuple<Ability, Vec>> abilities) {
            this.abilities = abilities;
        }

        public override string ToString() {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Queue, string>>(new PrintfFormat<FSharpFunc<Queue, string>, Unit, string, string, Queue>("%+A"))
                .Invoke(this);
        }

        /// <summary>
        /// Delegates to F# list comparison with the generic comparer, so the order is decided by
        /// the first differing pair; a null argument sorts below any queue, giving 1.
        /// </summary>
        public int CompareTo(Queue obj) {
            if (this != null) {
                if (obj != null) {
                    return this.abilities.CompareTo(
                        (FSharpList<Tuple<Ability, Vec>>)(object)obj.abilities,
                        LanguagePrimitives.GenericComparer
                    );
                }
                return 1;
            }
            if (obj != null) {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a non-Queue argument, while null becomes a null
        /// Queue and yields 1.
        /// </summary>
        public int CompareTo(object obj) {
            return this.CompareTo(
                (Queue)obj
            );
        }

        /// <summary>
        /// Same ordering as the typed overload, but the caller's comparer is passed down to the
        /// list so it also decides how the tuple elements compare.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp) {
            Queue queue = (Queue)obj;
            {
                if (this != null) {
                    if ((Queue)obj != null) {

                        return this.abilities.CompareTo(
                            (FSharpList<Tuple<Ability, Vec>>)(object)queue.abilities,
                            comp
                        );
                    }
                    return 1;
                }
                if ((Queue)obj != null) {
                    return -1;
                }
                return 0;
            }
        }

        public int GetHashCode(System.Collections.IEqualityComparer comp) {
            if (this != null) {
                int num = 0;
                // Because num starts at 0, both shifts add 0; for any queue the result is the
                // fixed constant plus the list's hash under comp.
                num = -1640531527 + (this.abilities.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }

        /// <summary>
        /// Routes through the F# generic equality comparer, so the hash follows the same structural
        /// rules used for the list's tuples.
        /// </summary>
        public sealed override int GetHashCode() {
            return this.GetHashCode(
                LanguagePrimitives.GenericEqualityComparer
            );
        }

        /// <summary>
        /// A null or non-Queue argument gives false; otherwise the lists are compared pairwise with
        /// the supplied comparer.
        /// </summary>
        public bool Equals(object obj, System.Collections.IEqualityComparer comp) {
            if (this != null) {
                Queue queue = obj as Queue;
                if (queue != null) {
                    return this.abilities.Equals(
                        queue.abilities,
                        comp
                    );
                }
                return false;
            }
            return obj == null;
        }

        public bool Equals(Queue obj) {
            if (this != null) {
                if (obj != null) {
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Tuple<Ability, Vec>>>(
                        this.abilities, obj.abilities
                    );
                }
                return false;
            }
            return obj == null;
        }

        /// <summary>
        /// A null or non-Queue argument returns false before the typed Equals is reached.
        /// </summary>
        public sealed override bool Equals(object obj) {
            Queue queue = obj as Queue;
            if (queue != null) {
                return this.Equals(queue);
            }
            return false;
        }
    }

    /// <summary>
    /// Pairs a field's value, captured when the proxy is built, with a setter that turns a new
    /// field value into a value of the owning type This.
    /// </summary>
    [Serializable]
    public sealed class Proxy<This, FieldValue> {
        internal FSharpFunc<FieldValue, This> setter;
        public FSharpFunc<FieldValue, This> Set {
            get {
                return this.setter;
            }
        }
        /// <summary>
        /// Holds the value as it was when the proxy was created; later changes to the owner are not
        /// seen through this proxy.
        /// </summary>
        internal FieldValue get;
        public FieldValue Get {
            get {
                return this.get;
            }
        }

        public Proxy(FSharpFunc<FieldValue, This> set, FieldValue get) {
            this.setter = set;
            this.get = get;
        }

        public override string ToString() {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Proxy<This, FieldValue>, string>>(new PrintfFormat<FSharpFunc<Proxy<This, FieldValue>, string>, Unit, string, string, Proxy<This, FieldValue>>("%+A"))
                .Invoke(this);
        }

        /// <summary>
        /// Reads the stored value, transforms it and hands the result to the setter; for an energy
        /// proxy holding 5 and fn adding 1, this returns setter(6).
        /// </summary>
        public This Map(FSharpFunc<FieldValue, FieldValue> fn) {
            return this.setter.Invoke(
                fn.Invoke(this.get)
            );
        }

    }

    /// <summary>
    /// Groups the action type and the attack-move config used by ranged unit AI.
    /// </summary>
    public static class RangedAI {

        /// <summary>
        /// Supplies the generic attack-move AI with the constructors it uses to produce movement,
        /// attack and consume actions.
        /// </summary>
        [Serializable]
        public class Config
            : UnitAi.IAttackMoveConfig<Action> {

            FSharpFunc<Vec, Action> UnitAi.IMobile<Action>.GoTo {
                get {
                    return FSharpFunc<Vec, Action>.FromConverter((x) => Action.NewGoTo(x));
                }
            }

            FSharpFunc<IUnit, Action> UnitAi.IAttackMoveConfig<Action>.Attack {
                get {
                    return FSharpFunc<IUnit, Action>.FromConverter((x) => Action.NewAttack(x));
                }
            }

            Action UnitAi.IMobile<Action>.Consume {
                get {
                    return Action.Consume;
                }
            }

            /// <summary>
            /// Accepts every unit, so this config excludes no candidate.
            /// </summary>
            bool UnitAi.IMobile<Action>.Filter(IUnit _unit) {
                return true;
            }

            /// <summary>
            /// Uses the flying-body target delta, tying this config's tolerance to the FlyingBody
            /// behavior's value.
            /// </summary>
            double UnitAi.IMobile<Action>.TargetDelta {
                get { return Telnobex.Behavior.FlyingBody.targetDelta; }
            }
        }

        /// <summary>
        /// Returns the config held by the startup code rather than constructing one in this getter.
        /// </summary>
        public static Config config {
            get {
                return StartupCode.Unit.Component.DomainTypes.RangedAiConfig;
            }
        }

        /// <summary>
        /// Closed set of three cases: move to a position, attack a unit, or consume.
        /// </summary>
        [Serializable]
        [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        public abstract class Action
            : IEquatable<Action>
            , System.Collections.IStructuralEquatable {

            /// <summary>
            /// The internal constructor keeps code outside this assembly from adding cases, so the
            /// three type tests below cover every instance.
            /// </summary>
            internal Action() {
            }

            public class GoTo
                : Action {
                internal readonly Vec item;
                internal GoTo(Vec item) {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                public Vec Item {
                    get { return this.item; }
                }
            }

            public class Attack
                : Action {
                internal readonly IUnit item;
                internal Attack(IUnit item) {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                public IUnit Item {
                    get { return this.item; }
                }
            }

            /// <summary>
            /// Carries no data, so it is reached only through the shared Consume instance.
            /// </summary>
            internal class _Consume
                : Action {
                internal _Consume() {
                }
            }

            public static Action NewGoTo(Vec item) {
                return new GoTo(item);
            }

            public bool IsGoTo {
                get { return this is GoTo; }
            }

            public static Action NewAttack(IUnit item) {
                return new Attack(item);
            }

            public bool IsAttack {
                get { return this is Attack; }
            }

            /// <summary>
            /// Every Consume action is this one object; IsConsume still checks the type.
            /// </summary>
            internal static readonly Action _unique_Consume = new _Consume();
            public static Action Consume {
                [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
                get { return _unique_Consume; }
            }

            public bool IsConsume {
                get { return this is _Consume; }
            }

            /// <summary>
            /// Gives GoTo 0, Attack 1 and Consume 2, matching the case numbers in the mapping
            /// attributes.
            /// </summary>
            public int Tag {
                get {
                    return this is GoTo ? (0) : (this is Attack ? (1) : (2));
                }
            }

            /// <summary>
            /// Feeds the DebuggerDisplay attribute with the %+0.8A format.
            /// </summary>
            internal object __DebugDisplay() {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Action, string>>(new PrintfFormat<FSharpFunc<Action, string>, Unit, string, string, string>("%+0.8A"))
                    .Invoke(this);
            }

            public override string ToString() {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Action, string>>(new PrintfFormat<FSharpFunc<Action, string>, Unit, string, string, Action>("%+A"))
                    .Invoke(this);
            }

            /// <summary>
            /// Hashes the case number together with the payload: for Attack, num is 1, so the mix
            /// adds (1 &lt;&lt; 6) + (1 &gt;&gt; 2) = 64 to the constant plus the unit's hash; for
            /// GoTo the mix adds 0.
            /// </summary>
            public int GetHashCode(System.Collections.IEqualityComparer comp) {
                if (this != null) {
                    int num = 0;
                    Action action = this;
                    GoTo goTo = action as GoTo;
                    if (goTo != null) {
                        GoTo _goTo = (GoTo)(object)this;
                        num = 0;
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, _goTo.item) + ((num << 6) + (num >> 2)));
                        return num;
                    }
                    Action action2 = this;
                    Attack attack = action2 as Attack;
                    if (attack != null) {
                        Attack _attack = (Attack)(object)this;
                        num = 1;
                        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, _attack.item) + ((num << 6) + (num >> 2)));
                        return num;
                    }
                    // GoTo and Attack have already returned, so in practice this yields 2 for
                    // Consume.
                    return (this is _Consume) ? (2) : (this is Attack ? (1) : (0));
                }
                return 0;
            }

            public sealed override int GetHashCode() {
                return this.GetHashCode(
                    LanguagePrimitives.GenericEqualityComparer
                );
            }

            /// <summary>
            /// Compares case numbers first; because &amp;&amp; short-circuits, the payload casts
            /// run only when both sides are the same case, so mixed cases give false instead of a
            /// cast failure.
            /// </summary>
            public bool Equals(object obj, System.Collections.IEqualityComparer comp) {
                if (this != null) {
                    Action action = obj as Action;
                    if (action != null) {
                        return (((this is _Consume) ? (2) : (this is Attack ? (1) : 0))
                            == ((action is _Consume) ? (2) : (action is Attack ? (1) : 0)))
                            && ((this is GoTo) ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, ((GoTo)(object)this).item, ((GoTo)(object)action).item)
                                              : ((this is Attack) ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IUnit>(comp, ((Attack)(object)this).item, ((Attack)(object)action).item) : true));
                    }
                    return false;
                }
                return obj == null;
            }

            /// <summary>
            /// Same case-then-payload check as the comparer overload, using F# generic equality for
            /// the Vec or IUnit payload; Consume matches Consume with no payload check.
            /// </summary>
            public bool Equals(Action obj) {
                if (this != null) {
                    if (obj != null) {
                        return (((this is _Consume) ? (2) : (this is Attack ? (1) : (0)))
                            == ((obj is _Consume) ? (2) : (obj is Attack ? (1) : (0))))
                            && ((this is GoTo) ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(((GoTo)(object)this).item, ((GoTo)(object)obj).item)
                                              : ((this is Attack) ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IUnit>(((Attack)(object)this).item, ((Attack)(object)obj).item) : true));
                    }
                    return false;
                }
                return obj == null;
            }

            /// <summary>
            /// A null or non-Action argument returns false.
            /// </summary>
            public sealed override bool Equals(object obj) {
                Action action = obj as Action;
                if (action != null) {
                    return this.Equals(action);
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Exposes a ranged unit's body, attack and particle cooldowns and AI state machine as proxies,
    /// so each can be read or replaced to yield a new T.
    /// </summary>
    public interface IRanged<T> {
        Proxy<T, FlyingBody> Body { get; }
        Proxy<T, CooldownCore> Cooldown { get; }
        Proxy<T, CooldownCore> ParticleCooldown { get; }
        Proxy<T, Telnobex.Behavior.DomainTypes.StateMachine<Unit, UnitAi.Context, RangedAI.Action>> Ai { get; }

        Microsoft.Xna.Framework.Graphics.Texture2D ParticleTexture { get; }
        Team Team { get; }
    }


    /// <summary>
    /// Supplies what a projectile launcher reads: the cooldown proxy, position, damage and speed.
    /// </summary>
    public interface IWithProjectileLauncher<T> {
        Proxy<T, CooldownCore> Cooldown { get; }
        Vec Pos { get; }
        int Damage { get; }
        double Speed { get; }
    }

    /// <summary>
    /// Buffs are held as an F# list of buff and number pairs, replaced as a whole through the
    /// proxy.
    /// </summary>
    public interface IWithBuffs<T> {
        Proxy<T, FSharpList<Tuple<Buff, double>>> Buffs { get; }
    }

    /// <summary>
    /// Gives access to the unit itself as an IUnit.
    /// </summary>
    public interface IWithThis {
        IUnit This { get; }
    }

    /// <summary>
    /// Exposes the ability queue as a proxy, so queuing produces a new T through Set or Map.
    /// </summary>
    public interface IWithQueue<T> {
        Proxy<T, Queue> Queue { get; }
    }

    /// <summary>
    /// Energy is read and replaced through the proxy, with MaxEnergy exposed beside it.
    /// </summary>
    public interface IEnergy<T> {
        Proxy<T, double> Energy { get; }
        double MaxEnergy { get; }
    }
}
