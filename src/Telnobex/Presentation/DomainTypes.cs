/*
 * Defines the immutable values the presentation layer passes around: a camera state, sprite
 * targets and images, sprite, path and text draw commands, bars, animation records and a particle
 * union, plus a resource-lookup interface. Each record and union carries its own structural
 * equality and hashing. Hashes fold fields one at a time into a running key, and equality chains
 * field checks so that the first mismatch ends the comparison. On most records two Equals paths
 * coexist: the comparer-taking one compares floating fields with ==, while the typed Equals(T)
 * uses HaveSameValueDouble or HaveSameValueSingle so that NaN matches NaN. Unions store or derive
 * an integer tag, which seeds their hash and is checked before any payload is read in equality and
 * ordering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static Telnobex.Common.DomainTypes;
using static Telnobex.Geometry.DomainTypes;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation
{
  /// <summary>
  /// AutoOpen lets F# code that opens Telnobex.Presentation use these types and helpers without the
  /// DomainTypes prefix. The C# files reach them through the namespace instead, as
  /// DomainTypes.Camera and DomainTypes.SpriteTarget.
  /// </summary>
  [AutoOpen]
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class DomainTypes
  {
    /// <summary>
    /// A texture cut into equal cells. FrameSize is one cell's size and Size is the whole sheet.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SpriteSheet : IEquatable<SpriteSheet>, IStructuralEquatable
    {
      /// <summary>
      /// Stores the three values as given. Nothing in this record validates them or divides by
      /// them, so a zero FrameSize, or a Size that is not a multiple of it, is accepted here.
      /// </summary>
      public SpriteSheet(Texture2D texture, VecI frameSize, VecI size)
      {
        sheetTexture = texture;
        sheetFrameSize = frameSize;
        sheetSize = size;
      }

      /// <summary>
      /// The backing fields are hidden from the debugger, so the variables window shows each value
      /// once, through its public property.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly Texture2D sheetTexture;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly VecI sheetFrameSize;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly VecI sheetSize;

      /// <summary>
      /// The Field index gives the record's declaration order. F# %A printing and F# record
      /// reflection list fields in this order, so Texture is first, FrameSize second and Size
      /// third.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public Texture2D Texture
      {
        get
        {
          return sheetTexture;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public VecI FrameSize
      {
        get
        {
          return sheetFrameSize;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public VecI Size
      {
        get
        {
          return sheetSize;
        }
      }

      /// <summary>
      /// Formats with F#'s %+A, which prints the record with its field names. A new PrintfFormat
      /// object is built on every call.
      /// </summary>
      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<SpriteSheet, string>, Microsoft.FSharp.Core.Unit, string, string, SpriteSheet>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SpriteSheet, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Comparer-taking hash from IStructuralEquatable. Hashed collections look up by key before
      /// they call Equals, so two sheets that Equals(object, comp) calls equal under the same
      /// comparer must end with the same key.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          // Fields are folded last-to-first: Size, then FrameSize, then Texture. Each step adds
          // the field hash and shifted copies of the running key to a fixed offset. For example,
          // the first step with key 0 yields the offset plus Size's hash.
          key = (-1640531527 + ((sheetSize.GetHashCode(comp) + ((key << 6) + (key >> 2)))));
          // Second fold step. With k as the key after the Size step, this yields offset +
          // hash(FrameSize) + 64·k + (k >> 2). In C#'s default unchecked context the int sum wraps
          // on overflow instead of throwing, and >> on a negative key keeps the sign bit.
          key = (-1640531527 + ((sheetFrameSize.GetHashCode(comp) + ((key << 6) + (key >> 2)))));
          // The texture is hashed through the comparer, so its contribution follows Texture2D's
          // own GetHashCode.
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, sheetTexture) + ((key << 6) + (key >> 2)))));
          // The key after the Texture step is the result. Because fields are folded last-to-first,
          // reordering the steps in this method changes the hash of every sheet.
          return key;
        }
        else
        {
          // A null instance hashes to 0. This matches the null branches of Equals, which make null
          // equal only to null.
          return 0;
        }
      }

      /// <summary>
      /// Parameterless hash, used by Dictionary and HashSet through the default equality comparer.
      /// It delegates to the comparer path with F#'s GenericEqualityComparer, so both paths give
      /// one key for the same sheet.
      /// </summary>
      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Structural equality driven by the caller's comparer. The texture is compared through the
      /// comparer, and each VecI is asked to compare itself with that same comparer.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        // A null `this` can occur only when the method is invoked without a virtual call. It is
        // then equal only to null.
        if (!(Object.ReferenceEquals(this, null)))
        {
          // The as cast yields null for null and for any argument that is not a SpriteSheet. Both
          // cases fall to the false branch instead of throwing.
          SpriteSheet that = obj as SpriteSheet;
          if (that != null)
          {
            // Texture is compared first, then the two vectors, each only if the previous one
            // matched.
            return (((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, sheetTexture, that.sheetTexture)) ? ((sheetFrameSize.Equals(that.sheetFrameSize, comp))) : false)) ? (sheetSize.Equals(that.sheetSize, comp)) : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          // !(obj != null) is the same as obj == null, so a null receiver matches only a null
          // argument.
          return (!(obj != null));
        }
      }

      /// <summary>
      /// IEquatable&lt;SpriteSheet&gt; entry point. The texture is compared with
      /// GenericEqualityERIntrinsic, F#'s equivalence-relation equality, rather than through a
      /// supplied comparer.
      /// </summary>
      public bool Equals(SpriteSheet obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          // A null argument is unequal to any live sheet.
          if (!(obj == null))
          {
            // Typed overload: vector equality goes through the boxed Equals(object) of VecI, not
            // the comparer-taking path.
            return ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(sheetTexture, obj.sheetTexture)) ? (this.sheetFrameSize.Equals((object)obj.sheetFrameSize))
              : false) ? this.sheetSize.Equals((object)obj.sheetSize) : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Object-level Equals. Anything that is not a SpriteSheet is unequal, and a SpriteSheet is
      /// handed to the typed overload, so both entry points give the same answer.
      /// </summary>
      public override sealed bool Equals(object obj)
      {
        SpriteSheet that = obj as SpriteSheet;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Camera view state. It holds the current offset and scale plus the target and previous scale,
    /// which allows a zoom to be tracked between them.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Camera
          : IEquatable<Camera>,
          IStructuralEquatable,
          IComparable<Camera>,
          System.IComparable,
          IStructuralComparable
    {
      /// <summary>
      /// The scales are not checked. Camera.screenToWorld multiplies by 1.0 / viewScale, so a Scale
      /// of 0 produces infinite world coordinates. A negative Scale flips both axes about the view
      /// centre in Detail.posAndSize.
      /// </summary>
      public Camera(Vec offset, double scale, double targetScale, double oldScale)
      {
        viewOffset = offset;
        viewScale = scale;
        viewTargetScale = targetScale;
        viewOldScale = oldScale;
      }

      /// <summary>
      /// World point shown at the view centre. Detail.posAndSize subtracts it before scaling, and
      /// Camera.screenToWorld adds it back afterwards. For example, at 800x600 viewCentre is (400,
      /// 231); with Offset (10, 0) and Scale 2, world point (15, 0) becomes (5, 0) * 2 + (400, 231)
      /// = (410, 231).
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly Vec viewOffset;

      /// <summary>
      /// Pixels per world unit. Camera.screenToWorld inverts the posAndSize transform. For example,
      /// screen point (410, 231) at 800x600 with Offset (10, 0) and Scale 2 gives ((410, 231) -
      /// (400, 231)) * 0.5 + (10, 0) = (15, 0).
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double viewScale;

      /// <summary>
      /// Stored beside Scale. Within this record it feeds only CompareTo, GetHashCode and Equals,
      /// where it counts like any other field, so two cameras that differ only in TargetScale are
      /// unequal.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double viewTargetScale;

      /// <summary>
      /// As with TargetScale, a difference in OldScale alone makes two cameras unequal and changes
      /// both their order and their hash.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double viewOldScale;

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public Vec Offset
      {
        get
        {
          return viewOffset;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public double Scale
      {
        get
        {
          return viewScale;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public double TargetScale
      {
        get
        {
          return viewTargetScale;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public double OldScale
      {
        get
        {
          return viewOldScale;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<Camera, string>, Microsoft.FSharp.Core.Unit, string, string, Camera>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Camera, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Total order for sorting cameras. A null receiver sorts before any camera and a null
      /// argument sorts after one; otherwise Offset decides, and then the scale triple.
      /// </summary>
      public int CompareTo(Camera obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            // Offset decides the order first. Only cameras with equal offsets are ordered by the
            // scales.
            var compareResult = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Vec>(LanguagePrimitives.GenericComparer, viewOffset, obj.viewOffset);
            // The Vec comparison result is passed back unchanged. Callers should test its sign,
            // not compare it with -1 or 1.
            if (compareResult < 0)
            {
              return compareResult;
            }
            else if (compareResult > 0)
            {
              return compareResult;
            }
            else
            {
              // The scales compare as a tuple in the order Scale, TargetScale, OldScale. For
              // example, (1, 2, 0) sorts before (1, 3, 0).
              return ((IComparable)System.Tuple.Create(this.viewScale, this.viewTargetScale, this.viewOldScale)).CompareTo(System.Tuple.Create(obj.viewScale, obj.viewTargetScale, obj.viewOldScale));
            }
          }
          else
          {
            // Any live camera sorts after null.
            return 1;
          }

        }
        else if (obj != null)
        {
          // This branch is reached only when the receiver is null and the argument is not, which
          // places null first.
          return -1;
        }
        else
        {
          return 0;
        }
      }

      public int CompareTo(object obj)
      {
        // The cast throws InvalidCastException for a non-Camera argument. A null argument casts to
        // null and sorts this camera after it (returns 1).
        return this.CompareTo((Camera)obj);
      }

      /// <summary>
      /// Same order as CompareTo(Camera), but offsets and the scale tuple go through the supplied
      /// comparer.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        // The cast runs before the null test on the receiver. A non-Camera argument throws
        // InvalidCastException, while null casts to null and reaches the null branches.
        Camera that = (Camera)obj;
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(that == null))
          {
            // Offsets go through the caller's comparer here, instead of F#'s GenericComparer as in
            // CompareTo(Camera).
            var compareResult = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Vec>(comp, viewOffset, that.viewOffset);
            if (compareResult < 0)
            {
              return compareResult;
            }
            else if (compareResult > 0)
            {
              return compareResult;
            }
            else
            {
              // The three scales are wrapped in one Tuple and handed to comp.Compare, so the
              // supplied comparer decides how the tuple and its doubles are ordered.
              return comp.Compare(System.Tuple.Create(this.viewScale, this.viewTargetScale, this.viewOldScale), System.Tuple.Create(that.viewScale, that.viewTargetScale, that.viewOldScale));
            }
          }
          else
          {
            return 1;
          }

        }
        else if (obj != null)
        {
          // After the cast, obj and that are the same reference, so testing obj here is the same
          // as testing that.
          return -1;
        }
        else
        {
          return 0;
        }
      }

      /// <summary>
      /// Comparer-path hash that folds all four fields. The parameterless GetHashCode routes here
      /// with F#'s GenericEqualityComparer.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          // Hash order runs from OldScale back to Offset. It must stay consistent with Equals,
          // which checks every one of these fields.
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, viewOldScale) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, viewTargetScale) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, viewScale) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, viewOffset) + ((key << 6) + (key >> 2)))));
          // After four steps the key depends on every field, so cameras that differ in any one
          // scale usually land in different buckets.
          return key;
        }
        else
        {
          // A null camera hashes to 0, consistent with the null handling in Equals.
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Equality under a supplied comparer. Offset goes through the comparer and the three doubles
      /// through ==, and the chain stops at the first difference.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          // A null or non-Camera argument becomes null here and yields false.
          Camera that = obj as Camera;
          if (that != null)
          {
            // Doubles here use ==. Under this comparer overload, a camera whose scale is NaN is
            // unequal to itself, while Equals(Camera) below reaches the same == check.
            return (((((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, viewOffset, that.viewOffset)) ? ((this.viewScale == that.viewScale)) : false)) ? ((this.viewTargetScale == that.viewTargetScale)) : false)) ? ((this.viewOldScale == that.viewOldScale)) : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          // With a null receiver the result is true only when obj is also null.
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed equality. It shares the comparer path with Equals(object, comp), so the three Equals
      /// methods on Camera all agree. This differs from records whose typed overload uses
      /// HaveSameValueDouble.
      /// </summary>
      public bool Equals(Camera obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          // Unlike the other records, the typed overload goes through the comparer path, so NaN
          // scales do not match here either.
          return this.Equals(obj, LanguagePrimitives.GenericEqualityComparer);
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Filters out non-Camera arguments with as, then defers to the typed overload.
      /// </summary>
      public override sealed bool Equals(object obj)
      {
        Camera that = obj as Camera;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Value-type union: a sprite is placed either in world coordinates (Vec pair) or in screen
    /// pixels (VecI pair). Only the tuple for the active tag is filled, and the other stays at its
    /// default.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public struct SpriteTarget
          : IEquatable<SpriteTarget>,
          IStructuralEquatable,
          IComparable<SpriteTarget>,
          System.IComparable,
          IStructuralComparable
    {
      /// <summary>
      /// Payload of the World case: position and size in world units, meaningful only when _tag is
      /// 0. Detail.posAndSize unpacks it as (pos, size) and scales both by the camera.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly ValueTuple<Vec, Vec> world;

      /// <summary>
      /// Payload of the Screen case: pixel position and size, meaningful only when _tag is 1.
      /// Detail.posAndSize converts both to Vec and uses them without scaling.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly ValueTuple<VecI, VecI> screen;

      /// <summary>
      /// 0 means World and 1 means Screen. A default(SpriteTarget) therefore reads as World with
      /// zero vectors, not as "no target".
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// Builds a World target. The position and size are not checked.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static SpriteTarget NewWorld(ValueTuple<Vec, Vec> world)
      {
        // The tag argument selects case 0, and the screen field keeps its default.
        return new SpriteTarget(world, 0);
      }

      /// <summary>
      /// Detail.posAndSize branches on this. True sends the target through the camera transform;
      /// false treats it as pixels.
      /// </summary>
      public bool IsWorld
      {
        get
        {
          return Tag == 0;
        }
      }

      /// <summary>
      /// Builds a Screen target from pixel coordinates.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static SpriteTarget NewScreen(ValueTuple<VecI, VecI> screen)
      {
        // Tag 1 marks the Screen case, and the world field keeps its default.
        return new SpriteTarget(screen, 1);
      }

      public bool IsScreen
      {
        get
        {
          return Tag == 1;
        }
      }

      /// <summary>
      /// Both constructors take the tag from the factory methods, so NewWorld and NewScreen are the
      /// only places that pair a tuple with its tag.
      /// </summary>
      internal SpriteTarget(ValueTuple<Vec, Vec> world, int tag) : this()
      {
        // The chained this() call zero-initialises every field first, which leaves the unused
        // screen tuple at its default.
        this.world = world;
        this._tag = tag;
      }

      /// <summary>
      /// Mirror of the World constructor: only screen and the tag are set.
      /// </summary>
      internal SpriteTarget(ValueTuple<VecI, VecI> screen, int tag) : this()
      {
        this.screen = screen;
        this._tag = tag;
      }

      /// <summary>
      /// Returns the stored tuple whatever the tag. On a Screen target it yields the default tuple
      /// rather than failing, so check IsWorld first.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public ValueTuple<Vec, Vec> World
      {
        get
        {
          return world;
        }
      }

      /// <summary>
      /// As with World, on a World target this returns the default tuple without error.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public ValueTuple<VecI, VecI> Screen
      {
        get
        {
          return screen;
        }
      }

      /// <summary>
      /// Raw case number. IsWorld, IsScreen, ordering, hashing and equality all read it.
      /// </summary>
      public int Tag
      {
        get
        {
          return _tag;
        }
      }

      internal object __DebugDisplay()
      {
        // The debugger view uses the %+0.8A format, while ToString below uses plain %+A.
        var format = new PrintfFormat<FSharpFunc<SpriteTarget, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SpriteTarget, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Plain %+A rendering of the union case together with its tuple.
      /// </summary>
      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<SpriteTarget, string>, Microsoft.FSharp.Core.Unit, string, string, SpriteTarget>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SpriteTarget, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Ordering that groups targets by kind before their tuples are compared.
      /// </summary>
      public int CompareTo(SpriteTarget obj)
      {
        int thisTag = _tag;
        int thatTag = obj._tag;
        // Targets of different kinds order by tag alone, so every World target sorts before every
        // Screen target (0 - 1 = -1). Within a kind, the matching tuple is compared.
        if (thisTag == thatTag)
        {
          // Tag equals thisTag here, because this branch runs only when both tags match.
          if (Tag == 0)
          {
            // World tuples compare through F#'s generic comparer. ValueTuple compares Item1 before
            // Item2, so position decides before size.
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, world, obj.world);
          }
          else
          {
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, screen, obj.screen);
          }
        }
        else
        {
          // For example, a World target (0) compared with a Screen target (1) returns 0 - 1 = -1,
          // and the reverse returns 1.
          return thisTag - thatTag;
        }
      }

      public int CompareTo(object obj)
      {
        // Unboxing throws if obj is null or is not a SpriteTarget, so mixed-type comparisons fail
        // rather than returning an order.
        return this.CompareTo((SpriteTarget)obj);
      }

      public int CompareTo(object obj, IComparer comp)
      {
        // Same unboxing rule as CompareTo(object): a null or non-SpriteTarget argument throws
        // before any comparison.
        SpriteTarget that = (SpriteTarget)obj;
        int thisTag = _tag;
        int thatTag = that._tag;
        if (thisTag == thatTag)
        {
          if (Tag == 0)
          {
            // Same tuple comparison as CompareTo(SpriteTarget), but with the caller's comparer.
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, world, that.world);
          }
          else
          {
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, screen, that.screen);
          }
        }
        else
        {
          return thisTag - thatTag;
        }
      }

      /// <summary>
      /// The seed is 0 for World and 1 for Screen, so a world and a screen target whose tuples hash
      /// alike still get different keys.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int key = 0;
        if (Tag == 0)
        {
          key = 0;
          // World case: with seed 0 both shift terms are 0, so the key is offset + hash(world).
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, world) + ((key << 6) + (key >> 2)))));
          return key;
        }
        else
        {
          // Screen case: seed 1 contributes (1 << 6) + (1 >> 2) = 64 + 0, so the key is offset +
          // hash(screen) + 64.
          key = 1;
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, screen) + ((key << 6) + (key >> 2)))));
          return key;
        }
      }

      /// <summary>
      /// Parameterless hash, delegating to the comparer path with F#'s GenericEqualityComparer.
      /// </summary>
      public override int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      public bool Equals(object obj, IEqualityComparer comp)
      {
        // The test is false for null and for any other type, so neither case throws here.
        if (!(obj is SpriteTarget))
        {
          return false;
        }
        else
        {
          var that = (SpriteTarget)obj;
          // Different tags are never equal, even when both tuples hold zeros.
          if (this._tag == that._tag)
          {
            // Only the tuple for the shared tag is compared. The unused tuple on each side is
            // ignored, even if it differs.
            return (Tag == 0)
              ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, world, that.world)
              : LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, screen, that.screen);
          }
          else
          {
            return false;
          }
        }
      }

      public bool Equals(SpriteTarget obj)
      {
        // Typed path: tags first, then the active tuple with F# equivalence-relation equality. The
        // argument is already a SpriteTarget, so nothing is boxed.
        if (this._tag == obj._tag)
        {
          return (Tag == 0)
            ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(world, obj.world)
            : LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(screen, obj.screen);
        }
        else
        {
          return false;
        }
      }

      /// <summary>
      /// Unboxes only after the type test, so null or another type gives false.
      /// </summary>
      public override bool Equals(object obj)
      {
        if (!(obj is SpriteTarget))
        {
          return false;
        }
        else
        {
          return this.Equals((SpriteTarget)obj);
        }
      }
    }

    /// <summary>
    /// Union of image sources: a whole texture, a frame of a sprite sheet, or one of two shared
    /// payload-free shapes. Each case is a nested subclass, and Tag is computed from the runtime
    /// type rather than stored.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class SpriteImage : IEquatable<SpriteImage>, IStructuralEquatable
    {
      /// <summary>
      /// WhiteSquare has no payload, so one shared instance serves every use.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly SpriteImage _unique_WhiteSquare = new SpriteImage._WhiteSquare();
      /// <summary>
      /// Shared instance returned by the WhiteCircle property. Equality does not rely on this
      /// sharing, because equal tags with no payload already compare equal.
      /// </summary>
      internal static readonly SpriteImage _unique_WhiteCircle = new SpriteImage._WhiteCircle();

      /// <summary>
      /// Internal constructor: the only cases are the nested Texture, Frame and _WhiteSquare types,
      /// created through the New* factories or the WhiteSquare property.
      /// </summary>
      internal SpriteImage()
      {
      }

      /// <summary>
      /// Each call allocates a new Texture case. Two cases that wrap the same Texture2D are still
      /// equal under Equals.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]

      public static SpriteImage NewTexture(Texture2D item)
      {
        return new SpriteImage.Texture(item);
      }

      public bool IsTexture
      {

        get
        {
          return this is SpriteImage.Texture;
        }
      }


      /// <summary>
      /// Builds a Frame case from a sheet and a VecI. The VecI is not checked against the sheet's
      /// Size.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static SpriteImage NewFrame(SpriteSheet item1, VecI item2)
      {
        return new SpriteImage.Frame(item1, item2);
      }

      public bool IsFrame
      {
        get
        {
          return this is SpriteImage.Frame;
        }
      }

      /// <summary>
      /// Returns the one shared instance instead of allocating, so every value obtained here is the
      /// same object.
      /// </summary>
      public static SpriteImage WhiteSquare
      {
        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        get
        {
          return _unique_WhiteSquare;
        }
      }

      /// <summary>
      /// Type test on the nested case class, giving the same answer as Tag == 2.
      /// </summary>
      public bool IsWhiteSquare
      {
        get
        {
          return this is SpriteImage._WhiteSquare;
        }
      }

      /// <summary>
      /// Shared-instance accessor for the fourth case, tag 3.
      /// </summary>
      public static SpriteImage WhiteCircle
      {
        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        get
        {
          return _unique_WhiteCircle;
        }
      }

      /// <summary>
      /// Type test on the nested case class, giving the same answer as Tag == 3.
      /// </summary>
      public bool IsWhiteCircle => this is SpriteImage._WhiteCircle;

      /// <summary>
      /// Derived from the runtime type rather than stored. Texture is 0, Frame is 1, WhiteSquare
      /// is 2 and WhiteCircle is 3.
      /// </summary>
      public int Tag
      {
        get
        {
          // The tests run from WhiteCircle downwards, and anything left unmatched falls to 0, the
          // Texture tag. For example, a Frame fails the first two tests and returns 1.
          return this is SpriteImage._WhiteCircle ? 3 : this is SpriteImage._WhiteSquare ? 2 : this is SpriteImage.Frame ? 1 : 0;
        }
      }

      /// <summary>
      /// Backs the DebuggerDisplay attribute with the %+0.8A format.
      /// </summary>
      internal object __DebugDisplay()
      {
        var format = new PrintfFormat<FSharpFunc<SpriteImage, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SpriteImage, string>>(format).Invoke(this);
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<SpriteImage, string>, Microsoft.FSharp.Core.Unit, string, string, SpriteImage>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SpriteImage, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Texture seeds with 0 and Frame with 1 before their fields are mixed in. WhiteSquare has no
      /// fields and returns its tag, 2, so every white square shares one hash.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        // A null receiver hashes to 0.
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          SpriteImage thisObj = this;
          if (thisObj is SpriteImage.Texture)
          {
            SpriteImage.Texture tobj = (SpriteImage.Texture)thisObj;
            key = 0;
            // Texture case: seed 0 leaves the shift terms at 0, so the key is offset +
            // hash(texture).
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tobj.item) + ((key << 6) + (key >> 2)))));
            return key;
          }
          else if (thisObj is SpriteImage.Frame)
          {
            SpriteImage.Frame tobj = (SpriteImage.Frame)thisObj;
            // Frame seed 1: the first mix adds (1 << 6) + (1 >> 2) = 64 to offset + hash(item2)
            // before the sheet is folded in.
            key = 1;
            // The frame coordinate (item2) is mixed in before the sheet (item1), the reverse of
            // field order. Changing the order changes every Frame's hash.
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tobj.item2) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tobj.item1) + ((key << 6) + (key >> 2)))));
            return key;
          }
          else
          {
            // Payload-free cases return their tag. WhiteCircle returns 3, so all white circles
            // share one key, separate from the white squares' 2.
            return this.Tag;
          }
        }
        else
        {
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Comparer equality. Tags must match first; after that, the casts on that succeed because
      /// both sides are the same case.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          // A null or non-SpriteImage argument becomes null and yields false.
          SpriteImage that = obj as SpriteImage;
          if (that != null)
          {
            // With equal tags, a side that is neither Texture nor Frame is the same payload-free
            // case on both sides, so they are equal.
            return (this.Tag == that.Tag)
              ? (this is SpriteImage.Texture)
                ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, ((SpriteImage.Texture)this).item, ((SpriteImage.Texture)that).item)
                : (this is SpriteImage.Frame)
                  ? ((SpriteImage.Frame)this).item1.Equals(((SpriteImage.Frame)that).item1, comp)
                    ? ((SpriteImage.Frame)this).item2.Equals(((SpriteImage.Frame)that).item2, comp)
                    : false
                  : true
              : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          // Null receiver: true only for a null argument.
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed equality mirroring the comparer overload. Because IsTexture and IsFrame are plain
      /// type tests, the casts on obj succeed whenever the tags match.
      /// </summary>
      public bool Equals(SpriteImage obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            // Typed overload: textures compare through F# generic equality, and a frame compares
            // its sheet and then its cell coordinate.
            return (this.Tag == obj.Tag)
              ? (this is SpriteImage.Texture)
                ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(((SpriteImage.Texture)this).item, ((SpriteImage.Texture)obj).item)
                : (this is SpriteImage.Frame)
                  ? ((SpriteImage.Frame)this).item1.Equals(((SpriteImage.Frame)obj).item1)
                    ? ((SpriteImage.Frame)this).item2.Equals(((SpriteImage.Frame)obj).item2)
                    : false
                  : true
              : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Null and non-SpriteImage arguments are unequal; everything else goes to the typed
      /// overload.
      /// </summary>
      public override sealed bool Equals(object obj)
      {
        SpriteImage that = obj as SpriteImage;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }

      /// <summary>
      /// Case 0, wrapping a whole texture.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Texture : SpriteImage
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Texture2D item;

        /// <summary>
        /// Internal, so outside code builds this case through NewTexture.
        /// </summary>
        internal Texture(Texture2D item)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]

        public Texture2D Item
        {
          get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// Case 1, holding a sheet and the VecI frame coordinate.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Frame : SpriteImage
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly SpriteSheet item1;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly VecI item2;

        /// <summary>
        /// Internal, so this case is built through NewFrame.
        /// </summary>
        internal Frame(SpriteSheet item1, VecI item2)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]

        public SpriteSheet Item1
        {
          get
          {
            return this.item1;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 1)]

        public VecI Item2
        {
          get
          {
            return this.item2;
          }
        }
      }

      /// <summary>
      /// Case 2, which has no fields. It is internal, so the WhiteSquare property is the way to
      /// obtain it.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      internal class _WhiteSquare : SpriteImage
      {
      }

      /// <summary>
      /// Case 3, likewise obtained through the WhiteCircle property.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      internal class _WhiteCircle : SpriteImage
      {
      }
    }

    /// <summary>
    /// Value-type draw command. It holds a target (world or screen), rotation, tint, draw layer and
    /// image.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public struct Sprite
        : IEquatable<Sprite>,
        IStructuralEquatable
    {
      /// <summary>
      /// Copies the five values into the struct as given. A default(Sprite) skips this constructor,
      /// so it has a World target and a null image.
      /// </summary>
      public Sprite(SpriteTarget target, double rotation, XnaColor color, float layer, SpriteImage image)
      {
        spriteTarget = target;
        spriteRotation = rotation;
        spriteColor = color;
        spriteLayer = layer;
        spriteImage = image;
      }

      /// <summary>
      /// Where the sprite goes: world coordinates through the camera, or screen pixels as they
      /// stand, as Detail.posAndSize decides.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly SpriteTarget spriteTarget;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double spriteRotation;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

      internal readonly XnaColor spriteColor;

      /// <summary>
      /// Layer depth, the same kind of float value that Detail.drawLine passes to SpriteBatch.Draw.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly float spriteLayer;

      /// <summary>
      /// Reference to a SpriteImage case. Several sprites can share one, including the WhiteSquare
      /// and WhiteCircle singletons.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly SpriteImage spriteImage;

      [CompilationMapping(SourceConstructFlags.Field, 0)]

      public SpriteTarget Target
      {
        get
        {
          return this.spriteTarget;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public double Rotation
      {
        get
        {
          return this.spriteRotation;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]

      public XnaColor Color
      {
        get
        {
          return this.spriteColor;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public float Layer
      {
        get
        {
          return this.spriteLayer;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 4)]
      public SpriteImage Image
      {
        get
        {
          return this.spriteImage;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<Sprite, string>, Microsoft.FSharp.Core.Unit, string, string, Sprite>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Sprite, string>>(format).Invoke(this);
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        int key = 0;
        // The image is hashed first and the target last, the reverse of field order.
        key = (-1640531527 + (((spriteImage as IStructuralEquatable).GetHashCode(comp) + ((key << 6) + (key >> 2)))));
        // Layer goes through F#'s generic hash with the comparer, like the other value fields.
        key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, spriteLayer) + ((key << 6) + (key >> 2)))));
        key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, spriteColor) + ((key << 6) + (key >> 2)))));
        key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, spriteRotation) + ((key << 6) + (key >> 2)))));
        // The as cast boxes the SpriteTarget struct, so its IStructuralEquatable hash runs with
        // the same comparer.
        key = (-1640531527 + (((spriteTarget as IStructuralEquatable).GetHashCode(comp) + ((key << 6) + (key >> 2)))));
        return key;
      }

      /// <summary>
      /// Delegates to the comparer path with F#'s GenericEqualityComparer.
      /// </summary>
      public override int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      public bool Equals(object obj, IEqualityComparer comp)
      {
        // Null and any other type are unequal; a Sprite argument is unboxed below.
        if (!(obj is Sprite))
        {
          return false;
        }
        else
        {
          var that = (Sprite)obj;
          // Comparer path: rotation and layer use ==, so NaN never matches. The typed Equals below
          // lets NaN match NaN.
          return ((((((((spriteTarget as IStructuralEquatable).Equals(that.spriteTarget, comp)) ? ((this.spriteRotation == that.spriteRotation)) : false)) ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, spriteColor, that.spriteColor))) : false)) ? ((this.spriteLayer == that.spriteLayer)) : false)) ? ((spriteImage as IStructuralEquatable).Equals(that.spriteImage, comp)) : false;
        }
      }

      /// <summary>
      /// Target is compared through its Equals(object) override, which boxes it and then calls
      /// SpriteTarget.Equals(SpriteTarget).
      /// </summary>
      public bool Equals(Sprite obj)
      {
        // Chained so that each later field is compared only when all earlier ones matched: target,
        // rotation, colour, layer, image.
        return this.spriteTarget.Equals((object)obj.spriteTarget)
          ? HaveSameValueDouble(this.spriteRotation, obj.spriteRotation)
          ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(spriteColor, obj.spriteColor)
          ? HaveSameValueSingle(this.spriteLayer, obj.spriteLayer)
          ? this.spriteImage.Equals((object)obj.spriteImage)
          : false : false : false : false;
      }

      /// <summary>
      /// Type test, then unbox; the typed overload does the comparison.
      /// </summary>
      public override bool Equals(object obj)
      {
        if (!(obj is Sprite))
        {
          return false;
        }
        else
        {
          var that = (Sprite)obj;
          return this.Equals(that);
        }
      }
    }

    /// <summary>
    /// Polyline in world coordinates, drawn in one colour on one layer.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Path
          : IEquatable<Path>,
          IStructuralEquatable
    {
      /// <summary>
      /// Stores the colour, point list and layer as given. An empty or single-point list is
      /// accepted.
      /// </summary>
      public Path(XnaColor color, FSharpList<Vec> points, float layer)
      {
        pathColor = color;
        pathPoints = points;
        pathLayer = layer;
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly XnaColor pathColor;

      /// <summary>
      /// Immutable F# list in drawing order. Equality and hashing depend on both its contents and
      /// their order.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly FSharpList<Vec> pathPoints;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly float pathLayer;

      [CompilationMapping(SourceConstructFlags.Field, 0)]

      public XnaColor Color
      {
        get
        {
          return this.pathColor;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]

      public FSharpList<Vec> Points
      {
        get
        {
          return this.pathPoints;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public float Layer
      {
        get
        {
          return this.pathLayer;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<Path, string>, Microsoft.FSharp.Core.Unit, string, string, Path>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Path, string>>(format).Invoke(this);
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          // Layer is hashed first because the fields are folded last-to-first: layer, then points,
          // then colour.
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, pathLayer) + ((key << 6) + (key >> 2)))));
          // The point list contributes its structural hash, so two paths with the same points in
          // the same order hash alike. Reversing the list changes the hash.
          key = (-1640531527 + ((this.pathPoints.GetHashCode(comp) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, pathColor) + ((key << 6) + (key >> 2)))));
          // The colour step is last, so the key returned depends on all three fields.
          return key;
        }
        else
        {
          // A null path hashes to 0, matching the null handling in Equals.
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Comparer equality: colour through the comparer, points through the list's structural
      /// Equals with the same comparer, and layer with ==.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          Path that = obj as Path;
          if (that != null)
          {
            return ((((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, pathColor, that.pathColor)) ? (((this.pathPoints.Equals(that.pathPoints, comp))))
              : false)) ? (this.pathLayer == that.pathLayer) : false);
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed equality. The layer uses HaveSameValueSingle, so two paths whose layers are both NaN
      /// match here but not in the comparer overload.
      /// </summary>
      public bool Equals(Path obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            // Points compare element by element in order, and an empty list equals only another
            // empty list.
            return ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(pathColor, obj.pathColor)) ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Vec>>(pathPoints, obj.pathPoints)))
              : false) ? HaveSameValueSingle(this.pathLayer, obj.pathLayer) : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Type filter, then the typed overload.
      /// </summary>
      public override sealed bool Equals(object obj)
      {
        Path that = obj as Path;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Same shape as Path, but its points are integer screen pixels.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ScreenPath
          : IEquatable<ScreenPath>,
          IStructuralEquatable
    {
      /// <summary>
      /// Same contract as Path, but the points are integer pixels.
      /// </summary>
      public ScreenPath(XnaColor color, FSharpList<VecI> points, float layer)
      {
        screenPathColor = color;
        screenPathPoints = points;
        screenPathLayer = layer;
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly XnaColor screenPathColor;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

      internal readonly FSharpList<VecI> screenPathPoints;


      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

      internal readonly float screenPathLayer;

      [CompilationMapping(SourceConstructFlags.Field, 0)]

      public XnaColor Color
      {
        get
        {
          return this.screenPathColor;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public FSharpList<VecI> Points
      {
        get
        {
          return this.screenPathPoints;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]

      public float Layer
      {
        get
        {
          return this.screenPathLayer;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<ScreenPath, string>, Microsoft.FSharp.Core.Unit, string, string, ScreenPath>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ScreenPath, string>>(format).Invoke(this);
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, screenPathLayer) + ((key << 6) + (key >> 2)))));
          // The VecI list hashes structurally, element by element, with the caller's comparer, in
          // the same layer-points-colour order as Path.
          key = (-1640531527 + ((screenPathPoints.GetHashCode(comp) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, screenPathColor) + ((key << 6) + (key >> 2)))));
          return key;
        }
        else
        {
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// The layer uses == here, while the typed overload below uses HaveSameValueSingle.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          ScreenPath that = obj as ScreenPath;
          if (that != null)
          {
            return ((((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, screenPathColor, that.screenPathColor)) ? (((screenPathPoints.Equals(that.screenPathPoints, comp))))
              : false)) ? (this.screenPathLayer == that.screenPathLayer) : false);
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      public bool Equals(ScreenPath obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            // Colour, points, then layer. An F# list is equal to another only when it has the same
            // length and pairwise equal elements.
            return ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(screenPathColor, obj.screenPathColor)) ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<VecI>>(screenPathPoints, obj.screenPathPoints)))
              : false) ? HaveSameValueSingle(this.screenPathLayer, obj.screenPathLayer) : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      public override sealed bool Equals(object obj)
      {
        ScreenPath that = obj as ScreenPath;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Text to draw at a world or screen target with a font, colour, layer and scale.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Text
          : IEquatable<Text>,
          IStructuralEquatable
    {
      /// <summary>
      /// Stores all six values as given. The message may be null, and hashing and equality both
      /// handle that case.
      /// </summary>
      public Text(string message, SpriteTarget target, SpriteFont font, XnaColor color, float layer, float scale)
      {
        textMessage = message;
        textTarget = target;
        textFont = font;
        textColor = color;
        textLayer = layer;
        textScale = scale;
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly string textMessage;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly SpriteTarget textTarget;

      /// <summary>
      /// Font reference, hashed and compared through F# generic equality like the other object
      /// fields.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly SpriteFont textFont;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly XnaColor textColor;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly float textLayer;

      /// <summary>
      /// Scale factor for the text. It is a float, so the two Equals paths treat it like the layer.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly float textScale;

      [CompilationMapping(SourceConstructFlags.Field, 0)]

      public string Message
      {
        get
        {
          return this.textMessage;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public SpriteTarget Target
      {
        get
        {
          return this.textTarget;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]

      public SpriteFont Font
      {
        get
        {
          return this.textFont;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3)]

      public XnaColor Color
      {
        get
        {
          return this.textColor;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 4)]
      public float Layer
      {
        get
        {
          return this.textLayer;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 5)]
      public float Scale
      {
        get
        {
          return this.textScale;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<Text, string>, Microsoft.FSharp.Core.Unit, string, string, Text>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Text, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Folds six fields from scale back to message.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, textScale) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, textLayer) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, textColor) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, textFont) + ((key << 6) + (key >> 2)))));
          // The target is boxed through as IStructuralEquatable, so the comparer reaches its tuple
          // hash.
          key = (-1640531527 + (((textTarget as IStructuralEquatable).GetHashCode(comp) + ((key << 6) + (key >> 2)))));
          // The message uses string.GetHashCode rather than the comparer, and a null message
          // counts as 0.
          key = (-1640531527 + (((object.ReferenceEquals(textMessage, null) ? 0 : textMessage.GetHashCode()) + ((key << 6) + (key >> 2)))));
          return key;
        }
        else
        {
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Comparer equality, stopping at the first mismatch in the order message, target, font,
      /// colour, layer, scale.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          Text that = obj as Text;
          if (that != null)
          {
            // string.Equals is ordinal and null-safe, so two null messages are equal.
            return string.Equals(textMessage, that.textMessage)
              ? (textTarget as IStructuralEquatable).Equals(that.textTarget, comp)
              ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, textFont, that.textFont)
              ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, textColor, that.textColor)
              ? (this.textLayer == that.textLayer)
              ? (this.textScale == that.textScale)
              : false : false : false : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed equality in the same order. Layer and scale use HaveSameValueSingle, so NaN matches
      /// here.
      /// </summary>
      public bool Equals(Text obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            // textTarget.Equals(obj.textTarget) resolves to the typed SpriteTarget.Equals, so the
            // target is not boxed on this path.
            return string.Equals(textMessage, obj.textMessage)
              ? this.textTarget.Equals(obj.textTarget)
              ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(textFont, obj.textFont)
              ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(textColor, obj.textColor)
              ? HaveSameValueSingle(this.textLayer, obj.textLayer)
              ? HaveSameValueSingle(this.textScale, obj.textScale)
              : false : false : false : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      public override sealed bool Equals(object obj)
      {
        Text that = obj as Text;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Bar made of Count filled segments out of Max, placed at Pos with the given Width.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class DiscreteBar
          : IEquatable<DiscreteBar>,
          IStructuralEquatable,
          IComparable<DiscreteBar>,
          System.IComparable,
          IStructuralComparable
    {
      /// <summary>
      /// Count and Max are not tied together, so a count above max or a negative count is stored as
      /// given.
      /// </summary>
      public DiscreteBar(int count, int max, Vec pos, double width)
      {
        barCount = count;
        barMax = max;
        barPos = pos;
        barWidth = width;
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly int barCount;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly int barMax;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly Vec barPos;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double barWidth;

      [CompilationMapping(SourceConstructFlags.Field, 0)]

      public int Count
      {
        get
        {
          return this.barCount;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public int Max
      {
        get
        {
          return this.barMax;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]

      public Vec Pos
      {
        get
        {
          return this.barPos;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public double Width
      {
        get
        {
          return this.barWidth;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<DiscreteBar, string>, Microsoft.FSharp.Core.Unit, string, string, DiscreteBar>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DiscreteBar, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Ordering over all four fields. A null receiver sorts first.
      /// </summary>
      public int CompareTo(DiscreteBar obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            // Ordering is lexicographic over Count, Max, Pos and then Width. For example, (2, 5,
            // …) sorts before (3, 1, …) whatever the other fields are.
            return ((IComparable)System.Tuple.Create(this.barCount, this.barMax, this.barPos, this.barWidth)).CompareTo(System.Tuple.Create(obj.barCount, obj.barMax, obj.barPos,
              obj.barWidth));
          }
          else
          {
            return 1;
          }

        }
        else if (obj != null)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }

      public int CompareTo(object obj)
      {
        // A non-DiscreteBar argument throws InvalidCastException. Null casts through and sorts
        // this bar after it.
        return this.CompareTo((DiscreteBar)obj);
      }

      public int CompareTo(object obj, IComparer comp)
      {
        // The cast runs before the null checks, as in the other comparer overloads.
        DiscreteBar that = (DiscreteBar)obj;
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(that == null))
          {
            // The four fields go as one tuple to the caller's comparer.
            return comp.Compare(System.Tuple.Create(this.barCount, this.barMax, this.barPos, this.barWidth), System.Tuple.Create(that.barCount, that.barMax, that.barPos,
              that.barWidth));
          }
          else
          {
            return 1;
          }

        }
        else if (obj != null)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          // Fold order runs width, position, max, count.
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, barWidth) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, barPos) + ((key << 6) + (key >> 2)))));
          // The integer fields are added to the key directly, with no hashing step.
          key = (-1640531527 + ((barMax + ((key << 6) + (key >> 2)))));
          // For example, if the key after Max is k, a Count of 3 gives offset + 3 + 64·k + (k >>
          // 2).
          key = (-1640531527 + ((barCount + ((key << 6) + (key >> 2)))));
          return key;
        }
        else
        {
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Comparer equality: the ints with == first, then position through the comparer, then width
      /// with ==.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          DiscreteBar that = obj as DiscreteBar;
          if (that != null)
          {
            return (this.barCount == that.barCount) ? ((this.barMax == that.barMax)
            ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, barPos, that.barPos)))
            : false) ? (this.barWidth == that.barWidth)
            : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed version of the same chain; width uses HaveSameValueDouble.
      /// </summary>
      public bool Equals(DiscreteBar obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            return (this.barCount == obj.barCount) ? ((this.barMax == obj.barMax) ?
            ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(barPos, obj.barPos)))
            : false) ? HaveSameValueDouble(this.barWidth, obj.barWidth)
            : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      public override sealed bool Equals(object obj)
      {
        DiscreteBar that = obj as DiscreteBar;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Continuous bar. Ratio is the filled share, drawn at Pos with the given Width and Color.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SolidBar
          : IEquatable<SolidBar>,
          IStructuralEquatable
    {
      /// <summary>
      /// Ratio is stored as given, with no clamping.
      /// </summary>
      public SolidBar(double ratio, Vec pos, double width, XnaColor color)
      {
        solidRatio = ratio;
        solidPos = pos;
        solidWidth = width;
        solidColor = color;
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double solidRatio;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly Vec solidPos;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double solidWidth;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly XnaColor solidColor;

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public double Ratio
      {
        get
        {
          return this.solidRatio;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]

      public Vec Pos
      {
        get
        {
          return this.solidPos;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public double Width
      {
        get
        {
          return this.solidWidth;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3)]

      public XnaColor Color
      {
        get
        {
          return this.solidColor;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<SolidBar, string>, Microsoft.FSharp.Core.Unit, string, string, SolidBar>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SolidBar, string>>(format).Invoke(this);
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          // Fold order runs colour, width, position, ratio, so ratio is mixed in last.
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, solidColor) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, solidWidth) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, solidPos) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, solidRatio) + ((key << 6) + (key >> 2)))));

          return key;
        }
        else
        {
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          SolidBar that = obj as SolidBar;
          if (that != null)
          {
            // Ratio and width use ==, so under a comparer a NaN ratio never matches. The typed
            // Equals treats NaN as matching.
            return (solidRatio == that.solidRatio) ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, solidPos, that.solidPos)))
              ? ((solidWidth == that.solidWidth)) ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, solidColor, that.solidColor))) : false
              : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed equality. Both ratio and width use HaveSameValueDouble.
      /// </summary>
      public bool Equals(SolidBar obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            return (HaveSameValueDouble(this.solidRatio, obj.solidRatio)) ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(solidPos, obj.solidPos)))
              ? HaveSameValueDouble(this.solidWidth, obj.solidWidth) ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(solidColor, obj.solidColor)))
              : false : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      public override sealed bool Equals(object obj)
      {
        // Type filter, then the typed overload.
        SolidBar that = obj as SolidBar;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Texture that turns by Speed each update. Rotation is its current angle.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SpinningActor
          : IEquatable<SpinningActor>,
          IStructuralEquatable
    {
      /// <summary>
      /// All three fields are readonly, so a turn produces a new record rather than changing this
      /// one.
      /// </summary>
      public SpinningActor(double speed, double rotation, Texture2D texture)
      {
        actorSpeed = speed;
        actorRotation = rotation;
        actorTexture = texture;
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

      internal readonly double actorSpeed;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double actorRotation;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

      internal readonly Texture2D actorTexture;

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public double Speed
      {
        get
        {
          return this.actorSpeed;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public double Rotation
      {
        get
        {
          return this.actorRotation;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]

      public Texture2D Texture
      {
        get
        {
          return this.actorTexture;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<SpinningActor, string>, Microsoft.FSharp.Core.Unit, string, string, SpinningActor>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SpinningActor, string>>(format).Invoke(this);
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          // Fold order runs texture, rotation, speed.
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, actorTexture) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, actorRotation) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, actorSpeed) + ((key << 6) + (key >> 2)))));
          return key;
        }
        else
        {
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Comparer equality: speed and rotation with ==, then the texture through the comparer.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          SpinningActor that = obj as SpinningActor;
          if (that != null)
          {
            return (actorSpeed == that.actorSpeed) ? (actorRotation == that.actorRotation) ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp,
              actorTexture, that.actorTexture)))
              : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed equality. Speed and rotation use HaveSameValueDouble.
      /// </summary>
      public bool Equals(SpinningActor obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            return (HaveSameValueDouble(this.actorSpeed, obj.actorSpeed)) ? HaveSameValueDouble(this.actorRotation, obj.actorRotation) ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(actorTexture,
              obj.actorTexture))) : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {

          return (!(obj != null));
        }
      }

      public override sealed bool Equals(object obj)
      {
        SpinningActor that = obj as SpinningActor;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Movement from Old to Dest. Progress counts up against Duration.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TweenedVec
          : IEquatable<TweenedVec>,
          IStructuralEquatable,
          IComparable<TweenedVec>,
          System.IComparable,
          IStructuralComparable
    {
      /// <summary>
      /// No checks are made, so a Duration of 0 or a Progress beyond Duration is stored as given.
      /// </summary>
      public TweenedVec(Vec old, Vec dest, double progress, double duration)
      {
        tweenOld = old;
        tweenDest = dest;
        tweenProgress = progress;
        tweenDuration = duration;
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly Vec tweenOld;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly Vec tweenDest;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double tweenProgress;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double tweenDuration;

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public Vec Old
      {
        get
        {
          return tweenOld;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public Vec Dest
      {
        get
        {
          return tweenDest;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public double Progress
      {
        get
        {
          return tweenProgress;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public double Duration
      {
        get
        {
          return tweenDuration;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<TweenedVec, string>, Microsoft.FSharp.Core.Unit, string, string, TweenedVec>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TweenedVec, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Ordering: null first, then Old, then the full tuple.
      /// </summary>
      public int CompareTo(TweenedVec obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            // Old is compared on its own first and again as the first tuple item. An ordering
            // change here must keep both steps in agreement.
            var compareResult = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Vec>(LanguagePrimitives.GenericComparer, tweenOld, obj.tweenOld);
            // A non-zero Old comparison decides the result and is returned unchanged.
            if (compareResult < 0)
            {
              return compareResult;
            }
            else if (compareResult > 0)
            {
              return compareResult;
            }
            else
            {
              // Tuple order is Old, Dest, Progress, Duration.
              return ((IComparable)System.Tuple.Create(this.tweenOld, this.tweenDest, this.tweenProgress, this.tweenDuration)).CompareTo(System.Tuple.Create(obj.tweenOld, obj.tweenDest, obj.tweenProgress, obj.tweenDuration));
            }
          }
          else
          {
            return 1;
          }

        }
        else if (obj != null)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }

      /// <summary>
      /// Cast as in the other records: a wrong type throws, and null sorts before this value.
      /// </summary>
      public int CompareTo(object obj)
      {
        return this.CompareTo((TweenedVec)obj);
      }

      public int CompareTo(object obj, IComparer comp)
      {
        TweenedVec that = (TweenedVec)obj;
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(that == null))
          {
            var compareResult = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Vec>(comp, tweenOld, that.tweenOld);
            if (compareResult < 0)
            {
              return compareResult;
            }
            else if (compareResult > 0)
            {
              return compareResult;
            }
            else
            {
              // The tuple still starts with Old, which is already known equal under comp, so with
              // a consistent comparer Dest decides next.
              return comp.Compare(System.Tuple.Create(this.tweenOld, this.tweenDest, this.tweenProgress, this.tweenDuration), System.Tuple.Create(that.tweenOld, that.tweenDest, that.tweenProgress, that.tweenDuration));
            }
          }
          else
          {
            return 1;
          }

        }
        else if (obj != null)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          // Fold order runs duration, progress, dest, old.
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tweenDuration) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tweenProgress) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tweenDest) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tweenOld) + ((key << 6) + (key >> 2)))));
          return key;
        }
        else
        {
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Comparer equality: the vectors through the comparer, the doubles with ==.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          TweenedVec that = obj as TweenedVec;
          if (that != null)
          {
            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, tweenOld, that.tweenOld)
              ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, tweenDest, that.tweenDest)
              ? (tweenProgress == that.tweenProgress)
              ? (tweenDuration == that.tweenDuration)
              : false : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed equality. Progress and Duration use HaveSameValueDouble.
      /// </summary>
      public bool Equals(TweenedVec obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(tweenOld, obj.tweenOld)
              ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(tweenDest, obj.tweenDest)
              ? HaveSameValueDouble(this.tweenProgress, obj.tweenProgress)
              ? HaveSameValueDouble(this.tweenDuration, obj.tweenDuration)
              : false : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      public override sealed bool Equals(object obj)
      {
        TweenedVec that = obj as TweenedVec;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Trail segment with a speed, an offset and a direction, placed at Pos.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Tail
          : IEquatable<Tail>,
          IStructuralEquatable,
          IComparable<Tail>,
          System.IComparable,
          IStructuralComparable
    {
      /// <summary>
      /// Stores the four values as given. Dir is not normalised here.
      /// </summary>
      public Tail(double speed, Vec offset, Vec dir, Vec pos)
      {
        tailSpeed = speed;
        tailOffset = offset;
        tailDir = dir;
        tailPos = pos;
      }

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly double tailSpeed;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly Vec tailOffset;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

      internal readonly Vec tailDir;

      [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly Vec tailPos;

      [CompilationMapping(SourceConstructFlags.Field, 0)]

      public double Speed
      {
        get
        {
          return tailSpeed;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public Vec Offset
      {
        get
        {
          return tailOffset;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public Vec Dir
      {
        get
        {
          return tailDir;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public Vec Pos
      {
        get
        {
          return tailPos;
        }
      }

      public override string ToString()
      {
        var format = new PrintfFormat<FSharpFunc<Tail, string>, Microsoft.FSharp.Core.Unit, string, string, Tail>("%+A");
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Tail, string>>(format).Invoke(this);
      }

      /// <summary>
      /// Ordering over the tuple of all four fields. A null receiver sorts first.
      /// </summary>
      public int CompareTo(Tail obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            // Speed is compared first, so any slower tail sorts before any faster one, whatever
            // its vectors.
            return ((IComparable)System.Tuple.Create(this.tailSpeed, this.tailOffset, this.tailDir, this.tailPos)).CompareTo(System.Tuple.Create(obj.tailSpeed, obj.tailOffset, obj.tailDir,
              obj.tailPos));
          }
          else
          {
            return 1;
          }

        }
        else if (obj != null)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }

      public int CompareTo(object obj)
      {
        return this.CompareTo((Tail)obj);
      }

      /// <summary>
      /// Comparer path: the whole tuple, starting with speed, goes to comp.Compare.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        Tail that = (Tail)obj;
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(that == null))
          {
            return comp.Compare(System.Tuple.Create(this.tailSpeed, this.tailOffset, this.tailDir, this.tailPos), System.Tuple.Create(that.tailSpeed, that.tailOffset, that.tailDir,
              that.tailPos));
          }
          else
          {
            return 1;
          }

        }
        else if (obj != null)
        {
          return -1;
        }
        else
        {
          return 0;
        }
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          int key = 0;
          // Fold order runs position, direction, offset, speed.
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tailPos) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tailDir) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tailOffset) + ((key << 6) + (key >> 2)))));
          key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, tailSpeed) + ((key << 6) + (key >> 2)))));
          return key;
        }
        else
        {
          return 0;
        }
      }

      public override sealed int GetHashCode()
      {
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Comparer equality: speed with ==, then the three vectors through the comparer.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          Tail that = obj as Tail;
          if (that != null)
          {
            return (tailSpeed == that.tailSpeed) ? ((((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, tailOffset, that.tailOffset))
              ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, tailDir, that.tailDir)))
              : false)) ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, tailPos, that.tailPos))) : false)
              : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      /// <summary>
      /// Typed equality. Speed uses HaveSameValueDouble.
      /// </summary>
      public bool Equals(Tail obj)
      {
        if (!(Object.ReferenceEquals(this, null)))
        {
          if (!(obj == null))
          {
            return (HaveSameValueDouble(this.tailSpeed, obj.tailSpeed)) ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(tailOffset, obj.tailOffset)))
              ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(tailDir, obj.tailDir)))
              ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(tailPos, obj.tailPos))) : false : false : false;
          }
          else
          {
            return false;
          }
        }
        else
        {
          return (!(obj != null));
        }
      }

      public override sealed bool Equals(object obj)
      {
        Tail that = obj as Tail;
        if (that != null)
        {
          return this.Equals(that);
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Short-lived effects. Each record carries its own remaining time alongside its drawing data.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Particle
    {
      /// <summary>
      /// Free-moving particle. Pos advances by Velocity and Rotation by AngularVelocity. Remaining
      /// counts down from Lifespan.
      /// </summary>
      [Serializable]
      [CompilationMapping(SourceConstructFlags.RecordType)]
      public sealed class Simple : IEquatable<Simple>, IStructuralEquatable
      {
        /// <summary>
        /// The ten values are stored as given. Remaining is not checked against Lifespan.
        /// </summary>
        public Simple(Vec pos, XnaColor color, float layer, Vec velocity, SpriteImage image, double size, double lifespan, double remaining, double rotation, double angularVelocity)
        {
          simplePos = pos;
          simpleColor = color;
          simpleLayer = layer;
          simpleVelocity = velocity;
          simpleImage = image;
          simpleSize = size;
          simpleLifespan = lifespan;
          simpleRemaining = remaining;
          simpleRotation = rotation;
          simpleAngularVelocity = angularVelocity;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Vec simplePos;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly XnaColor simpleColor;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly float simpleLayer;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Vec simpleVelocity;

        /// <summary>
        /// May be one of the shared WhiteSquare or WhiteCircle instances, or a Texture or Frame
        /// case.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly SpriteImage simpleImage;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly double simpleSize;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly double simpleLifespan;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly double simpleRemaining;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly double simpleRotation;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly double simpleAngularVelocity;


        [CompilationMapping(SourceConstructFlags.Field, 0)]

        public Vec Pos
        {
          get
          {
            return this.simplePos;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public XnaColor Color
        {
          get
          {
            return this.simpleColor;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public float Layer
        {
          get
          {
            return this.simpleLayer;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public Vec Velocity
        {
          get
          {
            return this.simpleVelocity;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public SpriteImage Image
        {
          get
          {
            return this.simpleImage;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public double Size
        {
          get
          {
            return this.simpleSize;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 6)]

        public double Lifespan
        {
          get
          {
            return this.simpleLifespan;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 7)]

        public double Remaining
        {
          get
          {
            return this.simpleRemaining;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 8)]

        public double Rotation
        {
          get
          {
            return this.simpleRotation;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public double AngularVelocity
        {
          get
          {
            return this.simpleAngularVelocity;
          }
        }

        public override string ToString()
        {
          var format = new PrintfFormat<FSharpFunc<Simple, string>, Microsoft.FSharp.Core.Unit, string, string, Simple>("%+A");
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Simple, string>>(format).Invoke(this);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            int key = 0;
            // Ten fields are folded from AngularVelocity back to Pos. Any field added to Equals
            // must also be added here, or equal particles could hash differently.
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simpleAngularVelocity) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simpleRotation) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simpleRemaining) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simpleLifespan) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simpleSize) + ((key << 6) + (key >> 2)))));
            // The image is cast with as IStructuralEquatable and hashed with the same comparer, so
            // it contributes its tag-seeded key.
            key = (-1640531527 + (((simpleImage as IStructuralEquatable).GetHashCode(comp) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simpleVelocity) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simpleLayer) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simpleColor) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, simplePos) + ((key << 6) + (key >> 2)))));
            return key;
          }
          else
          {
            return 0;
          }
        }

        public override sealed int GetHashCode()
        {
          return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            Simple that = obj as Simple;
            if (that != null)
            {
              // Cheap value checks come first (position, colour, layer, velocity), and the image
              // is compared only after they all match.
              return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, simplePos, that.simplePos)
                ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, simpleColor, that.simpleColor)
                ? (simpleLayer == that.simpleLayer)
                ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, simpleVelocity, that.simpleVelocity)
                ? (simpleImage as IStructuralEquatable).Equals(that.simpleImage, comp)
                ? (simpleSize == that.simpleSize)
                ? (simpleLifespan == that.simpleLifespan)
                ? (simpleRemaining == that.simpleRemaining)
                ? (simpleRotation == that.simpleRotation)
                ? (simpleAngularVelocity == that.simpleAngularVelocity)
                : false : false : false : false : false : false : false : false : false;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return (!(obj != null));
          }
        }

        /// <summary>
        /// Typed equality. The float and double fields use the NaN-aware helpers, and the image
        /// goes through SpriteImage.Equals(object).
        /// </summary>
        public bool Equals(Simple obj)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            if (!(obj == null))
            {
              return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(simplePos, obj.simplePos)
                ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(simpleColor, obj.simpleColor)
                ? HaveSameValueSingle(this.simpleLayer, obj.simpleLayer)
                ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(simpleVelocity, obj.simpleVelocity)
                ? simpleImage.Equals((object)obj.simpleImage)
                ? HaveSameValueDouble(this.simpleSize, obj.simpleSize)
                ? HaveSameValueDouble(this.simpleLifespan, obj.simpleLifespan)
                ? HaveSameValueDouble(this.simpleRemaining, obj.simpleRemaining)
                ? HaveSameValueDouble(this.simpleRotation, obj.simpleRotation)
                ? HaveSameValueDouble(this.simpleAngularVelocity, obj.simpleAngularVelocity)
                : false : false : false : false : false : false : false : false : false;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return (!(obj != null));
          }
        }

        /// <summary>
        /// Type filter, then the typed overload.
        /// </summary>
        public override sealed bool Equals(object obj)
        {
          Simple that = obj as Simple;
          if (that != null)
          {
            return this.Equals(that);
          }
          else
          {
            return false;
          }
        }
      }

      /// <summary>
      /// Unit death effect. Flavor is an integer variant selector, and Explosion and Shield are the
      /// art it draws with.
      /// </summary>
      [Serializable]
      [CompilationMapping(SourceConstructFlags.RecordType)]
      public sealed class Death : IEquatable<Death>, IStructuralEquatable
      {
        /// <summary>
        /// Stores the eight values as given.
        /// </summary>
        public Death(Vec pos, double size, XnaColor color, double lifespan, double remaining, int flavor, SpriteSheet explosion, Texture2D shield)
        {
          deathPos = pos;
          deathSize = size;
          deathColor = color;
          deathLifespan = lifespan;
          deathRemaining = remaining;
          deathFlavor = flavor;
          deathExplosion = explosion;
          deathShield = shield;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Vec deathPos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double deathSize;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly XnaColor deathColor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double deathLifespan;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double deathRemaining;

        /// <summary>
        /// Compared with == in both Equals overloads.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int deathFlavor;

        /// <summary>
        /// Sheet reference. Hashing and equality go through SpriteSheet's own methods.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly SpriteSheet deathExplosion;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Texture2D deathShield;

        [CompilationMapping(SourceConstructFlags.Field, 0)]

        public Vec Pos
        {
          get
          {
            return this.deathPos;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public double Size
        {
          get
          {
            return this.deathSize;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]

        public XnaColor Color
        {
          get
          {
            return this.deathColor;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public double Lifespan
        {
          get
          {
            return this.deathLifespan;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public double Remaining
        {
          get
          {
            return this.deathRemaining;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public int Flavor
        {
          get
          {
            return this.deathFlavor;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public SpriteSheet Explosion
        {
          get
          {
            return this.deathExplosion;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public Texture2D Shield
        {
          get
          {
            return deathShield;
          }
        }

        public override string ToString()
        {
          var format = new PrintfFormat<FSharpFunc<Death, string>, Microsoft.FSharp.Core.Unit, string, string, Death>("%+A");
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Death, string>>(format).Invoke(this);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            int key = 0;
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, deathShield) + ((key << 6) + (key >> 2)))));
            // The sheet's GetHashCode(comp) is called directly, since SpriteSheet implements it.
            key = (-1640531527 + ((deathExplosion.GetHashCode(comp) + ((key << 6) + (key >> 2)))));
            // Flavor is added as-is, like the other integer fields.
            key = (-1640531527 + ((deathFlavor + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, deathRemaining) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, deathLifespan) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, deathColor) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, deathSize) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, deathPos) + ((key << 6) + (key >> 2)))));

            return key;
          }
          else
          {
            return 0;
          }
        }

        public override sealed int GetHashCode()
        {
          return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Comparer equality in field order: doubles with ==, stopping at the first mismatch.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            Death that = obj as Death;
            if (that != null)
            {
              return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, deathPos, that.deathPos)
                ? (deathSize == that.deathSize)
                ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, deathColor, that.deathColor)
                ? (deathLifespan == that.deathLifespan)
                ? (deathRemaining == that.deathRemaining)
                ? (deathFlavor == that.deathFlavor)
                ? deathExplosion.Equals(that.deathExplosion, comp)
                ? LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, deathShield, that.deathShield)
                : false : false : false : false : false : false : false;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return (!(obj != null));
          }
        }

        public bool Equals(Death obj)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            if (!(obj == null))
            {
              // The explosion sheet is compared by value, so two deaths sharing equal sheets match
              // even when they are different instances.
              return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(deathPos, obj.deathPos)
                ? HaveSameValueDouble(this.deathSize, obj.deathSize)
                ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(deathColor, obj.deathColor)
                ? HaveSameValueDouble(this.deathLifespan, obj.deathLifespan)
                ? HaveSameValueDouble(this.deathRemaining, obj.deathRemaining)
                ? (deathFlavor == obj.deathFlavor)
                ? deathExplosion.Equals((object)obj.deathExplosion)
                ? LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(deathShield, obj.deathShield)
                : false : false : false : false : false : false : false;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return (!(obj != null));
          }
        }

        public override sealed bool Equals(object obj)
        {
          Death that = obj as Death;
          if (that != null)
          {
            return this.Equals(that);
          }
          else
          {
            return false;
          }
        }
      }

      /// <summary>
      /// Marker shown where a move or rally order lands, fading as Remaining runs down.
      /// </summary>
      [Serializable]
      [CompilationMapping(SourceConstructFlags.RecordType)]
      public sealed class MoveIndicator : IEquatable<MoveIndicator>, IStructuralEquatable
      {
        /// <summary>
        /// Stores position, remaining time, arrow texture and colour. Any wraps this record for
        /// both move and rally markers.
        /// </summary>
        public MoveIndicator(Vec pos, double remaining, Texture2D arrow, XnaColor color)
        {
          indicatorPos = pos;
          indicatorRemaining = remaining;
          indicatorArrow = arrow;
          indicatorColor = color;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Vec indicatorPos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double indicatorRemaining;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Texture2D indicatorArrow;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly XnaColor indicatorColor;


        [CompilationMapping(SourceConstructFlags.Field, 0)]

        public Vec Pos
        {
          get
          {
            return this.indicatorPos;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public double Remaining
        {
          get
          {
            return this.indicatorRemaining;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public Texture2D Arrow
        {
          get
          {
            return this.indicatorArrow;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]

        public XnaColor Color
        {
          get
          {
            return this.indicatorColor;
          }
        }

        public override string ToString()
        {
          var format = new PrintfFormat<FSharpFunc<MoveIndicator, string>, Microsoft.FSharp.Core.Unit, string, string, MoveIndicator>("%+A");
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<MoveIndicator, string>>(format).Invoke(this);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            int key = 0;
            // Fold order runs colour, arrow, remaining, position.
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, indicatorColor) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, indicatorArrow) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, indicatorRemaining) + ((key << 6) + (key >> 2)))));
            key = (-1640531527 + ((LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, indicatorPos) + ((key << 6) + (key >> 2)))));

            return key;
          }
          else
          {
            return 0;
          }
        }

        public override sealed int GetHashCode()
        {
          return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Comparer equality. Remaining uses ==.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            MoveIndicator that = obj as MoveIndicator;
            if (that != null)
            {
              return (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, indicatorPos, that.indicatorPos)) ? ((indicatorRemaining == that.indicatorRemaining)) ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, indicatorArrow, that.indicatorArrow))) ? ((LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, indicatorColor, that.indicatorColor))) : false : false : false;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return (!(obj != null));
          }
        }

        /// <summary>
        /// Typed equality. Remaining uses HaveSameValueDouble.
        /// </summary>
        public bool Equals(MoveIndicator obj)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            if (!(obj == null))
            {
              return (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(indicatorPos, obj.indicatorPos)) ? HaveSameValueDouble(this.indicatorRemaining, obj.indicatorRemaining)
                ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(indicatorArrow, obj.indicatorArrow))) ? ((LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(indicatorColor, obj.indicatorColor))) : false : false : false;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return (!(obj != null));
          }
        }

        public override sealed bool Equals(object obj)
        {
          MoveIndicator that = obj as MoveIndicator;
          if (that != null)
          {
            return this.Equals(that);
          }
          else
          {
            return false;
          }
        }
      }

      /// <summary>
      /// Closed set of particle kinds handled together. Each case wraps one record, and Tag selects
      /// which cast is valid.
      /// </summary>
      [Serializable]
      [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]

      [CompilationMapping(SourceConstructFlags.SumType)]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public abstract class Any : IEquatable<Any>, IStructuralEquatable
      {
        /// <summary>
        /// Case number, set once by the base constructor and returned by Tag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// The tag is fixed by each subclass constructor (Simple 0, Death 1, MoveIndicator 2,
        /// RallyIndicator 3). Tag, the Is* properties and the equality switch all depend on these
        /// numbers staying in step.
        /// </summary>
        internal Any(int _tag)
        {
          this._tag = _tag;
        }

        /// <summary>
        /// Inside Any, Simple names the nested case class, so this wraps the particle record in
        /// case 0.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Any NewSimple(Particle.Simple item)
        {
          return new Simple(item);
        }

        /// <summary>
        /// DebuggerBrowsable Never hides the helper from the variables window, and
        /// DebuggerNonUserCode lets the debugger step over it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public bool IsSimple
        {
          
          get
          {
            return Tag == 0;
          }
        }

        /// <summary>
        /// Wraps a Death record in case 1.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Any NewDeath(Particle.Death item)
        {
          return new Death(item);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public bool IsDeath
        {

          get
          {
            return Tag == 1;
          }
        }

        /// <summary>
        /// Wraps a MoveIndicator record in case 2.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Any NewMoveIndicator(Particle.MoveIndicator item)
        {
          return new MoveIndicator(item);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public bool IsMoveIndicator
        {

          get
          {
            return Tag == 2;
          }
        }

        /// <summary>
        /// Reuses the MoveIndicator record as its payload but forms a separate case, so code can
        /// draw or expire rally markers differently from move markers.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static Any NewRallyIndicator(Particle.MoveIndicator item)
        {
          return new RallyIndicator(item);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public bool IsRallyIndicator
        {

          get
          {
              return this.Tag == 3;
          }
        }

        /// <summary>
        /// Reads the stored tag. Unlike SpriteImage.Tag, it is not derived from the runtime type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public int Tag
        {
          get
          {
            return _tag;
          }
        }

        /// <summary>
        /// Feeds the DebuggerDisplay attribute on Any and its cases.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
          var format = new PrintfFormat<FSharpFunc<Any, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A");
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Any, string>>(format).Invoke(this);
        }

        public override string ToString()
        {
          var format = new PrintfFormat<FSharpFunc<Any, string>, Microsoft.FSharp.Core.Unit, string, string, Any>("%+A");
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Any, string>>(format).Invoke(this);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            int key = 0;
            // The case number seeds the key before the payload is mixed in. This keeps a rally
            // marker and a move marker with equal payloads from colliding on the seed. An unknown
            // tag falls to the default and hashes as 0.
            switch (Tag)
            {
              case 0: { key = 0;
                  // Case 0: with seed 0 the key is offset + the Simple record's hash.
                  key = (-1640531527 + (((Simple)this).item.GetHashCode(comp) + ((key << 6) + (key >> 2)))); return key; }
              case 1: { key = 1; key = (-1640531527 + (((Death)this).item.GetHashCode(comp) + ((key << 6) + (key >> 2)))); return key; }
              case 2: { key = 2;
                  // Case 2 seed: (2 << 6) + (2 >> 2) = 128 + 0 is added to offset + payload hash.
                  key = (-1640531527 + (((MoveIndicator)this).item.GetHashCode(comp) + ((key << 6) + (key >> 2)))); return key; }
              case 3: { key = 3;
                  // Case 3 seed adds (3 << 6) + (3 >> 2) = 192 + 0, so a rally marker and a move
                  // marker over an equal record differ by 64.
                  key = (-1640531527 + (((RallyIndicator)this).item.GetHashCode(comp) + ((key << 6) + (key >> 2))));return key; } default: return key; }
          }
          else
          {
            return 0;
          }
        }

        /// <summary>
        /// Delegates to the comparer path with F#'s GenericEqualityComparer.
        /// </summary>
        public override sealed int GetHashCode()
        {
          return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            // as yields null for null and for non-Any arguments.
            Any that = obj as Any;
            if (that != null)
            {
              // The Tag check runs first, so the casts on `that` below only run when both sides
              // are the same case. The last branch assumes every tag not matched above is 3
              // (RallyIndicator). A new case would need its own test ahead of that fallback.
              return (Tag == that.Tag) ? ((this is Simple)
                  ? (((Simple)this).item.Equals(((Simple)that).item, comp))
                  : ((this is Death)
                    ? (((Death)this).item.Equals(((Death)that).item, comp))
                    : ((this is MoveIndicator)
                      ? (((MoveIndicator)this).item.Equals(((MoveIndicator)that).item, comp))
                      : ((((RallyIndicator)this).item.Equals(((RallyIndicator)that).item, comp))))))
                      : false;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return (!(obj != null));
          }
        }

        public bool Equals(Any obj)
        {
          if (!(Object.ReferenceEquals(this, null)))
          {
            if (!(obj == null))
            {
              // RallyIndicator wraps the same MoveIndicator record as the MoveIndicator case but
              // carries tag 3. A move marker and a rally marker built from an equal record are
              // therefore never equal.
              return (Tag == obj.Tag) ? ((this is Simple) ? (((Simple)this).item.Equals((object)((Simple)obj).item))
                  : ((this is Death) ? (((Death)this).item.Equals((object)((Death)obj).item))
                    : ((this is MoveIndicator) ? (((MoveIndicator)this).item.Equals((object)((MoveIndicator)obj).item))
                      : ((((RallyIndicator)this).item.Equals((object)((RallyIndicator)obj).item))))))
                      : false;
            }
            else
            {
              return false;
            }
          }
          else
          {
            return (!(obj != null));
          }
        }

        /// <summary>
        /// Type filter, then the typed overload.
        /// </summary>
        public override sealed bool Equals(object obj)
        {
          Any that = obj as Any;
          if (that != null)
          {
            return this.Equals(that);
          }
          else
          {
            return false;
          }
        }

        /// <summary>
        /// Case 0 holder; the base call fixes its tag at 0.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Simple : Any
        {
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal readonly Particle.Simple item;

          [DebuggerNonUserCode]
          internal Simple(Particle.Simple item) : base(0)
          {
            this.item = item;
          }

          [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
          [DebuggerNonUserCode]
          public Particle.Simple Item
          {
            [DebuggerNonUserCode]
            get
            {
              return item;
            }
          }
        }

        /// <summary>
        /// Case 1 holder, with tag 1.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Death : Any
        {
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal readonly Particle.Death item;

          [DebuggerNonUserCode]
          internal Death(Particle.Death item) : base(1)
          {
            this.item = item;
          }

          [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
          [DebuggerNonUserCode]
          public Particle.Death Item
          {
            [DebuggerNonUserCode]
            get
            {
              return item;
            }
          }
        }

        /// <summary>
        /// Case 2 holder, with tag 2.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class MoveIndicator : Any
        {
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal readonly Particle.MoveIndicator item;

          [DebuggerNonUserCode]
          internal MoveIndicator(Particle.MoveIndicator item) : base(2)
          {
            this.item = item;
          }

          [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
          [DebuggerNonUserCode]
          public Particle.MoveIndicator Item
          {
            [DebuggerNonUserCode]
            get
            {
              return item;
            }
          }
        }

        /// <summary>
        /// Same payload type as MoveIndicator, told apart only by its tag of 3.
        /// </summary>
        [Serializable]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class RallyIndicator : Any
        {
          /// <summary>
          /// Same field type as MoveIndicator.item. Equals reaches it only after the tags match, so
          /// payloads of the two cases are not compared with each other.
          /// </summary>
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal readonly Particle.MoveIndicator item;

          [DebuggerNonUserCode]
          internal RallyIndicator(Particle.MoveIndicator item) : base(3)
          {
            this.item = item;
          }

          [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
          [DebuggerNonUserCode]
          public Particle.MoveIndicator Item
          {
            [DebuggerNonUserCode]
            get
            {
              return item;
            }
          }
        }
      }
    }

    /// <summary>
    /// Resource lookup by name string. Each method returns a loaded asset of its kind.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IResourceManager
    {
      /// <summary>
      /// Names are plain strings, and the interface does not fix what happens for an unknown name.
      /// </summary>
      Texture2D Texture(string p0);
      SpriteFont Font(string p0);
      /// <summary>
      /// Model is the XNA Model type from Microsoft.Xna.Framework.Graphics.
      /// </summary>
      Model Model(string p0);
      /// <summary>
      /// Returns a whole SpriteSheet, so callers get the texture together with its cell and sheet
      /// sizes.
      /// </summary>
      SpriteSheet SpriteSheet(string p0);
    }

    /// <summary>
    /// NaN-aware equality used by the typed Equals(T) overloads. Plain == treats NaN as unequal to
    /// itself, which would make a record holding NaN unequal to itself and impossible to find again
    /// in a set or dictionary. Here NaN matches NaN, and any other pair falls back to ==. So 0.0
    /// and -0.0 still match, but NaN and 1.0 do not.
    /// </summary>
    internal static bool HaveSameValueDouble(double x, double y)
    {
      // x != x holds only for NaN, so the second clause is true only when both values are NaN.
      return (x == y) || (x != x && y != y);
    }

    /// <summary>
    /// Single-precision twin of HaveSameValueDouble, used for the float layer and scale fields.
    /// </summary>
    internal static bool HaveSameValueSingle(float x, float y)
    {
      // Same rule for float: NaN matches NaN, and 0f matches -0f because == treats them as equal.
      return (x == y) || (x != x && y != y);
    }
  }
}
