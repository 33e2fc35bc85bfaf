/*
 * Models game effects and spawn requests as tagged unions. Each Effect or Spawn object carries an
 * integer tag that is fixed when it is constructed, and the Is* properties test that tag instead
 * of checking the runtime type. Effect values are built through static New* factories, one per
 * case, and a Spawn effect pairs a Spawn value with a list of (scheduling, ability, position)
 * triples. Each Spawn case keeps its payload in readonly fields, set once by an internal
 * constructor and read through Item properties. The nested debug-view classes mirror those hidden
 * fields so a debugger shows the payload.
 */
namespace Telnobex
{
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Core;
  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Graphics;
  using System;
  using System.Diagnostics;
  using System.Runtime.InteropServices;
  using static Telnobex.Common.DomainTypes;
  using static Telnobex.Geometry.DomainTypes;
  
  public static partial class DomainTypes
  {
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class Effect : System.IEquatable<Effect>, System.Collections.IStructuralEquatable
    {
      /// <summary>
      /// Case 0 of Effect. The factory passes both arguments through unchecked, so an empty or null
      /// list reaches the case object unchanged. IsSpawn relies on tag 0 matching the case index in
      /// this attribute.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static Effect NewSpawn(DomainTypes.Spawn item1, FSharpList<Tuple<AbilityScheduling, Ability, Vec>> item2) => new Effect.Spawn(item1, item2);
      /// <summary>
      /// Reads only the stored tag, so it is true exactly when _tag is 0, whatever the object's
      /// runtime type.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsSpawn=>_tag==0;
      /// <summary>
      /// Case 1 holds two units in a fixed order, and the factory keeps that order. Neither unit is
      /// checked for null here.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static Effect NewTryLock(IUnit item1, IUnit item2) => new Effect.TryLock(item1, item2);
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTryLock=>_tag==1;
      /// <summary>
      /// Case 2 wraps a single unit, with no validation in the factory.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
      public static Effect NewUnlock(IUnit item) => new Effect.Unlock(item);
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsUnlock=>_tag==2;
      /// <summary>
      /// Case 3 carries a plain int. Zero or a negative amount is stored as given.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
      public static Effect NewYieldMinerals(int item) => new Effect.YieldMinerals(item);
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsYieldMinerals=>_tag==3;
      /// <summary>
      /// Case index shared by every Effect: 0 Spawn, 1 TryLock, 2 Unlock, 3 YieldMinerals. All Is*
      /// properties compare against it, so a case constructed with the wrong number would answer
      /// those checks wrongly.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;
      /// <summary>
      /// Internal on an abstract class, so code outside the assembly cannot derive new cases and
      /// must go through the New* factories.
      /// </summary>
      [DebuggerNonUserCode]
      internal Effect(int _tag)
      {
        this._tag = _tag;
      }
    }
    public abstract partial class Spawn : System.IEquatable<Spawn>, System.Collections.IStructuralEquatable
    {
      public partial class Tank : Spawn
      {
        /// <summary>
        /// The two numbers in the attribute mean union case 1, field position 1, so this is the
        /// second field of Tank.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
        [DebuggerNonUserCode]
        public Team Item2 => this.item2;
      }
      /// <summary>
      /// Spawn case 2, holding a position and a team. The type proxy makes the debugger show
      /// WraithDebugView instead of the hidden item fields.
      /// </summary>
      [Serializable]
      [DebuggerTypeProxy(typeof (WraithDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Wraith : Spawn
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Vec item1;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Team item2;
        /// <summary>
        /// Passes tag 2 to the Spawn base, and this must match the case number in the attributes
        /// below. Being internal, only code in this assembly can create a Wraith.
        /// </summary>
        [DebuggerNonUserCode]
        internal Wraith(Vec item1, Team item2) : base(2)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this.item1;
        [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
        [DebuggerNonUserCode]
        public Team Item2 => this.item2;
      }
      /// <summary>
      /// Spawn case 3. It has the same position-and-team shape as Wraith and is told apart from it
      /// only by its type and tag.
      /// </summary>
      [Serializable]
      [DebuggerTypeProxy(typeof (KamiDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Kami : Spawn
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Vec item1;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Team item2;
        /// <summary>
        /// Tag 3 goes to the base, and both fields are stored without checks.
        /// </summary>
        [DebuggerNonUserCode]
        internal Kami(Vec item1, Team item2) : base(3)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this.item1;
        [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
        [DebuggerNonUserCode]
        public Team Item2 => this.item2;
      }
      /// <summary>
      /// Spawn case 4, which carries a position only and no team. Its single field is therefore
      /// named item rather than item1.
      /// </summary>
      [Serializable]
      [DebuggerTypeProxy(typeof (WorkerDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Worker : Spawn
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Vec item;
        /// <summary>
        /// Sets tag 4 and stores the position in one step.
        /// </summary>
        [DebuggerNonUserCode]
        internal Worker(Vec item) : base(4) => this.item=item;
        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        [DebuggerNonUserCode]
        public Vec Item=>this.item;
      }
      /// <summary>
      /// Spawn case 5, carrying five fields: a position, a unit, an int and two doubles. The
      /// attribute pairs (5, n) below map Item1 through Item5 to field positions 0 through 4.
      /// </summary>
      [Serializable]
      [DebuggerTypeProxy(typeof (BoundProjectileDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class BoundProjectile : Spawn
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Vec item1;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly IUnit item2;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly int item3;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly double item4;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly double item5;
        /// <summary>
        /// Stores all five values as given, so a null unit or any numeric values, including zero,
        /// negative or NaN doubles, are kept unchanged. Tag 5 goes to the base.
        /// </summary>
        [DebuggerNonUserCode]
        internal BoundProjectile(Vec item1, IUnit item2, int item3, double item4, double item5) : base(5)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
          this.item4 = item4;
          this.item5 = item5;
        }
        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this.item1;
        [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
        [DebuggerNonUserCode]
        public IUnit Item2 => this.item2;
        [CompilationMapping(SourceConstructFlags.Field, 5, 2)]
        [DebuggerNonUserCode]
        public int Item3 => this.item3;
        [CompilationMapping(SourceConstructFlags.Field, 5, 3)]
        [DebuggerNonUserCode]
        public double Item4 => this.item4;
        [CompilationMapping(SourceConstructFlags.Field, 5, 4)]
        [DebuggerNonUserCode]
        public double Item5 => this.item5;
      }
      /// <summary>
      /// Spawn case 6, pairing a position with a string.
      /// </summary>
      [Serializable]
      [DebuggerTypeProxy(typeof (BillboardDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Billboard : Spawn
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Vec item1;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item2;
        /// <summary>
        /// String and string name the same type. The text is stored as is, so null or empty text is
        /// accepted.
        /// </summary>
        [DebuggerNonUserCode]
        internal Billboard(Vec item1, String item2) : base(6)
        {
          this.item1 = item1;
          this.item2 = item2;
        }
        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this.item1;
        [CompilationMapping(SourceConstructFlags.Field, 6, 1)]
        [DebuggerNonUserCode]
        public string Item2 => this.item2;
      }
      /// <summary>
      /// Debugger proxy for Marine, case 0. It reads Marine's internal fields directly, so renaming
      /// those fields breaks this view as well.
      /// </summary>
      internal class MarineDebugView
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal Marine _obj;
        [DebuggerNonUserCode]
        public MarineDebugView(Marine obj) => this._obj = obj;
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this._obj.item1;
        [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
        [DebuggerNonUserCode]
        public Team Item2 => this._obj.item2;
      }
      /// <summary>
      /// Proxy for Tank, case 1. Its Item properties follow the same field indices as Tank's own
      /// accessors.
      /// </summary>
      internal class TankDebugView
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal Tank _obj;
        [DebuggerNonUserCode]
        public TankDebugView(Tank obj) => this._obj = obj;
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this._obj.item1;
        [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
        [DebuggerNonUserCode]
        public Team Item2 => this._obj.item2;
      }
      /// <summary>
      /// Proxy for Wraith. It is linked to Wraith through the DebuggerTypeProxy attribute on that
      /// class, so the two names must stay in step.
      /// </summary>
      internal class WraithDebugView
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal Wraith _obj;
        [DebuggerNonUserCode]
        public WraithDebugView(Wraith obj) => this._obj = obj;
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this._obj.item1;
        [CompilationMapping(SourceConstructFlags.Field, 2, 1)]
        [DebuggerNonUserCode]
        public Team Item2 => this._obj.item2;
      }
      /// <summary>
      /// Proxy for Kami, case 3, exposing the position and team.
      /// </summary>
      internal class KamiDebugView
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal Kami _obj;
        [DebuggerNonUserCode]
        public KamiDebugView(Kami obj) => this._obj = obj;
        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this._obj.item1;
        [CompilationMapping(SourceConstructFlags.Field, 3, 1)]
        [DebuggerNonUserCode]
        public Team Item2 => this._obj.item2;
      }
      /// <summary>
      /// Proxy for Worker, exposing its one field under the same name, Item.
      /// </summary>
      internal class WorkerDebugView
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal Worker _obj;
        [DebuggerNonUserCode]
        public WorkerDebugView(Worker obj) => this._obj = obj;
        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        [DebuggerNonUserCode]
        public Vec Item => this._obj.item;
      }
      /// <summary>
      /// Proxy for BoundProjectile, listing all five fields in the same order and with the same
      /// indices as the case itself.
      /// </summary>
      internal class BoundProjectileDebugView
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal BoundProjectile _obj;
        [DebuggerNonUserCode]
        public BoundProjectileDebugView(BoundProjectile obj) => this._obj = obj;
        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this._obj.item1;
        [CompilationMapping(SourceConstructFlags.Field, 5, 1)]
        [DebuggerNonUserCode]
        public IUnit Item2 => this._obj.item2;
        [CompilationMapping(SourceConstructFlags.Field, 5, 2)]
        [DebuggerNonUserCode]
        public int Item3 => this._obj.item3;
        [CompilationMapping(SourceConstructFlags.Field, 5, 3)]
        [DebuggerNonUserCode]
        public double Item4 => this._obj.item4;
        [CompilationMapping(SourceConstructFlags.Field, 5, 4)]
        [DebuggerNonUserCode]
        public double Item5 => this._obj.item5;
      }
      /// <summary>
      /// Proxy for Billboard, case 6, showing the position and the stored string.
      /// </summary>
      internal class BillboardDebugView
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal Billboard _obj;
        [DebuggerNonUserCode]
        public BillboardDebugView(Billboard obj) => this._obj = obj;
        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        [DebuggerNonUserCode]
        public Vec Item1 => this._obj.item1;
        [CompilationMapping(SourceConstructFlags.Field, 6, 1)]
        [DebuggerNonUserCode]
        public string Item2 => this._obj.item2;
      }
    }
  }
}
