using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

using static Telnobex.Common.DomainTypes;

namespace Telnobex
{
    public static partial class DomainTypes
    {
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed partial class AbilityGroup : IEquatable<AbilityGroup>, IStructuralEquatable, IComparable<AbilityGroup>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Holds which of the six cases this instance is, as a number from 0 to 5 matching the
            /// constants in Tags, so code can switch on that number instead of comparing instances.
            /// </summary>
            internal readonly int _tag;
            /// <summary>
            /// Each case carries no data, so one shared instance per case is built up front; the
            /// ProductionGroup property below returns this same object on every call.
            /// </summary>
            internal static readonly AbilityGroup _unique_ProductionGroup = new AbilityGroup(0);
            internal static readonly AbilityGroup _unique_TankGroup = new AbilityGroup(1);
            internal static readonly AbilityGroup _unique_WraithGroup = new AbilityGroup(2);
            internal static readonly AbilityGroup _unique_MarineGroup = new AbilityGroup(3);
            internal static readonly AbilityGroup _unique_WorkerGroup = new AbilityGroup(4);
            internal static readonly AbilityGroup _unique_KamiGroup = new AbilityGroup(5);

            /// <summary>
            /// Integer constants that mirror the values passed to the constructor above, so a group
            /// whose tag is 3 is the marine case; these and the singleton arguments must stay in
            /// step.
            /// </summary>
            public static class Tags
            {
                public const int ProductionGroup = 0;
                public const int TankGroup = 1;
                public const int WraithGroup = 2;
                public const int MarineGroup = 3;
                public const int WorkerGroup = 4;
                public const int KamiGroup = 5;
            }

            /// <summary>
            /// Internal, so code outside the assembly can only obtain groups through the static
            /// case properties and cannot create a group with an arbitrary tag.
            /// </summary>
            internal AbilityGroup(int _tag)
            {
                this._tag = _tag;
            }

