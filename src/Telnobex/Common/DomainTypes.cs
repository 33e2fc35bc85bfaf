/*
 * Defines small data types shared across the game: an immutable integer 2D vector with arithmetic
 * and ordering, view settings, a random-number interface, per-update data, and several tagged
 * unions for abilities and control groups. The unions derive from TaggedUnion, which gives
 * equality, hashing and ordering by tag first and then by each case's payload through the F#
 * generic comparers. Cases without data are shared static instances, while cases with data are
 * built by New factory methods.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;

namespace Telnobex.Common
{
    [AutoOpen]
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class DomainTypes
    {
        /// <summary>
        /// Immutable integer pair; every operator returns a new instance.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class VecI : IEquatable<VecI>, IStructuralEquatable, IComparable<VecI>, IComparable, IStructuralComparable
        {
            public readonly int x;
            public readonly int y;

            public VecI(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            public int X => x;
            public int Y => y;

            public static VecI operator +(VecI a, VecI b) => new VecI(a.x + b.x, a.y + b.y);
            public static VecI operator -(VecI a, VecI b) => new VecI(a.x - b.x, a.y - b.y);
            /// <summary>
            /// Scales both axes by k; the other overload accepts the factor on the left.
            /// </summary>
            public static VecI operator *(VecI a, int k) => new VecI(a.x * k, a.y * k);
            public static VecI operator *(int k, VecI a) => new VecI(a.x * k, a.y * k);
            /// <summary>
            /// Integer division truncates toward zero on each axis, so (-3, 5) / 2 gives (-1, 2); k
            /// = 0 throws DivideByZeroException.
            /// </summary>
            public static VecI operator /(VecI a, int k) => new VecI(a.x / k, a.y / k);

            /// <summary>
            /// Value equality on both coordinates; null is never equal.
            /// </summary>
            public bool Equals(VecI obj) => obj != null && x == obj.x && y == obj.y;
            public override bool Equals(object obj) => Equals(obj as VecI);
            public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as VecI);
            /// <summary>
            /// Mixes y into the hash with a shift-add, then adds x and a fixed offset. Example: (1,
            /// 2) gives 128 + 0 + 1 = 129 plus the offset. Equal vectors always hash alike, as
            /// Equals requires.
            /// </summary>
            public override int GetHashCode() => -1640531527 + (x + ((y << 6) + (y >> 2)));
            /// <summary>
            /// Ignores comp, so a custom comparer does not change the hash.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp) => GetHashCode();

            /// <summary>
            /// Orders by x, then by y, so (1, 9) sorts before (2, 0); every vector sorts after
            /// null.
            /// </summary>
            public int CompareTo(VecI obj)
            {
                if (obj == null) return 1;
                int c = x.CompareTo(obj.x);
                return c != 0 ? c : y.CompareTo(obj.y);
            }

            /// <summary>
            /// A non-VecI argument makes the cast throw InvalidCastException; null passes through
            /// the cast and gives 1.
            /// </summary>
            public int CompareTo(object obj) => CompareTo((VecI)obj);
            public int CompareTo(object obj, IComparer comp) => CompareTo((VecI)obj);
            /// <summary>
            /// Prints in F# record style, for example { X = 3; Y = -1 }.
            /// </summary>
            public override string ToString() => $"{{ X = {x}; Y = {y} }}";
        }

        /// <summary>
        /// View flags: renderPointer draws the mouse pointer, hideFog hides fog, showGrid draws the
        /// grid, debugMode the debug overlays, showConsole shows the console.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class Settings
        {
            public readonly bool renderPointer;
            public readonly bool hideFog;
            public readonly bool showGrid;
            public readonly bool debugMode;
            public readonly bool showConsole;

            public Settings(bool renderPointer, bool hideFog, bool showGrid, bool debugMode, bool showConsole)
            {
                this.renderPointer = renderPointer;
                this.hideFog = hideFog;
                this.showGrid = showGrid;
                this.debugMode = debugMode;
                this.showConsole = showConsole;
            }
        }

        /// <summary>
        /// Random source carried to updates inside UpdateInfo.
        /// </summary>
        public interface IRandom
        {
            /// <summary>A number in [0, 1).</summary>
            double Float();

            /// <summary>A number in [lo, hi).</summary>
            int Int(int lo, int hi);
        }

        /// <summary>
        /// Bundles dt with the IRandom used during an update.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class UpdateInfo
        {
            public readonly double dt;
            public readonly IRandom random;

            public UpdateInfo(double dt, IRandom random)
            {
                this.dt = dt;
                this.random = random;
            }
        }

        /// <summary>
        /// Structural equality, hashing and ordering of the unions below: by tag, then by the
        /// case's data.
        /// </summary>
        [Serializable]
        public abstract class TaggedUnion<T> : IEquatable<T>, IStructuralEquatable, IComparable<T>, IComparable, IStructuralComparable where T : TaggedUnion<T>
        {
            /// <summary>
            /// Case number; each derived union's Tags constants and constructors use the same
            /// numbers, and equality, hashing and ordering compare it first.
            /// </summary>
            internal readonly int _tag;

            internal TaggedUnion(int tag)
            {
                _tag = tag;
            }

            public int Tag => _tag;
            /// <summary>
            /// Payload used for equality, hashing and ordering; it is null for cases without data,
            /// which then compare and hash by tag alone.
            /// </summary>
            internal virtual object Data => null;

            /// <summary>
            /// Equal when tags match and payloads are equal under F# generic equality; a null
            /// argument is never equal.
            /// </summary>
            public bool Equals(T obj) => obj != null && _tag == obj._tag && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(Data, obj.Data);
            public override bool Equals(object obj) => Equals(obj as T);
            /// <summary>
            /// Unlike Equals(T), payloads are compared through the given comp.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp) => obj is T t && _tag == t._tag && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, Data, t.Data);
            public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            /// <summary>
            /// A case without data hashes to its tag; otherwise the payload hash is mixed with the
            /// tag using the same shift-add as VecI.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp) => Data == null ? _tag : -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, Data) + ((_tag << 6) + (_tag >> 2)));
            public int CompareTo(T obj) => CompareTo(obj, LanguagePrimitives.GenericComparer);
            public int CompareTo(object obj) => CompareTo(obj, LanguagePrimitives.GenericComparer);

            public int CompareTo(object obj, IComparer comp)
            {
                // This value sorts after anything that is not a T, null included.
                if (!(obj is T t)) return 1;
                int c = _tag.CompareTo(t._tag);
                // Tags decide first, so a GroupEvent Select 9 sorts before Create 1; payloads are
                // compared only when the tags are equal and Data is present.
                return c != 0 || Data == null ? c : LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, Data, t.Data);
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class Ability : TaggedUnion<Ability>
        {
            /// <summary>
            /// Mirror the numbers passed to the constructor below, for switching on Tag.
            /// </summary>
            public static class Tags
            {
                public const int Move = 0;
                public const int Stop = 1;
                public const int Ability1 = 2;
                public const int Ability2 = 3;
                public const int Ability3 = 4;
                public const int Ability4 = 5;
                public const int Ability5 = 6;
                public const int AttackMove = 7;
                public const int RallyPoint = 8;
                public const int WorkerRallyPoint = 9;
                public const int Cancel = 10;
            }

            /// <summary>
            /// Private constructor: the eleven static instances below are the only Ability values,
            /// so reference equality agrees with Equals.
            /// </summary>
            Ability(int tag) : base(tag) { }

            public static Ability Move { get; } = new Ability(0);
            public static Ability Stop { get; } = new Ability(1);
            public static Ability Ability1 { get; } = new Ability(2);
            public static Ability Ability2 { get; } = new Ability(3);
            public static Ability Ability3 { get; } = new Ability(4);
            public static Ability Ability4 { get; } = new Ability(5);
            public static Ability Ability5 { get; } = new Ability(6);
            public static Ability AttackMove { get; } = new Ability(7);
            public static Ability RallyPoint { get; } = new Ability(8);
            public static Ability WorkerRallyPoint { get; } = new Ability(9);
            public static Ability Cancel { get; } = new Ability(10);

            public bool IsMove => _tag == 0;
            public bool IsAttackMove => _tag == 7;

            /// <summary>
            /// Indexed by tag, so the order must match the tag numbers 0 to 10.
            /// </summary>
            static readonly string[] names = { "Move", "Stop", "Ability1", "Ability2", "Ability3", "Ability4", "Ability5", "AttackMove", "RallyPoint", "WorkerRallyPoint", "Cancel" };
            public override string ToString() => names[_tag];
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class AbilityScheduling : TaggedUnion<AbilityScheduling>
        {
            public static class Tags
            {
                public const int Immediate = 0;
                public const int Queued = 1;
            }

            /// <summary>
            /// Only Immediate (0) and Queued (1) are ever created.
            /// </summary>
            AbilityScheduling(int tag) : base(tag) { }

            public static AbilityScheduling Immediate { get; } = new AbilityScheduling(0);
            public static AbilityScheduling Queued { get; } = new AbilityScheduling(1);
            public override string ToString() => _tag == 0 ? "Immediate" : "Queued";
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class AbilityTargeting : TaggedUnion<AbilityTargeting>
        {
            public static class Tags
            {
                public const int SelfCast = 0;
                public const int Aimed = 1;
            }

            AbilityTargeting(int tag) : base(tag) { }

            public static AbilityTargeting SelfCast { get; } = new AbilityTargeting(0);
            public static AbilityTargeting Aimed { get; } = new AbilityTargeting(1);
            public override string ToString() => _tag == 0 ? "SelfCast" : "Aimed";
        }

        /// <summary>
        /// Available carries a Color, Unavailable a string, Highlighted nothing; only Highlighted
        /// is a shared instance.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class AbilityStatus : TaggedUnion<AbilityStatus>
        {
            public static class Tags
            {
                public const int Available = 0;
                public const int Unavailable = 1;
                public const int Highlighted = 2;
            }

            internal AbilityStatus(int tag) : base(tag) { }

            /// <summary>
            /// Each call makes a new object, equal to any other Available with the same Color.
            /// </summary>
            public static AbilityStatus NewAvailable(Color item) => new Available(item);
            public static AbilityStatus NewUnavailable(string item) => new Unavailable(item);
            /// <summary>
            /// Its Data is null, so it hashes to 2 and compares by tag alone.
            /// </summary>
            public static AbilityStatus Highlighted { get; } = new _Highlighted();

            public bool IsAvailable => _tag == 0;
            public bool IsUnavailable => _tag == 1;
            public bool IsHighlighted => _tag == 2;

            public class Available : AbilityStatus
            {
                internal readonly Color item;
                internal Available(Color item) : base(0) { this.item = item; }
                public Color Item => item;
                internal override object Data => item;
            }

            public class Unavailable : AbilityStatus
            {
                internal readonly string item;
                /// <summary>
                /// An Unavailable built with a null string has null Data, so it hashes and orders
                /// by tag alone like a case without data.
                /// </summary>
                internal Unavailable(string item) : base(1) { this.item = item; }
                public string Item => item;
                internal override object Data => item;
            }

            internal class _Highlighted : AbilityStatus
            {
                internal _Highlighted() : base(2) { }
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class GroupEvent : TaggedUnion<GroupEvent>
        {
            public static class Tags
            {
                public const int Select = 0;
                public const int ExclusiveCreate = 1;
                public const int ExclusiveAppend = 2;
                public const int Create = 3;
                public const int Append = 4;
            }

            /// <summary>
            /// Every case carries one int, held here in the base so all five share Item and Data.
            /// </summary>
            internal readonly int item;

            internal GroupEvent(int tag, int item) : base(tag) { this.item = item; }

            public int Item => item;
            /// <summary>
            /// Boxed on each read and compared by value through the generic comparers, so two
            /// Create 4 values are equal.
            /// </summary>
            internal override object Data => item;

            public static GroupEvent NewSelect(int item) => new Select(item);
            public static GroupEvent NewExclusiveCreate(int item) => new ExclusiveCreate(item);
            public static GroupEvent NewExclusiveAppend(int item) => new ExclusiveAppend(item);
            public static GroupEvent NewCreate(int item) => new Create(item);
            public static GroupEvent NewAppend(int item) => new Append(item);

            /// <summary>
            /// The cases differ only in tag; each constructor passes its own number to the base.
            /// </summary>
            public class Select : GroupEvent { internal Select(int item) : base(0, item) { } }
            public class ExclusiveCreate : GroupEvent { internal ExclusiveCreate(int item) : base(1, item) { } }
            public class ExclusiveAppend : GroupEvent { internal ExclusiveAppend(int item) : base(2, item) { } }
            public class Create : GroupEvent { internal Create(int item) : base(3, item) { } }
            public class Append : GroupEvent { internal Append(int item) : base(4, item) { } }
        }
    }
}
