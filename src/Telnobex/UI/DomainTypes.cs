/*
 * Defines the value types of an F# module whose contents are opened automatically: a three-valued
 * key modifier, a list of timestamped notifications, an integer rectangle and a button
 * description, plus an equality helper for UIResponse values. ButtonModifier, Notifications and
 * Pos each get structural equality, hashing and ordering. These compare fields in a fixed order
 * and can pass an outside comparer on to nested values. ButtonInfo gets none of these, so its
 * instances compare by reference. Pos gives a ButtonInfo its layout, and the button's onClick
 * function returns a value of the caller's chosen type a.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.UI
{
    using Unit = Microsoft.FSharp.Core.Unit;
    [AutoOpen]
    [CompilationMapping(SourceConstructFlags.Module)]
    public static partial class DomainTypes
    {
        internal static bool UIResponseEquals<a>(UIResponse<a> @this, UIResponse<a> obj, Unit unitVar)
        {
            switch (@this.Tag)
            {
                case 1:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<a>(
                        ((UIResponse<a>.Action)@this).item, ((UIResponse<a>.Action)obj).item);
                case 2:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<AbilityUse, Telnobex.Common.DomainTypes.Ability>>(
                        ((UIResponse<a>.UseAbility)@this).item, ((UIResponse<a>.UseAbility)obj).item);
                case 3:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<Telnobex.DomainTypes.Severity, string>>(
                        ((UIResponse<a>.Notify)@this).item, ((UIResponse<a>.Notify)obj).item);
                case 4:
                    // ControlGroup payloads go through their own Equals rather than the generic
                    // helper.
                    return ((UIResponse<a>.ControlGroup)@this).item.Equals(((UIResponse<a>.ControlGroup)obj).item);
                case 5:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<Telnobex.Common.DomainTypes.VecI, Telnobex.Common.DomainTypes.VecI>>(
                        ((UIResponse<a>.Select)@this).item, ((UIResponse<a>.Select)obj).item);
                case 6:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<Telnobex.Common.DomainTypes.VecI, Telnobex.Common.DomainTypes.VecI>>(
                        ((UIResponse<a>.SelectAppend)@this).item, ((UIResponse<a>.SelectAppend)obj).item);
                case 7:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<Telnobex.Common.DomainTypes.VecI, Telnobex.Common.DomainTypes.VecI>>(
                        ((UIResponse<a>.SelectAlike)@this).item, ((UIResponse<a>.SelectAlike)obj).item);
                case 8:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<Telnobex.Common.DomainTypes.VecI, Telnobex.Common.DomainTypes.VecI>>(
                        ((UIResponse<a>.SelectAppendAlike)@this).item, ((UIResponse<a>.SelectAppendAlike)obj).item);
                case 10:
                    {
                        // PanCamera compares its VecI offset with VecI's own Equals.
                        Telnobex.Common.DomainTypes.VecI offset = ((UIResponse<a>.PanCamera)@this).item;
                        return offset.Equals(((UIResponse<a>.PanCamera)obj).item);
                    }
                case 11:
                    // ScrollCamera uses the == operator of its payload type directly.
                    return ((UIResponse<a>.ScrollCamera)@this).item == ((UIResponse<a>.ScrollCamera)obj).item;
                case 12:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Telnobex.Geometry.DomainTypes.Vec>(
                        ((UIResponse<a>.LerpCamera)@this).item, ((UIResponse<a>.LerpCamera)obj).item);
                // Tags with no case here, such as 0 and 9, return true without reading any
                // payload, so any two values with such a tag count as equal.
                default:
                    return true;
            }
        }

        /// <summary>
        /// A closed set of three modifier keys, each a single shared instance identified by _tag
        /// (Shift 0, Ctrl 1, Alt 2). Equality, hashing and ordering all look only at the tag.
        /// </summary>
        [Serializable]
        public sealed class ButtonModifier : IEquatable<ButtonModifier>, IStructuralEquatable, IComparable<ButtonModifier>, IComparable, IStructuralComparable
        {
            internal readonly int _tag;
            /// <summary>
            /// Created once here, so the Shift, Ctrl and Alt properties return the same objects on
            /// every call.
            /// </summary>
            internal static readonly ButtonModifier _unique_Shift = new ButtonModifier(0);
            internal static readonly ButtonModifier _unique_Ctrl = new ButtonModifier(1);
            internal static readonly ButtonModifier _unique_Alt = new ButtonModifier(2);

            internal ButtonModifier(int _tag)
            {
                this._tag = _tag;
            }

            public static ButtonModifier Shift => _unique_Shift;
            public bool IsShift => Tag == 0;
            public static ButtonModifier Ctrl => _unique_Ctrl;
            public bool IsCtrl => Tag == 1;
            public static ButtonModifier Alt => _unique_Alt;
            public bool IsAlt => Tag == 2;
            public int Tag => _tag;

            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ButtonModifier, string>, Unit, string, string, ButtonModifier>("%+A")).Invoke(this);

            /// <summary>
            /// Orders by tag difference, so Shift sorts before Ctrl and Ctrl before Alt. For
            /// example, Shift.CompareTo(Alt) gives 0 - 2 = -2, and any instance compared with null
            /// gives 1.
            /// </summary>
            public int CompareTo(ButtonModifier obj)
            {
                if (obj == null)
                {
                    return 1;
                }
                int tag = _tag;
                int otherTag = obj._tag;
                return tag == otherTag ? 0 : tag - otherTag;
            }

            /// <summary>
            /// An argument that is not a ButtonModifier throws InvalidCastException. A null
            /// argument casts to null and so returns 1.
            /// </summary>
            public int CompareTo(object obj) => CompareTo((ButtonModifier)obj);

            /// <summary>
            /// The comparer is ignored because the tag is a plain int.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                ButtonModifier other = (ButtonModifier)obj;
                if (other == null)
                {
                    return 1;
                }
                int tag = _tag;
                int otherTag = other._tag;
                return tag == otherTag ? 0 : tag - otherTag;
            }

            /// <summary>
            /// The hash is the tag itself, 0 to 2 for the shared instances, which keeps it
            /// consistent with the tag-only Equals.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp) => _tag;

            public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            public bool Equals(object obj, IEqualityComparer comp) => obj is ButtonModifier other && _tag == other._tag;

            public bool Equals(ButtonModifier obj) => obj != null && _tag == obj._tag;

            public sealed override bool Equals(object obj) => obj is ButtonModifier other && Equals(other);
        }

        /// <summary>
        /// Holds a DateTime stored as lastUpdate and a list of entries, each a tuple of a time, an
        /// int and a Notification.
        /// </summary>
        [Serializable]
        public sealed class Notifications : IEquatable<Notifications>, IStructuralEquatable, IComparable<Notifications>, IComparable, IStructuralComparable
        {
            internal DateTime lastUpdate;
            internal FSharpList<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>> entries;

            public DateTime LastUpdate => lastUpdate;
            public FSharpList<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>> Entries => entries;

            public Notifications(DateTime lastUpdate, FSharpList<Tuple<DateTime, int, Telnobex.DomainTypes.Notification>> notifications)
            {
                this.lastUpdate = lastUpdate;
                entries = notifications;
            }

            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Notifications, string>, Unit, string, string, Notifications>("%+A")).Invoke(this);

            /// <summary>
            /// Orders by lastUpdate first. Only when the times are equal does it compare the entry
            /// lists element by element with F# generic comparison.
            /// </summary>
            public int CompareTo(Notifications obj)
            {
                if (obj == null)
                {
                    return 1;
                }
                int compareTo0 = DateTime.Compare(lastUpdate, obj.lastUpdate);
                if (compareTo0 != 0)
                {
                    return compareTo0;
                }
                return entries.CompareTo(obj.entries, LanguagePrimitives.GenericComparer);
            }

            public int CompareTo(object obj) => CompareTo((Notifications)obj);

            /// <summary>
            /// Same order as above, but the supplied comparer reaches the entry tuples, so outside
            /// comparison settings apply to them.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                Notifications other = (Notifications)obj;
                if (other == null)
                {
                    return 1;
                }
                int compareTo0 = DateTime.Compare(lastUpdate, other.lastUpdate);
                if (compareTo0 != 0)
                {
                    return compareTo0;
                }
                return entries.CompareTo(other.entries, comp);
            }

            /// <summary>
            /// Mixes the entries hash and then the lastUpdate hash into an accumulator that starts
            /// at 0. Each step adds a fixed constant and shifted copies of the running value, so
            /// starting from 0 the first step is just the constant plus the entries hash.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                int hash = 0;
                hash = -1640531527 + (entries.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, lastUpdate) + ((hash << 6) + (hash >> 2)));
                return hash;
            }

            public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            public bool Equals(object obj, IEqualityComparer comp) =>
                obj is Notifications other && DateTime.Equals(lastUpdate, other.lastUpdate) && entries.Equals((object)other.entries, comp);

            /// <summary>
            /// Uses equivalence-relation equality on the entry lists, while the IEqualityComparer
            /// overload above passes its comparer to the list instead.
            /// </summary>
            public bool Equals(Notifications obj) =>
                obj != null && DateTime.Equals(lastUpdate, obj.lastUpdate) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(entries, obj.entries);

            public sealed override bool Equals(object obj) => obj is Notifications other && Equals(other);
        }

        /// <summary>
        /// An integer rectangle made of a position and a size. Ordering compares position first and
        /// falls back to size.
        /// </summary>
        [Serializable]
        public sealed class Pos : IEquatable<Pos>, IStructuralEquatable, IComparable<Pos>, IComparable, IStructuralComparable
        {
            internal Telnobex.Common.DomainTypes.VecI position;
            internal Telnobex.Common.DomainTypes.VecI size;

            public Telnobex.Common.DomainTypes.VecI Position => position;
            public Telnobex.Common.DomainTypes.VecI Size => size;

            public Pos(Telnobex.Common.DomainTypes.VecI pos, Telnobex.Common.DomainTypes.VecI size)
            {
                position = pos;
                this.size = size;
            }

            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Pos, string>, Unit, string, string, Pos>("%+A")).Invoke(this);

            public int CompareTo(Pos obj)
            {
                if (obj == null)
                {
                    return 1;
                }
                // Two rectangles at the same position are therefore ordered by size alone.
                int compareTo0 = position.CompareTo(obj.position, LanguagePrimitives.GenericComparer);
                if (compareTo0 != 0)
                {
                    return compareTo0;
                }
                return size.CompareTo(obj.size, LanguagePrimitives.GenericComparer);
            }

            public int CompareTo(object obj) => CompareTo((Pos)obj);

            public int CompareTo(object obj, IComparer comp)
            {
                Pos other = (Pos)obj;
                if (other == null)
                {
                    return 1;
                }
                int compareTo0 = position.CompareTo(other.position, comp);
                if (compareTo0 != 0)
                {
                    return compareTo0;
                }
                return size.CompareTo(other.size, comp);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                int hash = 0;
                // Size is mixed in before position, so changing the order would change every hash
                // value. Either order stays consistent with Equals, which requires both fields to
                // match.
                hash = -1640531527 + (size.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (position.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                return hash;
            }

            public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            public bool Equals(object obj, IEqualityComparer comp) =>
                obj is Pos other && position.Equals(other.position, comp) && size.Equals(other.size, comp);

            /// <summary>
            /// Uses VecI's own Equals without a comparer, unlike the overload above.
            /// </summary>
            public bool Equals(Pos obj) => obj != null && position.Equals(obj.position) && size.Equals(obj.size);

            public sealed override bool Equals(object obj) => obj is Pos other && Equals(other);
        }

        /// <summary>
        /// Describes a button as its Pos, a label, an XNA draw color and an onClick function that
        /// takes unit and returns an a. It overrides no equality or ordering, so two ButtonInfo
        /// values are equal only when they are the same object, and the function field never takes
        /// part in a comparison.
        /// </summary>
        [Serializable]
        public sealed class ButtonInfo<a>
        {
            internal DomainTypes.Pos pos;
            internal string label;
            internal Microsoft.Xna.Framework.Color color;
            internal FSharpFunc<Unit, a> onClick;

            public DomainTypes.Pos Pos => pos;
            public string Label => label;
            public Microsoft.Xna.Framework.Color Color => color;
            public FSharpFunc<Unit, a> OnClick => onClick;

            public ButtonInfo(DomainTypes.Pos pos, string label, Microsoft.Xna.Framework.Color color, FSharpFunc<Unit, a> onClick)
            {
                this.pos = pos;
                this.label = label;
                this.color = color;
                this.onClick = onClick;
            }

            /// <summary>
            /// Formats the record with F# structured printing (%+A), like the other types here,
            /// including all four fields.
            /// </summary>
            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ButtonInfo<a>, string>, Unit, string, string, ButtonInfo<a>>("%+A")).Invoke(this);
        }
    }
}
