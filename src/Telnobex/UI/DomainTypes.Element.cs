/*
 * Defines the payload-carrying cases of the Element<A> UI element type, together with the debugger
 * views attached to them. Image, Text, Notification, Minimap, KeyHook and Objective each store one
 * info record in a hidden readonly field. That field is set by an internal constructor, which also
 * passes a fixed case number from 2 up to 7 to the base constructor, and the record is exposed
 * through Item. Minimap and KeyHook, like CommandButton, carry records generic in the element
 * argument type A. Image, Text, Notification and Objective carry non-generic records. Each
 * *DebugView class wraps one case and shows only that case's Item in a debugger.
 */
namespace Telnobex.UI;

using System;
using Microsoft.FSharp.Core;
using System.Diagnostics;

public static partial class DomainTypes
{
    /// <summary>
    /// Represents an element.
    /// </summary>
    /// <typeparam name="A">The type of the element arguments.</typeparam>
    public partial class Element<A>
    {
        /// <summary>
        /// Represents a command button.
        /// </summary>
        public partial class CommandButton : Element<A>
        {
            /// <summary>
            /// The CompilationMapping pair (1, 0) marks this as field 0 of case 1, the same pair
            /// carried by CommandButtonDebugView.Item.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            [DebuggerNonUserCode]
            public CommandButtonInfo<A> Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Represents an image.
        /// </summary>
        [Serializable]
        [DebuggerTypeProxy(typeof(Element<>.ImageDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Image : Element<A>
        {
            /// <summary>
            /// Hidden from the debugger so the record appears only through the ImageDebugView
            /// proxy's Item. Being readonly, an Image never changes its record after construction.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly ImageInfo item;

            /// <summary>
            /// Internal, so code outside the assembly cannot construct an Image directly. The 2
            /// given to base is the case number that Item's CompilationMapping also records.
            /// </summary>
            [DebuggerNonUserCode]
            internal Image(ImageInfo item) : base(2)
            {
                this.item = item;
            }

            /// <summary>
            /// The pair (2, 0) means field 0 of case 2. Keep it in step with base(2) and with
            /// ImageDebugView.Item if cases are renumbered.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            [DebuggerNonUserCode]
            public ImageInfo Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Represents a text element.
        /// </summary>
        [Serializable]
        [DebuggerTypeProxy(typeof(Element<>.TextDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Text : Element<A>
        {
            /// <summary>
            /// Hidden from the debugger and shown through TextDebugView instead; fixed once the
            /// Text is built.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly TextInfo item;

            /// <summary>
            /// Case number 3, matching the CompilationMapping on Item and on TextDebugView.Item.
            /// </summary>
            [DebuggerNonUserCode]
            internal Text(TextInfo item) : base(3)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            [DebuggerNonUserCode]
            public TextInfo Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Represents a notification.
        /// </summary>
        [Serializable]
        [DebuggerTypeProxy(typeof(Element<>.NotificationDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Notification : Element<A>
        {
            /// <summary>
            /// Hidden from the debugger and surfaced by NotificationDebugView; never reassigned
            /// after construction.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly NotificationInfo item;

            [DebuggerNonUserCode]
            internal Notification(NotificationInfo item) : base(4)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            [DebuggerNonUserCode]
            public NotificationInfo Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Represents a minimap.
        /// </summary>
        [Serializable]
        [DebuggerTypeProxy(typeof(Element<>.MinimapDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Minimap : Element<A>
        {
            /// <summary>
            /// Generic in A, unlike the records of Image, Text, Notification and Objective, so a
            /// minimap's record type follows the element's argument type.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly MinimapInfo<A> item;

            [DebuggerNonUserCode]
            internal Minimap(MinimapInfo<A> item) : base(5)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
            [DebuggerNonUserCode]
            public MinimapInfo<A> Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Represents a key binding.
        /// </summary>
        [Serializable]
        [DebuggerTypeProxy(typeof(Element<>.KeyHookDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class KeyHook : Element<A>
        {
            /// <summary>
            /// KeyHookInfo&lt;A&gt; is generic in A as well, so key hooks share the element's
            /// argument type.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly KeyHookInfo<A> item;

            [DebuggerNonUserCode]
            internal KeyHook(KeyHookInfo<A> item) : base(6)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
            [DebuggerNonUserCode]
            public KeyHookInfo<A> Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Represents an objective.
        /// </summary>
        [Serializable]
        [DebuggerTypeProxy(typeof(Element<>.ObjectiveDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Objective : Element<A>
        {
            /// <summary>
            /// Non-generic record, hidden from the debugger in favour of ObjectiveDebugView.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly ObjectiveInfo item;

            [DebuggerNonUserCode]
            internal Objective(ObjectiveInfo item) : base(7)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
            [DebuggerNonUserCode]
            public ObjectiveInfo Item
            {
                get { return item; }
            }
        }

        /// <summary>
        /// Proxy for the Button case, number 0. It reads the wrapped element's item field directly,
        /// so the debugger shows the ButtonInfo&lt;A&gt; record.
        /// </summary>
        internal class ButtonDebugView
        {
            /// <summary>
            /// Hidden so the debugger lists only Item and not the wrapped element a second time.
            /// The same pattern repeats in every view below.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal Button _obj;

            [DebuggerNonUserCode]
            public ButtonDebugView(Button obj)
            {
                _obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            [DebuggerNonUserCode]
            public ButtonInfo<A> Item
            {
                get { return _obj.item; }
            }
        }

        /// <summary>
        /// Proxy for CommandButton, named by no DebuggerTypeProxy attribute in this file.
        /// </summary>
        internal class CommandButtonDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal CommandButton _obj;

            [DebuggerNonUserCode]
            public CommandButtonDebugView(CommandButton obj)
            {
                _obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            [DebuggerNonUserCode]
            public CommandButtonInfo<A> Item
            {
                get { return _obj.item; }
            }
        }

        /// <summary>
        /// Named by Image's DebuggerTypeProxy attribute. It shows the ImageInfo record under Item.
        /// </summary>
        internal class ImageDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal Image _obj;

            [DebuggerNonUserCode]
            public ImageDebugView(Image obj)
            {
                _obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            [DebuggerNonUserCode]
            public ImageInfo Item
            {
                get { return _obj.item; }
            }
        }

        /// <summary>
        /// Named by Text's DebuggerTypeProxy attribute. It exposes the TextInfo record.
        /// </summary>
        internal class TextDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal Text _obj;

            [DebuggerNonUserCode]
            public TextDebugView(Text obj)
            {
                _obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            [DebuggerNonUserCode]
            public TextInfo Item
            {
                get { return _obj.item; }
            }
        }

        /// <summary>
        /// Named by Notification's DebuggerTypeProxy attribute, surfacing its NotificationInfo.
        /// </summary>
        internal class NotificationDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal Notification _obj;

            [DebuggerNonUserCode]
            public NotificationDebugView(Notification obj)
            {
                _obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            [DebuggerNonUserCode]
            public NotificationInfo Item
            {
                get { return _obj.item; }
            }
        }

        /// <summary>
        /// Named by Minimap's DebuggerTypeProxy attribute. Item returns the generic
        /// MinimapInfo&lt;A&gt;.
        /// </summary>
        internal class MinimapDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal Minimap _obj;

            [DebuggerNonUserCode]
            public MinimapDebugView(Minimap obj)
            {
                _obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
            [DebuggerNonUserCode]
            public MinimapInfo<A> Item
            {
                get { return _obj.item; }
            }
        }

        /// <summary>
        /// Named by KeyHook's DebuggerTypeProxy attribute. Item returns KeyHookInfo&lt;A&gt;.
        /// </summary>
        internal class KeyHookDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal KeyHook _obj;

            [DebuggerNonUserCode]
            public KeyHookDebugView(KeyHook obj)
            {
                _obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
            [DebuggerNonUserCode]
            public KeyHookInfo<A> Item
            {
                get { return _obj.item; }
            }
        }

        /// <summary>
        /// Named by Objective's DebuggerTypeProxy attribute.
        /// </summary>
        internal class ObjectiveDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal Objective _obj;

            [DebuggerNonUserCode]
            public ObjectiveDebugView(Objective obj)
            {
                _obj = obj;
            }

            [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
            [DebuggerNonUserCode]
            public ObjectiveInfo Item
            {
                // Reads the field directly rather than the Objective's Item property, returning
                // the same record.
                get { return _obj.item; }
            }
        }
    }
}