            /// <summary>
            /// Returns the cached singleton rather than allocating a new one; the attribute tells
            /// F# reflection that this getter stands for union case 0.
            /// </summary>
            public static AbilityGroup ProductionGroup
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
                get { return _unique_ProductionGroup; }
            }
        }

        /// <summary>
        /// Record that pairs an ability with its position, icon, hotkey, label, tooltip, targeting
        /// and status, exposed through get-only properties.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class AbilityInfo : IEquatable<AbilityInfo>, IStructuralEquatable
        {
            internal VecI pos;
            internal Texture2D icon;
            internal Keys hotkey;
            internal string label;
            internal string tooltip;
            internal Ability ability;
            internal AbilityTargeting targeting;
            internal AbilityStatus status;

            /// <summary>
            /// Stores every argument exactly as given, with no checks, so a null label, tooltip or
            /// icon is kept.
            /// </summary>
            public AbilityInfo(VecI pos, Texture2D icon, Keys hotkey, string label, string tooltip, Ability ability, AbilityTargeting targeting, AbilityStatus status)
            {
                this.pos = pos;
                this.icon = icon;
                this.hotkey = hotkey;
                this.label = label;
                this.tooltip = tooltip;
                this.ability = ability;
                this.targeting = targeting;
                this.status = status;
            }

            /// <summary>
            /// The index in each Field attribute gives the record field order that F# reflection
            /// uses, running from 0 for Pos to 7 for Status.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public VecI Pos => pos;
            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public Texture2D Icon => icon;
            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public Keys Hotkey => hotkey;
            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public string Label => label;
            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public string Tooltip => tooltip;
            [CompilationMapping(SourceConstructFlags.Field, 5)]
            public Ability Ability => ability;
            [CompilationMapping(SourceConstructFlags.Field, 6)]
            public AbilityTargeting Targeting => targeting;
            [CompilationMapping(SourceConstructFlags.Field, 7)]
            public AbilityStatus Status => status;

            ///  Summary:  Default printer
            public override string ToString() =>
                ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AbilityInfo, string>>(
                    new PrintfFormat<FSharpFunc<AbilityInfo, string>, Microsoft.FSharp.Core.Unit, string, string, AbilityInfo>("%+A")).Invoke(this);

            /// <summary>
            /// Hands hashing to the shared helper together with the caller's comparer, so nested
            /// values are hashed the way that comparer decides.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp) => DomainTypes.HashAbilityInfo(comp, this, null);

            /// <summary>
            /// The parameterless hash goes through the comparer overload, using FSharp.Core's
            /// generic equality comparer.
            /// </summary>
            public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            /// <summary>
            /// The `as` cast turns a null or non-AbilityInfo argument into false before the helper
            /// runs; otherwise the helper compares the fields using the given comparer.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                var other = obj as AbilityInfo;
                return other != null && DomainTypes.EqualsAbilityInfo(this, other, comp, null);
            }

            /// <summary>
            /// Compares the fields in declaration order and stops at the first mismatch; the icon
            /// goes through F# generic equality, which treats two null icons as equal, and
            /// string.Equals likewise lets two null labels or tooltips match.
            /// </summary>
            public bool Equals(AbilityInfo obj)
            {
                return obj != null
                    && pos.Equals(obj.pos)
                    && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Texture2D>(icon, obj.icon)
                    && hotkey == obj.hotkey
                    && string.Equals(label, obj.label)
                    && string.Equals(tooltip, obj.tooltip)
                    && ability.Equals(obj.ability)
                    && targeting.Equals(obj.targeting)
                    && status.Equals(obj.status);
            }

            /// <summary>
            /// Sends the untyped overload to the typed one, so both give the same answer for an
            /// AbilityInfo argument.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as AbilityInfo;
                return other != null && Equals(other);
            }
        }

        /// <summary>
        /// Record of four settings that defines no Equals or GetHashCode of its own, so two
        /// instances compare by reference even when every field matches.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class UIFilter
        {
            internal bool move;
            internal bool camera;
            /// <summary>
            /// Function from an AbilityInfo to an F# option of AbilityInfo, so each call gives back
            /// either an entry (Some) or nothing (None).
            /// </summary>
            internal FSharpFunc<AbilityInfo, FSharpOption<AbilityInfo>> abilityProcessor;
            /// <summary>
            /// F# immutable list of pairs, each holding a flag and a string.
            /// </summary>
            internal FSharpList<Tuple<bool, string>> objectives;

            /// <summary>
            /// Fields are stored unchecked, so a null processor or objectives list is kept as
            /// passed.
            /// </summary>
            public UIFilter(bool move, bool camera, FSharpFunc<AbilityInfo, FSharpOption<AbilityInfo>> abilityProcessor, FSharpList<Tuple<bool, string>> objectives)
            {
                this.move = move;
                this.camera = camera;
                this.abilityProcessor = abilityProcessor;
                this.objectives = objectives;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public bool Move => move;
            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public bool Camera => camera;
            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public FSharpFunc<AbilityInfo, FSharpOption<AbilityInfo>> AbilityProcessor => abilityProcessor;
            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public FSharpList<Tuple<bool, string>> Objectives => objectives;

            ///  Summary:  Default printer
            public override string ToString() =>
                ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<UIFilter, string>>(
                    new PrintfFormat<FSharpFunc<UIFilter, string>, Microsoft.FSharp.Core.Unit, string, string, UIFilter>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Record of a unit's name, optional health and energy gauges, optional build-queue
        /// progress, and an icon with its scale and rotation.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class UnitUIInfo : IEquatable<UnitUIInfo>, IStructuralEquatable
        {
            internal string name;
            /// <summary>
            /// None means there is no health gauge; health uses whole numbers, while the energy
            /// gauge below uses doubles.
            /// </summary>
            internal FSharpOption<Gauge<int, int>> health;
            internal FSharpOption<Gauge<double, double>> energy;
            /// <summary>
            /// Optional progress value whose type parameters are two doubles and an F# list of
            /// build-queue tasks.
            /// </summary>
            internal FSharpOption<BuildQueueProgress<double, double, FSharpList<BuildQueueTask>>> buildQueue;
            internal Texture2D icon;
            internal double iconScale;
            internal double rotation;

            public UnitUIInfo(string name, FSharpOption<Gauge<int, int>> health, FSharpOption<Gauge<double, double>> energy, FSharpOption<BuildQueueProgress<double, double, FSharpList<BuildQueueTask>>> buildQueue, Texture2D icon, double iconScale, double rotation)
            {
                this.name = name;
                this.health = health;
                this.energy = energy;
                this.buildQueue = buildQueue;
                this.icon = icon;
                this.iconScale = iconScale;
                this.rotation = rotation;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public string Name => name;
            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public FSharpOption<Gauge<int, int>> Health => health;
            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public FSharpOption<Gauge<double, double>> Energy => energy;
            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public FSharpOption<BuildQueueProgress<double, double, FSharpList<BuildQueueTask>>> BuildQueue => buildQueue;
            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public Texture2D Icon => icon;
            [CompilationMapping(SourceConstructFlags.Field, 5)]
            public double IconScale => iconScale;
            [CompilationMapping(SourceConstructFlags.Field, 6)]
            public double Rotation => rotation;

            ///  Summary:  Default printer
            public override string ToString() =>
                ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<UnitUIInfo, string>>(
                    new PrintfFormat<FSharpFunc<UnitUIInfo, string>, Microsoft.FSharp.Core.Unit, string, string, UnitUIInfo>("%+A")).Invoke(this);

            /// <summary>
            /// Hashing is handed to the shared helper together with the given comparer.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp) => DomainTypes.HashUnitUIInfo(comp, this, null);

            public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            /// <summary>
            /// Compares all seven fields in declaration order and stops at the first mismatch; the
            /// options and the icon use F# generic equality through the given comparer, so None
            /// equals None and two Some values compare their contents, while scale and rotation use
            /// plain ==.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                var other = obj as UnitUIInfo;
                return other != null
                    && string.Equals(name, other.name)
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Gauge<int, int>>>(comp, health, other.health)
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Gauge<double, double>>>(comp, energy, other.energy)
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<BuildQueueProgress<double, double, FSharpList<BuildQueueTask>>>>(comp, buildQueue, other.buildQueue)
                    && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Texture2D>(comp, icon, other.icon)
                    && iconScale == other.iconScale
                    && rotation == other.rotation;
            }

            /// <summary>
            /// The typed overload does not use the inline comparison above; it calls the shared
            /// equality helper and passes null as the comparer.
            /// </summary>
            public bool Equals(UnitUIInfo obj)
            {
                return obj != null && DomainTypes.EqualsUnitUIInfo(this, obj, null);
            }

            /// <summary>
            /// A null or non-UnitUIInfo argument gives false; otherwise the typed overload decides.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as UnitUIInfo;
                return other != null && Equals(other);
            }
        }

        public sealed partial class Tag : IEquatable<Tag>, IStructuralEquatable, IComparable<Tag>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Each Is property tests the case number directly: 5 is the in-use case, and cases 6
            /// to 9 follow below.
            /// </summary>
            public bool IsInUse => TagValue == 5;

            /// <summary>
            /// Returns one shared instance for the case, so every Flying value is the same object
            /// and is also equal by tag.
            /// </summary>
            public static Tag Flying
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
                get { return _unique_Flying; }
            }

            public bool IsFlying => TagValue == 6;

            public static Tag Deploying
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
                get { return _unique_Deploying; }
            }

            public bool IsDeploying => TagValue == 7;

            public static Tag Deployed
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
                get { return _unique_Deployed; }
            }

            public bool IsDeployed => TagValue == 8;

            public static Tag Collidable
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
                get { return _unique_Collidable; }
            }

            public bool IsCollidable => TagValue == 9;

            /// <summary>
            /// Exposes the case number that all the Is tests, comparisons and hashes in this class
            /// read.
            /// </summary>
            public int TagValue => _tag;

            /// <summary>
            /// Builds a debugging string with the F# structured printer, using a format that
            /// differs from the one in ToString.
            /// </summary>
            internal object __DebugDisplay() =>
                ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Tag, string>>(
                    new PrintfFormat<FSharpFunc<Tag, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);

            ///  Summary:  Default printer
            public override string ToString() =>
                ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Tag, string>>(
                    new PrintfFormat<FSharpFunc<Tag, string>, Microsoft.FSharp.Core.Unit, string, string, Tag>("%+A")).Invoke(this);

            /// <summary>
            /// Orders tags by case number and ranks any tag above null; for example, Flying (6)
            /// against Deployed (8) gives 6 - 8 = -2, so Flying sorts first.
            /// </summary>
            public int CompareTo(Tag obj)
            {
                if (obj == null)
                {
                    return 1;
                }
                int mine = _tag;
                int theirs = obj._tag;
                // The difference is returned as is, so callers must check only its sign and not
                // expect exactly -1, 0 or 1.
                return mine == theirs ? 0 : mine - theirs;
            }

            /// <summary>
            /// The cast throws InvalidCastException for a non-Tag object, while a null object
            /// reaches the null branch and returns 1.
            /// </summary>
            public int CompareTo(object obj) => CompareTo((Tag)obj);

            /// <summary>
            /// The comparer argument is ignored, and ordering is always by case number.
            /// </summary>
            public int CompareTo(object obj, IComparer comp) => CompareTo((Tag)obj);

            /// <summary>
            /// The case number itself is the hash, so Collidable hashes to 9 whatever comparer is
            /// passed, and equal tags always share a hash.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp) => _tag;

            public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

            /// <summary>
            /// Equality depends on the case number alone, and a null or non-Tag object gives false.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                var other = obj as Tag;
                return other != null && _tag == other._tag;
            }

            public bool Equals(Tag obj)
            {
                return obj != null && _tag == obj._tag;
            }

            /// <summary>
            /// Goes through the typed Equals, so both overloads agree.
            /// </summary>
            public override bool Equals(object obj)
            {
                var other = obj as Tag;
                return other != null && Equals(other);
            }
        }
    }
}
