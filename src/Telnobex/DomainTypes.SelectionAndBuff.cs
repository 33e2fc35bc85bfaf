/*
 * Defines the value types that describe a screen selection and the stat buffs a unit can carry,
 * shaped as an F# record and two F# unions so they behave like values. A Selection pairs an
 * immutable F# list of units with one AbilityGroup, which tags what the selected group can do.
 * AbilityGroup cases are told apart only by an integer tag, so equality, hashing and ordering all
 * reduce to comparing tags. Buff cases each hold one number; equality and hashing first match the
 * case tag, then the payload, while ordering is handed to CompareBuff and CompareBuffWith in
 * DomainTypes.
 */
namespace Telnobex
{
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Reflection;

    public static partial class DomainTypes
    {
      /// <summary>
      /// Wrapper around a group of units on the screen to track
      /// and check a selection against.
      /// </summary>
      [Serializable]
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
      public sealed partial class Selection : IEquatable<Selection>, System.Collections.IStructuralEquatable
      {
        /// <summary>
        /// Backing store for Units; an FSharpList is immutable, so the units seen through a
        /// Selection cannot be added or removed through it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<IUnit> unitList;
        
        /// <summary>
        /// Backing store for AbilityGroup; it is read by callers through the property of the same
        /// name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AbilityGroup abilityGroup;
        
        /// <summary>
        /// Field index 0 of the record, so F# reflection and structural printing list the units
        /// first.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public FSharpList<IUnit> Units
        {
          get
          {
            return this.unitList;
          }
        }
        
        /// <summary>
        /// Field index 1 of the record: the one group whose abilities this selection is checked
        /// against.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public AbilityGroup AbilityGroup
        {
          get
          {
            return this.abilityGroup;
          }
        }
      }
      
      /// <summary>
      /// Grouping of abilities to use to build a command card. Group enum removes
      /// the actual ability being queried from needing to be checked
      /// </summary>
      public sealed partial class AbilityGroup : IEquatable<AbilityGroup>, System.IComparable<AbilityGroup>, System.IComparable, System.Collections.IStructuralEquatable, System.Collections.IStructuralComparable
      {
        /// <summary>
        /// Tag 0 marks the production case; the other Is* checks below use tags 1 to 5.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsProductionGroup
        {
          [DebuggerNonUserCode]
          get
          {
            return this.Tag == 0;
          }
        }
        
        /// <summary>
        /// Returns one shared instance rather than a new object, so every TankGroup is the same
        /// reference and the reference shortcut in Equals succeeds.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public static AbilityGroup TankGroup
        {
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
          get
          {
            return AbilityGroup._unique_TankGroup;
          }
        }
        
        /// <summary>
        /// True only when the tag is 1, the same tag TankGroup carries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsTankGroup
        {
          [DebuggerNonUserCode]
          get
          {
            return this.Tag == 1;
          }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public static AbilityGroup WraithGroup
        {
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
          get
          {
            return AbilityGroup._unique_WraithGroup;
          }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsWraithGroup
        {
          [DebuggerNonUserCode]
          get
          {
            return this.Tag == 2;
          }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public static AbilityGroup MarineGroup
        {
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)]
          get
          {
            return AbilityGroup._unique_MarineGroup;
          }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsMarineGroup
        {
          [DebuggerNonUserCode]
          get
          {
            return this.Tag == 3;
          }
        }
        
        /// <summary>
        /// Like the other group cases, this hands back the single stored instance for tag 4.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public static AbilityGroup WorkerGroup
        {
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)]
          get
          {
            return AbilityGroup._unique_WorkerGroup;
          }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsWorkerGroup
        {
          [DebuggerNonUserCode]
          get
          {
            return this.Tag == 4;
          }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public static AbilityGroup KamiGroup
        {
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 5)]
          get
          {
            return AbilityGroup._unique_KamiGroup;
          }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsKamiGroup
        {
          [DebuggerNonUserCode]
          get
          {
            return this.Tag == 5;
          }
        }
        
        /// <summary>
        /// The integer case index that every comparison, hash and equality check in this class
        /// reads; nothing else distinguishes one group from another.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public int Tag
        {
          get
          {
            return this._tag;
          }
        }
        
        /// <summary>
        /// Used by the debugger display to print the case through F# structured formatting, so a
        /// watch window shows the case name instead of the type name.
        /// </summary>
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AbilityGroup, string>>(new PrintfFormat<FSharpFunc<AbilityGroup, string>, global::Microsoft.FSharp.Core.Unit, string, string>("%+0.8A")).Invoke(this);
        }
        
