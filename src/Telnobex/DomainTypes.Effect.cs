/*
 * Holds part of an F# discriminated union of game effects, built as an abstract Effect base with
 * one nested subclass per case and an integer tag that says which case an instance is. Static NewX
 * factories call the cases' internal constructors, and IsX properties test the tag. Each case
 * keeps its payload in readonly fields and exposes them through ItemN properties. Equality and
 * hashing switch on the tag, cast to the matching case and then compare or fold its fields, so two
 * effects are equal only when their tags match and every field matches. ToString and the debugger
 * display both use F# structured printf formatting.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Ability = Telnobex.Common.DomainTypes.Ability;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex
{
    public static partial class DomainTypes
    {
        public abstract partial class Effect : IEquatable<Effect>, IStructuralEquatable
        {
            /// <summary>
            /// The attribute marks this as union case 4, the tag that IsTransferMinerals and the
            /// equality and hash switches use for TransferMinerals. Arguments are stored in the
            /// same order: the mineral amount as item1, then two units.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
            public static Effect NewTransferMinerals(int item1, IUnit item2, IUnit item3) => new Effect.TransferMinerals(item1, item2, item3);

            /// <summary>
            /// Hidden from debugger views; tests only the tag, so it costs no type check.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsTransferMinerals => Tag == 4;

            /// <summary>
            /// Union case 5 stores the unit first and the integer second, the reverse of
            /// TransferMinerals, whose integer comes first.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
            public static Effect NewDamage(IUnit item1, Int32 item2) => new Effect.Damage(item1, item2);

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsDamage => Tag == 5;

            /// <summary>
            /// Union case 6 pairs an IProducer with a BuildQueueTask; equality compares the task
            /// through its own Equals.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
            public static Effect NewProduce(IProducer item1, BuildQueueTask item2) => new Effect.Produce(item1, item2);

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsProduce => Tag == 6;

            /// <summary>
            /// Union case 7 carries only the producer, so two CancelProduction effects are equal
            /// exactly when their producers are.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
            public static Effect NewCancelProduction(IProducer item) => new Effect.CancelProduction(item);

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCancelProduction => Tag == 7;

            /// <summary>
            /// Union case 8 wraps a Notification, which is compared and hashed through its own
            /// structural members.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
            public static Effect NewNotify(Notification item) => new Effect.Notify(item);

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsNotify => Tag == 8;

            /// <summary>
            /// Union case 9 is the only case with a double field. The switches send every tag they
            /// do not list to this case in their default branch.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
            public static Effect NewBuff(IUnit item1, DomainTypes.Buff item2, Double item3) => new Effect.Buff(item1, item2, item3);

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsBuff => Tag == 9;

            /// <summary>
            /// Tag values, as the casts in the equality switch assign them: 0 Spawn, 1 TryLock, 2
            /// Unlock, 3 YieldMinerals, 4 TransferMinerals, 5 Damage, 6 Produce, 7
            /// CancelProduction, 8 Notify, 9 Buff.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public int Tag => _tag;

            /// <summary>
            /// Named in the DebuggerDisplay attribute of each case class, so the debugger shows an
            /// effect as F# %A formatted text rather than as a bare type name.
            /// </summary>
            [SpecialName]
            [DebuggerNonUserCode]
            internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Effect, string>>(
                new PrintfFormat<FSharpFunc<Effect, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);

            /// <summary>
            /// Builds the text through F# printf with the %+A structured format, so nested lists,
            /// tuples and records in the payload are printed by content.
            /// </summary>
            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Effect, string>>(
                new PrintfFormat<FSharpFunc<Effect, string>, Microsoft.FSharp.Core.Unit, string, string, Effect>("%+A")).Invoke(this);

            /// <summary>
            /// Each case seeds hash with its tag number and then folds its fields from last to
            /// first with hash = -1640531527 + (fieldHash + (hash &lt;&lt; 6) + (hash &gt;&gt; 2)).
            /// The arithmetic wraps on overflow in C#'s default unchecked context. Because the tag
            /// is the seed, cases with equal payloads still get different codes. Fields that have
            /// their own structural hashing receive the comparer, so lists and records are hashed
            /// by content.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    int hash;
                    switch (this.Tag)
                    {
                        case 0:
                            Effect.Spawn spawn = (Effect.Spawn)this;
                            // Spawn's seed is 0, and (0 << 6) + (0 >> 2) is 0, so after the first
                            // step hash is just -1640531527 plus item2's hash.
                            hash = 0;
                            hash = -1640531527 + (spawn.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            // Fields are folded in reverse order, so item1 goes in last.
                            hash = -1640531527 + (spawn.item1.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 1:
                            Effect.TryLock tryLock = (Effect.TryLock)this;
                            hash = 1;
                            // The unit references are hashed through F# generic hashing with the
                            // given comparer rather than by calling GetHashCode on the interface
                            // directly.
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, tryLock.item2) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, tryLock.item1) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 2:
                            Effect.Unlock unlock = (Effect.Unlock)this;
                            hash = 2;
                            // Worked example: the seed is 2, and (2 << 6) + (2 >> 2) = 128 + 0, so
                            // the result is -1640531527 + h(item) + 128.
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, unlock.item) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 3:
                            Effect.YieldMinerals yieldMinerals = (Effect.YieldMinerals)this;
                            hash = 3;
                            // Worked example: for an item of 10 the seed is 3, and (3 << 6) + (3
                            // >> 2) = 192, so the hash is -1640531527 + 10 + 192 = -1640531325. An
                            // int field acts as its own hash.
                            hash = -1640531527 + (yieldMinerals.item + ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 4:
                            Effect.TransferMinerals transferMinerals = (Effect.TransferMinerals)this;
                            hash = 4;
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, transferMinerals.item3) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, transferMinerals.item2) + ((hash << 6) + (hash >> 2)));
                            // The int amount is folded in last and unchanged, so two transfers
                            // between the same units with different amounts hash differently.
                            hash = -1640531527 + (transferMinerals.item1 + ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 5:
                            Effect.Damage damage = (Effect.Damage)this;
                            hash = 5;
                            // For Damage the int comes after the unit, so it is folded in first,
                            // in keeping with the last-to-first order.
                            hash = -1640531527 + (damage.item2 + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, damage.item1) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 6:
                            Effect.Produce produce = (Effect.Produce)this;
                            hash = 6;
                            hash = -1640531527 + (produce.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IProducer>(comp, produce.item1) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 7:
                            Effect.CancelProduction cancelProduction = (Effect.CancelProduction)this;
                            hash = 7;
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IProducer>(comp, cancelProduction.item) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        case 8:
                            Effect.Notify notify = (Effect.Notify)this;
                            hash = 8;
                            hash = -1640531527 + (notify.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        // Any tag not listed above is taken to be Buff (9), so the cast holds only
                        // while the tags stay within 0 to 9.
                        default:
                            Effect.Buff buff = (Effect.Buff)this;
                            hash = 9;
                            // The double is hashed with the comparer so that the hash agrees with
                            // F# generic equality on floats.
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Double>(comp,
                                buff.item3) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (buff.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, buff.item1) + ((hash << 6) + (hash >> 2)));
                            return hash;
                    }
                }
                return 0;
            }

            /// <summary>
            /// The parameterless overload uses the F# generic equality comparer, so dictionaries
            /// and hash sets get content-based hashes that match the comparer overload.
            /// </summary>
            public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            /// <summary>
            /// Equals that takes a comparer: a non-Effect argument gives false, and differing tags
            /// give false before any cast, so each case branch may cast both sides to the same
            /// subclass.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    if (obj is Effect other)
                    {
                        // The tags are compared by reading the backing field on both instances,
                        // which skips the property call.
                        int tag = _tag;
                        int otherTag = other._tag;
                        if (tag == otherTag)
                            switch (this.Tag)
                            {
                                case 0:
                                    Effect.Spawn spawn = (Effect.Spawn)this;
                                    Effect.Spawn otherSpawn = (Effect.Spawn)other;
                                    // Spawn passes the comparer on to DomainTypes.Spawn's own
                                    // Equals and to the list's element-by-element Equals.
                                    return spawn.item1.Equals(otherSpawn.item1, comp) && spawn.item2.Equals(otherSpawn.item2, comp);
                                case 1:
                                    Effect.TryLock tryLock = (Effect.TryLock)this;
                                    Effect.TryLock otherTryLock = (Effect.TryLock)other;
                                    // Both units must match, in order, so TryLock(a, b) is not
                                    // equal to TryLock(b, a).
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, tryLock.item1, otherTryLock.item1) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, tryLock.item2, otherTryLock.item2);
                                case 2:
                                    Effect.Unlock unlock = (Effect.Unlock)this;
                                    Effect.Unlock otherUnlock = (Effect.Unlock)other;
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, unlock.item, otherUnlock.item);
                                case 3:
                                    Effect.YieldMinerals yieldMinerals = (Effect.YieldMinerals)this;
                                    Effect.YieldMinerals otherYieldMinerals = (Effect.YieldMinerals)other;
                                    return yieldMinerals.item == otherYieldMinerals.item;
                                case 4:
                                    Effect.TransferMinerals transferMinerals = (Effect.TransferMinerals)this;
                                    Effect.TransferMinerals otherTransferMinerals = (Effect.TransferMinerals)other;
                                    // The int amount is compared first, and && short-circuits, so
                                    // the unit comparisons run only when the amounts already
                                    // match.
                                    return transferMinerals.item1 == otherTransferMinerals.item1
                                            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, transferMinerals.item2, otherTransferMinerals.item2)
                                            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, transferMinerals.item3, otherTransferMinerals.item3);
                                case 5:
                                    Effect.Damage damage = (Effect.Damage)this;
                                    Effect.Damage otherDamage = (Effect.Damage)other;
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, damage.item1, otherDamage.item1)
                                            && damage.item2 == otherDamage.item2;
                                case 6:
                                    Effect.Produce produce = (Effect.Produce)this;
                                    Effect.Produce otherProduce = (Effect.Produce)other;
                                    // The producer is compared first and the task is compared only
                                    // when the producers match.
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, produce.item1, otherProduce.item1) && produce.item2.Equals(otherProduce.item2, comp);
                                case 7:
                                    Effect.CancelProduction cancelProduction = (Effect.CancelProduction)this;
                                    Effect.CancelProduction otherCancelProduction = (Effect.CancelProduction)other;
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, cancelProduction.item, otherCancelProduction.item);
                                case 8:
                                    Effect.Notify notify = (Effect.Notify)this;
                                    Effect.Notify otherNotify = (Effect.Notify)other;
                                    return notify.item.Equals(otherNotify.item, comp);
                                default:
                                    Effect.Buff buff = (Effect.Buff)this;
                                    Effect.Buff otherBuff = (Effect.Buff)other;
                                    // Buff compares its unit, then its Buff payload through its
                                    // comparer-aware Equals, then its double amount with ==.
                                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, buff.item1, otherBuff.item1) && buff.item2.Equals(
                                        otherBuff.item2, comp) && buff.item3 == otherBuff.item3;
                            }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return (obj != null) ? false : true;
            }

            /// <summary>
            /// The typed Equals uses F# equivalence-relation equality (the ER intrinsics) without
            /// an outside comparer, and it is what the override of Equals(object) calls.
            /// </summary>
            public bool Equals(Effect obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int tag = _tag;
                        int otherTag = obj._tag;
                        // As in the comparer overload, a tag mismatch returns false before any
                        // cast.
                        if (tag == otherTag)
                            switch (this.Tag)
                            {
                                case 0:
                                    Effect.Spawn spawn = (Effect.Spawn)this;
                                    Effect.Spawn otherSpawn = (Effect.Spawn)obj;
                                    // Spawn's item1 uses its plain Equals, and the list of ability
                                    // tuples is compared element by element with ER semantics.
                                    return spawn.item1.Equals(otherSpawn.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(spawn.item2, otherSpawn.item2);
                                case 1:
                                    Effect.TryLock tryLock = (Effect.TryLock)this;
                                    Effect.TryLock otherTryLock = (Effect.TryLock)obj;
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(tryLock.item1, otherTryLock.item1) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(tryLock.item2, otherTryLock.item2);
                                case 2:
                                    Effect.Unlock unlock = (Effect.Unlock)this;
                                    Effect.Unlock otherUnlock = (Effect.Unlock)obj;
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(unlock.item,
                                        otherUnlock.item);
                                case 3:
                                    Effect.YieldMinerals yieldMinerals = (Effect.YieldMinerals)this;
                                    Effect.YieldMinerals otherYieldMinerals = (Effect.YieldMinerals)obj;
                                    return yieldMinerals.item == otherYieldMinerals.item;
                                case 4:
                                    Effect.TransferMinerals transferMinerals = (Effect.TransferMinerals)this;
                                    Effect.TransferMinerals otherTransferMinerals = (Effect.TransferMinerals)obj;
                                    // Same order as the comparer overload: the amount first, then
                                    // the source and target units.
                                    return transferMinerals.item1 == otherTransferMinerals.item1
                                            && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(transferMinerals.item2, otherTransferMinerals.item2)
                                            && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(transferMinerals.item3, otherTransferMinerals.item3);
                                case 5:
                                    Effect.Damage damage = (Effect.Damage)this;
                                    Effect.Damage otherDamage = (Effect.Damage)obj;
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(damage.item1, otherDamage.item1)
                                            && damage.item2 == otherDamage.item2;
                                case 6:
                                    Effect.Produce produce = (Effect.Produce)this;
                                    Effect.Produce otherProduce = (Effect.Produce)obj;
                                    // The task is compared with its typed Equals only after the
                                    // producers match.
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(produce.item1, otherProduce.item1) && produce.item2.Equals(otherProduce.item2);
                                case 7:
                                    Effect.CancelProduction cancelProduction = (Effect.CancelProduction)this;
                                    Effect.CancelProduction otherCancelProduction = (Effect.CancelProduction)obj;
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(cancelProduction.item, otherCancelProduction.item);
                                case 8:
                                    Effect.Notify notify = (Effect.Notify)this;
                                    Effect.Notify otherNotify = (Effect.Notify)obj;
                                    return notify.item.Equals(otherNotify.item);
                                default:
                                    Effect.Buff buff = (Effect.Buff)this;
                                    Effect.Buff otherBuff = (Effect.Buff)obj;
                                    // Two NaN amounts count as equal here, so a Buff effect
                                    // holding NaN still equals itself under this method.
                                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(buff.item1, otherBuff.item1) && buff.item2.Equals(otherBuff.item2)
                                            && (buff.item3 == otherBuff.item3 || (Double.IsNaN(buff.item3) && Double.IsNaN(otherBuff.item3)));
                            }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return (obj != null) ? false : true;
            }

            /// <summary>
            /// Any non-Effect argument, null included, returns false; any Effect is handed to the
            /// typed Equals.
            /// </summary>
            public sealed override bool Equals(object obj) => obj is Effect objEffect && Equals(objEffect);

            /// <summary>
            /// The case with tag 0. Its constructor is internal, so code outside the assembly
            /// builds Spawn effects through the union's factory method and tells them apart by Tag
            /// or IsSpawn.
            /// </summary>
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(SpawnDebugView))]
            [Serializable]
            public class Spawn : Effect
            {
                /// <summary>
                /// A DomainTypes.Spawn value, a different type from this nested class despite the
                /// shared name. It is hidden from debugger browsing, and the type proxy shows the
                /// payload instead.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly DomainTypes.Spawn item1;

                /// <summary>
                /// An immutable F# list of (scheduling, ability, vector) tuples, compared element
                /// by element in Equals.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<Tuple<AbilityScheduling, Ability, Vec>> item2;

                /// <summary>
                /// Passes tag 0 to the base class, which Tag, the IsX properties and every equality
                /// and hash switch read.
                /// </summary>
                [DebuggerNonUserCode]
                internal Spawn(DomainTypes.Spawn item1, FSharpList<Tuple<AbilityScheduling, Ability, Vec>> item2) : base(0)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                /// <summary>
                /// The mapping attribute records union case 0, field 0, so F# reflection and
                /// printing can map this property back to the first case field.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                [DebuggerNonUserCode]
                public DomainTypes.Spawn Item1 => this.item1;

                /// <summary>
                /// Mapped as field 1 of case 0; it returns the stored list as is, without copying
                /// it.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
                [DebuggerNonUserCode]
                public FSharpList<Tuple<AbilityScheduling, Ability, Vec>> Item2 => this.item2;
            }

            /// <summary>
            /// The case with tag 1; it holds two unit references, whose order matters for equality.
            /// </summary>
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(TryLockDebugView))]
            [Serializable]
            public class TryLock : Effect
            {
                /// <summary>
                /// First unit, compared and hashed through F# generic equality on IUnit.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly IUnit item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly IUnit item2;

                /// <summary>
                /// Passes tag 1 to the base class; the switches use this tag to cast an Effect to
                /// TryLock.
                /// </summary>
                [DebuggerNonUserCode]
                internal TryLock(IUnit item1, IUnit item2) : base(1)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                /// <summary>
                /// Mapped as case 1, field 0.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                [DebuggerNonUserCode]
                public IUnit Item1 => this.item1;

                /// <summary>
                /// Mapped as case 1, field 1.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
                [DebuggerNonUserCode]
                public IUnit Item2 => this.item2;
            }

            /// <summary>
            /// The case with tag 2; it carries a single unit and is equal to another Unlock only
            /// when that unit is equal.
            /// </summary>
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(UnlockDebugView))]
            [Serializable]
            public class Unlock : Effect
            {
                /// <summary>
                /// The only payload of this case, hashed with seed 2 in GetHashCode.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly IUnit item;

                /// <summary>
                /// Passes tag 2 to the base class, so IsX checks and the equality switch recognise
                /// the instance as Unlock.
                /// </summary>
                [DebuggerNonUserCode]
                internal Unlock(IUnit item) : base(2) => this.item = item;

                /// <summary>
                /// The single field is mapped as case 2, field 0, and the property is named Item
                /// instead of Item1 because the case has one field.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
                [DebuggerNonUserCode]
                public IUnit Item => this.item;
            }
        }
    }
}
