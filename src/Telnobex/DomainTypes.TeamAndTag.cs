/*
 * Models fixed sets of cases (build tasks, teams, entity tags) as sealed classes that hold one
 * integer tag each. Every case has one shared instance, created once in a static field and
 * returned by a static property. Equality, hashing and ordering all go by the tag alone, so two
 * instances with the same tag behave as one value. Text output is produced by F# structured printf
 * formatting.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Telnobex
{
    public static partial class DomainTypes
    {
        public sealed partial class BuildQueueTask : IComparable<BuildQueueTask>, IEquatable<BuildQueueTask>, IStructuralEquatable, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Each case is built once with its case number. The static properties below return
            /// these shared instances.
            /// </summary>
            internal static readonly BuildQueueTask _unique_Marine = new BuildQueueTask(tag: 0);
            internal static readonly BuildQueueTask _unique_Worker = new BuildQueueTask(tag: 1);
            internal static readonly BuildQueueTask _unique_Tank = new BuildQueueTask(tag: 2);
            internal static readonly BuildQueueTask _unique_Wraith = new BuildQueueTask(tag: 3);
            internal static readonly BuildQueueTask _unique_Kami = new BuildQueueTask(tag: 4);

            /// <summary>
            /// Each constant equals the tag passed to a singleton above, for example Tank is 2 like
            /// _unique_Tank. Code can therefore switch on Tag with names instead of bare numbers.
            /// </summary>
            public static class Tags
            {
                public const int Marine = 0;
                public const int Worker = 1;
                public const int Tank = 2;
                public const int XWing = 3;
                public const int Kami = 4;
            }
            /// <summary>
            /// The constructor is internal, so only this assembly can make instances. A tag outside
            /// 0 to 4 would match none of the Is properties below.
            /// </summary>
            internal BuildQueueTask(int tag) => (_tag) = (tag);
            public int Tag => _tag;

            public static BuildQueueTask Marine => _unique_Marine;
            public static BuildQueueTask Worker => _unique_Worker;
            public static BuildQueueTask Tank => _unique_Tank;
            public static BuildQueueTask Wraith => _unique_Wraith;
            public static BuildQueueTask Kami => _unique_Kami;

            /// <summary>
            /// These checks compare the tag, not the reference, so they also hold for any
            /// separately built instance that has the same number.
            /// </summary>
            public bool IsMarine => (_tag == 0);
            public bool IsWorker => (_tag == 1);
            public bool IsTank => (_tag == 2);
            public bool IsWraith => (_tag == 3);
            public bool IsKami => (_tag == 4);
            /// <summary>
            /// The debugger attribute shows this string: F# %A structured printing of the instance.
            /// </summary>
            internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<BuildQueueTask, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<BuildQueueTask, string>, Microsoft.FSharp.Core.Unit, string, string, BuildQueueTask>("%+A")).Invoke(this);
            /// <summary>
            /// A null operand sorts before any instance, and two nulls compare equal. Otherwise the
            /// tags decide: Marine.CompareTo(Tank) is 0.CompareTo(2), which gives -1.
            /// </summary>
            public int CompareTo(BuildQueueTask obj) => (this == null) ? ((obj == null) ? (0) : (-1)) : ((obj == null) ? (1) : ((_tag).CompareTo((obj)._tag)));
            /// <summary>
            /// The cast throws InvalidCastException for an object of another type. A null argument
            /// takes the null branch and returns 1.
            /// </summary>
            public int CompareTo(object obj) => CompareTo((BuildQueueTask)obj);
            /// <summary>
            /// The comparer argument is not consulted, so the order is the plain tag order, as in
            /// the typed overload.
            /// </summary>
            public int CompareTo(object obj, global::System.Collections.IComparer comp) => (this == null) ? (((BuildQueueTask)obj == null) ? (0) : (-1)) : (((BuildQueueTask)obj == null) ? (1) : ((_tag).CompareTo((((BuildQueueTask)obj))._tag)));
            /// <summary>
            /// The hash is the tag itself. For example, Kami hashes to 4, so distinct cases never
            /// collide.
            /// </summary>
            public int GetHashCode(global::System.Collections.IEqualityComparer comp) => (this == null) ? (0) : (_tag);
            /// <summary>
            /// This passes F# generic equality to the structural overload, whose result depends
            /// only on _tag.
            /// </summary>
            public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            /// <summary>
            /// The result is true only when obj is a BuildQueueTask with the same tag. Any other
            /// type, or null, gives false.
            /// </summary>
            public bool Equals(object obj, global::System.Collections.IEqualityComparer comp) => (this == null) ? (obj == null) : (obj is BuildQueueTask other && (_tag).Equals(other._tag));
            public bool Equals(BuildQueueTask obj) => (this == null) ? (obj == null) : (obj != null && (_tag).Equals((obj)._tag));
            /// <summary>
            /// This routes through the typed Equals after a type test, so objects of any other type
            /// are unequal.
            /// </summary>
            public sealed override bool Equals(object obj) => obj is BuildQueueTask other && Equals(other);
        }
        /// <summary>
        /// Team follows the same single-instance, tag-based pattern with three cases: Neutral 0,
        /// Friendly 1 and Enemy 2.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public sealed class Team : IComparable<Team>, IEquatable<Team>, IStructuralEquatable, IComparable, IStructuralComparable
        {
            internal static readonly Team _unique_Neutral = new Team(tag: 0);
            internal static readonly Team _unique_Friendly = new Team(tag: 1);
            internal static readonly Team _unique_Enemy = new Team(tag: 2);
            /// <summary>
            /// The tag is readonly, so an instance's case is fixed at construction. It is also the
            /// only state used in equality, hashing and comparison.
            /// </summary>
            internal readonly int _tag;
            internal Team(int tag) => (_tag) = (tag);
            public int Tag => _tag;

            public static Team Neutral => _unique_Neutral;
            public static Team Friendly => _unique_Friendly;
            public static Team Enemy => _unique_Enemy;

            public bool IsNeutral => (_tag == 0);
            public bool IsFriendly => (_tag == 1);
            public bool IsEnemy => (_tag == 2);
            internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Team, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
            public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Team, string>, Microsoft.FSharp.Core.Unit, string, string, Team>("%+A")).Invoke(this);
            /// <summary>
            /// Teams order by tag. For example, Enemy.CompareTo(Friendly) is 2.CompareTo(1), which
            /// is 1, so Enemy sorts after Friendly.
            /// </summary>
            public int CompareTo(Team obj) => (this == null) ? ((obj == null) ? (0) : (-1)) : ((obj == null) ? (1) : ((_tag).CompareTo((obj)._tag)));
            public int CompareTo(object obj) => CompareTo((Team)obj);
            public int CompareTo(object obj, global::System.Collections.IComparer comp) => (this == null) ? (((Team)obj == null) ? (0) : (-1)) : (((Team)obj == null) ? (1) : ((_tag).CompareTo((((Team)obj))._tag)));
            /// <summary>
            /// Like BuildQueueTask, the hash equals the tag, so Friendly hashes to 1.
            /// </summary>
            public int GetHashCode(global::System.Collections.IEqualityComparer comp) => (this == null) ? (0) : (_tag);
            public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            public bool Equals(object obj, global::System.Collections.IEqualityComparer comp) => (this == null) ? (obj == null) : (obj is Team other && (_tag).Equals(other._tag));
            public bool Equals(Team obj) => (this == null) ? (obj == null) : (obj != null && (_tag).Equals((obj)._tag));
            public sealed override bool Equals(object obj) => obj is Team other && Equals(other);
        }
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public sealed partial class Tag : IComparable<Tag>, IEquatable<Tag>, IStructuralEquatable, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Tag defines ten singleton cases, numbered 0 through 9 in declaration order.
            /// </summary>
            internal static readonly Tag _unique_Offensive = new Tag(tag: 0);
            internal static readonly Tag _unique_Storage = new Tag(tag: 1);
            internal static readonly Tag _unique_Miner = new Tag(tag: 2);
            internal static readonly Tag _unique_Neutral = new Tag(tag: 3);
            internal static readonly Tag _unique_Resource = new Tag(tag: 4);
            internal static readonly Tag _unique_InUse = new Tag(tag: 5);
            internal static readonly Tag _unique_Flying = new Tag(tag: 6);
            internal static readonly Tag _unique_Deploying = new Tag(tag: 7);
            internal static readonly Tag _unique_Deployed = new Tag(tag: 8);
            internal static readonly Tag _unique_Collidable = new Tag(tag: 9);
            internal readonly int _tag;
            internal Tag(int tag) => (_tag) = (tag);

            public static Tag Offensive => _unique_Offensive;
            public static Tag Storage => _unique_Storage;
            public static Tag Miner => _unique_Miner;
            public static Tag Neutral => _unique_Neutral;
            public static Tag Resource => _unique_Resource;
            public static Tag InUse => _unique_InUse;

            /// <summary>
            /// Each check compares TagValue with its case number. For example, IsResource is true
            /// when TagValue is 4.
            /// </summary>
            public bool IsOffensive => (TagValue == 0);
            public bool IsStorage => (TagValue == 1);
            public bool IsMiner => (TagValue == 2);
            public bool IsNeutral => (TagValue == 3);
            public bool IsResource => (TagValue == 4);
        }
    }
}