        /// <summary>
        /// Formats the case with F# structured %A printing, which yields the case name, for example
        /// TankGroup.
        /// </summary>
        public override string ToString()
        {
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AbilityGroup, string>>(new PrintfFormat<FSharpFunc<AbilityGroup, string>, global::Microsoft.FSharp.Core.Unit, string, string, AbilityGroup>("%+A")).Invoke(this);
        }
        
        /// <summary>
        /// Orders groups by tag: a null argument sorts before any group, two nulls are equal, and
        /// otherwise the tags are subtracted.
        /// </summary>
        public int CompareTo(AbilityGroup obj)
        {
          if (this == null)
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
          else
          {
            if (obj == null)
            {
              return 1;
            }
            else
            {
              int _tag = this._tag;
              int tag = obj._tag;
              if (_tag == tag)
              {
                return 0;
              }
              else
              {
                // The sign, not the size, carries the result; TankGroup (1) against WorkerGroup
                // (4) gives 1 - 4 = -3, so TankGroup sorts first.
                return _tag - tag;
              }
            }
          }
        }
        
        /// <summary>
        /// Casts then defers to the typed overload; a non-null argument of any other type throws
        /// InvalidCastException from the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
          return this.CompareTo((AbilityGroup)obj);
        }
        
        /// <summary>
        /// Yields the same ordering as CompareTo(AbilityGroup): null first, then tag difference, so
        /// structural comparison of collections agrees with plain sorting.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
          AbilityGroup abilityGroup = (AbilityGroup)obj;
          if (this == null)
          {
            if ((AbilityGroup)obj != null)
            {
              return -1;
            }
            else
            {
              return 0;
            }
          }
          else
          {
            if ((AbilityGroup)obj == null)
            {
              return 1;
            }
            else
            {
              int _tag = this._tag;
              int tag = abilityGroup._tag;
              if (_tag == tag)
              {
                return 0;
              }
              else
              {
                return _tag - tag;
              }
            }
          }
        }
        
