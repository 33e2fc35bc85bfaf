/*
 * Models two immutable value types for game control. Selection pairs an F# list of IUnit with an
 * AbilityGroup. Spawn is a closed union of seven cases, each a nested subclass marked by an
 * integer tag that its constructor passes to the base: Marine, Tank, Wraith and Kami carry a Vec
 * and a Team, Worker carries only a Vec, BoundProjectile carries a Vec, an IUnit, an int and two
 * doubles, and Billboard carries a Vec and a string. Callers build cases through the New factory
 * methods and test them with the Is properties. Equality and hashing are structural: Spawn
 * compares tags before fields, and both types fold every field into a running hash.
 */
namespace Telnobex
{
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Core;
  using System;
  using static Telnobex.Geometry.DomainTypes;

  /// <summary>
  /// Auxillary data structures used to control the game.
  /// </summary>
  public static partial class DomainTypes
  {
    /// <summary>
    /// A group of units in a specified ability mode.
    /// </summary>
    public sealed partial class Selection : IEquatable<Selection>, System.Collections.IStructuralEquatable
    {
      /// <summary>
      /// Stores the list and group as given, with no copy and no null check. A null list would only
      /// fail later, when equality or hashing dereferences it.
      /// </summary>
      public Selection(FSharpList<IUnit> units, AbilityGroup abilityGroup)
      {
        this.unitList = units;
        this.abilityGroup = abilityGroup;
      }
      /// <summary>
      /// Renders the selection with F# structured printing ("%+A"), which lists both fields by
      /// name. It is meant for debugging and logs, not for parsing.
      /// </summary>
      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Selection, string>>(new PrintfFormat<FSharpFunc<Selection, string>, Microsoft.FSharp.Core.Unit, string, string, Selection>("%+A")).Invoke(this);
      }
      /// <summary>
      /// Combines the two field hashes through the comparer, so a structural comparer also reaches
      /// the list elements. The AbilityGroup hash is folded in first and the unit list last, which
      /// means the same two values in swapped roles give different results.
      /// </summary>
      public int GetHashCode(System.Collections.IEqualityComparer comp)
      {
        if (this == null)
        {
          return 0;
        }
        else
        {
          int num72 = 0;
          // The running value starts at 0, so the shift terms add nothing here and the result is
          // the group hash plus the fixed constant. In the default unchecked context, these
          // additions wrap on overflow instead of throwing.
          num72 = this.abilityGroup.GetHashCode(comp) + ((num72 << 6) + (num72 >> 2)) + -1640531527;
          // Mixes the list hash with the previous value shifted left by 6 and right by 2. For
          // example, if the previous value were 4, the added term would be (4<<6)+(4>>2) = 256+1 =
          // 257.
          int num73 = this.unitList.GetHashCode(comp) + ((num72 << 6) + (num72 >> 2)) + -1640531527;
          return num73;
        }
      }
      /// <summary>
      /// Uses F#'s generic equality comparer, so hashes stay consistent with Equals(Selection),
      /// which compares the unit list structurally.
      /// </summary>
      public sealed override int GetHashCode() { return GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

      /// <summary>
      /// Compares the unit list first and checks the ability group only when the lists match. A
      /// non-Selection argument, including null, gives false.
      /// </summary>
      public bool Equals(object obj, System.Collections.IEqualityComparer comp)
      {
        if (this == null)
        {
          return object.ReferenceEquals(obj, null);
        }
        else
        {
          if (obj is Selection)
          {
            Selection objTyped = (Selection)obj;
            FSharpList<IUnit> temp = this.unitList;
            // FSharpList compares element by element through the comparer, so two distinct lists
            // with equal units in the same order count as equal, while the same units in a
            // different order do not.
            if (temp.Equals(objTyped.unitList, comp))
            {
              AbilityGroup temp_1 = this.abilityGroup;
              return temp_1.Equals(objTyped.abilityGroup, comp);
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
      }
      /// <summary>
      /// Typed equality that uses F# equivalence-relation semantics for the list. A null argument
      /// gives false, and the group is compared only after the lists match.
      /// </summary>
      public bool Equals(Selection obj)
      {
        if (this == null)
        {
          return object.ReferenceEquals(obj, null);
        }
        else
        {
          if (!object.ReferenceEquals(obj, null))
          {
            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<IUnit>>(this.unitList, obj.unitList))
            {
              return this.abilityGroup.Equals(obj.abilityGroup);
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
      }
      /// <summary>
      /// Routes through the typed overload. A null argument or an object of another type fails the
      /// "as" cast and gives false.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        Selection objTyped = obj as Selection;
        if (objTyped == null)
        {
          return false;
        }
        else
        {
          return Equals(objTyped);
        }
      }
    }

    [Serializable]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public abstract partial class Spawn : IEquatable<Spawn>, System.Collections.IStructuralEquatable
    {
      /// <summary>
      /// Case discriminator from 0 to 6, fixed at construction by each subclass constructor.
      /// Equality and hashing branch on it before they cast this object to a concrete case.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly int _tag;
      /// <summary>
      /// Internal, so only code in this assembly can add cases. Each nested case passes its own
      /// constant, which keeps each tag tied to exactly one subclass.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal Spawn(int _tag)
      {
        this._tag = _tag;
      }

      /// <summary>
      /// Creates the tag 0 case. Tank, Wraith and Kami below follow the same pattern with tags 1 to
      /// 3 and take the same (Vec, Team) pair.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
      public static Spawn NewMarine(Vec item1, Team item2)
      {
        return new Spawn.Marine(item1, item2);
      }
      /// <summary>
      /// Tag tests like this one are cheaper than type checks and match the numbers that
      /// GetHashCode and Equals switch on.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsMarine
      {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get
        {
          return this.Tag == 0;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
      public static Spawn NewTank(Vec item1, Team item2)
      {
        return new Spawn.Tank(item1, item2);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTank
      {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get
        {
          return this.Tag == 1;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
      public static Spawn NewWraith(Vec item1, Team item2)
      {
        return new Spawn.Wraith(item1, item2);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsWraith
      {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get
        {
          return this.Tag == 2;
        }
      }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)]
      public static Spawn NewKami(Vec item1, Team item2)
      {
        return new Spawn.Kami(item1, item2);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsKami
      {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get
        {
          return this.Tag == 3;
        }
      }
      /// <summary>
      /// Worker is the only case with a single field, so its hash and equality involve the Vec
      /// alone.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)]
      public static Spawn NewWorker(Vec item)
      {
        return new Spawn.Worker(item);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsWorker
      {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get
        {
          return this.Tag == 4;
        }
      }
      /// <summary>
      /// The one case with five fields: a Vec, an IUnit, an int and two doubles. All five take part
      /// in equality and hashing.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 5)]
      public static Spawn NewBoundProjectile(Vec item1, IUnit item2, int item3, double item4, double item5)
      {
        return new Spawn.BoundProjectile(item1, item2, item3, item4, item5);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsBoundProjectile
      {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get
        {
          return this.Tag == 5;
        }
      }
      /// <summary>
      /// Billboard (tag 6) is handled by the final else branch in GetHashCode and both Equals
      /// methods, so it is reached for any tag other than 0 to 5.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 6)]
      public static Spawn NewBillboard(Vec item1, string item2)
      {
        return new Spawn.Billboard(item1, item2);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsBillboard
      {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get
        {
          return this.Tag == 6;
        }
      }
      /// <summary>
      /// Exposes the read-only discriminator. Both the Is properties and the equality and hash
      /// branches read this value.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public int Tag
      {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        get
        {
          return this._tag;
        }
      }

      /// <summary>
      /// Supplies the debugger display text through F# structured formatting with the "%+0.8A"
      /// format. The DebuggerDisplay attribute on Spawn and on its cases calls it.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal object __DebugDisplay()
      {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Spawn, string>>(new PrintfFormat<FSharpFunc<Spawn, string>, Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
      }
      /// <summary>
      /// Prints the case name and its fields with "%+A", so for example a Worker prints its Vec.
      /// </summary>
      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Spawn, string>>(new PrintfFormat<FSharpFunc<Spawn, string>, Microsoft.FSharp.Core.Unit, string, string, Spawn>("%+A")).Invoke(this);
      }

      /// <summary>
      /// Seeds the running hash with the tag and then folds in the case's fields from last to
      /// first. Equal field values under different cases therefore still start from different
      /// seeds.
      /// </summary>
      public int GetHashCode(System.Collections.IEqualityComparer comp)
      {
        if (object.ReferenceEquals(this, null))
        {
          return 0;
        }
        else
        {
          int tag1 = this.Tag;
          if (tag1 == 0)
          {
            Spawn.Marine marine = (Spawn.Marine)((object)this);
            int hash = 0;
            // For the (Vec, Team) cases, the Team is mixed in first and the Vec last. With seed 0
            // the shift terms are zero, so this step gives the Team hash plus the constant.
            hash = -1640531527 + (marine.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, marine.item1) + ((hash << 6) + (hash >> 2)));
            return hash;
          }
          else if (tag1 == 1)
          {
            Spawn.Tank tank = (Spawn.Tank)((object)this);
            int hash = 1;
            hash = -1640531527 + (tank.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, tank.item1) + ((hash << 6) + (hash >> 2)));
            return hash;
          }
          else if (tag1 == 2)
          {
            Spawn.Wraith wraith = (Spawn.Wraith)((object)this);
            int hash = 2;
            hash = -1640531527 + (wraith.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, wraith.item1) + ((hash << 6) + (hash >> 2)));
            return hash;
          }
          else if (tag1 == 3)
          {
            Spawn.Kami kami = (Spawn.Kami)((object)this);
            int hash = 3;
            hash = -1640531527 + (kami.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, kami.item1) + ((hash << 6) + (hash >> 2)));
            return hash;
          }
          else if (tag1 == 4)
          {
            Spawn.Worker worker = (Spawn.Worker)((object)this);
            // For Worker the seed is 4, so the single step adds (4<<6)+(4>>2) = 257 to the
            // constant and the Vec hash.
            int hash = 4;
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, worker.item) + ((hash << 6) + (hash >> 2)));
            return hash;
          }
          else if (tag1 == 5)
          {
            Spawn.BoundProjectile projectile = (Spawn.BoundProjectile)((object)this);
            int hash = 5;
            // The fields go in reverse order, from item5 to item1. The doubles are hashed through
            // the comparer, and the int enters as its raw value.
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, projectile.item5) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, projectile.item4) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (projectile.item3 + ((hash << 6) + (hash >> 2)));
            // The bound unit is hashed through the generic comparer, so the result depends on how
            // the IUnit implementation defines its own hash.
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<IUnit>(comp, projectile.item2) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, projectile.item1) + ((hash << 6) + (hash >> 2)));
            return hash;
          }
          else
          {
            Spawn.Billboard billboard = (Spawn.Billboard)((object)this);
            int hash = 6;
            // The string hash uses string.GetHashCode directly rather than the comparer, and a
            // null string contributes 0 instead of throwing.
            int seed = -1640531527;
            string source = billboard.item2;
            int textHash;
            if (source != null)
            {
              textHash = source.GetHashCode();
            }
            else
            {
              textHash = 0;
            }
            hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Vec>(comp, billboard.item1) + ((hash << 6) + (hash >> 2)));
            return hash;
          }
        }
      }
      /// <summary>
      /// Uses F#'s generic equality comparer so that hash codes agree with the typed Equals below.
      /// </summary>
      public sealed override int GetHashCode() { return GetHashCode(LanguagePrimitives.GenericEqualityComparer); }

      /// <summary>
      /// Comparer-based equality: returns false for a non-Spawn argument or a different tag, and
      /// otherwise compares fields in declaration order, stopping at the first mismatch.
      /// </summary>
      public bool Equals(object obj, System.Collections.IEqualityComparer comp)
      {
        if (object.ReferenceEquals(this, null))
        {
          return object.ReferenceEquals(obj, null);
        }
        else
        {
          if (obj is Spawn)
          {
            Spawn objTyped = (Spawn)obj;
            // The two objects must have the same tag before the casts below. Since each tag
            // belongs to one subclass, casting both objects to this case cannot fail.
            if (this._tag.Equals(objTyped._tag))
            {
              int tag = this.Tag;
              if (tag == 0)
              {
                Spawn.Marine marine = (Spawn.Marine)((object)this);
                Spawn.Marine otherMarine = (Spawn.Marine)((object)objTyped);
                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, marine.item1, otherMarine.item1))
                {
                  return marine.item2.Equals(otherMarine.item2, comp);
                }
                else
                {
                  return false;
                }
              }
              else if (tag == 1)
              {
                Spawn.Tank tank = (Spawn.Tank)((object)this);
                Spawn.Tank otherTank = (Spawn.Tank)((object)objTyped);
                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, tank.item1, otherTank.item1))
                {
                  return tank.item2.Equals(otherTank.item2, comp);
                }
                else
                {
                  return false;
                }
              }
              else if (tag == 2)
              {
                Spawn.Wraith wraith = (Spawn.Wraith)((object)this);
                Spawn.Wraith otherWraith = (Spawn.Wraith)((object)objTyped);
                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, wraith.item1, otherWraith.item1))
                {
                  return wraith.item2.Equals(otherWraith.item2, comp);
                }
                else
                {
                  return false;
                }
              }
              else if (tag == 3)
              {
                Spawn.Kami kami = (Spawn.Kami)((object)this);
                Spawn.Kami otherKami = (Spawn.Kami)((object)objTyped);
                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, kami.item1, otherKami.item1))
                {
                  return kami.item2.Equals(otherKami.item2, comp);
                }
                else
                {
                  return false;
                }
              }
              else if (tag == 4)
              {
                Spawn.Worker worker = (Spawn.Worker)((object)this);
                Spawn.Worker otherWorker = (Spawn.Worker)((object)objTyped);
                return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, worker.item, otherWorker.item);
              }
              else if (tag == 5)
              {
                Spawn.BoundProjectile projectile = (Spawn.BoundProjectile)((object)this);
                Spawn.BoundProjectile otherProjectile = (Spawn.BoundProjectile)((object)objTyped);
                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, projectile.item1, otherProjectile.item1))
                {
                  if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<IUnit>(comp, projectile.item2, otherProjectile.item2))
                  {
                    if (projectile.item3.Equals(otherProjectile.item3))
                    {
                      // Here the doubles are compared with ==, so a NaN in item4 or item5 makes
                      // two projectiles unequal. The typed Equals below treats two NaNs as equal.
                      if (projectile.item4 == otherProjectile.item4)
                      {
                        return projectile.item5 == otherProjectile.item5;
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
                Spawn.Billboard billboard = (Spawn.Billboard)((object)this);
                Spawn.Billboard otherBillboard = (Spawn.Billboard)((object)objTyped);
                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Vec>(comp, billboard.item1, otherBillboard.item1))
                {
                  // Ordinal string comparison, under which two null texts count as equal, a null
                  // and a non-null text do not, and the comparer is not consulted.
                  return string.Equals(billboard.item2, otherBillboard.item2);
                }
                else
                {
                  return false;
                }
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
      }
      /// <summary>
      /// Typed equality with F# equivalence-relation semantics. A null argument gives false, and
      /// objects of different cases are never equal.
      /// </summary>
      public bool Equals(Spawn obj)
      {
        if (object.ReferenceEquals(this, null))
        {
          return object.ReferenceEquals(obj, null);
        }
        else
        {
          if (!object.ReferenceEquals(obj, null))
          {
            // Checking tags first lets the code cast both objects to the same subclass in each
            // branch.
            if (this._tag == obj._tag)
            {
              int tag = this.Tag;
              if (tag == 0)
              {
                Spawn.Marine marine = (Spawn.Marine)((object)this);
                Spawn.Marine otherMarine = (Spawn.Marine)((object)obj);
                // The Vec fields are compared with equivalence-relation generic equality, and the
                // Team only when the Vecs match.
                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(marine.item1, otherMarine.item1))
                {
                  return marine.item2.Equals(otherMarine.item2);
                }
                else
                {
                  return false;
                }
              }
              else if (tag == 1)
              {
                Spawn.Tank tank = (Spawn.Tank)((object)this);
                Spawn.Tank otherTank = (Spawn.Tank)((object)obj);
                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(tank.item1, otherTank.item1))
                {
                  return tank.item2.Equals(otherTank.item2);
                }
                else
                {
                  return false;
                }
              }
              else if (tag == 2)
              {
                Spawn.Wraith wraith = (Spawn.Wraith)((object)this);
                Spawn.Wraith otherWraith = (Spawn.Wraith)((object)obj);
                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(wraith.item1, otherWraith.item1))
                {
                  return wraith.item2.Equals(otherWraith.item2);
                }
                else
                {
                  return false;
                }
              }
              else if (tag == 3)
              {
                Spawn.Kami kami = (Spawn.Kami)((object)this);
                Spawn.Kami otherKami = (Spawn.Kami)((object)obj);
                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(kami.item1, otherKami.item1))
                {
                  return kami.item2.Equals(otherKami.item2);
                }
                else
                {
                  return false;
                }
              }
              else if (tag == 4)
              {
                Spawn.Worker worker = (Spawn.Worker)((object)this);
                Spawn.Worker otherWorker = (Spawn.Worker)((object)obj);
                return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(worker.item, otherWorker.item);
              }
              else if (tag == 5)
              {
                Spawn.BoundProjectile projectile = (Spawn.BoundProjectile)((object)this);
                Spawn.BoundProjectile otherProjectile = (Spawn.BoundProjectile)((object)obj);
                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(projectile.item1, otherProjectile.item1))
                {
                  if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<IUnit>(projectile.item2, otherProjectile.item2))
                  {
                    if (projectile.item3 == otherProjectile.item3)
                    {
                      double temp = projectile.item4;
                      // Two doubles are equal here when == holds or when both are NaN. This keeps
                      // equality reflexive for a projectile holding NaN, so it can still be found
                      // in a hash set.
                      if ((temp == otherProjectile.item4) ? true : ((double.IsNaN(temp) && double.IsNaN(otherProjectile.item4))))
                      {
                        temp = projectile.item5;
                        if ((temp == otherProjectile.item5) ? true : ((double.IsNaN(temp) && double.IsNaN(otherProjectile.item5))))
                        {
                          return true;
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
                Spawn.Billboard billboard = (Spawn.Billboard)((object)this);
                Spawn.Billboard otherBillboard = (Spawn.Billboard)((object)obj);
                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Vec>(billboard.item1, otherBillboard.item1))
                {
                  return string.Equals(billboard.item2, otherBillboard.item2);
                }
                else
                {
                  return false;
                }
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
      }
      /// <summary>
      /// A null argument or an object of another type fails the "as" cast and gives false.
      /// Otherwise this delegates to the typed overload.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        Spawn objTyped = obj as Spawn;
        if (objTyped == null)
        {
          return false;
        }
        else
        {
          return Equals(objTyped);
        }
      }
      /// <summary>
      /// Tag 0 case. It holds a Vec and a Team in read-only fields that are set only by its
      /// internal constructor.
      /// </summary>
      [Serializable]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::Telnobex.DomainTypes.Spawn.MarineDebugView))]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Marine : Spawn
      {
        /// <summary>
        /// These fields are read directly by the base class's equality and hash code, which
        /// bypasses the public Item properties.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Vec item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Team item2;
        /// <summary>
        /// Passes tag 0 to the base constructor. NewMarine is the public way to build this case.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal Marine(Vec item1, Team item2)
            : base(0)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
        public Vec Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            // Returns the stored Vec unchanged. The field is read-only, so this value never
            // changes after construction.
            return this.item1;
          }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 1)]
        public Team Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item2;
          }
        }
      }
      [Serializable]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::Telnobex.DomainTypes.Spawn.TankDebugView))]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      public partial class Tank : Spawn
      {
        /// <summary>
        /// Tag 1 case, with the same (Vec, Team) layout as Marine. Base equality and hashing read
        /// item1 and item2 directly.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Vec item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Team item2;
        /// <summary>
        /// Passes tag 1, which the base Equals and GetHashCode use to pick the Tank branch before
        /// casting.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal Tank(Vec item1, Team item2)
            : base(1)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        /// <summary>
        /// Exposes the first field in the same way as Marine.Item1 does.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
        public Vec Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item1;
          }
        }
      }
    }
  }
}
