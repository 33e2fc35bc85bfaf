/*
 * Defines UI element cases, the records they carry, and the responses the UI produces, together
 * with the ordering, equality and hashing those types need. Element<A> stores an integer tag that
 * decides its case: cases with data are subclasses built by the New factories, while the
 * payloadless controllers are shared instances told apart by tag. UIResponse orders by tag and
 * then by the case's payload. NotificationInfo compares, equates and hashes over its position,
 * order, timestamp and payload.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework.Input;
using VecI = Telnobex.Common.DomainTypes.VecI;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.UI
{
    public static partial class DomainTypes
    {
        public partial class Element<A>
        {
            /// <summary>
            /// Case number set by each constructor: Button passes 0, CommandButton 1, and the three
            /// controller instances 8, 9 and 10; Tag and the Is checks read it.
            /// </summary>
            internal readonly int _tag;
            /// <summary>
            /// Payloadless cases are one shared instance per closed generic type, so every
            /// CameraController for a given A is the same object.
            /// </summary>
            internal static readonly Element<A> _unique_CameraController = new Element<A>(8);
            internal static readonly Element<A> _unique_SelectionController = new Element<A>(9);
            internal static readonly Element<A> _unique_MoveController = new Element<A>(10);

            internal Element(int tag)
            {
                _tag = tag;
            }

            public int Tag => _tag;

            /// <summary>
            /// Each factory wraps the info in its case subclass, and that subclass's constructor
            /// supplies the tag.
            /// </summary>
            public static Element<A> NewButton(ButtonInfo<A> item) => new Button(item);
            public static Element<A> NewCommandButton(CommandButtonInfo<A> item) => new CommandButton(item);
            public static Element<A> NewImage(ImageInfo item) => new Image(item);
            public static Element<A> NewText(TextInfo item) => new Text(item);
            public static Element<A> NewNotification(NotificationInfo item) => new Notification(item);
            public static Element<A> NewMinimap(MinimapInfo<A> item) => new Minimap(item);
            public static Element<A> NewKeyHook(KeyHookInfo<A> item) => new KeyHook(item);
            public static Element<A> NewObjective(ObjectiveInfo item) => new Objective(item);
            public static Element<A> CameraController => _unique_CameraController;
            /// <summary>
            /// Tests only the tag, so this holds for any instance built with tag 8, not just the
            /// shared one.
            /// </summary>
            public bool IsCameraController => _tag == 8;
            public static Element<A> SelectionController => _unique_SelectionController;
            public bool IsSelectionController => _tag == 9;
            public static Element<A> MoveController => _unique_MoveController;

            [Serializable]
            public class Button : Element<A>
            {
                /// <summary>
                /// The button's info, exposed through Item; areSimilar reads its label to decide
                /// whether a live node can take another button.
                /// </summary>
                internal readonly ButtonInfo<A> item;

                internal Button(ButtonInfo<A> item) : base(0)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
                public ButtonInfo<A> Item => item;
            }

            public partial class CommandButton
            {
                internal readonly CommandButtonInfo<A> item;

                /// <summary>
                /// Passes tag 1 to the base constructor before the item is stored.
                /// </summary>
                internal CommandButton(CommandButtonInfo<A> item) : base(1)
                {
                    this.item = item;
                }
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class ObjectiveInfo
        {
            /// <summary>
            /// Plain record data for one objective line: its index, its completed flag and its
            /// text.
            /// </summary>
            internal readonly int Index;
            internal readonly bool CompletedFlag;
            internal readonly string TextValue;

            public ObjectiveInfo(int index, bool completed, string text)
            {
                Index = index;
                CompletedFlag = completed;
                TextValue = text;
            }
        }

        /// <summary>
        /// Alerts are relative to the map (0..1 on each axis); onClick gets the clicked point in the
        /// same form.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class MinimapInfo<a>
        {
            internal readonly Pos Location;
            internal readonly FSharpList<Vec> AlertList;
            /// <summary>
            /// Turns a clicked point on the map into the message of type a that the UI hands back.
            /// </summary>
            internal readonly FSharpFunc<Vec, a> onClick;

            public MinimapInfo(Pos location, FSharpList<Vec> alerts, FSharpFunc<Vec, a> onClick)
            {
                Location = location;
                AlertList = alerts;
                this.onClick = onClick;
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class KeyHookInfo<a>
        {
            /// <summary>
            /// Key paired with a handler that takes unit and returns the message for that key.
            /// </summary>
            internal readonly Keys Key;
            internal readonly FSharpFunc<Microsoft.FSharp.Core.Unit, a> Handler;

            public KeyHookInfo(Keys key, FSharpFunc<Microsoft.FSharp.Core.Unit, a> handler)
            {
                Key = key;
                Handler = handler;
            }
        }

        public partial class UIResponse<a>
        {
            public int Tag => _tag;

            public static UIResponse<a> NewSelect(Tuple<VecI, VecI> item) => new Select(item);
            public static UIResponse<a> NewSelectAppend(Tuple<VecI, VecI> item) => new SelectAppend(item);
            public static UIResponse<a> NewSelectAlike(Tuple<VecI, VecI> item) => new SelectAlike(item);
            public static UIResponse<a> NewSelectAppendAlike(Tuple<VecI, VecI> item) => new SelectAppendAlike(item);
            public static UIResponse<a> CycleAbilityGroups => _unique_CycleAbilityGroups;
            public static UIResponse<a> NewPanCamera(VecI item) => new PanCamera(item);
            public static UIResponse<a> NewScrollCamera(int item) => new ScrollCamera(item);
            public static UIResponse<a> NewLerpCamera(Vec item) => new LerpCamera(item);

            /// <summary>
            /// The typed comparison forwards to the comparer overload with F# generic comparison,
            /// so payloads are compared structurally.
            /// </summary>
            public int CompareTo(UIResponse<a> obj) => CompareTo(obj, LanguagePrimitives.GenericComparer);

            public int CompareTo(object obj) => CompareTo((UIResponse<a>)obj);

            /// <summary>
            /// Orders by case first, then by the payload of the case under the given comparer.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                // A null other makes this value sort after it by returning 1; an object of another
                // type makes the cast throw.
                UIResponse<a> other = (UIResponse<a>)obj;
                if (other == null)
                    return 1;
                // Different cases order by tag difference, e.g. tag 3 against tag 5 gives -2, and
                // their payloads are never looked at.
                if (_tag != other._tag)
                    return _tag - other._tag;
                // Same case: compares the payloads, which are both null for cases without data.
                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, payload(), other.payload());
            }

            /// <summary>
            /// Pulls out the boxed payload of each case that carries one; CycleAbilityGroups and
            /// any other case without data fall through to null.
            /// </summary>
            internal object payload() => this switch
            {
                Action c => c.item,
                UseAbility c => c.item,
                Notify c => c.item,
                ControlGroup c => c.item,
                Select c => c.item,
                SelectAppend c => c.item,
                SelectAlike c => c.item,
                SelectAppendAlike c => c.item,
                PanCamera c => c.item,
                ScrollCamera c => c.item,
                LerpCamera c => c.item,
                _ => null
            };
        }

        public sealed partial class NotificationInfo
        {
            public int CompareTo(object obj, IComparer comp)
            {
                NotificationInfo other = (NotificationInfo)obj;
                if (other == null)
                    return 1;
                // Lexicographic order: position first, then order, then timestamp, and the payload
                // only when all three tie.
                int c = Position.CompareTo(other.Position, comp);
                if (c == 0)
                    c = Order.CompareTo(other.Order);
                if (c == 0)
                    c = DateTime.Compare(Timestamp2, other.Timestamp2);
                return c != 0 ? c : Payload.CompareTo(other.Payload, comp);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                int hash = 0;
                // Folds the fields in the reverse of the comparison order, each step mixing the
                // running hash with shifted copies of itself, so the position of each field in the
                // fold affects the result.
                hash = -1640531527 + (Payload.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (Timestamp2.GetHashCode() + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (Order + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (Position.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                return hash;
            }

            public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            /// <summary>
            /// Checks the same four fields that CompareTo and GetHashCode use, passing the comparer
            /// on to the position and the payload.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp) =>
                obj is NotificationInfo other && Position.Equals(other.Position, comp) && Order == other.Order
                && DateTime.Equals(Timestamp2, other.Timestamp2) && Payload.Equals(other.Payload, comp);

            /// <summary>
            /// Typed equality uses each field's own Equals, with no comparer.
            /// </summary>
            public bool Equals(NotificationInfo obj) =>
                obj != null && Position.Equals(obj.Position) && Order == obj.Order
                && DateTime.Equals(Timestamp2, obj.Timestamp2) && Payload.Equals(obj.Payload);

            public sealed override bool Equals(object obj) => obj is NotificationInfo other && Equals(other);
        }
    }
}
