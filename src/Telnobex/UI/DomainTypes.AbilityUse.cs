/*
 * Defines the F# union AbilityUse with two cases: Scheduled carries an AbilityScheduling and a
 * VecI, and Aim carries nothing and is one shared instance. AbilityUse also gets structural
 * equality, ordering and hashing that compare the case tag first and then the Scheduled fields.
 * Debugger proxy views for three Event cases expose each case's fields as Item properties and hide
 * the wrapped object. Part of the generic UIResponse<a> union is also here; its cases are told
 * apart by an integer tag stored at construction, and some cases are shared static instances.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using VecI = Telnobex.Common.DomainTypes.VecI;
using AbilityScheduling = Telnobex.Common.DomainTypes.AbilityScheduling;
using Ability = Telnobex.Common.DomainTypes.Ability;
using GroupEvent = Telnobex.Common.DomainTypes.GroupEvent;
using Severity = Telnobex.DomainTypes.Severity;

namespace Telnobex.UI
{
    using Unit = Microsoft.FSharp.Core.Unit;
    public static partial class DomainTypes
    {
        public abstract partial class Event : IEquatable<Event>, IStructuralEquatable, IComparable<Event>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Debugger proxy for the ButtonDown case: the debugger shows its three fields as Item1
            /// to Item3 instead of the raw item fields.
            /// </summary>
            [SpecialName]
            internal class ButtonDownDebugView
            {
                /// <summary>
                /// Hidden so the debugger lists only the Item properties and does not show the same
                /// wrapped value twice.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal ButtonDown _obj;

                [DebuggerNonUserCode]
                public ButtonDownDebugView(ButtonDown obj)
                {
                    this._obj = obj;
                }

                /// <summary>
                /// The second attribute argument is the case index within Event (2 for ButtonDown)
                /// and the third is the field's position in that case.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
                [DebuggerNonUserCode]
                public ButtonPress Item1 => this._obj.item1;

                [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
                [DebuggerNonUserCode]
                public FSharpSet<ButtonModifier> Item2 => this._obj.item2;

                [CompilationMapping(SourceConstructFlags.Field, 2, 2)]
                [DebuggerNonUserCode]
                public VecI Item3 => this._obj.item3;
            }
            /// <summary>
            /// Proxy for the Select case (index 3); its second field is a pair of VecI values,
            /// shown as one Tuple.
            /// </summary>
            [SpecialName]
            internal class SelectDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal Select _obj;

                [DebuggerNonUserCode]
                public SelectDebugView(Select obj)
                {
                    this._obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
                [DebuggerNonUserCode]
                public FSharpSet<ButtonModifier> Item1 => this._obj.item1;

                [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
                [DebuggerNonUserCode]
                public Tuple<VecI, VecI> Item2 => this._obj.item2;
            }
            /// <summary>
            /// Proxy for DoublePress (case index 4), with the same field layout as ButtonDown: a
            /// press, a modifier set and a VecI.
            /// </summary>
            [SpecialName]
            internal class DoublePressDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal DoublePress _obj;

                [DebuggerNonUserCode]
                public DoublePressDebugView(DoublePress obj)
                {
                    this._obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
                [DebuggerNonUserCode]
                public ButtonPress Item1 => this._obj.item1;

                [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
                [DebuggerNonUserCode]
                public FSharpSet<ButtonModifier> Item2 => this._obj.item2;

                [CompilationMapping(SourceConstructFlags.Field, 4, 2)]
                [DebuggerNonUserCode]
                public VecI Item3 => this._obj.item3;
            }
        }
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class AbilityUse : IEquatable<AbilityUse>, IStructuralEquatable, IComparable<AbilityUse>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Scheduled is case 0 of AbilityUse, and Tag reports 0 for it.
            /// </summary>
            [SpecialName]
            [Serializable]
            [DebuggerTypeProxy(typeof(ScheduledDebugView))]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class Scheduled : AbilityUse
            {
                /// <summary>
                /// The fields are readonly and set only in the constructor, so a value's equality
                /// and hash never change after it is built.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly AbilityScheduling item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly VecI item2;

                /// <summary>
                /// The constructor is internal, so outside code builds this case through
                /// NewScheduled.
                /// </summary>
                [DebuggerNonUserCode]
                internal Scheduled(AbilityScheduling item1, VecI item2)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                [DebuggerNonUserCode]
                public AbilityScheduling Item1 => this.item1;

                [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
                [DebuggerNonUserCode]
                public VecI Item2 => this.item2;
            }
            /// <summary>
            /// The Aim case has no fields, so one instance is enough, and the Aim property hands
            /// out that instance.
            /// </summary>
            [SpecialName]
            [Serializable]
            [DebuggerTypeProxy(typeof(AimDebugView))]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            internal class AimCase : AbilityUse
            {
                [DebuggerNonUserCode]
                internal AimCase()
                    : base()
                {
                }
            }
            /// <summary>
            /// Built once when AbilityUse is first initialised; Aim returns this same object on
            /// every read.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly AbilityUse _unique_Aim = new AimCase();

            /// <summary>
            /// The constructor is internal, so only types in this assembly can add subclasses.
            /// </summary>
            [DebuggerNonUserCode]
            internal AbilityUse()
            {
            }

            [SpecialName]
            internal class ScheduledDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal Scheduled _obj;

                [DebuggerNonUserCode]
                public ScheduledDebugView(Scheduled obj)
                {
                    this._obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                [DebuggerNonUserCode]
                public AbilityScheduling Item1 => this._obj.item1;

                [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
                [DebuggerNonUserCode]
                public VecI Item2 => this._obj.item2;
            }
            /// <summary>
            /// Aim has no fields, so its proxy only holds the object and shows no Item properties.
            /// </summary>
            [SpecialName]
            internal class AimDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal AimCase _obj;

                [DebuggerNonUserCode]
                public AimDebugView(AimCase obj)
                {
                    this._obj = obj;
                }
            }

            /// <summary>
            /// Each call allocates a new Scheduled. Two calls with equal arguments give distinct
            /// objects that Equals still treats as equal.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            public static AbilityUse NewScheduled(AbilityScheduling item1, VecI item2)
            {
                return new Scheduled(item1, item2);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsScheduled => this is Scheduled;
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static AbilityUse Aim
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
                get => AbilityUse._unique_Aim;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsAim => this is AimCase;

            /// <summary>
            /// The tag is worked out from the runtime type instead of being stored: 1 for AimCase
            /// and 0 for any other subclass, which here means Scheduled.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Tag { 
                [DebuggerNonUserCode] get
                    {
                        int tag;
                        AbilityUse abilityUse = this;
                        tag = ((!(abilityUse is AimCase)) ? 0 : 1);
                        return tag;
                    }
            }
            [SpecialName]
            [DebuggerNonUserCode]
            internal string __DebugDisplay()
            {
                // The debugger display uses F# structured printing (%A with flags), so nested
                // field values appear in the debugger as F# literals.
                return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<AbilityUse, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
            }

            public override string ToString()
            {
                // ToString also uses structured %A printing, so a Scheduled value prints its case
                // name followed by both field values.
                return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<AbilityUse, string>, Unit, string, string, AbilityUse>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Orders first by case tag and then field by field. Example: a Scheduled (tag 0)
            /// against Aim (tag 1) gives 0 - 1 = -1, so Scheduled sorts before Aim. A null argument
            /// sorts before any value.
            /// </summary>
            public int CompareTo(AbilityUse obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int num;
                        int tag = this.Tag;
                        int tag2 = obj.Tag;
                        if (tag == tag2)
                        {
                            if (this is Scheduled)
                            {
                                Scheduled scheduled = (Scheduled)this;
                                Scheduled scheduled2 = (Scheduled)obj;
                                // item1 decides the order unless it compares equal. Only a tie on
                                // item1 falls through to comparing item2.
                                num = Operators.Compare(scheduled.item1, scheduled2.item1);
                                if (num < 0)
                                {
                                    return num;
                                }
                                if (num > 0)
                                {
                                    return num;
                                }
                                return Operators.Compare(scheduled.item2, scheduled2.item2);
                            }
                            // Equal tags that are not Scheduled can only both be Aim, which has no
                            // fields, so they compare equal.
                            return 0;
                        }
                        // Tags are only 0 or 1, so the difference is -1, 0 or 1 and cannot
                        // overflow.
                        return tag - tag2;
                    }
                    // A non-null value sorts after null.
                    return 1;
                }
                if (obj != null)
                {
                    return -1;
                }
                return 0;
            }

            public int CompareTo(object obj)
            {
                // The cast throws InvalidCastException when obj is of another type. A null obj
                // casts without error and ends up in the null branch, returning 1.
                return this.CompareTo((AbilityUse)obj);
            }

            /// <summary>
            /// Same ordering as CompareTo(AbilityUse), but the given comparer is passed to each
            /// field's own CompareTo.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                // The cast comes before any null check, so an argument of a foreign type throws
                // here instead of being ordered.
                AbilityUse abilityUse = (AbilityUse)obj;
                if (this != null)
                {
                    object obj2 = abilityUse;
                    if (obj2 != null)
                    {
                        int num;
                        int tag = this.Tag;
                        int tag2 = abilityUse.Tag;
                        if (tag == tag2)
                        {
                            if (this is Scheduled)
                            {
                                Scheduled scheduled = (Scheduled)this;
                                Scheduled scheduled2 = (Scheduled)obj2;
                                num = scheduled.item1.CompareTo(scheduled2.item1, comp);
                                if (num < 0)
                                {
                                    return num;
                                }
                                if (num > 0)
                                {
                                    return num;
                                }
                                return scheduled.item2.CompareTo(scheduled2.item2, comp);
                            }
                            return 0;
                        }
                        return tag - tag2;
                    }
                    return 1;
                }
                if (abilityUse != null)
                {
                    return -1;
                }
                return 0;
            }

            /// <summary>
            /// Builds the hash from the fields with the given comparer, so it stays consistent with
            /// Equals(object, IEqualityComparer) when the same comparer is used.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    int num = 0;
                    if (this is Scheduled)
                    {
                        Scheduled scheduled = (Scheduled)this;
                        num = 0;
                        
                        // The running hash starts at 0, so the first step reduces to the constant
                        // plus item2's hash. The second step adds the constant, item1's hash and
                        // (num << 6) + (num >> 2) of that first result. Arithmetic wraps on
                        // overflow in the default unchecked context.
                        int num2 = -1640531527;
                        num = num2+(scheduled.item2.GetHashCode(comp)+((num<<6)+(num>>2)));
                        int num3 = -1640531527;
                        num = num3 + (scheduled.item1.GetHashCode(comp) + ((num << 6) + (num >> 2)));
                        return num;
                    }
                    AbilityUse abilityUse = this;
                    // Aim has no fields, so its hash is its tag, 1.
                    return (!(abilityUse is AimCase)) ? 0 : 1;
                }
                // Null yields 0, but an instance method can only be called on a non-null receiver,
                // so callers get a value from one of the branches above.
                return 0;
            }

            /// <summary>
            /// Sealed, and it uses F#'s generic equality comparer, so the default hash matches the
            /// structural Equals.
            /// </summary>
            public sealed override int GetHashCode()
            {
                return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Structural equality with a supplied comparer: an object that is not an AbilityUse is
            /// never equal, and a tag mismatch short-circuits before any field is looked at.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    if (obj is AbilityUse abilityUse)
                    {
                        int tag = this.Tag;
                        int tag2 = abilityUse.Tag;
                        if (tag == tag2)
                        {
                            if (this is Scheduled)
                            {
                                Scheduled scheduled = (Scheduled)this;
                                Scheduled scheduled2 = (Scheduled)abilityUse;
                                // item2 is compared only when item1 matches, so a mismatch in
                                // item1 skips the second field's comparison entirely.
                                if (scheduled.item1.Equals(scheduled2.item1, comp))
                                {
                                    return scheduled.item2.Equals(scheduled2.item2, comp);
                                }
                                return false;
                            }
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                if (obj != null)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Typed equality with the same tag-then-fields order, but it uses each field's own
            /// Equals with no comparer. Examples: two Aim values are equal, and Scheduled against
            /// Aim is not.
            /// </summary>
            public bool Equals(AbilityUse obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int tag = this.Tag;
                        int tag2 = obj.Tag;
                        if (tag == tag2)
                        {
                            if (this is Scheduled)
                            {
                                Scheduled scheduled = (Scheduled)this;
                                Scheduled scheduled2 = (Scheduled)obj;
                                if (scheduled.item1.Equals((object)scheduled2.item1))
                                {
                                    return scheduled.item2.Equals(scheduled2.item2);
                                }
                                return false;
                            }
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                if (obj != null)
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Sealed override: null or any object that is not an AbilityUse gives false; otherwise
            /// it defers to the typed Equals.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                if (obj is AbilityUse abilityUse)
                {
                    return this.Equals(abilityUse);
                }
                return false;
            }
        }
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public partial class UIResponse<a> : IEquatable<UIResponse<a>>, IStructuralEquatable, IComparable<UIResponse<a>>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Stores the case number given at construction; the IsX properties test Tag against
            /// these case numbers.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _tag;

            /// <summary>
            /// Case subclasses and the shared instances pass their case number in here.
            /// </summary>
            [DebuggerNonUserCode]
            internal UIResponse(int _tag)
            {
                this._tag = _tag;
            }
            /// <summary>
            /// Noop is case 0; every read returns the same shared instance.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public static UIResponse<a> Noop
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
                get => UIResponse<a>._unique_Noop;
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsNoop => this.Tag == 0;
            /// <summary>
            /// Static fields of a generic class exist once for each closed type, so
            /// UIResponse&lt;int&gt; and UIResponse&lt;string&gt; each hold their own Noop
            /// instance.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly UIResponse<a> _unique_Noop = new UIResponse<a>(0);

            /// <summary>
            /// Wraps a value of the type parameter a as the Action case, which IsAction recognises
            /// by tag 1.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            public static UIResponse<a> NewAction(a item)
            {
                return new Action(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsAction => this.Tag == 1;
            /// <summary>
            /// UseAbility takes the AbilityUse and the Ability together as one Tuple argument.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            public static UIResponse<a> NewUseAbility(Tuple<AbilityUse, Ability> item)
            {
                return new UseAbility(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsUseAbility => this.Tag == 2;
            /// <summary>
            /// Notify takes its Severity and message text together as a single Tuple.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
            public static UIResponse<a> NewNotify(Tuple<Severity, string> item)
            {
                return new Notify(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsNotify => this.Tag == 3;
            /// <summary>
            /// ControlGroup wraps a single GroupEvent value.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
            public static UIResponse<a> NewControlGroup(GroupEvent item)
            {
                return new ControlGroup(item);
            }
            /// <summary>
            /// Another shared, field-less case instance, built with tag 9 and created once for each
            /// closed type a, the same way as Noop.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly UIResponse<a> _unique_CycleAbilityGroups = new UIResponse<a>(9);
        }
    }
}
