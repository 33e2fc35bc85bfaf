/*
 * Defines immutable F# record types that describe what the UI draws: command buttons tied to an
 * ability and a hotkey, sprite images, text labels and notifications, each placed at a Pos. Each
 * record keeps its values in readonly fields that only its constructor sets, and exposes them
 * through read-only properties. Equality and hashing walk the fields in a fixed order. Overloads
 * that take an IEqualityComparer pass it down to nested values such as Pos, so F# structural
 * equality stays consistent through the whole record. TextInfo and NotificationInfo also define a
 * field-by-field ordering, so they can be sorted.
 */
namespace Telnobex.UI
{
  using Microsoft.FSharp.Core;
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Input;
  using System;
  using System.Collections;
  using System.Diagnostics;
  
  public static partial class DomainTypes
  {
    /// <summary>
    /// Record for one command button: where it sits, its text, the key that triggers it, its
    /// tooltip and icon, and the ability it stands for with that ability's status and targeting. No
    /// field uses the type parameter a. Because the equality casts check the exact closed type,
    /// CommandButtonInfo&lt;int&gt; and CommandButtonInfo&lt;string&gt; holding the same values
    /// never compare equal.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class CommandButtonInfo<a> : IEquatable<DomainTypes.CommandButtonInfo<a>>, IStructuralEquatable
    {
      /// <summary>
      /// All backing fields are readonly and assigned only in the constructor, so an instance never
      /// changes once built; to change a button, construct a new record.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly DomainTypes.Pos position;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string label;
      /// <summary>
      /// Hashing adds this enum's integer value directly, and equality compares it with ==.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Keys hotkey;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string tooltip;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Texture2D icon;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Telnobex.Common.DomainTypes.AbilityStatus status;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Telnobex.Common.DomainTypes.Ability ability;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Telnobex.Common.DomainTypes.AbilityTargeting targeting;
      
      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public DomainTypes.Pos Pos => position;
      
      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public string Label => label;
      
      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public Keys Hotkey => hotkey;
      
      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public string Tooltip => tooltip;
      
      [CompilationMapping(SourceConstructFlags.Field, 4)]
      public Texture2D Icon => icon;
      
      [CompilationMapping(SourceConstructFlags.Field, 5)]
      public Telnobex.Common.DomainTypes.AbilityStatus Status => status;
      
      [CompilationMapping(SourceConstructFlags.Field, 6)]
      public Telnobex.Common.DomainTypes.Ability Ability => ability;
      
      [CompilationMapping(SourceConstructFlags.Field, 7)]
      public Telnobex.Common.DomainTypes.AbilityTargeting Targeting => targeting;
      
      /// <summary>
      /// Stores each argument exactly as given, with no validation. Null label, tooltip or icon are
      /// accepted; the equality and hash members below treat a null string as hash 0 and as equal
      /// only to another null.
      /// </summary>
      public CommandButtonInfo(DomainTypes.Pos pos, string label, Keys hotkey, string tooltip, Texture2D icon, Telnobex.Common.DomainTypes.AbilityStatus status, Telnobex.Common.DomainTypes.Ability ability, Telnobex.Common.DomainTypes.AbilityTargeting targeting) {
        this.position = (pos);
        this.label = (label);
        this.hotkey = (hotkey);
        this.tooltip = (tooltip);
        this.icon = (icon);
        this.status = (status);
        this.ability = (ability);
        this.targeting = (targeting);
      }
      
      public override string ToString() {
        // Formats through F# sprintf with the %+A structured format, which lists the record's
        // fields; a new string is built on every call.
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DomainTypes.CommandButtonInfo<a>, string>>(new PrintfFormat<FSharpFunc<DomainTypes.CommandButtonInfo<a>, string>, Unit, string, string, DomainTypes.CommandButtonInfo<a>>("%+A")).Invoke(this);
      }
      
      /// <summary>
      /// Folds every field into one int. Each step computes tag = -1640531527 + (fieldHash + (tag
      /// &lt;&lt; 6) + (tag &gt;&gt; 2)), starting from tag 0. The arithmetic runs in C#'s default
      /// unchecked context, so overflow wraps rather than throwing. The comparer is passed to
      /// nested records and to the icon, but not to the strings or the hotkey.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        DomainTypes.CommandButtonInfo<a> _this = this;
        if (_this != null)
        {
          int tag = 0;
          // Fields are folded in reverse declaration order, targeting first and position last.
          // Because earlier results are shifted into later steps, the same values in different
          // fields usually give a different hash.
          tag = -1640531527 + (_this.targeting.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (_this.ability.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (_this.status.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Texture2D>(comp, _this.icon) + ((tag << 6) + (tag >> 2)));
          // Strings use their own GetHashCode, and a null tooltip contributes 0. This matches the
          // ordinal, null-safe string.Equals used in both Equals overloads, so equal records hash
          // alike.
          tag = -1640531527 + (((_this.tooltip != null) ? (_this.tooltip).GetHashCode() : 0) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + ((int)_this.hotkey + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (((_this.label != null) ? (_this.label).GetHashCode() : 0) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (_this.position.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
          return tag;
        }
        else
        {
          return 0;
        }
      }
      /// <summary>
      /// Uses F#'s GenericEqualityComparer so that the plain hash agrees with the structural hash
      /// that F# collections compute.
      /// </summary>
      public sealed override int GetHashCode()
      {
        IEqualityComparer genericEqualityComparer = LanguagePrimitives.GenericEqualityComparer;
        return GetHashCode(genericEqualityComparer);
      }
      
      /// <summary>
      /// Structural equality used when a comparer is supplied. It checks the fields in declaration
      /// order and returns false at the first mismatch. A null obj or an object of another type
      /// gives false.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) {
        DomainTypes.CommandButtonInfo<a> _this = this;
        if (_this != null)
        {
          DomainTypes.CommandButtonInfo<a> y = obj as DomainTypes.CommandButtonInfo<a>;
          if (y != null)
          {
            DomainTypes.Pos position = _this.position;
            DomainTypes.Pos position2 = y.position;
            // The comparer is forwarded into Pos, so any custom semantics it carries also apply to
            // the nested position.
            if (position.Equals(position2, comp))
            {
              // The static string.Equals is ordinal and null-safe: two null labels are equal,
              // while null and "" are not.
              if (string.Equals(_this.label, y.label))
              {
                if (_this.hotkey == y.hotkey)
                {
                  if (string.Equals(_this.tooltip, y.tooltip))
                  {
                    if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Texture2D>(comp, _this.icon, y.icon))
                    {
                      Telnobex.Common.DomainTypes.AbilityStatus status = _this.status;
                      Telnobex.Common.DomainTypes.AbilityStatus status2 = y.status;
                      if (status.Equals(status2, comp))
                      {
                        Telnobex.Common.DomainTypes.Ability ability = _this.ability;
                        Telnobex.Common.DomainTypes.Ability ability2 = y.ability;
                        if (ability.Equals(ability2, comp))
                        {
                          Telnobex.Common.DomainTypes.AbilityTargeting targeting = _this.targeting;
                          Telnobex.Common.DomainTypes.AbilityTargeting targeting2 = y.targeting;
                          return targeting.Equals(targeting2, comp);
                        }
                        else
                        {
                          return false;
                        }
                      }
                      else
                      {
                        return false;
                      }
                    }
                    else
                    {
                      return false;
                    }
                  }
                  else
                  {
                    return false;
                  }
                }
                else
                {
                  return false;
                }
              }
              else
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        else
        {
          return obj == null;
        }
      }
      /// <summary>
      /// Typed equality with the same field order, except that each nested value uses its own
      /// Equals instead of a passed comparer. The icon is compared with F# equivalence-relation
      /// equality.
      /// </summary>
      public bool Equals(DomainTypes.CommandButtonInfo<a> obj) {
        DomainTypes.CommandButtonInfo<a> _this = this;
        if (_this != null)
        {
          // A null argument is never equal to an existing instance.
          if (obj != null)
          {
            if (_this.position.Equals(obj.position))
            {
              if (string.Equals(_this.label, obj.label))
              {
                if (_this.hotkey == obj.hotkey)
                {
                  if (string.Equals(_this.tooltip, obj.tooltip))
                  {
                    if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Texture2D>(_this.icon, obj.icon))
                    {
                      if (_this.status.Equals(obj.status))
                      {
                        if (_this.ability.Equals(obj.ability))
                        {
                          return _this.targeting.Equals(obj.targeting);
                        }
                        else
                        {
                          return false;
                        }
                      }
                      else
                      {
                        return false;
                      }
                    }
                    else
                    {
                      return false;
                    }
                  }
                  else
                  {
                    return false;
                  }
                }
                else
                {
                  return false;
                }
              }
              else
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        else
        {
          return obj == null;
        }
      }
      
      /// <summary>
      /// Object-level Equals that collections such as Dictionary and HashSet use together with
      /// GetHashCode(). An obj of any other type, or null, yields false before any field is read.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        DomainTypes.CommandButtonInfo<a> _other = obj as DomainTypes.CommandButtonInfo<a>;
        if (_other != null)
        {
          return Equals(_other);
        }
        else
        {
          return false;
        }
      }
    }
    
    /// <summary>
    /// Record for one sprite to draw: position, depth, SpriteImage, tint Color, rotation, and
    /// whether it reacts to clicks. It supports equality only, with no ordering.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class ImageInfo : IEquatable<DomainTypes.ImageInfo>, IStructuralEquatable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly DomainTypes.Pos position;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly float depth;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Telnobex.Presentation.DomainTypes.SpriteImage image;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Color color;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly double rotation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly bool clickable;
      
      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public DomainTypes.Pos Pos => position;
      
      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public float Depth => depth;
      
      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public Telnobex.Presentation.DomainTypes.SpriteImage Image => image;
      
      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public Color Color => color;
      
      [CompilationMapping(SourceConstructFlags.Field, 4)]
      public double Rotation => rotation;
      
      [CompilationMapping(SourceConstructFlags.Field, 5)]
      public bool Clickable => clickable;
      
      /// <summary>
      /// Copies the six arguments into the readonly fields without checks, so NaN depth or rotation
      /// values are stored as given.
      /// </summary>
      public ImageInfo(DomainTypes.Pos pos, float depth, Telnobex.Presentation.DomainTypes.SpriteImage image, Color color, double rotation, bool clickable) {
        this.position = (pos);
        this.depth = (depth);
        this.image = (image);
        this.color = (color);
        this.rotation = (rotation);
        this.clickable = (clickable);
      }
      
      public override string ToString() {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DomainTypes.ImageInfo, string>>(new PrintfFormat<FSharpFunc<DomainTypes.ImageInfo, string>, Unit, string, string, DomainTypes.ImageInfo>("%+A")).Invoke(this);
      }
      
      /// <summary>
      /// Same fold as the other records, starting at tag 0 and running from clickable back to
      /// position. Floats, doubles and Color are hashed through the passed comparer; the bool
      /// contributes 1 or 0.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        DomainTypes.ImageInfo _this = this;
        if (_this != null)
        {
          int tag = 0;
          // Worked step: with clickable true and tag still 0, tag = -1640531527 + (1 + 0 + 0) =
          // -1640531526. That value is then shifted into the rotation step, and later steps wrap
          // on overflow.
          tag = -1640531527 + ((_this.clickable ? 1 : 0) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, _this.rotation) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Microsoft.Xna.Framework.Color>(comp, _this.color) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (_this.image.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<float>(comp, _this.depth) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (_this.position.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
          return tag;
        }
        else
        {
          return 0;
        }
      }
      public sealed override int GetHashCode()
      {
        IEqualityComparer genericEqualityComparer = LanguagePrimitives.GenericEqualityComparer;
        return GetHashCode(genericEqualityComparer);
      }
      
      /// <summary>
      /// Comparer-based equality. Here depth and rotation are compared with plain ==, so a NaN in
      /// either field makes two otherwise identical records unequal.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) {
        DomainTypes.ImageInfo _this = this;
        if (_this != null)
        {
          DomainTypes.ImageInfo y = obj as DomainTypes.ImageInfo;
          if (y != null)
          {
            DomainTypes.Pos position = _this.position;
            DomainTypes.Pos position2 = y.position;
            if (position.Equals(position2, comp))
            {
              // Example: depths 0.5 and 0.5 pass; NaN and NaN fail this test, which is unlike the
              // typed Equals below.
              if (_this.depth == y.depth)
              {
                Telnobex.Presentation.DomainTypes.SpriteImage image = _this.image;
                Telnobex.Presentation.DomainTypes.SpriteImage image2 = y.image;
                if (image.Equals(image2, comp))
                {
                  // The tint is compared through the supplied comparer, in the same way the hash
                  // folds it in.
                  if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Microsoft.Xna.Framework.Color>(comp, _this.color, y.color))
                  {
                    if (_this.rotation == y.rotation)
                    {
                      return _this.clickable == y.clickable;
                    }
                    else
                    {
                      return false;
                    }
                  }
                  else
                  {
                    return false;
                  }
                }
                else
                {
                  return false;
                }
              }
              else
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        else
        {
          return obj == null;
        }
      }
      /// <summary>
      /// Typed equality. Here NaN values count as equal to each other, so a record with NaN depth
      /// or rotation still equals itself and can be found again in a hash set.
      /// </summary>
      public bool Equals(DomainTypes.ImageInfo obj) {
        DomainTypes.ImageInfo _this = this;
        if (_this != null)
        {
          if (obj != null)
          {
            if (_this.position.Equals(obj.position))
            {
              float num = _this.depth;
              float num2 = obj.depth;
              bool flag;
              // An exact match passes at once. Otherwise num != num is true only when num is NaN,
              // and the pair is then equal only if num2 is NaN too. For example, NaN vs NaN gives
              // true, NaN vs 0.5 gives false, and 0.25 vs 0.5 gives false.
              if (num == num2)
              {
                flag = true;
              }
              else
              {
                if (num != num)
                {
                  flag = num2 != num2;
                }
                else
                {
                  flag = false;
                }
              }
              bool flag2 = flag;
              if (flag2)
              {
                if (_this.image.Equals(obj.image))
                {
                  // Color is compared with F# equivalence-relation equality, which takes no
                  // comparer.
                  if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Microsoft.Xna.Framework.Color>(_this.color, obj.color))
                  {
                    double num3 = _this.rotation;
                    double num4 = obj.rotation;
                    bool flag3;
                    // Rotation uses the same NaN-aware rule as depth: equal doubles match, two
                    // NaNs match, and a NaN never matches a number.
                    if (num3 == num4)
                    {
                      flag3 = true;
                    }
                    else
                    {
                      if (num3 != num3)
                      {
                        flag3 = num4 != num4;
                      }
                      else
                      {
                        flag3 = false;
                      }
                    }
                    bool flag4 = flag3;
                    if (flag4)
                    {
                      return _this.clickable == obj.clickable;
                    }
                    else
                    {
                      return false;
                    }
                  }
                  else
                  {
                    return false;
                  }
                }
                else
                {
                  return false;
                }
              }
              else
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        else
        {
          return obj == null;
        }
      }
      
      /// <summary>
      /// Routes any other object through the typed Equals. A non-ImageInfo or null gives false.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        DomainTypes.ImageInfo _other = obj as DomainTypes.ImageInfo;
        if (_other != null)
        {
          return Equals(_other);
        }
        else
        {
          return false;
        }
      }
    }
    
    /// <summary>
    /// Record for a text label: position, scale, the string, and an animate flag. Besides equality
    /// it defines a total ordering by position, then scale, then text, then flag.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class TextInfo : IEquatable<DomainTypes.TextInfo>, IStructuralEquatable, IComparable<DomainTypes.TextInfo>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly DomainTypes.Pos position;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly float scale;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string value;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly bool animate;
      
      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public DomainTypes.Pos Pos => position;
      
      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public float Scale => scale;
      
      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public string Value => value;
      
      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public bool Animate => animate;
      
      /// <summary>
      /// Stores the arguments unchecked; a null value string is allowed, and ordering and equality
      /// handle it.
      /// </summary>
      public TextInfo(DomainTypes.Pos pos, float scale, string value, bool animate) {
        this.position = (pos);
        this.scale = (scale);
        this.value = (value);
        this.animate = (animate);
      }
      
      public override string ToString() {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DomainTypes.TextInfo, string>>(new PrintfFormat<FSharpFunc<DomainTypes.TextInfo, string>, Unit, string, string, DomainTypes.TextInfo>("%+A")).Invoke(this);
      }
      
      /// <summary>
      /// Compares the keys in order and returns the first nonzero result: position, then scale,
      /// then value, then animate. A null obj sorts before this instance, so the result is 1.
      /// Callers should test only the sign, because the text step can return values other than -1
      /// or 1.
      /// </summary>
      public int CompareTo(DomainTypes.TextInfo obj) {
        DomainTypes.TextInfo _this = this;
        if (_this != null)
        {
          if (obj != null)
          {
            int num;
            IComparer genericComparer = LanguagePrimitives.GenericComparer;
            DomainTypes.Pos position = _this.position;
            DomainTypes.Pos position2 = obj.position;
            // Position is compared through F#'s GenericComparer, so Pos defines the primary sort
            // order.
            num = position.CompareTo(position2, genericComparer);
            int num2 = num;
            if (num2 < 0)
            {
              return num2;
            }
            else
            {
              if (num2 > 0)
              {
                return num2;
              }
              else
              {
                IComparer genericComparer2 = LanguagePrimitives.GenericComparer;
                int num3;
                float scale = _this.scale;
                float scale2 = obj.scale;
                int num4;
                // Example: scale 1.0 vs 2.0 gives -1, 2.0 vs 1.0 gives 1, and 1.5 vs 1.5 gives 0,
                // which moves on to the text.
                if (scale < scale2)
                {
                  num4 = -1;
                }
                else
                {
                  if (scale > scale2)
                  {
                    num4 = 1;
                  }
                  else
                  {
                    if (scale == scale2)
                    {
                      num4 = 0;
                    }
                    else
                    {
                      // This branch runs only when <, > and == are all false, which means at least
                      // one scale is NaN; F# generic comparison then decides the order.
                      num4 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<float>(genericComparer2, scale, scale2);
                    }
                  }
                }
                num3 = num4;
                int num5 = num3;
                if (num5 < 0)
                {
                  return num5;
                }
                else
                {
                  if (num5 > 0)
                  {
                    return num5;
                  }
                  else
                  {
                    // Ordinal comparison by UTF-16 code unit, so "Zebra" sorts before "apple"
                    // because 'Z' (90) is less than 'a' (97). A null value sorts before any
                    // non-null string, and two nulls compare as 0.
                    int num6 = string.CompareOrdinal(_this.value, obj.value);
                    int num7 = num6;
                    if (num7 < 0)
                    {
                      return num7;
                    }
                    else
                    {
                      if (num7 > 0)
                      {
                        return num7;
                      }
                      else
                      {
                        bool animate = _this.animate;
                        bool animate2 = obj.animate;
                        // Last tie-break: an animate value of false sorts before true.
                        if ((animate ? 1 : 0) < (animate2 ? 1 : 0))
                        {
                          return -1;
                        }
                        else
                        {
                          if ((animate ? 1 : 0) > (animate2 ? 1 : 0))
                          {
                            return 1;
                          }
                          else
                          {
                            return 0;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
          else
          {
            // A null argument sorts before any instance, so this returns 1.
            return 1;
          }
        }
        else
        {
          if (obj != null)
          {
            return -1;
          }
          else
          {
            return 0;
          }
        }
      }
      /// <summary>
      /// Casts directly, so passing an object of another type throws InvalidCastException. A null
      /// argument casts to null and returns 1.
      /// </summary>
      public int CompareTo(object obj) {
        DomainTypes.TextInfo y = (DomainTypes.TextInfo)obj;
        return CompareTo(y);
      }
      /// <summary>
      /// Same ordering as the typed CompareTo, except that the caller's comparer is used for the
      /// position and for the NaN scale case instead of F#'s GenericComparer.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) {
        DomainTypes.TextInfo y = (DomainTypes.TextInfo)obj;
        DomainTypes.TextInfo _this = this;
        if (_this != null)
        {
          if (y != null)
          {
            int num;
            DomainTypes.Pos position = _this.position;
            DomainTypes.Pos position2 = y.position;
            num = position.CompareTo(position2, comp);
            int num2 = num;
            if (num2 < 0)
            {
              return num2;
            }
            else
            {
              if (num2 > 0)
              {
                return num2;
              }
              else
              {
                int num3;
                float scale = _this.scale;
                float scale2 = y.scale;
                int num4;
                if (scale < scale2)
                {
                  num4 = -1;
                }
                else
                {
                  if (scale > scale2)
                  {
                    num4 = 1;
                  }
                  else
                  {
                    if (scale == scale2)
                    {
                      num4 = 0;
                    }
                    else
                    {
                      // The NaN-only fallback here uses the supplied comparer.
                      num4 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<float>(comp, scale, scale2);
                    }
                  }
                }
                num3 = num4;
                int num5 = num3;
                if (num5 < 0)
                {
                  return num5;
                }
                else
                {
                  if (num5 > 0)
                  {
                    return num5;
                  }
                  else
                  {
                    int num6 = string.CompareOrdinal(_this.value, y.value);
                    int num7 = num6;
                    if (num7 < 0)
                    {
                      return num7;
                    }
                    else
                    {
                      if (num7 > 0)
                      {
                        return num7;
                      }
                      else
                      {
                        bool animate = _this.animate;
                        bool animate2 = y.animate;
                        if ((animate ? 1 : 0) < (animate2 ? 1 : 0))
                        {
                          return -1;
                        }
                        else
                        {
                          if ((animate ? 1 : 0) > (animate2 ? 1 : 0))
                          {
                            return 1;
                          }
                          else
                          {
                            return 0;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
          else
          {
            return 1;
          }
        }
        else
        {
          if (y != null)
          {
            return -1;
          }
          else
          {
            return 0;
          }
        }
      }
      /// <summary>
      /// Folds animate, then value, then scale, then position with the same shift-and-add step. A
      /// null value contributes 0, and the scale is hashed through comp.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        DomainTypes.TextInfo _this = this;
        if (_this != null)
        {
          int tag = 0;
          // Worked step: with animate true, tag becomes -1640531527 + 1 = -1640531526 before the
          // string hash is mixed in.
          tag = -1640531527 + ((_this.animate ? 1 : 0) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (((_this.value != null) ? (_this.value).GetHashCode() : 0) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<float>(comp, _this.scale) + ((tag << 6) + (tag >> 2)));
          tag = -1640531527 + (_this.position.GetHashCode(comp) + ((tag << 6) + (tag >> 2)));
          return tag;
        }
        else
        {
          return 0;
        }
      }
      public sealed override int GetHashCode()
      {
        IEqualityComparer genericEqualityComparer = LanguagePrimitives.GenericEqualityComparer;
        return GetHashCode(genericEqualityComparer);
      }
      
      /// <summary>
      /// Comparer-based equality. Scale uses plain ==, so a NaN scale never matches here; the text
      /// is compared ordinally and null-safely.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) {
        DomainTypes.TextInfo _this = this;
        if (_this != null)
        {
          DomainTypes.TextInfo y = obj as DomainTypes.TextInfo;
          if (y != null)
          {
            DomainTypes.Pos position = _this.position;
            DomainTypes.Pos position2 = y.position;
            if (position.Equals(position2, comp))
            {
              if (_this.scale == y.scale)
              {
                if (string.Equals(_this.value, y.value))
                {
                  return _this.animate == y.animate;
                }
                else
                {
                  return false;
                }
              }
              else
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        else
        {
          return obj == null;
        }
      }
      /// <summary>
      /// Typed equality in the same field order, but two NaN scales count as equal, as in
      /// ImageInfo's typed Equals.
      /// </summary>
      public bool Equals(DomainTypes.TextInfo obj) {
        DomainTypes.TextInfo _this = this;
        if (_this != null)
        {
          if (obj != null)
          {
            if (_this.position.Equals(obj.position))
            {
              float num = _this.scale;
              float num2 = obj.scale;
              bool flag;
              if (num == num2)
              {
                flag = true;
              }
              else
              {
                // num != num holds only for NaN. A NaN scale therefore matches only another NaN,
                // while 1.0 vs 2.0 falls to false.
                if (num != num)
                {
                  flag = num2 != num2;
                }
                else
                {
                  flag = false;
                }
              }
              bool flag2 = flag;
              if (flag2)
              {
                if (string.Equals(_this.value, obj.value))
                {
                  return _this.animate == obj.animate;
                }
                else
                {
                  return false;
                }
              }
              else
              {
                return false;
              }
            }
            else
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
        else
        {
          return obj == null;
        }
      }
      
      /// <summary>
      /// Routes through the typed Equals; a null or non-TextInfo obj yields false.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        DomainTypes.TextInfo _other = obj as DomainTypes.TextInfo;
        if (_other != null)
        {
          return Equals(_other);
        }
        else
        {
          return false;
        }
      }
    }
    
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed partial class NotificationInfo : IEquatable<DomainTypes.NotificationInfo>, IStructuralEquatable, IComparable<DomainTypes.NotificationInfo>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// Position backs the Pos property and is the first sort key.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly DomainTypes.Pos Position;
      /// <summary>
      /// Order backs the Count property and is the second sort key.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int Order;
      /// <summary>
      /// Timestamp2 backs the Timestamp property and is the third sort key.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly DateTime Timestamp2;
      /// <summary>
      /// Payload backs the Notification property and is the final tie-break when ordering.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Telnobex.DomainTypes.Notification Payload;
      
      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public DomainTypes.Pos Pos => Position;
      
      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public int Count => Order;
      
      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public DateTime Timestamp => Timestamp2;
      
      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public Telnobex.DomainTypes.Notification Notification => Payload;
      
      /// <summary>
      /// The count argument goes into Order, timestamp into Timestamp2 and notification into
      /// Payload. Nothing is validated.
      /// </summary>
      public NotificationInfo(DomainTypes.Pos pos, int count, DateTime timestamp, Telnobex.DomainTypes.Notification notification) {
        this.Position = (pos);
        this.Order = (count);
        this.Timestamp2 = (timestamp);
        this.Payload = (notification);
      }
      
      public override string ToString() {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DomainTypes.NotificationInfo, string>>(new PrintfFormat<FSharpFunc<DomainTypes.NotificationInfo, string>, Unit, string, string, DomainTypes.NotificationInfo>("%+A")).Invoke(this);
      }
      
      /// <summary>
      /// Orders by Pos, then Order, then timestamp, then payload, and returns the first nonzero
      /// result. Example: with equal positions, Order 2 vs 5 gives -1 without the timestamps being
      /// read. A null obj sorts first, so the result is 1.
      /// </summary>
      public int CompareTo(DomainTypes.NotificationInfo obj) {
        DomainTypes.NotificationInfo _this = this;
        if (_this != null)
        {
          if (obj != null)
          {
            int num;
            IComparer genericComparer = LanguagePrimitives.GenericComparer;
            DomainTypes.Pos position = _this.Position;
            DomainTypes.Pos position2 = obj.Position;
            num = position.CompareTo(position2, genericComparer);
            int num2 = num;
            if (num2 < 0)
            {
              return num2;
            }
            else
            {
              if (num2 > 0)
              {
                return num2;
              }
              else
              {
                int num3;
                int order = _this.Order;
                int order2 = obj.Order;
                int num4;
                // Order is compared with < and > rather than by subtraction, so extreme pairs such
                // as int.MinValue vs 1 cannot overflow and still give -1.
                if (order < order2)
                {
                  num4 = -1;
                }
                else
                {
                  num4 = order > order2 ? 1 : 0;
                }
                num3 = num4;
                int num5 = num3;
                if (num5 < 0)
                {
                  return num5;
                }
                else
                {
                  if (num5 > 0)
                  {
                    return num5;
                  }
                  else
                  {
                    // DateTime.Compare looks only at Ticks and ignores Kind, so a UTC and a local
                    // timestamp with the same tick count compare as 0. An earlier timestamp gives
                    // a negative result.
                    int num6 = DateTime.Compare(_this.Timestamp2, obj.Timestamp2);
                    int num7 = num6;
                    if (num7 < 0)
                    {
                      return num7;
                    }
                    else
                    {
                      if (num7 > 0)
                      {
                        return num7;
                      }
                      else
                      {
                        IComparer genericComparer4 = LanguagePrimitives.GenericComparer;
                        Telnobex.DomainTypes.Notification payload = _this.Payload;
                        Telnobex.DomainTypes.Notification payload2 = obj.Payload;
                        // When position, Order and timestamp all tie, the notification payload
                        // decides the order through F#'s GenericComparer.
                        return payload.CompareTo(payload2, genericComparer4);
                      }
                    }
                  }
                }
              }
            }
          }
          else
          {
            // A null argument sorts before any instance.
            return 1;
          }
        }
        else
        {
          if (obj != null)
          {
            return -1;
          }
          else
          {
            return 0;
          }
        }
      }
      /// <summary>
      /// A direct cast: an object of another type throws InvalidCastException, and null gives 1
      /// through the typed overload.
      /// </summary>
      public int CompareTo(object obj) {
        DomainTypes.NotificationInfo y = (DomainTypes.NotificationInfo)obj;
        return CompareTo(y);
      }
    }
  }
}
