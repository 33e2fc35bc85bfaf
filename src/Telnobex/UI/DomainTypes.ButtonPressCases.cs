using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Input;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.UI
{
    using Unit = Microsoft.FSharp.Core.Unit;
    public static partial class DomainTypes
    {
        public partial class ButtonPress : IEquatable<ButtonPress>, IStructuralEquatable
        {
            /// <summary>
            /// Hashes use the case tags 3 and 4 as literals rather than reading _tag, so they must
            /// stay in step with the tags passed by the Scroll and Key constructors. The comparer
            /// argument is not consulted. Cases without a payload hash to their bare tag.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                switch (this)
                {
                    // For example, Scroll with item 5 gives CombineHash(3, 5): 3 << 6 is 192, 3 >>
                    // 2 is 0, so the value is -1640531527 + (5 + 192) = -1640531330.
                    case Scroll scroll:
                        return CombineHash(3, scroll.item);
                    case Key key:
                        // The Keys enum is hashed through its integer value. Tag 4 adds 4 << 6
                        // plus 4 >> 2, which is 257, before the constant.
                        return CombineHash(4, (int)key.item);
                    default:
                        return _tag;
                }
            }

            private static int CombineHash(int tag, int value)
            {
                // Unchecked int arithmetic, so large values wrap instead of throwing.
                return -1640531527 + (value + ((tag << 6) + (tag >> 2)));
            }

            public sealed override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// The comparer is not consulted; equality is always the tag-and-payload test of the
            /// typed Equals.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                return obj is ButtonPress other && Equals(other);
            }

            public bool Equals(ButtonPress obj)
            {
                // Matching tags are checked first, so the casts of obj to Scroll or Key below
                // cannot fail.
                if (obj == null || _tag != obj._tag)
                    return false;

                switch (this)
                {
                    case Scroll scroll:
                        return scroll.item == ((Scroll)obj).item;
                    case Key key:
                        return key.item == ((Key)obj).item;
                    // Cases that carry no payload are equal whenever their tags match.
                    default:
                        return true;
                }
            }

            public sealed override bool Equals(object obj)
            {
                return obj is ButtonPress other && Equals(other);
            }

            [Serializable]
            public class Scroll : ButtonPress
            {
                internal readonly int item;

                /// <summary>
                /// Tag 3 marks this case for Equals and for the base tag checks.
                /// </summary>
                internal Scroll(int item) : base(3)
                {
                    this.item = item;
                }

                public int Item => this.item;
            }

            [Serializable]
            public class Key : ButtonPress
            {
                internal readonly Keys item;

                /// <summary>
                /// Tag 4 marks this case; it must differ from every other ButtonPress tag so that
                /// Equals never casts a Key to another case.
                /// </summary>
                internal Key(Keys item) : base(4)
                {
                    this.item = item;
                }

                public Keys Item => this.item;
            }
        }

        [Serializable]
        public abstract partial class Event : IEquatable<Event>, IStructuralEquatable, IComparable<Event>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// The case number, from 0 to 4, fixed at construction. CompareTo uses it first, so
            /// events of different kinds sort MouseMove, ButtonUp, ButtonDown, Select, DoublePress.
            /// </summary>
            internal readonly int _tag;

            internal Event(int tag)
            {
                _tag = tag;
            }

            public static Event NewMouseMove(VecI item1, bool item2) => new MouseMove(item1, item2);
            public bool IsMouseMove => (Tag == 0);
            public static Event NewButtonUp(ButtonPress item1, FSharpSet<ButtonModifier> item2, VecI item3) => new ButtonUp(item1, item2, item3);
            public bool IsButtonUp => (Tag == 1);
            public static Event NewButtonDown(ButtonPress item1, FSharpSet<ButtonModifier> item2, VecI item3) => new ButtonDown(item1, item2, item3);
            public bool IsButtonDown => (Tag == 2);
            public static Event NewSelect(FSharpSet<ButtonModifier> item1, Tuple<VecI, VecI> item2) => new Select(item1, item2);
            public bool IsSelect => (Tag == 3);
            public static Event NewDoublePress(ButtonPress item1, FSharpSet<ButtonModifier> item2, VecI item3) => new DoublePress(item1, item2, item3);
            public bool IsDoublePress => (Tag == 4);

            public int Tag => _tag;

            public override string ToString()
            {
                // Formats with the F# "%+A" structured printer, so the case name and its fields
                // appear in the text.
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Event, string>>(
                    new PrintfFormat<FSharpFunc<Event, string>, Unit, string, string, Event>("%+A")).Invoke(this);
            }

            public int CompareTo(Event obj)
            {
                return CompareTo(obj, LanguagePrimitives.GenericComparer);
            }

            public int CompareTo(object obj)
            {
                // A null argument becomes a null Event and yields 1. Any non-Event object makes
                // the cast throw InvalidCastException.
                return CompareTo((Event)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                var other = (Event)obj;
                // A null other sorts before every event, so this event compares greater.
                if (other == null)
                    return 1;
                if (_tag != other._tag)
                    return _tag - other._tag;

                switch (this)
                {
                    case MouseMove mouseMove:
                    {
                        var otherMove = (MouseMove)other;
                        // Position decides first; the boolean only breaks ties, with false ordered
                        // before true.
                        int result = mouseMove.item1.CompareTo(otherMove.item1, comp);
                        return result != 0 ? result : mouseMove.item2.CompareTo(otherMove.item2);
                    }
                    case ButtonUp buttonUp:
                    {
                        var otherUp = (ButtonUp)other;
                        return ComparePress(buttonUp.item1, buttonUp.item2, buttonUp.item3, otherUp.item1, otherUp.item2, otherUp.item3, comp);
                    }
                    case ButtonDown buttonDown:
                    {
                        var otherDown = (ButtonDown)other;
                        return ComparePress(buttonDown.item1, buttonDown.item2, buttonDown.item3, otherDown.item1, otherDown.item2, otherDown.item3, comp);
                    }
                    case Select select:
                    {
                        var otherSelect = (Select)other;
                        // Modifier sets take priority over geometry. Only with equal sets are the
                        // first and then the second point of the pair compared.
                        int result = CompareModifiers(select.item1, otherSelect.item1, comp);
                        if (result != 0)
                            return result;
                        result = select.item2.Item1.CompareTo(otherSelect.item2.Item1, comp);
                        return result != 0 ? result : select.item2.Item2.CompareTo(otherSelect.item2.Item2, comp);
                    }
                    case DoublePress doublePress:
                    {
                        var otherDouble = (DoublePress)other;
                        return ComparePress(doublePress.item1, doublePress.item2, doublePress.item3, otherDouble.item1, otherDouble.item2, otherDouble.item3, comp);
                    }
                    // Any other subclass with a matching tag compares equal.
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Shared by ButtonUp, ButtonDown and DoublePress, whose fields have the same shape.
            /// Ordering is lexicographic: the button first, then modifiers, then position, and each
            /// later field only breaks ties.
            /// </summary>
            private static int ComparePress(ButtonPress press, FSharpSet<ButtonModifier> modifiers, VecI point,
                ButtonPress otherPress, FSharpSet<ButtonModifier> otherModifiers, VecI otherPoint, IComparer comp)
            {
                int result = press.CompareTo(otherPress, comp);
                if (result != 0)
                    return result;
                result = CompareModifiers(modifiers, otherModifiers, comp);
                if (result != 0)
                    return result;
                return point.CompareTo(otherPoint, comp);
            }

            private static int CompareModifiers(FSharpSet<ButtonModifier> modifiers, FSharpSet<ButtonModifier> otherModifiers, IComparer comp)
            {
                // Delegates to F# generic comparison with the supplied comparer, which orders
                // FSharpSet values by their elements.
                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, modifiers, otherModifiers);
            }
        }
    }
}
