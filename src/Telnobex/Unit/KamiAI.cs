/*
 * Defines the Kami's AI action type, a four-case union of GoTo, Consume, CastAoe and CastTarget
 * with its own structural equality and hashing. It also defines the small function objects that
 * assemble the unit's scripts as StateMachine values. The public entry points move, castOnUnit and
 * castOnGround each pass a factory object and config to StateMachine.Detail.delay, so a script's
 * steps are built only when the delay runs. Each factory emits a one-action step and joins it to a
 * later part with combine or bind; move and castOnGround end by handing control to idleImpl. Waits
 * are predicates over IContext that StateMachine.waitUntil polls against ctx.This, and the
 * function objects hold only values captured when they are constructed.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using App.Spawning;
using Telnobex.Behavior;
using Telnobex.Geometry;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static Telnobex.Unit.UnitAi;

namespace Telnobex.Unit {
using FUnit = Microsoft.FSharp.Core.Unit;
using IUnit = Telnobex.DomainTypes.IUnit;
using Buff = Telnobex.DomainTypes.Buff;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class KamiAI {
  /// <summary>
  /// Computes the structural hash for any Action under the given comparer, and both GetHashCode
  /// overloads route here. The switch selects the case and seeds the hash with that case's tag. It
  /// then folds in each field's hash, taken either through comp or through the Buff's own
  /// comparer-based GetHashCode. The trailing unit argument is always passed as null by the callers
  /// in this file.
  /// </summary>
  internal static int HashAction(IEqualityComparer comp, Action action, FUnit unitVar) {
    int hash = 0;
    switch (action) {
      // GoTo seeds with 0, so (0 << 6) + (0 >> 2) adds nothing, and the result is just -1640531527
      // plus the position's hash.
      case Action.GoTo goTo:
        hash = 0;
        // Hash mixing: each field is folded in as -1640531527 + (fieldHash + (hash << 6) + (hash
        // >> 2)). The seed is the case tag, so a GoTo and a CastTarget with colliding field hashes
        // still start from different seeds (0 vs 3).
        hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Geometry.DomainTypes.Vec>(comp, goTo.item) + ((hash << 6) + (hash >> 2)));
        return hash;
      case Action.CastAoe castAoe:
        // The seed 2 adds (2 << 6) + (2 >> 2) = 128 + 0 = 128 to the first fold. The buff's hash
        // therefore enters as -1640531527 + buffHash + 128 before the radius and then the position
        // are mixed in.
        hash = 2;
        // CastAoe fields are folded in reverse order: the buff first, then the radius, then the
        // position. The result depends on this order, so reordering these lines changes every
        // CastAoe hash.
        hash = -1640531527 + (castAoe.item3.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
        // The sums can go past the int range. In an unchecked context they wrap around instead of
        // throwing, and the hash stays deterministic either way.
        hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, castAoe.item2) + ((hash << 6) + (hash >> 2)));
        hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Geometry.DomainTypes.Vec>(comp, castAoe.item1) + ((hash << 6) + (hash >> 2)));
        return hash;
      case Action.CastTarget castTarget:
        // The seed 3 adds (3 << 6) + (3 >> 2) = 192 + 0 = 192 to the first fold, so the buff
        // enters as -1640531527 + buffHash + 192.
        hash = 3;
        // CastTarget folds in the buff first and then the target unit. This is the reverse of the
        // constructor's field order.
        hash = -1640531527 + (castTarget.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
        // The target unit is hashed as an object through comp, and this method reads none of the
        // unit's members.
        hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, castTarget.item1) + ((hash << 6) + (hash >> 2)));
        return hash;
      // Consume has no fields, so its hash is just its tag, 1. Every Consume value hashes the
      // same, which matches the single shared Consume instance.
      default:
        return action._tag;
    }
  }
  /// <summary>
  /// Comparer-based equality used by IStructuralEquatable. The tags are compared first so that the
  /// casts below are guaranteed to succeed.
  /// </summary>
  internal static bool EqualsWithComparer(Action action, Action other, IEqualityComparer comp, FUnit unitVar) {
    if (action._tag != other._tag) {
      return false;
    }
    // The tags already match at this point, so the pattern that matches action tells which case
    // other has as well.
    switch (action) {
      case Action.GoTo goTo: {
        Action.GoTo otherGoTo = (Action.GoTo)other;
        // Two GoTo values are equal exactly when comp judges their positions equal.
        return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Geometry.DomainTypes.Vec>(comp, goTo.item, otherGoTo.item);
      }
      case Action.CastAoe castAoe: {
        Action.CastAoe otherCastAoe = (Action.CastAoe)other;
        // The fields are checked in the order position, radius, buff. Each failing check returns
        // false at once, so later fields are not compared after a mismatch.
        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Geometry.DomainTypes.Vec>(comp, castAoe.item1, otherCastAoe.item1)) {
          // Here the radius uses plain == comparison. A NaN radius is never equal to itself on
          // this path, unlike EqualsStructural, where two NaN radii compare equal.
          if (castAoe.item2 == otherCastAoe.item2) {
            // The buff is compared with its own comparer-aware Equals, passing comp down so that
            // nested values use the same rules.
            return castAoe.item3.Equals(otherCastAoe.item3, comp);
          }
          return false;
        }
        return false;
      }
      case Action.CastTarget castTarget: {
        Action.CastTarget otherCastTarget = (Action.CastTarget)other;
        // The units are compared through comp first, and the buff is compared only when the units
        // match.
        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IUnit>(comp, castTarget.item1, otherCastTarget.item1)) {
          return castTarget.item2.Equals(otherCastTarget.item2, comp);
        }
        return false;
      }
      // Only Consume reaches the default branch, and since the tags already matched it is always
      // equal.
      default:
        return true;
    }
  }
  /// <summary>
  /// Equality used by Equals(Action) and Equals(object). It differs from EqualsWithComparer only in
  /// the radius check below, where NaN is treated as equal to NaN.
  /// </summary>
  internal static bool EqualsStructural(Action action, Action other, FUnit unitVar) {
    if (action._tag != other._tag) {
      return false;
    }
    switch (action) {
      case Action.GoTo goTo: {
        Action.GoTo otherGoTo = (Action.GoTo)other;
        // This is the ER form of F# generic equality, under which floating-point NaN values count
        // as equal. That matches the explicit NaN handling of the radius below.
        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Geometry.DomainTypes.Vec>(goTo.item, otherGoTo.item);
      }
      case Action.CastAoe castAoe: {
        Action.CastAoe otherCastAoe = (Action.CastAoe)other;
        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Geometry.DomainTypes.Vec>(castAoe.item1, otherCastAoe.item1)) {
          double radius = castAoe.item2;
          double otherRadius = otherCastAoe.item2;
          bool sameRadius;
          // Example: radii NaN and NaN fail ==, but radius != radius is true only for NaN, so
          // sameRadius takes otherRadius != otherRadius, which is true. Radii 3.0 and NaN fail ==,
          // 3.0 != 3.0 is false, and sameRadius is false.
          if (radius == otherRadius) {
            sameRadius = true;
          } else if (radius != radius) {
            sameRadius = otherRadius != otherRadius;
          } else {
            sameRadius = false;
          }
          if (sameRadius) {
            // Unlike EqualsWithComparer, this calls the Buff's parameterless Equals, with no
            // comparer passed down.
            return castAoe.item3.Equals(otherCastAoe.item3);
          }
          return false;
        }
        return false;
      }
      case Action.CastTarget castTarget: {
        Action.CastTarget otherCastTarget = (Action.CastTarget)other;
        // The units are compared with the same ER generic equality used for positions, and the
        // buff is consulted only when the units match.
        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IUnit>(castTarget.item1, otherCastTarget.item1)) {
          return castTarget.item2.Equals(otherCastTarget.item2);
        }
        return false;
      }
      default:
        return true;
    }
  }
  /// <summary>
  /// The unit's action. Tag 0 is GoTo(target position), 1 is Consume (one shared instance), 2 is
  /// CastAoe(position, radius, buff) and 3 is CastTarget(unit, buff). The tag values are used by
  /// Is*, equality and hashing, so they must stay in sync with the base(...) calls in the
  /// subclasses.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [DebuggerDisplay("{__DebugDisplay(),nq}")]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public class Action : IEquatable<Action>, IStructuralEquatable {
    /// <summary>
    /// Set once by the constructor and never changed afterwards. Every equality and hash path reads
    /// it first, through either the field or Tag.
    /// </summary>
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    internal readonly int _tag;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    internal static readonly Action _unique_Consume = new Action(1);
    [DebuggerNonUserCode]
    internal Action(int _tag) {
      this._tag = _tag;
    }
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static Action NewGoTo(Geometry.DomainTypes.Vec item) {
      return new GoTo(item);
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsGoTo {
      [DebuggerNonUserCode]
      get {
        // Case tests read the stored tag rather than testing the runtime type, so they stay
        // correct only while each subclass passes its own tag to base.
        return Tag == 0;
      }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public static Action Consume {
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      get {
        // Returns the shared instance rather than allocating, which is possible because Consume
        // carries no fields.
        return _unique_Consume;
      }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsConsume {
      [DebuggerNonUserCode]
      get {
        return Tag == 1;
      }
    }
    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
    public static Action NewCastAoe(Geometry.DomainTypes.Vec item1, double item2, Buff item3) {
      return new CastAoe(item1, item2, item3);
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsCastAoe {
      [DebuggerNonUserCode]
      get {
        return Tag == 2;
      }
    }
    [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
    public static Action NewCastTarget(IUnit item1, Buff item2) {
      return new CastTarget(item1, item2);
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public bool IsCastTarget {
      [DebuggerNonUserCode]
      get {
        return Tag == 3;
      }
    }
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    [DebuggerNonUserCode]
    public int Tag {
      [DebuggerNonUserCode]
      get {
        return _tag;
      }
    }
    [SpecialName]
    [DebuggerNonUserCode]
    internal object __DebugDisplay() {
      // This is the debugger display text. It formats the value with %A at a precision of 8.
      return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Action, string>, FUnit, string, string>("%+0.8A")).Invoke(this);
    }
    /// <summary>
    /// Formats the value with F#'s %A structured printer. The output names the case and prints its
    /// fields, and the + flag also includes the public members in the text.
    /// </summary>
    public override string ToString() {
      return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Action, string>, FUnit, string, string, Action>("%+A")).Invoke(this);
    }
    /// <summary>
    /// Implements IStructuralEquatable hashing. The caller's comparer decides how the position,
    /// radius and unit fields are hashed.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp) {
      // The unit argument is passed as null. The F# unit value is represented as null.
      return HashAction(comp, this, null);
    }
    public sealed override int GetHashCode() {
      // GetHashCode() and GetHashCode(comp) both go through HashAction, so equal values hash the
      // same on either path.
      return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }
    /// <summary>
    /// Returns false for null or for any object that is not an Action. Otherwise it uses
    /// comparer-based field equality, under which a NaN radius never matches.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp) {
      Action action = obj as Action;
      if (action != null) {
        return EqualsWithComparer(this, action, comp, null);
      }
      return false;
    }
    /// <summary>
    /// A null argument gives false instead of throwing. A non-null argument goes to
    /// EqualsStructural, which treats two NaN radii as equal.
    /// </summary>
    public bool Equals(Action obj) {
      if (obj != null) {
        return EqualsStructural(this, obj, null);
      }
      return false;
    }
    /// <summary>
    /// Returns false for null or for a non-Action object, and does not throw.
    /// </summary>
    public sealed override bool Equals(object obj) {
      Action action = obj as Action;
      if (action != null) {
        return Equals(action);
      }
      return false;
    }
    /// <summary>
    /// Case 0. The position is held in a readonly field and exposed through Item, and the debugger
    /// shows it through GoToDebugView.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerTypeProxy(typeof(GoToDebugView))]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class GoTo : Action {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal readonly Geometry.DomainTypes.Vec item;
      [DebuggerNonUserCode]
      internal GoTo(Geometry.DomainTypes.Vec item) : base(0) {
        this.item = item;
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public Geometry.DomainTypes.Vec Item {
        [DebuggerNonUserCode]
        get {
          return item;
        }
      }
    }
    /// <summary>
    /// Case 2. The position, radius and buff are set once in constructor order and exposed as
    /// Item1, Item2 and Item3.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerTypeProxy(typeof(CastAoeDebugView))]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class CastAoe : Action {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal readonly Geometry.DomainTypes.Vec item1;
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal readonly double item2;
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal readonly Buff item3;
      [DebuggerNonUserCode]
      internal CastAoe(Geometry.DomainTypes.Vec item1, double item2, Buff item3) : base(2) {
        this.item1 = item1;
        this.item2 = item2;
        this.item3 = item3;
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
      public Geometry.DomainTypes.Vec Item1 {
        [DebuggerNonUserCode]
        get {
          return item1;
        }
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
      public double Item2 {
        [DebuggerNonUserCode]
        get {
          return item2;
        }
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 2)]
      public Buff Item3 {
        [DebuggerNonUserCode]
        get {
          return item3;
        }
      }
    }
    /// <summary>
    /// Case 3. The target unit and buff are set once and exposed as Item1 and Item2.
    /// </summary>
    [Serializable]
    [SpecialName]
    [DebuggerTypeProxy(typeof(CastTargetDebugView))]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public class CastTarget : Action {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal readonly IUnit item1;
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal readonly Buff item2;
      [DebuggerNonUserCode]
      internal CastTarget(IUnit item1, Buff item2) : base(3) {
        this.item1 = item1;
        this.item2 = item2;
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
      public IUnit Item1 {
        [DebuggerNonUserCode]
        get {
          return item1;
        }
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
      public Buff Item2 {
        [DebuggerNonUserCode]
        get {
          return item2;
        }
      }
    }
    /// <summary>
    /// The debugger shows this in place of a GoTo object, exposing the field that the hidden
    /// attribute keeps out of the normal view.
    /// </summary>
    [SpecialName]
    internal class GoToDebugView {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal GoTo _obj;
      [DebuggerNonUserCode]
      public GoToDebugView(GoTo obj) {
        _obj = obj;
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public Geometry.DomainTypes.Vec Item {
        [DebuggerNonUserCode]
        get {
          return _obj.item;
        }
      }
    }
    /// <summary>
    /// The debugger view for CastAoe, which shows the three hidden fields under their public item
    /// names.
    /// </summary>
    [SpecialName]
    internal class CastAoeDebugView {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal CastAoe _obj;
      [DebuggerNonUserCode]
      public CastAoeDebugView(CastAoe obj) {
        _obj = obj;
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
      public Geometry.DomainTypes.Vec Item1 {
        [DebuggerNonUserCode]
        get {
          return _obj.item1;
        }
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
      public double Item2 {
        [DebuggerNonUserCode]
        get {
          return _obj.item2;
        }
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 2, 2)]
      public Buff Item3 {
        [DebuggerNonUserCode]
        get {
          return _obj.item3;
        }
      }
    }
    /// <summary>
    /// The debugger view for CastTarget, which shows the target unit and buff.
    /// </summary>
    [SpecialName]
    internal class CastTargetDebugView {
      [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
      internal CastTarget _obj;
      [DebuggerNonUserCode]
      public CastTargetDebugView(CastTarget obj) {
        _obj = obj;
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
      public IUnit Item1 {
        [DebuggerNonUserCode]
        get {
          return _obj.item1;
        }
      }
      [DebuggerNonUserCode]
      [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
      public Buff Item2 {
        [DebuggerNonUserCode]
        get {
          return _obj.item2;
        }
      }
    }
  }
  /// <summary>
  /// An F# function value that wraps NewGoTo, so IMobile.GoTo can be handed to generic AI code as a
  /// function.
  /// </summary>
  [Serializable]
  internal sealed class GoToConstructor : FSharpFunc<Geometry.DomainTypes.Vec, Action> {
    [DebuggerNonUserCode]
    internal GoToConstructor() {
    }
    /// <summary>
    /// Each call allocates a new GoTo case, so the positions passed in never share an action
    /// object.
    /// </summary>
    public override Action Invoke(Geometry.DomainTypes.Vec arg0) {
      return Action.NewGoTo(arg0);
    }
  }
  /// <summary>
  /// Adapts the generic mobile AI to this file's Action cases. GoTo builds a movement action,
  /// Consume reuses the shared instance, and TargetDelta borrows the flying-body tolerance.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [SpecialName]
  [CompilationMapping(SourceConstructFlags.Closure)]
  internal sealed class ActionMobile : IMobile<Action> {
    /// <summary>
    /// A new GoToConstructor is created on each read. It holds no state, so the instances behave
    /// the same.
    /// </summary>
    FSharpFunc<Geometry.DomainTypes.Vec, Action> UnitAi.IMobile<Action>.GoTo {
      get {
        return new GoToConstructor();
      }
    }
    Action UnitAi.IMobile<Action>.Consume {
      get {
        return Action.Consume;
      }
    }
    /// <summary>
    /// Accepts every unit, so this configuration excludes no unit from consideration.
    /// </summary>
    bool UnitAi.IMobile<Action>.Filter(IUnit unit) {
      return true;
    }
    /// <summary>
    /// The arrival tolerance comes from the FlyingBody behaviour, not from a value set here.
    /// </summary>
    double UnitAi.IMobile<Action>.TargetDelta {
      get {
        return Behavior.FlyingBody.targetDelta;
      }
    }
  }
  /// <summary>
  /// The configuration handed to every delay in this file. It is read from
  /// UnitWiring.DefaultMobileAI on each access, and Kami's initial machine is also built with it.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Value)]
  public static IMobile<Action> config {
    get {
      return UnitWiring.DefaultMobileAI;
    }
  }
  /// <summary>
  /// The loop condition for WhileIdleFactory. Because it always returns true, that loop never stops
  /// by itself.
  /// </summary>
  [Serializable]
  internal sealed class AlwaysTrue : FSharpFunc<FUnit, bool> {
    [DebuggerNonUserCode]
    internal AlwaysTrue() {
    }
    public override bool Invoke(FUnit unitVar) {
      return true;
    }
  }
  /// <summary>
  /// A finished step that emits one stored action. NewValue pairs the unit result (null) with a
  /// one-element action list, and the configuration argument plays no part.
  /// </summary>
  [Serializable]
  internal sealed class SingleActionMachine : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public Action item;
    [DebuggerNonUserCode]
    internal SingleActionMachine(Action item) {
      this.item = item;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> _config) {
      return Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
    }
  }
  /// <summary>
  /// Uses F#'s two-argument closure form, so Invoke takes the unit result and the configuration
  /// together. It returns a Value with an empty action list, which ends the script without emitting
  /// anything.
  /// </summary>
  [Serializable]
  internal sealed class EmptyMachine : OptimizedClosures.FSharpFunc<FUnit, IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerNonUserCode]
    internal EmptyMachine() {
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(FUnit unitVar, IMobile<Action> config) {
      return Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>.NewValue(null, FSharpList<Action>.Empty);
    }
  }
  [Serializable]
  internal sealed partial class BindMachine : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> @this;
    internal BindMachine(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> @this) {
      this.func = func;
      this.@this = @this;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.bind<FUnit, IMobile<Action>, FUnit, IContext, Action>(func, @this, config);
    }
  }
  /// <summary>
  /// Builds "wait one step, then finish". It is used after Consume in the idle loop.
  /// </summary>
  [Serializable]
  internal sealed class WaitOnceFactory : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    [DebuggerNonUserCode]
    internal WaitOnceFactory() {
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> next = new EmptyMachine();
      FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> wait = StateMachine.waitOnce<IMobile<Action>, IContext, Action>();
      // The wait is the machine that runs first, and EmptyMachine follows as the continuation, so
      // the only effect of this script is a pause of one step.
      return new BindMachine(next, wait);
    }
  }
  /// <summary>
  /// Defers calling func until delay runs it. ConsumeThenIdle uses this so that its wait is built
  /// after the Consume step rather than up front.
  /// </summary>
  [Serializable]
  internal sealed class DelayedMachine : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerNonUserCode]
    internal DelayedMachine(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func) {
      this.func = func;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.delay<IMobile<Action>, FUnit, IContext, Action>(func, config);
    }
  }
  /// <summary>
  /// One pass of the idle loop: emit Consume, then wait one step. Without the wait the loop would
  /// produce actions without ever yielding.
  /// </summary>
  [Serializable]
  internal sealed class ConsumeThenIdle : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    [DebuggerNonUserCode]
    internal ConsumeThenIdle() {
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      Action consume = Action.Consume;
      // Consume is emitted before the wait. Swapping the two would delay the first Consume by one
      // step.
      SingleActionMachine step = new SingleActionMachine(consume);
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> rest = new WaitOnceFactory();
      // combine runs the Consume step and then the delayed wait, so each pass emits exactly one
      // Consume before pausing.
      return StateMachine.Detail.combine<IMobile<Action>, IContext, Action, FUnit>(step, new DelayedMachine(rest));
    }
  }
  /// <summary>
  /// The same deferral as DelayedMachine, here wrapping the loop body. The body's steps are built
  /// when delay runs rather than when the loop object is created.
  /// </summary>
  [Serializable]
  internal sealed class DelayedStep : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerNonUserCode]
    internal DelayedStep(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func) {
      this.func = func;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.delay<IMobile<Action>, FUnit, IContext, Action>(func, config);
    }
  }
  /// <summary>
  /// Runs body repeatedly under whileLoop and consults pred between passes. WhileIdleFactory pairs
  /// it with AlwaysTrue.
  /// </summary>
  [Serializable]
  internal sealed class WhileLoopMachine : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, bool> pred;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> body;
    [DebuggerNonUserCode]
    internal WhileLoopMachine(FSharpFunc<FUnit, bool> pred, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> body) {
      this.pred = pred;
      this.body = body;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.whileLoop<IMobile<Action>, FUnit, IContext, Action>(pred, body, config);
    }
  }
  /// <summary>
  /// Builds an endless loop of Consume followed by a one-step wait. It ends only if the surrounding
  /// machine stops running it.
  /// </summary>
  [Serializable]
  internal sealed class WhileIdleFactory : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    [DebuggerNonUserCode]
    internal WhileIdleFactory() {
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      FSharpFunc<FUnit, bool> condition = new AlwaysTrue();
      FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> body;
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> bodyFactory = new ConsumeThenIdle();
      body = new DelayedStep(bodyFactory);
      return new WhileLoopMachine(condition, body);
    }
  }
  /// <summary>
  /// Another deferral wrapper that behaves the same as DelayedMachine and DelayedStep.
  /// </summary>
  [Serializable]
  internal sealed class DelayedBody : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerNonUserCode]
    internal DelayedBody(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func) {
      this.func = func;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.delay<IMobile<Action>, FUnit, IContext, Action>(func, config);
    }
  }
  /// <summary>
  /// The single-step machine that MoveToPosition uses to emit its GoTo action.
  /// </summary>
  [Serializable]
  internal sealed class ActionMachine : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public Action item;
    [DebuggerNonUserCode]
    internal ActionMachine(Action item) {
      this.item = item;
    }
    /// <summary>
    /// The configuration argument is ignored. The step always yields the stored action once.
    /// </summary>
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> _config) {
      return Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
    }
  }
  /// <summary>
  /// The continuation that MoveToPosition's wait hands control to once the unit has arrived.
  /// </summary>
  [Serializable]
  internal sealed class IdleStartFactory : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    [DebuggerNonUserCode]
    internal IdleStartFactory() {
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      // Resolved through idleImpl each time the factory is invoked, not captured when it is built.
      return KamiAI.idleImpl;
    }
  }
  /// <summary>
  /// The idle script shared by IdleStartFactory, IdleFallbackFactory and Kami's constructor, which
  /// invokes it with config. It is read from UnitWiring.MobileStateMachine on each access.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Value)]
  public static FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> idleImpl {
    get {
      return UnitWiring.MobileStateMachine;
    }
  }
  /// <summary>
  /// The arrival test for move, with pos captured when the script is built. Example: a unit at (30,
  /// 30) is about 42.4 from (0, 0), so it counts as arrived.
  /// </summary>
  [Serializable]
  internal sealed class ProximityTo50 : FSharpFunc<IContext, bool> {
    public Geometry.DomainTypes.Vec pos;
    [DebuggerNonUserCode]
    internal ProximityTo50(Geometry.DomainTypes.Vec pos) {
      this.pos = pos;
    }
    public override bool Invoke(IContext ctx) {
      // The unit counts as having arrived within 50 units of pos. This distance is fixed and does
      // not depend on the unit's size or on TargetDelta.
      return Vec.inProximity(pos, 50, ctx.This.Pos);
    }
  }
  [Serializable]
  internal sealed partial class BoundMachine : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> @this;
    internal BoundMachine(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> @this) {
      this.func = func;
      this.@this = @this;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.bind<FUnit, IMobile<Action>, FUnit, IContext, Action>(func, @this, config);
    }
  }
  /// <summary>
  /// After GoTo, waits until the unit is within 50 of pos and then switches to the idle script.
  /// </summary>
  [Serializable]
  internal sealed class WaitUntilNearFactory : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    public Geometry.DomainTypes.Vec pos;
    [DebuggerNonUserCode]
    internal WaitUntilNearFactory(Geometry.DomainTypes.Vec pos) {
      this.pos = pos;
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> next = new IdleStartFactory();
      // waitUntil re-checks the proximity test on later steps, so the idle script starts only
      // after arrival. If the unit never gets within 50, it stays waiting.
      FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> wait = StateMachine.waitUntil<IContext, IMobile<Action>, Action>(new ProximityTo50(pos));
      return new BoundMachine(next, wait);
    }
  }
  /// <summary>
  /// Defers building WaitUntilNearFactory's wait until after the GoTo step has been emitted.
  /// </summary>
  [Serializable]
  internal sealed class DelayedChain : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerNonUserCode]
    internal DelayedChain(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func) {
      this.func = func;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.delay<IMobile<Action>, FUnit, IContext, Action>(func, config);
    }
  }
  /// <summary>
  /// Builds the move script: issue GoTo(pos), wait until within 50, then idle. GoTo is issued only
  /// once, so no new GoTo is sent while waiting.
  /// </summary>
  [Serializable]
  internal sealed class MoveToPosition : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    public Geometry.DomainTypes.Vec pos;
    [DebuggerNonUserCode]
    internal MoveToPosition(Geometry.DomainTypes.Vec pos) {
      this.pos = pos;
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      // The GoTo action is built once per run of this factory and carries the same pos that the
      // later proximity test checks.
      Action goTo = Action.NewGoTo(pos);
      ActionMachine step = new ActionMachine(goTo);
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> rest = new WaitUntilNearFactory(pos);
      // combine emits the GoTo step first and then enters the delayed wait chain, which ends in
      // idle.
      return StateMachine.Detail.combine<IMobile<Action>, IContext, Action, FUnit>(step, new DelayedChain(rest));
    }
  }
  /// <summary>
  /// Public entry point for moving. Example: move(p) yields GoTo(p), waits for the unit to be
  /// within 50 of p, then idles.
  /// </summary>
  public static Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> move(Geometry.DomainTypes.Vec pos) {
    // delay postpones building the script until it runs, so each run creates fresh steps.
    return StateMachine.Detail.delay<IMobile<Action>, FUnit, IContext, Action>(new MoveToPosition(pos), config);
  }
  /// <summary>
  /// A one-step machine like ActionMachine, but generic in the context type, so castOnUnit can run
  /// under any IContext subtype.
  /// </summary>
  [Serializable]
  internal sealed class GenericActionMachine<TContext> : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>> where TContext : IContext {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public Action item;
    [DebuggerNonUserCode]
    internal GenericActionMachine(Action item) {
      this.item = item;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, TContext, Action> Invoke(IMobile<Action> _config) {
      return Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
    }
  }
  /// <summary>
  /// Produces the cast step once the approach is complete. The action is created only when this
  /// factory is invoked.
  /// </summary>
  [Serializable]
  internal sealed class CastTargetFactory<TContext> : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>>> where TContext : IContext {
    public IUnit target;
    public Buff buff;
    [DebuggerNonUserCode]
    internal CastTargetFactory(IUnit target, Buff buff) {
      this.target = target;
      this.buff = buff;
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>> Invoke(FUnit unitVar) {
      Action castTarget = Action.NewCastTarget(target, buff);
      return new GenericActionMachine<TContext>(castTarget);
    }
  }
  [Serializable]
  internal sealed partial class BoundCastMachine<TContext> : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>> where TContext : IContext {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>>> func;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>> @this;
    internal BoundCastMachine(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>>> func, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>> @this) {
      this.func = func;
      this.@this = @this;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, TContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.bind<FUnit, IMobile<Action>, FUnit, TContext, Action>(func, @this, config);
    }
  }
  /// <summary>
  /// Builds the sequence: approach the target with goToUnit, then emit CastTarget(target, buff)
  /// once. After the cast the script ends, with no fallback to idle.
  /// </summary>
  [Serializable]
  internal sealed class CastOnUnitFactory<TContext> : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>>> where TContext : IContext {
    public IUnit target;
    public Buff buff;
    [DebuggerNonUserCode]
    internal CastOnUnitFactory(IUnit target, Buff buff) {
      this.target = target;
      this.buff = buff;
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>> Invoke(FUnit unitVar) {
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>>> next = new CastTargetFactory<TContext>(target, buff);
      // How close "reached" means is decided by goToUnit. The cast step is bound to run only after
      // the approach finishes.
      FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, TContext, Action>> approach = UnitAi.goToUnit<Action, TContext>(target);
      return new BoundCastMachine<TContext>(next, approach);
    }
  }
  /// <summary>
  /// Public entry point for a targeted cast. Example: castOnUnit(u, b) approaches u through
  /// goToUnit and then yields CastTarget(u, b) once. The attribute presents target and buff to F#
  /// callers as two separate curried arguments.
  /// </summary>
  [CompilationArgumentCounts(new int[] { 1, 1 })]
  public static Behavior.DomainTypes.StateMachine<FUnit, TContext, Action> castOnUnit<TContext>(IUnit target, Buff buff) where TContext : IContext {
    return StateMachine.Detail.delay<IMobile<Action>, FUnit, TContext, Action>(new CastOnUnitFactory<TContext>(target, buff), config);
  }
  /// <summary>
  /// The single-step machine that castOnGround uses to emit its opening GoTo.
  /// </summary>
  [Serializable]
  internal sealed class GoToStep : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public Action item;
    [DebuggerNonUserCode]
    internal GoToStep(Action item) {
      this.item = item;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> _config) {
      return Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
    }
  }
  /// <summary>
  /// The single-step machine that emits the CastAoe action built by CastAoeSequence.
  /// </summary>
  [Serializable]
  internal sealed class CastAoeStep : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public Action item;
    [DebuggerNonUserCode]
    internal CastAoeStep(Action item) {
      this.item = item;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> _config) {
      return Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>.NewValue(null, FSharpList<Action>.Cons(item, FSharpList<Action>.Empty));
    }
  }
  /// <summary>
  /// The continuation after the area cast. Like IdleStartFactory, it reads idleImpl when invoked.
  /// </summary>
  [Serializable]
  internal sealed class IdleFallbackFactory : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    [DebuggerNonUserCode]
    internal IdleFallbackFactory() {
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      return KamiAI.idleImpl;
    }
  }
  /// <summary>
  /// Defers building the idle fallback until the cast step has been emitted.
  /// </summary>
  [Serializable]
  internal sealed class DelayedFallback : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerNonUserCode]
    internal DelayedFallback(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func) {
      this.func = func;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.delay<IMobile<Action>, FUnit, IContext, Action>(func, config);
    }
  }
  /// <summary>
  /// Casts CastAoe(pos, radius, buff) once, then falls back to the idle script, so the unit does
  /// not freeze after casting.
  /// </summary>
  [Serializable]
  internal sealed class CastAoeSequence : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    public Geometry.DomainTypes.Vec pos;
    public double radius;
    public Buff buff;
    [DebuggerNonUserCode]
    internal CastAoeSequence(Geometry.DomainTypes.Vec pos, double radius, Buff buff) {
      this.pos = pos;
      this.radius = radius;
      this.buff = buff;
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      // The action carries the same pos that the reach test measured against, together with the
      // radius and buff passed through from castOnGround.
      Action cast = Action.NewCastAoe(pos, radius, buff);
      CastAoeStep step = new CastAoeStep(cast);
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> rest = new IdleFallbackFactory();
      // combine emits the cast first and then enters idle, so the unit returns to its idle script
      // once the cast has been emitted.
      return StateMachine.Detail.combine<IMobile<Action>, IContext, Action, FUnit>(step, new DelayedFallback(rest));
    }
  }
  /// <summary>
  /// The reach test that AoeApproachFactory's wait polls. pos is captured when the ground-cast
  /// script is built.
  /// </summary>
  [Serializable]
  internal sealed class WithinRangeTest : FSharpFunc<IContext, bool> {
    public Geometry.DomainTypes.Vec pos;
    [DebuggerNonUserCode]
    internal WithinRangeTest(Geometry.DomainTypes.Vec pos) {
      this.pos = pos;
    }
    /// <summary>
    /// The test passes when the distance from the unit's position to pos is at most the unit's
    /// Radius plus its Range. Example: Radius 10 and Range 40 allow a cast from up to 50 away. The
    /// spell radius is not part of this check.
    /// </summary>
    public override bool Invoke(IContext ctx) {
      Geometry.DomainTypes.Vec position = ctx.This.Pos;
      return Vec.inProximity(pos, ctx.This.Radius + ctx.This.Range, position);
    }
  }
  [Serializable]
  internal sealed partial class BoundAoeMachine : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> @this;
    internal BoundAoeMachine(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> @this) {
      this.func = func;
      this.@this = @this;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.bind<FUnit, IMobile<Action>, FUnit, IContext, Action>(func, @this, config);
    }
  }
  /// <summary>
  /// Waits until pos is within the unit's reach, then runs the cast-and-idle sequence. If pos is
  /// never reached, it keeps waiting.
  /// </summary>
  [Serializable]
  internal sealed class AoeApproachFactory : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    /// <summary>
    /// radius and buff are only passed through to CastAoeSequence, and the reach test uses pos
    /// alone.
    /// </summary>
    public Geometry.DomainTypes.Vec pos;
    public double radius;
    public Buff buff;
    [DebuggerNonUserCode]
    internal AoeApproachFactory(Geometry.DomainTypes.Vec pos, double radius, Buff buff) {
      this.pos = pos;
      this.radius = radius;
      this.buff = buff;
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> next = new CastAoeSequence(pos, radius, buff);
      // waitUntil re-checks WithinRangeTest until it passes. Only then does bind start
      // CastAoeSequence.
      FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> wait = StateMachine.waitUntil<IContext, IMobile<Action>, Action>(new WithinRangeTest(pos));
      return new BoundAoeMachine(next, wait);
    }
  }
  /// <summary>
  /// Defers building AoeApproachFactory's wait until after the GoTo step has been emitted.
  /// </summary>
  [Serializable]
  internal sealed class DelayedApproach : FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> {
    [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
    public FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func;
    [DebuggerNonUserCode]
    internal DelayedApproach(FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> func) {
      this.func = func;
    }
    public override Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> Invoke(IMobile<Action> config) {
      return StateMachine.Detail.delay<IMobile<Action>, FUnit, IContext, Action>(func, config);
    }
  }
  /// <summary>
  /// Ground cast: emit GoTo(pos) once, wait until within reach, cast, then idle. GoTo comes first,
  /// so the unit heads toward pos while the range check waits.
  /// </summary>
  [Serializable]
  internal sealed class CastOnGroundFactory : FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> {
    public Geometry.DomainTypes.Vec pos;
    public double radius;
    public Buff buff;
    [DebuggerNonUserCode]
    internal CastOnGroundFactory(Geometry.DomainTypes.Vec pos, double radius, Buff buff) {
      this.pos = pos;
      this.radius = radius;
      this.buff = buff;
    }
    public override FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>> Invoke(FUnit unitVar) {
      Action goTo = Action.NewGoTo(pos);
      GoToStep step = new GoToStep(goTo);
      FSharpFunc<FUnit, FSharpFunc<IMobile<Action>, Behavior.DomainTypes.StateMachine<FUnit, IContext, Action>>> rest = new AoeApproachFactory(pos, radius, buff);
      // combine emits the GoTo first and then enters the delayed approach, which waits for reach,
      // casts and then idles.
      return StateMachine.Detail.combine<IMobile<Action>, IContext, Action, FUnit>(step, new DelayedApproach(rest));
    }
  }
  /// <summary>
  /// Public entry point for a ground cast. Example: castOnGround(p, 80, b) yields GoTo(p), waits
  /// until p is within Radius + Range of the unit, yields CastAoe(p, 80, b) and then continues with
  /// idleImpl. The 80 is carried only into the cast action.
  /// </summary>
  [CompilationArgumentCounts(new int[] { 1, 1, 1 })]
  public static Behavior.DomainTypes.StateMachine<FUnit, IContext, Action> castOnGround(Geometry.DomainTypes.Vec pos, double radius, Buff buff) {
    return StateMachine.Detail.delay<IMobile<Action>, FUnit, IContext, Action>(new CastOnGroundFactory(pos, radius, buff), config);
  }
}
}
