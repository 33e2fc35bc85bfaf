/*
 * Defines DiffResult, a two-case union whose Removed case carries one int and whose Added case
 * carries an int plus a payload of type t. The abstract base holds the factory methods, case
 * tests, Tag, formatting and all the equality, hashing and ordering members. The nested Removed
 * and Added classes only store their fields, and the two debug view classes expose those fields to
 * a debugger. The comparison and equality members check in the same order: null first, then the
 * case tag, then the int, then the payload through F# generic comparison, equality or hashing.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

namespace Telnobex.Extensions
{
    [AutoOpen]
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class DomainTypes
    {
        /// <summary>
        /// Abstract base of the union; a value is either a Removed or an Added instance. The
        /// structural members below tell the cases apart by testing for Added, so anything that is
        /// not Added is handled as Removed.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.SumType)]
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public abstract class DiffResult<t> : IEquatable<DiffResult<t>>, System.Collections.IStructuralEquatable, IComparable, IComparable<DiffResult<t>>, System.Collections.IStructuralComparable
        {
            /// <summary>
            /// Internal, so code outside this assembly cannot derive new cases; values are built
            /// through NewRemoved and NewAdded.
            /// </summary>
            [DebuggerNonUserCode]
            internal DiffResult()
            {
            }

            /// <summary>
            /// Builds the Removed case (union case 0) from its int; the result is typed as the
            /// base, so callers branch on IsRemoved, IsAdded or Tag.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            public static DiffResult<t> NewRemoved(int item)
            {
                return new DiffResult<t>.Removed(item);
            }

            /// <summary>
            /// Type test on the concrete class, true for Removed instances.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsRemoved
            {
                [DebuggerNonUserCode]
                get
                {
                    return this is DiffResult<t>.Removed;
                }
            }

            /// <summary>
            /// Builds the Added case (union case 1) from an int and a payload; the payload is
            /// stored as given, including a null reference.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            public static DiffResult<t> NewAdded(int item1, t item2)
            {
                return new DiffResult<t>.Added(item1, item2);
            }

            /// <summary>
            /// Type test on the concrete class; Tag and the comparison and equality members reuse
            /// the same test.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsAdded
            {
                [DebuggerNonUserCode]
                get
                {
                    return this is DiffResult<t>.Added;
                }
            }

            /// <summary>
            /// Case number as declared on NewRemoved and NewAdded: 1 for Added and 0 for everything
            /// else, so a Removed value gives 0.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Tag
            {
                [DebuggerNonUserCode]
                get
                {
                    bool isAdded = this.IsAdded;
                    int result;
                    if (isAdded)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                    return result;
                }
            }
            
            
            /// <summary>
            /// Backs the DebuggerDisplay attribute by rendering the value through F# printf with
            /// the %+0.8A format, so the debugger shows the case and its fields rather than the
            /// type name.
            /// </summary>
            [DebuggerNonUserCode]
            internal object __DebugDisplay()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DomainTypes.DiffResult<t>, string>>(new PrintfFormat<FSharpFunc<DomainTypes.DiffResult<t>, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
            }
            /// <summary>
            /// Uses the same F# structured %A formatting as the debugger display, with the %+A
            /// flags and no precision, so the text names the case and its fields, for example
            /// Removed 3.
            /// </summary>
            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DomainTypes.DiffResult<t>, string>>(new PrintfFormat<FSharpFunc<DomainTypes.DiffResult<t>, string>, Microsoft.FSharp.Core.Unit, string, string, DomainTypes.DiffResult<t>>("%+A")).Invoke(this);
            }
            /// <summary>
            /// Orders values first by case, with Removed before Added, then by the int, and then,
            /// for two Added values, by the payload using F# generic comparison. Example: Removed 9
            /// against Added 0 gives a negative result from the tags alone, while Added (2, x)
            /// against Added (2, y) reaches the payload comparison.
            /// </summary>
            public int CompareTo(DiffResult<t> obj)
            {
                // A null left side sorts before any non-null value and equals a null right side.
                if (this == null)
                {
                    bool flag = obj != null;
                    if (flag)
                    {
                        return -1;
                    }
                    return 0;
                }
                else
                {
                    // A null right side sorts after any non-null left side.
                    bool flag = obj == null;
                    if (flag)
                    {
                        return 1;
                    }
                    // Turns each side's case into its tag, 1 for Added and 0 for Removed, so that
                    // differing cases are settled by comparing the two tags.
                    DiffResult<t> diffResult = this;
                    bool flag2 = diffResult is DiffResult<t>.Added;
                    int num;
                    if (flag2)
                    {
                        num = 1;
                    }
                    else
                    {
                        num = 0;
                    }
                    DiffResult<t> source = obj;
                    bool flag3 = source is DiffResult<t>.Added;
                    int num2;
                    if (flag3)
                    {
                        num2 = 1;
                    }
                    else
                    {
                        num2 = 0;
                    }
                    int num3 = num.CompareTo(num2);
                    bool flag4 = num3 == 0;
                    int result;
                    if (flag4)
                    {
                        // The tags are equal here, so when this is Removed the other side is
                        // Removed too and the as cast cannot give null.
                        DiffResult<t>.Removed removed = this as DiffResult<t>.Removed;
                        DiffResult<t>.Removed removed2;
                        System.Collections.IComparer gcomparer;
                        int i;
                        int j;
                        if (removed != null)
                        {
                            removed2 = (obj as DiffResult<t>.Removed);
                            gcomparer = LanguagePrimitives.GenericComparer;
                            i = removed.item;
                            j = removed2.item;
                            // Compares the ints with explicit branches that give -1, 0 or 1 rather
                            // than a difference, which cannot overflow for extreme pairs such as
                            // int.MinValue against int.MaxValue.
                            if (i < j)
                            {
                                result = -1;
                            }
                            else
                            {
                                if (i > j)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                        }
                        else
                        {
                            // Both sides are Added here, so the direct casts cannot throw.
                            DiffResult<t>.Added added = (DiffResult<t>.Added)this;
                            DiffResult<t>.Added added2 = (DiffResult<t>.Added)obj;
                            gcomparer = LanguagePrimitives.GenericComparer;
                            j = added.item1;
                            int num4 = added2.item1;
                            if (j < num4)
                            {
                                i = -1;
                            }
                            else
                            {
                                if (j > num4)
                                {
                                    i = 1;
                                }
                                else
                                {
                                    i = 0;
                                }
                            }
                            // A nonzero int result decides the order; only equal ints fall through
                            // to the payload.
                            if (i < 0)
                            {
                                result = i;
                            }
                            else
                            {
                                if (i > 0)
                                {
                                    result = i;
                                }
                                else
                                {
                                    // t carries no comparison constraint on this class, so whether
                                    // the payload can be ordered is decided at run time by the
                                    // generic comparer.
                                    gcomparer = LanguagePrimitives.GenericComparer;
                                    t item = added.item2;
                                    t item2 = added2.item2;
                                    result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<t>(gcomparer, item, item2);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The cases differ: the tag comparison stands, negative when this is
                        // Removed and the other side is Added, positive the other way round.
                        result = num3;
                    }
                    return result;
                }
            }
            /// <summary>
            /// Non-generic IComparable entry point; the cast throws InvalidCastException when obj
            /// is not a DiffResult&lt;t&gt;, and a null obj reaches the typed overload, which sorts
            /// it first.
            /// </summary>
            public int CompareTo(object obj)
            {
                return this.CompareTo((DiffResult<t>)obj);
            }
            /// <summary>
            /// Same ordering as the typed CompareTo, except that the payloads of two Added values
            /// with equal ints are compared through the supplied comparer.
            /// </summary>
            public int CompareTo(object obj, System.Collections.IComparer comp)
            {
                // The cast comes before the null checks, so a non-DiffResult argument throws
                // InvalidCastException rather than being ordered.
                DiffResult<t> diffResult = (DiffResult<t>)obj;
                if (this == null)
                {
                    bool flag = diffResult != null;
                    if (flag)
                    {
                        return -1;
                    }
                    return 0;
                }
                else
                {
                    bool flag2 = diffResult == null;
                    if (flag2)
                    {
                        return 1;
                    }
                    DiffResult<t> diffResult2 = this;
                    bool flag3 = diffResult2 is DiffResult<t>.Added;
                    int num;
                    if (flag3)
                    {
                        num = 1;
                    }
                    else
                    {
                        num = 0;
                    }
                    DiffResult<t> source = diffResult;
                    bool flag4 = source is DiffResult<t>.Added;
                    int num2;
                    if (flag4)
                    {
                        num2 = 1;
                    }
                    else
                    {
                        num2 = 0;
                    }
                    int num3 = num.CompareTo(num2);
                    bool flag5 = num3 == 0;
                    int result;
                    if (flag5)
                    {
                        DiffResult<t>.Removed removed = this as DiffResult<t>.Removed;
                        DiffResult<t>.Removed removed2;
                        int i;
                        int j;
                        if (removed != null)
                        {
                            removed2 = (diffResult as DiffResult<t>.Removed);
                            i = removed.item;
                            j = removed2.item;
                            if (i < j)
                            {
                                result = -1;
                            }
                            else
                            {
                                if (i > j)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                        }
                        else
                        {
                            DiffResult<t>.Added added = (DiffResult<t>.Added)this;
                            DiffResult<t>.Added added2 = (DiffResult<t>.Added)diffResult;
                            j = added.item1;
                            int num4 = added2.item1;
                            if (j < num4)
                            {
                                i = -1;
                            }
                            else
                            {
                                if (j > num4)
                                {
                                    i = 1;
                                }
                                else
                                {
                                    i = 0;
                                }
                            }
                            if (i < 0)
                            {
                                result = i;
                            }
                            else
                            {
                                if (i > 0)
                                {
                                    result = i;
                                }
                                else
                                {
                                    t item = added.item2;
                                    t item2 = added2.item2;
                                    // Only this step uses comp; tags and ints are ordered by fixed
                                    // rules whatever comparer is passed.
                                    result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<t>(comp, item, item2);
                                }
                            }
                        }
                    }
                    else
                    {
                        result = num3;
                    }
                    return result;
                }
            }
            /// <summary>
            /// Hashes the payload with the supplied equality comparer and everything else with
            /// plain int arithmetic. It agrees with Equals(object, IEqualityComparer), since equal
            /// values share a case, an int and a comparer-equal payload. A null receiver hashes to
            /// 0.
            /// </summary>
            public int GetHashCode(System.Collections.IEqualityComparer comp)
            {
                if (this != null)
                {
                    int num = 0;
                    DiffResult<t>.Removed removed = this as DiffResult<t>.Removed;
                    int result;
                    if (removed != null)
                    {
                        // The case tag 0 seeds the mix and contributes nothing for Removed, so the
                        // hash is the constant plus the int. Example: Removed 5 hashes to
                        // -1640531527 + 5 = -1640531522.
                        num = 0;
                        result = -1640531527 + (removed.item + ((num << 6) + (num >> 2)));
                    }
                    else
                    {
                        DiffResult<t>.Added added = (DiffResult<t>.Added)this;
                        // Added seeds the mix with its tag 1; each step adds a value to the
                        // constant plus the running hash shifted left by 6 and right by 2.
                        num = 1;
                        int num2 = -1640531527;
                        t item = added.item2;
                        // The payload is mixed in first, through comp, and item1 last; the int
                        // sums wrap on overflow unless the project compiles with checked
                        // arithmetic.
                        num = num2 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<t>(comp, item) + ((num << 6) + (num >> 2)));
                        result = -1640531527 + (added.item1 + ((num << 6) + (num >> 2)));
                    }
                    return result;
                }
                return 0;
            }
            /// <summary>
            /// Routes the payload through F#'s default GenericEqualityComparer; it is sealed, so
            /// the case classes cannot replace it.
            /// </summary>
            public sealed override int GetHashCode()
            {
                return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }
            /// <summary>
            /// Structural equality for IStructuralEquatable: false for any obj that is not a
            /// DiffResult&lt;t&gt;, null included, and false for differing cases. Otherwise the
            /// ints are compared with ==, and for Added the payloads are compared through comp.
            /// </summary>
            public bool Equals(object obj, System.Collections.IEqualityComparer comp)
            {
                bool result;
                if (this != null)
                {
                    DiffResult<t> diffResult = obj as DiffResult<t>;
                    if (diffResult != null)
                    {
                        DiffResult<t> diffResult2 = this;
                        bool flag = diffResult2 is DiffResult<t>.Added;
                        int num;
                        if (flag)
                        {
                            num = 1;
                        }
                        else
                        {
                            num = 0;
                        }
                        DiffResult<t> source = diffResult;
                        bool flag2 = source is DiffResult<t>.Added;
                        int num2;
                        if (flag2)
                        {
                            num2 = 1;
                        }
                        else
                        {
                            num2 = 0;
                        }
                        // The tag comparison only checks whether the cases match; unlike in
                        // CompareTo, its sign is not used.
                        int num3 = num.CompareTo(num2);
                        bool flag3 = num3 == 0;
                        if (flag3)
                        {
                            DiffResult<t>.Removed removed = this as DiffResult<t>.Removed;
                            DiffResult<t>.Removed removed2;
                            if (removed != null)
                            {
                                removed2 = (diffResult as DiffResult<t>.Removed);
                                result = (removed.item == removed2.item);
                            }
                            else
                            {
                                DiffResult<t>.Added added = (DiffResult<t>.Added)this;
                                DiffResult<t>.Added added2 = (DiffResult<t>.Added)diffResult;
                                // The int is checked first, so the comparer is consulted only when
                                // the ints agree.
                                bool flag4 = added.item1 == added2.item1;
                                if (flag4)
                                {
                                    t item = added.item2;
                                    t item2 = added2.item2;
                                    result = LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<t>(comp, item, item2);
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    // Reached only for a null receiver, which is equal exactly when obj is null
                    // too.
                    result = (obj == null);
                }
                return result;
            }
            /// <summary>
            /// IEquatable form with the same case, int and payload checks as the comparer overload,
            /// but the payload goes through F# ER-mode generic equality, which treats a floating
            /// NaN as equal to itself.
            /// </summary>
            public bool Equals(DiffResult<t> obj)
            {
                bool result;
                if (this != null)
                {
                    if (obj != null)
                    {
                        DiffResult<t> diffResult = this;
                        bool flag = diffResult is DiffResult<t>.Added;
                        int num;
                        if (flag)
                        {
                            num = 1;
                        }
                        else
                        {
                            num = 0;
                        }
                        DiffResult<t> source = obj;
                        bool flag2 = source is DiffResult<t>.Added;
                        int num2;
                        if (flag2)
                        {
                            num2 = 1;
                        }
                        else
                        {
                            num2 = 0;
                        }
                        int num3 = num.CompareTo(num2);
                        bool flag3 = num3 == 0;
                        if (flag3)
                        {
                            DiffResult<t>.Removed removed = this as DiffResult<t>.Removed;
                            DiffResult<t>.Removed removed2;
                            if (removed != null)
                            {
                                removed2 = (obj as DiffResult<t>.Removed);
                                result = (removed.item == removed2.item);
                            }
                            else
                            {
                                DiffResult<t>.Added added = (DiffResult<t>.Added)this;
                                DiffResult<t>.Added added2 = (DiffResult<t>.Added)obj;
                                bool flag4 = added.item1 == added2.item1;
                                if (flag4)
                                {
                                    t item = added.item2;
                                    t item2 = added2.item2;
                                    result = LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<t>(item, item2);
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = (obj == null);
                }
                return result;
            }
            /// <summary>
            /// Object.Equals override: a null or other-typed obj gives false; otherwise it defers
            /// to the typed Equals and so uses the same ER payload equality.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                DiffResult<t> diffResult = obj as DiffResult<t>;
                bool result;
                if (diffResult != null)
                {
                    result = this.Equals(diffResult);
                }
                else
                {
                    result = false;
                }
                return result;
            }

            /// <summary>
            /// Removed case: holds a single int fixed at construction; its constructor is internal,
            /// so outside code obtains it only through NewRemoved.
            /// </summary>
            [DebuggerDisplay("{__DebugDisplay(),nq}"), DebuggerTypeProxy(typeof(DomainTypes.DiffResult<>.RemovedDebugView))]
            [Serializable]
            public class Removed : DomainTypes.DiffResult<t>
            {
                /// <summary>
                /// The base's structural members read this field directly, not through Item, and it
                /// is hidden from the debugger in favour of the proxy.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal readonly int item;

                [DebuggerNonUserCode] internal Removed(int item)
                {
                    this.item = item;
                }

                /// <summary>
                /// Public read-only view of the stored int; the mapping attribute marks it as field
                /// 0 of case 0.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                [DebuggerNonUserCode]
                public int Item
                {
                    [DebuggerNonUserCode] get
                    {
                        return this.item;
                    }
                }
            }

            /// <summary>
            /// Added case: holds an int and a payload, both readonly and assigned once in the
            /// internal constructor that NewAdded calls.
            /// </summary>
            [DebuggerDisplay("{__DebugDisplay(),nq}"), DebuggerTypeProxy(typeof(DomainTypes.DiffResult<>.AddedDebugView))]
            [Serializable]
            public class Added : DomainTypes.DiffResult<t>
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal readonly int item1;
                /// <summary>
                /// Readonly only fixes which object is held; a mutable payload can still change
                /// afterwards, and that change would shift its hash and equality.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal readonly t item2;

                [DebuggerNonUserCode] internal Added(int item1, t item2)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                /// <summary>
                /// Field 0 of case 1; in ordering it is compared before the payload.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                [DebuggerNonUserCode]
                public int Item1
                {
                    [DebuggerNonUserCode] get
                    {
                        return this.item1;
                    }
                }

                /// <summary>
                /// Field 1 of case 1, returned as stored; it decides ordering and equality only
                /// between Added values whose Item1 is equal.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
                [DebuggerNonUserCode]
                public t Item2
                {
                    [DebuggerNonUserCode] get
                    {
                        return this.item2;
                    }
                }
            }

            /// <summary>
            /// Debugger proxy named by the Removed class's DebuggerTypeProxy attribute; the
            /// debugger builds it around the inspected value and shows its Item property in place
            /// of the hidden field.
            /// </summary>
            internal class RemovedDebugView
            {
                /// <summary>
                /// The inspected value, kept so that Item can read its internal field; it is hidden
                /// so the proxy shows only Item.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal DomainTypes.DiffResult<t>.Removed _obj;

                [DebuggerNonUserCode]
                public RemovedDebugView(DomainTypes.DiffResult<t>.Removed obj)
                {
                    this._obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                [DebuggerNonUserCode]
                public int Item
                {
                    [DebuggerNonUserCode] get
                    {
                        return _obj.item;
                    }
                }
            }
            
            /// <summary>
            /// Debugger proxy for Added, mirroring RemovedDebugView with Item1 and Item2 properties
            /// read from the wrapped value.
            /// </summary>
            internal class AddedDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal DomainTypes.DiffResult<t>.Added _obj;

                [DebuggerNonUserCode]
                public AddedDebugView(DomainTypes.DiffResult<t>.Added obj)
                {
                    this._obj = obj;
                }

                /// <summary>
                /// Reads the int straight from the wrapped value's internal field.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
                [DebuggerNonUserCode]
                public int Item1
                {
                    [DebuggerNonUserCode] get
                    {
                        return _obj.item1;
                    }
                }

                /// <summary>
                /// Reads the stored payload straight from the wrapped value; the debugger then
                /// expands it by its own display rules.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
                [DebuggerNonUserCode]
                public t Item2
                {
                    [DebuggerNonUserCode] get
                    {
                        return _obj.item2;
                    }
                }
            }
        }
    }
}
