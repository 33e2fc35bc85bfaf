/*
 * Models which input triggered an action as a tagged value. Tags 0 to 2 are the Left, Right and
 * Middle buttons, each one shared instance. Tag 3 (Scroll, carrying an int) and tag 4 (Key,
 * carrying an XNA Keys value) are built by NewScroll and NewKey. Every Is* property tests Tag,
 * which reads _tag. Both CompareTo overloads order values first by tag and then by payload.
 * ToString and the debugger display format the value with FSharp.Core's %A printing.
 */
namespace Telnobex.UI;

using System;
using System.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using System.Runtime.InteropServices;
using System.Diagnostics;

public static partial class DomainTypes
{
    /// <summary>
    /// Represents a button press.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class ButtonPress : IEquatable<ButtonPress>, IStructuralEquatable, IStructuralComparable, IComparable<ButtonPress>, IComparable
    {

        /// <summary>
        /// Case number, fixed at construction. CompareTo casts a tag-3 value to Scroll and a tag-4
        /// value to Key, so a mismatched pairing would throw InvalidCastException there.
        /// </summary>
        internal readonly int _tag;
        /// <summary>
        /// The Left property returns this same object every time instead of allocating a new one.
        /// </summary>
        internal static readonly ButtonPress _unique_Left = new ButtonPress(0);

        /// <summary>
        /// Internal, so outside the assembly values come only from Left, Right, Middle, NewScroll
        /// and NewKey. The tag passed here is not checked against the 0 to 4 range.
        /// </summary>
        internal ButtonPress(int _tag)
        {
            this._tag = _tag;
        }
        public static ButtonPress Left
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            get
            {
                return _unique_Left;
            }
        }

        public bool IsLeft
        {
            get { return Tag == 0; }
        }

        /// <summary>
        /// The shared instance returned by the Right property.
        /// </summary>
        internal static readonly ButtonPress _unique_Right = new ButtonPress(1);

        public static ButtonPress Right
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            get
            {
                return _unique_Right;
            }
        }

        public bool IsRight
        {
            get { return Tag == 1; }
        }


        /// <summary>
        /// The shared instance returned by the Middle property.
        /// </summary>
        internal static readonly ButtonPress _unique_Middle = new ButtonPress(2);
        public static ButtonPress Middle
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get
            {
                return _unique_Middle;
            }
        }

        public bool IsMiddle
        {
            get { return Tag == 2; }
        }
        /// <summary>
        /// Each call allocates a new Scroll. Two scrolls with the same amount are distinct objects,
        /// yet CompareTo returns 0 for them.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static ButtonPress NewScroll(int item)
        {
            return new ButtonPress.Scroll(item);
        }
        public bool IsScroll
        {
            get { return Tag == 3; }
        }
        /// <summary>
        /// Each call allocates a new Key wrapping the given Keys value. CompareTo orders such
        /// values by the enum's underlying value.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static ButtonPress NewKey(Keys item)
        {
            return new ButtonPress.Key(item);
        }
        public bool IsKey
        {
            get { return Tag == 4; }
        }
        public int Tag
        {
            get
            {
                return _tag;
            }
        }
        /// <summary>
        /// Backs the DebuggerDisplay attribute on the class. It uses the %+0.8A pattern rather than
        /// ToString's %+A.
        /// </summary>
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString(
                new PrintfFormat<FSharpFunc<ButtonPress, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString(
                new PrintfFormat<FSharpFunc<ButtonPress, string>, Unit, string, string, ButtonPress>("%+A")).Invoke(this);
        }
        /// <summary>
        /// Orders Left &lt; Right &lt; Middle &lt; any Scroll &lt; any Key. Only within Scroll or
        /// within Key does the payload decide the order, and a null argument sorts below every
        /// value.
        /// </summary>
        public int CompareTo(ButtonPress obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int tag = _tag;
                    int tag2 = obj._tag;
                    // The payload is inspected only when both sides are the same case. Otherwise
                    // the tag difference at the end decides.
                    if (tag == tag2)
                    {
                        switch (Tag)
                        {
                            case 3:
                                {
                                    ButtonPress.Scroll scroll = (ButtonPress.Scroll) this;
                                    ButtonPress.Scroll scroll2 = (ButtonPress.Scroll) obj;
                                    int item = scroll.item;
                                    int item2 = scroll2.item;
                                    // Uses explicit comparisons instead of subtraction, so extreme
                                    // amounts such as int.MinValue against int.MaxValue still give
                                    // -1 rather than an overflowed sign. For example, scroll 3
                                    // against scroll 5 gives -1.
                                    return item < item2 ? -1 :
                                        item > item2 ? 1 : 0;
                                }

                            case 4:
                                {
                                    ButtonPress.Key key = (ButtonPress.Key) this;
                                    ButtonPress.Key key2 = (ButtonPress.Key) obj;
                                    var key3 = key.item;
                                    var key4 = key2.item;
                                    // Keys values compare by their underlying enum value, giving
                                    // -1, 0 or 1.
                                    return key3 < key4 ? -1 :
                                        key3 > key4 ? 1 : 0;
                                }

                            // Left, Right and Middle carry no payload, so two values of the same
                            // such case are equal.
                            default:
                                return 0;
                        }
                    }
                    // Returns the raw tag difference, not reduced to -1 or 1. For example, Right
                    // (1) against Scroll (3) yields -2. Tags stay within 0 to 4, so this
                    // subtraction cannot overflow.
                    return tag - tag2;
                }
                // A null argument ranks below any value, so a non-null value compares greater.
                return 1;
            }
            else
            {
                if (obj != null)
                {
                    return -1;
                }
                return 0;
            }
        }
        /// <summary>
        /// A null object becomes a null ButtonPress and yields 1. An object of another type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((ButtonPress) obj);
        }
        /// <summary>
        /// Produces the same ordering and the same null and cast behaviour as the two overloads
        /// above.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
            ButtonPress buttonPress = (ButtonPress) obj;
            if (this != null)
            {
                if (buttonPress != null)
                {
                    int tag = _tag;
                    int tag2 = buttonPress._tag;
                    if (tag == tag2)
                    {
                        switch (Tag)
                        {
                            case 3:
                                {
                                    ButtonPress.Scroll scroll = (ButtonPress.Scroll) this;
                                    ButtonPress.Scroll scroll2 = (ButtonPress.Scroll) buttonPress;
                                    int item = scroll.item;
                                    int item2 = scroll2.item;
                                    return item < item2 ? -1 :
                                        item > item2 ? 1 : 0;
                                }

                            case 4:
                                {
                                    ButtonPress.Key key = (ButtonPress.Key) this;
                                    ButtonPress.Key key2 = (ButtonPress.Key) buttonPress;
                                    var key3 = key.item;
                                    var key4 = key2.item;
                                    return key3 < key4 ? -1 :
                                        key3 > key4 ? 1 : 0;
                                }

                            default:
                                return 0;
                        }
                    }
                    return tag - tag2;
                }
                return 1;
            }
            else
            {
                if (buttonPress != null)
                {
                    return -1;
                }
                return 0;
            }
        }
    }
}