        /// <summary>
        /// The hash is the tag itself, so equal groups, which have equal tags, always hash alike;
        /// WraithGroup hashes to 2.
        /// </summary>
        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
          if (this == null)
          {
            return 0;
          }
          else
          {
            return this._tag;
          }
        }
        
        /// <summary>
        /// Routes through the F# generic equality comparer so the default hash matches the
        /// structural one.
        /// </summary>
        public sealed override int GetHashCode()
        {
          return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        
        /// <summary>
        /// Any value that is not an AbilityGroup, including null, is unequal; two groups are equal
        /// exactly when their tags match.
        /// </summary>
        public bool Equals(object obj, System.Collections.IEqualityComparer comp)
        {
          if (this == null)
          {
            return obj == null;
          }
          else
          {
            AbilityGroup abilityGroup = obj as AbilityGroup;
            if (abilityGroup != null)
            {
              // Reference equality is a fast path; since each case is a shared instance it usually
              // decides the result before tags are read.
              if (this == abilityGroup)
              {
                return true;
              }
              else
              {
                int _tag = this._tag;
                int tag = abilityGroup._tag;
                return _tag == tag;
              }
            }
            else
            {
              return false;
            }
          }
        }
        
        /// <summary>
        /// Typed equality: null is never equal to a group, and otherwise the result follows the
        /// same tag match as the structural overload.
        /// </summary>
        public bool Equals(AbilityGroup obj)
        {
          if (this == null)
          {
            return obj == null;
          }
          else
          {
            if (obj == null)
            {
              return false;
            }
            else
            {
              if (this == obj)
              {
                return true;
              }
              else
              {
                int _tag = this._tag;
                int tag = obj._tag;
                return _tag == tag;
              }
            }
          }
        }
        
        /// <summary>
        /// Rejects null and foreign types before deferring to the typed Equals, so the override and
        /// IEquatable agree.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
          AbilityGroup abilityGroup = obj as AbilityGroup;
          if (abilityGroup == null)
          {
            return false;
          }
          else
          {
            return this.Equals(abilityGroup);
          }
        }
      }
      
      /// <summary>
      /// Buffs that will stay active on a Unit as a bonus to stats
      /// </summary>
      [Serializable]
      [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
      public abstract class Buff : IEquatable<Buff>, System.IComparable<Buff>, System.IComparable, System.Collections.IStructuralEquatable, System.Collections.IStructuralComparable
      {
        /// <summary>
        /// An internal constructor keeps assemblies outside this one from subclassing Buff, so
        /// Damage, Range and Armor stay its only cases.
        /// </summary>
        [DebuggerNonUserCode]
        internal Buff()
        {
        }
        
        /// <summary>
        /// Factory for case 0; the case constructors are internal, so code outside the assembly
        /// builds buffs through these New* methods.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
        public static Buff NewDamage(int item)
        {
          return new Buff.Damage(item);
        }
        
        /// <summary>
        /// Type test on the nested case class, independent of Tag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsDamage
        {
          [DebuggerNonUserCode]
          get
          {
            return this is Buff.Damage;
          }
        }
        
        /// <summary>
        /// Range is the only case with a double payload, which is why its equality and hashing are
        /// handled separately from the integer cases.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
        public static Buff NewRange(double item)
        {
          return new Buff.Range(item);
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsRange
        {
          [DebuggerNonUserCode]
          get
          {
            return this is Buff.Range;
          }
        }
        
        /// <summary>
        /// Factory for case 2, holding an integer armor bonus.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
        public static Buff NewArmor(int item)
        {
          return new Buff.Armor(item);
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsArmor
        {
          [DebuggerNonUserCode]
          get
          {
            return this is Buff.Armor;
          }
        }
        
        /// <summary>
        /// Derives the case index by type test, giving Damage 0, Range 1 and Armor 2 to match the
        /// UnionCase indexes on the factories.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DebuggerNonUserCode]
        public int Tag
        {
          get
          {
            Buff obj = this;
            if (obj is Buff.Armor)
            {
              return 2;
            }
            else if (obj is Buff.Range)
            {
              return 1;
            }
            else
            {
              // Damage is not tested by name; any buff that is neither Armor nor Range lands here
              // with tag 0.
              return 0;
            }
          }
        }
        
        [SpecialName]
        [DebuggerNonUserCode]
        internal object __DebugDisplay()
        {
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Buff, string>>(new PrintfFormat<FSharpFunc<Buff, string>, global::Microsoft.FSharp.Core.Unit, string, string>("%+0.8A")).Invoke(this);
        }
        
        /// <summary>
        /// Prints the case and its payload with F# structured formatting, for example Armor 3.
        /// </summary>
        public override string ToString()
        {
          return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Buff, string>>(new PrintfFormat<FSharpFunc<Buff, string>, global::Microsoft.FSharp.Core.Unit, string, string, Buff>("%+A")).Invoke(this);
        }
        
        /// <summary>
        /// Null cases are settled here, so the comparison helper is only reached when both sides
        /// are buffs.
        /// </summary>
        public int CompareTo(Buff obj)
        {
          if (this == null)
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
          else
          {
            if (obj == null)
            {
              return 1;
            }
            else
            {
              // Ordering between buffs is delegated to CompareBuff, which is passed this and obj. A null
              // argument sorts before any buff, and two nulls compare equal.
              return DomainTypes.CompareBuff(this, obj, null);
            }
          }
        }
        
        /// <summary>
        /// Casts to Buff first, so passing another type throws InvalidCastException rather than
        /// returning an ordering.
        /// </summary>
        public int CompareTo(object obj)
        {
          return this.CompareTo((Buff)obj);
        }
        
        /// <summary>
        /// Null handling matches the typed CompareTo; only the final call differs.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
          Buff buff = (Buff)obj;
          if (this == null)
          {
            if ((Buff)obj != null)
            {
              return -1;
            }
            else
            {
              return 0;
            }
          }
          else
          {
            if ((Buff)obj == null)
            {
              return 1;
            }
            else
            {
              // This overload forwards the caller's comparer to CompareBuffWith, so structural comparisons of
              // collections of buffs use that comparer instead of the default one.
              return DomainTypes.CompareBuffWith(comp, this, buff, null);
            }
          }
        }
        
        /// <summary>
        /// Starts from the case tag and mixes in the payload, so buffs of different cases with the
        /// same number still get different hashes.
        /// </summary>
        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
          if (this == null)
          {
            return 0;
          }
          else
          {
            int num = 0;
            Buff obj = this;
            if (obj is Buff.Range)
            {
              Buff.Range range = (Buff.Range)this;
              num = 1;
              // The double payload is hashed through the supplied comparer; with num = 1 the
              // mixing term is (1 << 6) + (1 >> 2) = 64 + 0 = 64 before the payload hash and
              // constant are added.
              num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, range.item) + ((num << 6) + (num >> 2)));
              return num;
            }
            else if (obj is Buff.Armor)
            {
              Buff.Armor armor = (Buff.Armor)this;
              num = 2;
              // Worked example, Armor 5: num = 2, so (2 << 6) + (2 >> 2) = 128 + 0 = 128; 5 + 128
              // = 133; -1640531527 + 133 = -1640531394.
              num = -1640531527 + (armor.item + ((num << 6) + (num >> 2)));
              return num;
            }
            else
            {
              Buff.Damage damage = (Buff.Damage)this;
              num = 0;
              // With num = 0 the mixing term is zero, so Damage 5 hashes to -1640531527 + 5 =
              // -1640531522, distinct from Armor 5.
              num = -1640531527 + (damage.item + ((num << 6) + (num >> 2)));
              return num;
            }
          }
        }
        
        /// <summary>
        /// Routes through the F# generic equality comparer so the default hash matches the
        /// structural one.
        /// </summary>
        public sealed override int GetHashCode()
        {
          return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        
        /// <summary>
        /// Anything that is not a Buff, including null, is unequal; a Buff must match both the case
        /// and the payload.
        /// </summary>
        public bool Equals(object obj, System.Collections.IEqualityComparer comp)
        {
          if (this == null)
          {
            return obj == null;
          }
          else
          {
            Buff buff = obj as Buff;
            if (buff != null)
            {
              // Both tags are computed with the same type tests as Tag, so buffs of different
              // cases are rejected before any payload cast can fail.
              int _tag;
              Buff current = this;
              if (current is Buff.Armor)
              {
                _tag = 2;
              }
              else if (current is Buff.Range)
              {
                _tag = 1;
              }
              else
              {
                _tag = 0;
              }
              int tag;
              Buff obj2 = buff;
              if (obj2 is Buff.Armor)
              {
                tag = 2;
              }
              else if (obj2 is Buff.Range)
              {
                tag = 1;
              }
              else
              {
                tag = 0;
              }
              // Tags match only when both objects are the same case class, which is what makes the
              // downcasts below valid.
              if (_tag == tag)
              {
                Buff obj3 = this;
                if (obj3 is Buff.Damage)
                {
                  Buff.Damage damage = (Buff.Damage)this;
                  Buff.Damage damage2 = (Buff.Damage)buff;
                  return damage.item == damage2.item;
                }
                else
                {
                  if (obj3 is Buff.Range)
                  {
                    Buff.Range range = (Buff.Range)this;
                    Buff.Range range2 = (Buff.Range)buff;
                    // Compares the double payloads with the == operator.
                    return range.item == range2.item;
                  }
                  else
                  {
                    if (obj3 is Buff.Armor)
                    {
                      Buff.Armor armor = (Buff.Armor)this;
                      Buff.Armor armor2 = (Buff.Armor)buff;
                      return armor.item == armor2.item;
                    }
                    else
                    {
                      // Reached only if the case is none of the three tested types; it repeats the
                      // Damage comparison.
                      Buff.Damage damage = (Buff.Damage)this;
                      Buff.Damage damage2 = (Buff.Damage)buff;
                      return damage.item == damage2.item;
                    }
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
        /// Typed equality: null is never equal to a buff, the same reference is always equal, and
        /// otherwise the case and then the payload must match.
        /// </summary>
        public bool Equals(Buff obj)
        {
          if (this == null)
          {
            return obj == null;
          }
          else
          {
            if (obj == null)
            {
              return false;
            }
            else
            {
              // The reference check lets a buff equal itself even when its Range payload is NaN,
              // which == alone would not.
              if (this == obj)
              {
                return true;
              }
              else
              {
                int _tag;
                Buff obj2 = this;
                if (obj2 is Buff.Armor)
                {
                  _tag = 2;
                }
                else if (obj2 is Buff.Range)
                {
                  _tag = 1;
                }
                else
                {
                  _tag = 0;
                }
                int tag;
                Buff obj3 = obj;
                if (obj3 is Buff.Armor)
                {
                  tag = 2;
                }
                else if (obj3 is Buff.Range)
                {
                  tag = 1;
                }
                else
                {
                  tag = 0;
                }
                if (_tag == tag)
                {
                  Buff obj4 = this;
                  if (obj4 is Buff.Damage)
                  {
                    Buff.Damage damage = (Buff.Damage)this;
                    Buff.Damage damage2 = (Buff.Damage)obj;
                    return damage.item == damage2.item;
                  }
                  else
                  {
                    if (obj4 is Buff.Range)
                    {
                      Buff.Range range = (Buff.Range)this;
                      Buff.Range range2 = (Buff.Range)obj;
                      double item = range.item;
                      double item2 = range2.item;
                      if (item == item2)
                      {
                        return true;
                      }
                      else
                      {
                        // item != item is true only for NaN; two Range buffs that both hold NaN
                        // are treated as equal here, while NaN against any number is unequal.
                        if (item != item)
                        {
                          return item2 != item2;
                        }
                        else
                        {
                          return false;
                        }
                      }
                    }
                    else
                    {
                      if (obj4 is Buff.Armor)
                      {
                        Buff.Armor armor = (Buff.Armor)this;
                        Buff.Armor armor2 = (Buff.Armor)obj;
                        return armor.item == armor2.item;
                      }
                      else
                      {
                        Buff.Damage damage = (Buff.Damage)this;
                        Buff.Damage damage2 = (Buff.Damage)obj;
                        return damage.item == damage2.item;
                      }
                    }
                  }
                }
                else
                {
                  return false;
                }
              }
            }
          }
        }
        
        /// <summary>
        /// Rejects null and non-Buff values before deferring to the typed Equals, so the override
        /// and IEquatable agree.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
          Buff buff = obj as Buff;
          if (buff == null)
          {
            return false;
          }
          else
          {
            return this.Equals(buff);
          }
        }
        
        /// <summary>
        /// Case 0: an integer damage bonus, created through NewDamage.
        /// </summary>
        [SpecialName]
        [Serializable]
        [DebuggerTypeProxy(typeof(DamageDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Damage : Buff
        {
          /// <summary>
          /// Read-only after construction, so a Damage buff's value cannot change, which keeps its
          /// hash stable inside hashed collections.
          /// </summary>
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal readonly int item;
          
          [DebuggerNonUserCode]
          internal Damage(int item)
            : base()
          {
            this.item = item;
          }
          
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
          [DebuggerNonUserCode]
          public int Item
          {
            [DebuggerNonUserCode]
            get
            {
              return this.item;
            }
          }
        }
        
        /// <summary>
        /// Case 1: a double range bonus; its read-only payload is the one the NaN handling in
        /// Equals(Buff) deals with.
        /// </summary>
        [SpecialName]
        [Serializable]
        [DebuggerTypeProxy(typeof(RangeDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Range : Buff
        {
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal readonly double item;
          
          [DebuggerNonUserCode]
          internal Range(double item)
            : base()
          {
            this.item = item;
          }
          
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
          [DebuggerNonUserCode]
          public double Item
          {
            [DebuggerNonUserCode]
            get
            {
              return this.item;
            }
          }
        }
        
        /// <summary>
        /// Case 2: an integer armor bonus, created through NewArmor.
        /// </summary>
        [SpecialName]
        [Serializable]
        [DebuggerTypeProxy(typeof(ArmorDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class Armor : Buff
        {
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal readonly int item;
          
          [DebuggerNonUserCode]
          internal Armor(int item)
            : base()
          {
            this.item = item;
          }
          
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
          [DebuggerNonUserCode]
          public int Item
          {
            [DebuggerNonUserCode]
            get
            {
              return this.item;
            }
          }
        }
        
        /// <summary>
        /// Shown by the debugger in place of a Damage object, exposing the hidden payload field as
        /// Item.
        /// </summary>
        [SpecialName]
        internal class DamageDebugView
        {
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal Damage _obj;
          
          [DebuggerNonUserCode]
          public DamageDebugView(Damage obj)
          {
            this._obj = obj;
          }
          
          [DebuggerNonUserCode]
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
          public int Item
          {
            [DebuggerNonUserCode]
            get
            {
              return this._obj.item;
            }
          }
        }
        
        /// <summary>
        /// Debugger proxy for Range, exposing the double payload as Item.
        /// </summary>
        [SpecialName]
        internal class RangeDebugView
        {
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal Range _obj;
          
          [DebuggerNonUserCode]
          public RangeDebugView(Range obj)
          {
            this._obj = obj;
          }
          
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
          [DebuggerNonUserCode]
          public double Item
          {
            [DebuggerNonUserCode]
            get
            {
              return this._obj.item;
            }
          }
        }
        
        /// <summary>
        /// Debugger proxy for Armor; like the other proxies it only reads the wrapped case's
        /// payload.
        /// </summary>
        [SpecialName]
        internal class ArmorDebugView
        {
          [DebuggerBrowsable(DebuggerBrowsableState.Never)]
          internal Armor _obj;
          
          [DebuggerNonUserCode]
          public ArmorDebugView(Armor obj)
          {
            this._obj = obj;
          }
          
          [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
          [DebuggerNonUserCode]
          public int Item
          {
            [DebuggerNonUserCode]
            get
            {
              return this._obj.item;
            }
          }
        }
      }
    }
}
