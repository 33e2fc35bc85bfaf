/*
 * Holds value-equality, hashing and ordering code for several game data types. CommonTextures
 * bundles four indicator textures and a font into one immutable record compared field by field.
 * Severity is a closed set of three shared instances ordered by an integer tag. The static helpers
 * take an instance as @this and hash, compare or order WorldMap, AbilityInfo, UnitUIInfo and Buff
 * values. Every hash folds the fields through the same add-and-shift step, and every equality
 * check walks the fields in a fixed order and returns false at the first mismatch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.Xna.Framework.Graphics;
using static Telnobex.Common.DomainTypes;


namespace Telnobex
{
  [AutoOpen]
  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class DomainTypes
  {
    /// <summary>
    /// Immutable bundle of the four indicator textures and the font, marked for FSharp.Core as a
    /// record type so that it gets structural equality, hashing and "%+A" printing. Two instances
    /// are equal when all five members are equal, not only when they are the same object.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CommonTextures : IEquatable<CommonTextures>, IStructuralEquatable
    {
      /// <summary>
      /// Each backing field is readonly and set only by the constructor, so the value hashed for a
      /// given instance never changes.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Texture2D _flightIndicator;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Texture2D _visionBuffIndicator;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Texture2D _damageBuffIndicator;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Texture2D _armorBuffIndicator;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly SpriteFont _font;

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public Texture2D FlightIndicator
      {
        get
        {
          return _flightIndicator;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public Texture2D VisionBuffIndicator
      {
        get
        {
          return _visionBuffIndicator;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public Texture2D DamageBuffIndicator
      {
        get
        {
          return _damageBuffIndicator;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public Texture2D ArmorBuffIndicator
      {
        get
        {
          return _armorBuffIndicator;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 4)]
      public SpriteFont Font
      {
        get
        {
          return _font;
        }
      }

      /// <summary>
      /// Stores the five arguments in declaration order without checking them, so null textures or
      /// a null font are kept as given.
      /// </summary>
      public CommonTextures(Texture2D flightIndicator, Texture2D visionBuffIndicator, Texture2D damageBuffIndicator, Texture2D armorBuffIndicator, SpriteFont font)
      {
        _flightIndicator = flightIndicator;
        _visionBuffIndicator = visionBuffIndicator;
        _damageBuffIndicator = damageBuffIndicator;
        _armorBuffIndicator = armorBuffIndicator;
        _font = font;
      }

      /// <summary>
      /// Formats the whole record, member names included, through FSharp.Core's "%+A" printf
      /// formatting.
      /// </summary>
      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<CommonTextures, string>, Microsoft.FSharp.Core.Unit, string, string, CommonTextures>("%+A")).Invoke(this);
      }

      /// <summary>
      /// Folds all five members into one hash, starting from the font and ending with the flight
      /// indicator, which is the reverse of declaration order. Each member hash comes from the
      /// supplied comparer, so the result depends on the comparer passed in.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        if (this != null)
        {
          int num = 0;
          // Each step sets num to the constant plus the member hash plus num shifted left 6 plus
          // num shifted right 2. Starting from num = 0 with a font hash of h, the first step gives
          // -1640531527 + h, and later steps mix that value into every member hash that follows.
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _font) + (num << 6) + (num >> 2));
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _armorBuffIndicator) + (num << 6) + (num >> 2));
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _damageBuffIndicator) + (num << 6) + (num >> 2));
          num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _visionBuffIndicator) + (num << 6) + (num >> 2));
          return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, _flightIndicator) + (num << 6) + (num >> 2));
        }
        return 0;
      }

      /// <summary>
      /// Uses FSharp.Core's generic equality comparer, so a plain GetHashCode call gives the same
      /// value as GetHashCode(LanguagePrimitives.GenericEqualityComparer).
      /// </summary>
      public sealed override int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Structural equality under a caller-supplied comparer. A non-CommonTextures argument, null
      /// included, gives false. Members are checked flight, vision, damage, armor, then font, and
      /// the check stops at the first pair that differs.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (this != null)
        {
          CommonTextures commonTextures = obj as CommonTextures;
          if (commonTextures != null)
          {
            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _flightIndicator, commonTextures._flightIndicator))
            {
              if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _visionBuffIndicator, commonTextures._visionBuffIndicator))
              {
                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _damageBuffIndicator, commonTextures._damageBuffIndicator))
                {
                  if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _armorBuffIndicator, commonTextures._armorBuffIndicator))
                  {
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, _font, commonTextures._font);
                  }
                  return false;
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return obj == null;
      }

      /// <summary>
      /// Typed equality that uses FSharp.Core's ER equality for each member instead of a supplied
      /// comparer, in the same member order as the comparer overload.
      /// </summary>
      public bool Equals(CommonTextures obj)
      {
        if (this != null)
        {
          if (obj != null)
          {
            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_flightIndicator, obj._flightIndicator))
            {
              if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_visionBuffIndicator, obj._visionBuffIndicator))
              {
                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_damageBuffIndicator, obj._damageBuffIndicator))
                {
                  if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_armorBuffIndicator, obj._armorBuffIndicator))
                  {
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(_font, obj._font);
                  }
                  return false;
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return obj == null;
      }

      /// <summary>
      /// Any argument that is not a CommonTextures, null included, returns false. Otherwise this
      /// defers to the typed Equals.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        CommonTextures commonTextures = obj as CommonTextures;
        if (commonTextures != null)
        {
          return Equals(commonTextures);
        }
        return false;
      }
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed partial class Severity : IEquatable<Severity>, IStructuralEquatable, IComparable<Severity>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// Case number of the value: 0 for Information, 1 for Warning, 2 for Critical. Ordering,
      /// hashing and the Is* properties all read only this number.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// One shared instance per case. The constructor is internal, so outside code can only reach
      /// these three objects through the static properties.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly Severity _unique_Information = new Severity(0);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly Severity _unique_Warning = new Severity(1);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly Severity _unique_Critical = new Severity(2);

      /// <summary>
      /// Returns the shared Information instance instead of building a new one, so repeated reads
      /// give the same object.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static Severity Information
      {
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        get
        {
          return _unique_Information;
        }
      }

      /// <summary>
      /// True only for tag 0. IsWarning and IsCritical test tags 1 and 2 in the same way.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsInformation
      {
        [DebuggerNonUserCode]
        get
        {
          return Tag == 0;
        }
      }

      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static Severity Warning
      {
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        get
        {
          return _unique_Warning;
        }
      }

      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsWarning
      {
        [DebuggerNonUserCode]
        get
        {
          return Tag == 1;
        }
      }

      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static Severity Critical
      {
        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        get
        {
          return _unique_Critical;
        }
      }

      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsCritical
      {
        [DebuggerNonUserCode]
        get
        {
          return Tag == 2;
        }
      }

      /// <summary>
      /// Public view of the case number. CompareTo subtracts these values, so their order is the
      /// severity order.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag
      {
        [DebuggerNonUserCode]
        get
        {
          return _tag;
        }
      }

      /// <summary>
      /// Text shown by the DebuggerDisplay attribute on the class, made with FSharp.Core printf
      /// formatting.
      /// </summary>
      [SpecialName]
      [DebuggerNonUserCode]
      internal object __DebugDisplay()
      {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Severity, string>>((new PrintfFormat<FSharpFunc<Severity, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A"))).Invoke(this);
      }

      /// <summary>
      /// Only used to create the three shared instances above, with tags 0, 1 and 2.
      /// </summary>
      [DebuggerNonUserCode]
      internal Severity(int _tag)
      {
        this._tag = _tag;
      }

      /// <summary>
      /// Prints the case name through FSharp.Core's "%+A" formatting.
      /// </summary>
      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Severity, string>, Microsoft.FSharp.Core.Unit, string, string, Severity>("%+A")).Invoke(this);
      }

      /// <summary>
      /// Orders by tag difference, so the sign tells the order and the size tells how many levels
      /// apart they are. For example, Critical compared with Information gives 2 - 0 = 2, and
      /// Warning compared with Critical gives -1. A null argument gives 1, so any instance sorts
      /// after null.
      /// </summary>
      public int CompareTo(Severity obj)
      {
        if (this != null)
        {
          if (obj != null)
          {
            int num = _tag;
            int num2 = obj._tag;
            if (num == num2)
            {
              return 0;
            }
            return num - num2;
          }
          return 1;
        }
        if (obj != null)
        {
          return -1;
        }
        return 0;
      }

      /// <summary>
      /// The cast throws InvalidCastException for a non-Severity object. A null argument passes the
      /// cast and returns 1 from the typed overload.
      /// </summary>
      public int CompareTo(object obj)
      {
        return CompareTo((Severity)obj);
      }

      /// <summary>
      /// Same tag-difference ordering as the typed overload. The comparer argument is not
      /// consulted, because tags are plain integers.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        Severity severity = (Severity)obj;
        if (this != null)
        {
          if (severity != null)
          {
            int num = _tag;
            int tag = severity._tag;
            if (num == tag)
            {
              return 0;
            }
            return num - tag;
          }
          return 1;
        }
        if (severity != null)
        {
          return -1;
        }
        return 0;
      }

      /// <summary>
      /// The hash is the tag itself (0, 1 or 2) whatever comparer is passed, which matches equality
      /// by case.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        if (this != null)
        {
          return _tag;
        }
        return 0;
      }
    }

    /// <summary>
    /// Hashes all ten WorldMap fields with the same add-and-shift step as CommonTextures. It starts
    /// from modifiedAt and ends with tiles, which is the reverse of the order WorldMapEquals
    /// checks. Both cover the same ten fields, so two maps that WorldMapEquals accepts get equal
    /// hashes here.
    /// </summary>
    internal static int HashWorldMap(IEqualityComparer comp, WorldMap @this, Microsoft.FSharp.Core.Unit unitVar)
    {
      int num = 0;
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.modifiedAt) + (num << 6) + (num >> 2));
      // The doodads, moreDoodads, enemySpawnPoints, edges and model fields hash through their own
      // comparer-taking GetHashCode. The other fields go through FSharp.Core's generic hash with
      // the same comparer.
      num = -1640531527 + (@this.doodads.GetHashCode(comp) + (num << 6) + (num >> 2));
      num = -1640531527 + (@this.moreDoodads.GetHashCode(comp) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.grid) + (num << 6) + (num >> 2));
      num = -1640531527 + (@this.enemySpawnPoints.GetHashCode(comp) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.spawnPos) + (num << 6) + (num >> 2));
      num = -1640531527 + (@this.edges.GetHashCode(comp) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.shadows) + (num << 6) + (num >> 2));
      num = -1640531527 + (@this.model.GetHashCode(comp) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.tiles) + (num << 6) + (num >> 2));
      return num;
    }

    /// <summary>
    /// The fields after tiles, model and shadows, which WorldMap.Equals(object, comp) checks itself.
    /// </summary>
    internal static bool WorldMapEqualsWithComparer(WorldMap @this, WorldMap that, IEqualityComparer comp, Microsoft.FSharp.Core.Unit unitVar) =>
      @this.edges.Equals(that.edges, comp)
      && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, @this.spawnPos, that.spawnPos)
      && @this.enemySpawnPoints.Equals(that.enemySpawnPoints, comp)
      && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, @this.grid, that.grid)
      && @this.moreDoodads.Equals(that.moreDoodads, comp)
      && @this.doodads.Equals(that.doodads, comp)
      && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, @this.modifiedAt, that.modifiedAt);

    /// <summary>
    /// Plain equality for two maps over all ten fields, using ER equality for tiles, shadows and
    /// grid and each field's own Equals for the rest. It checks tiles first and modifiedAt last,
    /// and the &amp;&amp; chain stops at the first field that differs.
    /// </summary>
    internal static bool WorldMapEquals(WorldMap @this, WorldMap that, Microsoft.FSharp.Core.Unit unitVar) =>
      LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(@this.tiles, that.tiles)
      && @this.model.Equals(that.model)
      && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(@this.shadows, that.shadows)
      && @this.edges.Equals(that.edges)
      && @this.spawnPos.Equals(that.spawnPos)
      && @this.enemySpawnPoints.Equals(that.enemySpawnPoints)
      && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(@this.grid, that.grid)
      && @this.moreDoodads.Equals(that.moreDoodads)
      && @this.doodads.Equals(that.doodads)
      && @this.modifiedAt.Equals(that.modifiedAt);

    /// <summary>
    /// Hashes eight AbilityInfo fields from status through to pos. It covers the same fields as
    /// EqualsAbilityInfo, so equal infos get equal hashes.
    /// </summary>
    internal static int HashAbilityInfo(IEqualityComparer comp, AbilityInfo @this, Microsoft.FSharp.Core.Unit unitVar)
    {
      int num = 0;
      num = -1640531527 + (@this.status.GetHashCode(comp) + (num << 6) + (num >> 2));
      num = -1640531527 + (@this.targeting.GetHashCode(comp) + (num << 6) + (num >> 2));
      num = -1640531527 + (@this.ability.GetHashCode(comp) + (num << 6) + (num >> 2));
      int num2 = -1640531527;
      string tooltip = @this.tooltip;
      int tooltipHash;
      // The tooltip and label strings are hashed with string.GetHashCode, not with the supplied
      // comparer, and a null string counts as 0.
      if (tooltip != null)
      {
          tooltipHash = tooltip.GetHashCode();
      }
      else
      {
          tooltipHash = 0;
      }
      num = num2 + (tooltipHash + (num << 6) + (num >> 2));
      int num3 = -1640531527;
      string label = @this.label;
      int labelHash;
      if (label != null)
      {
          labelHash = label.GetHashCode();
      }
      else
      {
          labelHash = 0;
      }
      num = num3 + (labelHash + (num << 6) + (num >> 2));
      // The hotkey takes part as its integer value. Two infos whose hotkeys share an underlying
      // number therefore add the same amount here.
      num = -1640531527 + ((int)@this.hotkey + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.icon) + (num << 6) + (num >> 2));
      int num4 = -1640531527;
      VecI pos = @this.pos;
      num = num4 + (pos.GetHashCode(comp) + (num << 6) + (num >> 2));
      return num;
    }

    /// <summary>
    /// Comparer-based equality for AbilityInfo. It checks pos, icon, hotkey, label, tooltip,
    /// ability, targeting, then status, and returns false at the first mismatch.
    /// </summary>
    internal static bool EqualsAbilityInfo(AbilityInfo @this, AbilityInfo that, IEqualityComparer comp, Microsoft.FSharp.Core.Unit unitVar)
    {
      VecI pos = @this.pos;
      VecI pos2 = that.pos;
      if (pos.Equals(pos2, comp))
      {
        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, @this.icon, that.icon))
        {
          if (@this.hotkey == that.hotkey)
          {
            // string.Equals is an ordinal, case-sensitive comparison that treats two null strings
            // as equal and null against text as different.
            if (string.Equals(@this.label, that.label))
            {
              if (string.Equals(@this.tooltip, that.tooltip))
              {
                Ability ability = @this.ability;
                Ability ability2 = that.ability;
                if (ability.Equals(ability2, comp))
                {
                  AbilityTargeting targeting = @this.targeting;
                  AbilityTargeting targeting2 = that.targeting;
                  if (targeting.Equals(targeting2, comp))
                  {
                    AbilityStatus status = @this.status;
                    AbilityStatus status2 = that.status;
                    return status.Equals(status2, comp);
                  }
                  return false;
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return false;
      }
      return false;
    }

    /// <summary>
    /// Hashes the seven UnitUIInfo fields from rotation to name through the shared add-and-shift
    /// step. The name uses string.GetHashCode and counts as 0 when null.
    /// </summary>
    internal static int HashUnitUIInfo(IEqualityComparer comp, UnitUIInfo @this, Microsoft.FSharp.Core.Unit unitVar)
    {
      int num = 0;
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.rotation) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.iconScale) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.icon) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.buildQueue) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.energy) + (num << 6) + (num >> 2));
      num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, @this.health) + (num << 6) + (num >> 2));
      int num2 = -1640531527;
      string name = @this.name;
      int nameHash;
      if (name != null)
      {
          nameHash = name.GetHashCode();
      }
      else
      {
          nameHash = 0;
      }
      return num2 + (nameHash + (num << 6) + (num >> 2));
    }

    /// <summary>
    /// Plain equality for UnitUIInfo. It checks name, health, energy, buildQueue, icon, iconScale,
    /// then rotation, and stops at the first difference.
    /// </summary>
    internal static bool EqualsUnitUIInfo(UnitUIInfo @this, UnitUIInfo obj, Microsoft.FSharp.Core.Unit unitVar)
    {
      if (string.Equals(@this.name, obj.name))
      {
        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(@this.health, obj.health))
        {
          if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(@this.energy, obj.energy))
          {
            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(@this.buildQueue, obj.buildQueue))
            {
              if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(@this.icon, obj.icon))
              {
                // The two doubles count as equal when they are ==, or when both are NaN. A NaN
                // only fails == against itself, which is what the iconScale != iconScale test
                // detects. For example, NaN against NaN gives true, but NaN against 1.0 gives
                // false. This keeps equality reflexive for NaN fields.
                double iconScale = @this.iconScale;
                double iconScale2 = obj.iconScale;
                bool flag;
                if (iconScale == iconScale2)
                {
                  flag = true;
                }
                else if (iconScale != iconScale)
                {
                  flag = !(iconScale2 == iconScale2);
                }
                else
                {
                  flag = false;
                }
                if (flag)
                {
                  // The rotation is compared with the same NaN rule as iconScale: equal when ==,
                  // or when both values are NaN.
                  double rotation = @this.rotation;
                  double rotation2 = obj.rotation;
                  if (rotation == rotation2)
                  {
                    return true;
                  }
                  if (rotation != rotation)
                  {
                    return !(rotation2 == rotation2);
                  }
                  return false;
                }
                return false;
              }
              return false;
            }
            return false;
          }
          return false;
        }
        return false;
      }
      return false;
    }

    /// <summary>
    /// Orders two Buff values, first by case rank (Armor 2, Range 1, any other case 0) and then by
    /// payload within the same case. Payload comparison for Range falls back to
    /// LanguagePrimitives.GenericComparer.
    /// </summary>
    internal static int CompareBuff(Buff @this, Buff obj, Microsoft.FSharp.Core.Unit unitVar)
    {
      int num;
      // Maps each operand to its rank so that values of different cases can be ordered without
      // reading their payloads.
      Buff buff = @this;
      if (buff is Buff.Armor)
      {
        num = 2;
      }
      else if (buff is Buff.Range)
      {
        num = 1;
      }
      else
      {
        num = 0;
      }
      int num2;
      Buff buff2 = obj;
      if (buff2 is Buff.Armor)
      {
        num2 = 2;
      }
      else if (buff2 is Buff.Range)
      {
        num2 = 1;
      }
      else
      {
        num2 = 0;
      }
      if (num == num2)
      {
        // Within Range the doubles are ordered with <, > and ==. Only when all three are false,
        // which happens when a NaN is involved, is the generic comparison asked to decide.
        if (@this is Buff.Range range)
        {
          Buff.Range range2 = (Buff.Range)obj;
          IComparer genericComparer = LanguagePrimitives.GenericComparer;
          double item3 = range.item;
          double item4 = range2.item;
          if (item3 < item4)
          {
            return -1;
          }
          if (item3 > item4)
          {
            return 1;
          }
          if (item3 == item4)
          {
            return 0;
          }
          return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(genericComparer, item3, item4);
        }
        if (@this is Buff.Armor armor)
        {
          Buff.Armor armor2 = (Buff.Armor)obj;
          int armorItem = armor.item;
          int armorItem2 = armor2.item;
          if (armorItem < armorItem2)
          {
            return -1;
          }
          return armorItem > armorItem2 ? 1 : 0;
        }
        // Any value that is neither Armor nor Range is cast to Buff.Damage here, so both operands
        // of rank 0 must be Damage or the cast throws.
        Buff.Damage damage = (Buff.Damage)@this;
        Buff.Damage damage2 = (Buff.Damage)obj;
        int item = damage.item;
        int item2 = damage2.item;
        if (item < item2)
        {
          return -1;
        }
        return item > item2 ? 1 : 0;
      }
      // For different cases the result is the rank difference. For example, Armor against Damage
      // gives 2 - 0 = 2, and Range against Armor gives -1.
      return num - num2;
    }

    /// <summary>
    /// Same ordering as CompareBuff, except that a Range pair with a NaN falls back to the caller's
    /// comparer instead of the generic one.
    /// </summary>
    internal static int CompareBuffWith(IComparer comp, Buff @this, Buff objTemp, Microsoft.FSharp.Core.Unit unitVar)
    {
      int num;
      Buff buff = @this;
      if (buff is Buff.Armor)
      {
        num = 2;
      }
      else if (buff is Buff.Range)
      {
        num = 1;
      }
      else
      {
        num = 0;
      }
      int num2;
      Buff buff2 = objTemp;
      if (buff2 is Buff.Armor)
      {
        num2 = 2;
      }
      else if (buff2 is Buff.Range)
      {
        num2 = 1;
      }
      else
      {
        num2 = 0;
      }
      if (num == num2)
      {
        if (@this is Buff.Range range)
        {
          Buff.Range range2 = (Buff.Range)objTemp;
          double item3 = range.item;
          double item4 = range2.item;
          if (item3 < item4)
          {
            return -1;
          }
          if (item3 > item4)
          {
            return 1;
          }
          if (item3 == item4)
          {
            return 0;
          }
          // Reached only when a NaN is involved in the Range payloads, so the result for NaN
          // depends on the comparer passed in.
          return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, item3, item4);
        }
        if (@this is Buff.Armor armor)
        {
          Buff.Armor armor2 = (Buff.Armor)objTemp;
          int armorItem = armor.item;
          int armorItem2 = armor2.item;
          if (armorItem < armorItem2)
          {
            return -1;
          }
          return armorItem > armorItem2 ? 1 : 0;
        }
        // As in CompareBuff, rank-0 operands are expected to be Damage and are cast to it.
        Buff.Damage damage = (Buff.Damage)@this;
        Buff.Damage damage2 = (Buff.Damage)objTemp;
        int item = damage.item;
        int item2 = damage2.item;
        if (item < item2)
        {
          return -1;
        }
        return item > item2 ? 1 : 0;
      }
      return num - num2;
    }
  }
}
