/*
 * Declares the data-carrying cases of the Effect union with tags 3 through 9, one debugger view
 * class per case for tags 0 through 9, and three interfaces that effects and contexts are built
 * around. Each case class stores its values in readonly internal fields set once by an internal
 * constructor, and public Item properties expose them. The debugger shows a case through its
 * matching view class, which reads the same internal fields. IContext takes effects through its
 * Yield overload, and the Produce, CancelProduction and Buff cases hold the same value types that
 * IProducer and IBuffable methods accept.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Telnobex
{
  public static partial class DomainTypes
  {
    public abstract partial class Effect : IEquatable<Effect>, IStructuralEquatable
    {
      /// <summary>
      /// YieldMinerals is union case 3 and holds a single int. In every case in this file, the
      /// SumType index in CompilationMapping equals the tag passed to the base Effect constructor.
      /// Keep the two in step when adding or reordering cases, because F# reflection reads the
      /// attribute while the tag travels with the instance.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType, 3)]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Effect.YieldMineralsDebugView))]
      public class YieldMinerals : Effect
      {
        /// <summary>
        /// Hidden from the debugger so the value is not listed twice; the proxy named in
        /// DebuggerTypeProxy shows it as Item instead.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly int item;

        /// <summary>
        /// Internal, so only code in this assembly can build this case. Outside code receives
        /// instances but cannot create them directly.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal YieldMinerals(int item) : base(3)
        {
          // The field is readonly and is only assigned here, so a case instance never changes
          // after construction.
          this.item = item;
        }

        /// <summary>
        /// Marks Item as field 0 of case 3 for F# reflection, which orders a case's fields by this
        /// second number.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int Item
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item;
          }
        }
      }

      /// <summary>
      /// TransferMinerals is case 4 and holds an int followed by two IUnit values. The two units
      /// share a type, so only their position (Item2 versus Item3) tells them apart.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType, 4)]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Effect.TransferMineralsDebugView))]
      public class TransferMinerals : Effect
      {
        /// <summary>
        /// Like every stored field in these cases, it is hidden from the debugger and surfaced
        /// through TransferMineralsDebugView.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly int item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.IUnit item2;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.IUnit item3;

        /// <summary>
        /// Stores its arguments in order without checks: null units or any int value, including
        /// negative or zero, are kept as given. Swapping the two IUnit arguments at a call site
        /// still compiles, so callers must keep the order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal TransferMinerals(int item1, DomainTypes.IUnit item2, DomainTypes.IUnit item3) : base(4)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }

        /// <summary>
        /// Field indices 0, 1 and 2 for case 4 follow the constructor's parameter order. F#
        /// reflection and the debug view both list the fields in this order.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item2;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 2)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item3
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item3;
          }
        }
      }

      /// <summary>
      /// Damage is case 5 and holds a unit first, then an int. That is the reverse of
      /// TransferMinerals, where the int comes first. Because the types differ, mixing up the
      /// argument order fails to compile rather than silently misassigning.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType, 5)]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Effect.DamageDebugView))]
      public class Damage : Effect
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.IUnit item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly int item2;

        /// <summary>
        /// The base call passes tag 5, matching the SumType index above. The int is stored without
        /// a range check.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal Damage(DomainTypes.IUnit item1, int item2) : base(5)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 5, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 5, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item2;
          }
        }
      }

      /// <summary>
      /// Produce is case 6 and pairs an IProducer with a BuildQueueTask. That is the same task type
      /// IProducer.Build accepts, so the case holds both a producer and a value its Build method
      /// could take.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType, 6)]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Effect.ProduceDebugView))]
      public class Produce : Effect
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.IProducer item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.BuildQueueTask item2;

        /// <summary>
        /// Both references are stored as given; null is not rejected here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal Produce(DomainTypes.IProducer item1, DomainTypes.BuildQueueTask item2) : base(6)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 6, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IProducer Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 6, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.BuildQueueTask Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item2;
          }
        }
      }

      /// <summary>
      /// CancelProduction is case 7 and holds only the producer. Unlike Produce, no task is
      /// carried, which matches IProducer.Cancel taking no arguments.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType, 7)]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Effect.CancelProductionDebugView))]
      public class CancelProduction : Effect
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.IProducer item;

        [global::System.Diagnostics.DebuggerNonUserCode]
        internal CancelProduction(DomainTypes.IProducer item) : base(7)
        {
          this.item = item;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 7, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IProducer Item
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item;
          }
        }
      }

      /// <summary>
      /// Notify is case 8 and wraps a single Notification value unchanged.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType, 8)]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Effect.NotifyDebugView))]
      public class Notify : Effect
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.Notification item;

        [global::System.Diagnostics.DebuggerNonUserCode]
        internal Notify(DomainTypes.Notification item) : base(8)
        {
          this.item = item;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 8, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.Notification Item
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item;
          }
        }
      }

      /// <summary>
      /// Buff is case 9. Inside Effect this nested class shadows the outer DomainTypes.Buff type,
      /// which is why its field, constructor and property spell the outer type out in full. Its
      /// second and third values have the same types as the parameters of IBuffable.Buff.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType, 9)]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(Effect.BuffDebugView))]
      public class Buff : Effect
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.IUnit item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly DomainTypes.Buff item2;
        /// <summary>
        /// The double is stored without a range check, so zero, negative, infinite or NaN values
        /// are kept as given.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly double item3;

        /// <summary>
        /// Passes tag 9 to the base constructor and copies the three arguments into the readonly
        /// fields in parameter order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal Buff(DomainTypes.IUnit item1, DomainTypes.Buff item2, double item3) : base(9)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 9, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 9, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.Buff Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item2;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 9, 2)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double Item3
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return item3;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for the Spawn case, tag 0. It reads that case's internal fields directly,
      /// so renaming or retyping item1 or item2 there must be mirrored here. There is no null check
      /// on obj, so a null makes each getter throw NullReferenceException.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class SpawnDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.Spawn _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public SpawnDebugView(DomainTypes.Effect.Spawn obj)
        {
          _obj = obj;
        }

        /// <summary>
        /// The CompilationMapping numbers give case 0, field 0, mirroring the case's own field
        /// order, so the debugger lists Item1 before Item2.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.Spawn Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item1;
          }
        }

        /// <summary>
        /// An immutable F# list of triples, each holding an ability scheduling, an ability and a
        /// Vec. An empty list shows as having no elements.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public FSharpList<global::System.Tuple<Common.DomainTypes.AbilityScheduling, Common.DomainTypes.Ability, Geometry.DomainTypes.Vec>> Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item2;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for the TryLock case, tag 1. Its two IUnit fields are shown in stored
      /// order, which is the only thing distinguishing them.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class TryLockDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.TryLock _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public TryLockDebugView(DomainTypes.Effect.TryLock obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item2;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for the Unlock case, tag 2, which has a single IUnit field.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class UnlockDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.Unlock _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public UnlockDebugView(DomainTypes.Effect.Unlock obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for YieldMinerals. Each view from here on takes its case number from its
      /// CompilationMapping attributes, and those numbers match the case's own attributes.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class YieldMineralsDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.YieldMinerals _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public YieldMineralsDebugView(DomainTypes.Effect.YieldMinerals obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int Item
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item;
          }
        }
      }

      /// <summary>
      /// Shows the three TransferMinerals fields under the same Item1 to Item3 names as the case's
      /// own properties, so the debugger and code read alike.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class TransferMineralsDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.TransferMinerals _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public TransferMineralsDebugView(DomainTypes.Effect.TransferMinerals obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item2;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 2)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item3
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item3;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for Damage, showing the unit before the int, as stored.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class DamageDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.Damage _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public DamageDebugView(DomainTypes.Effect.Damage obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 5, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 5, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public int Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item2;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for Produce, exposing the producer and the build task.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class ProduceDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.Produce _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ProduceDebugView(DomainTypes.Effect.Produce obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 6, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IProducer Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 6, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.BuildQueueTask Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item2;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for CancelProduction, showing its single producer.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class CancelProductionDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.CancelProduction _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public CancelProductionDebugView(DomainTypes.Effect.CancelProduction obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 7, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IProducer Item
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for Notify, showing the wrapped Notification.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class NotifyDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.Notify _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public NotifyDebugView(DomainTypes.Effect.Notify obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 8, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.Notification Item
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item;
          }
        }
      }

      /// <summary>
      /// Debugger proxy for the Buff case. Its Item2 uses the outer DomainTypes.Buff type, as the
      /// case does.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class BuffDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal DomainTypes.Effect.Buff _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public BuffDebugView(DomainTypes.Effect.Buff obj)
        {
          _obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 9, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.IUnit Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 9, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public DomainTypes.Buff Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item2;
          }
        }

        /// <summary>
        /// The double is shown exactly as stored, with no rounding or range check.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 9, 2)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public double Item3
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return _obj.item3;
          }
        }
      }
    }

    /// <summary>
    /// An interface that accepts a buff value together with a double. These are the same two types
    /// the Effect.Buff case carries after its IUnit.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public interface IBuffable
    {
      /// <summary>
      /// The parameter names carry no meaning, so callers must follow the Effect.Buff case's order:
      /// buff first, then the double.
      /// </summary>
      void Buff(global::Telnobex.DomainTypes.Buff p0, double p1);
    }

    /// <summary>
    /// A context interface that collects output through two Yield overloads and exposes a logging
    /// flag, an IRandom source and a Dt value.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public interface IContext
    {
      /// <summary>
      /// Overload resolution picks this Yield by static type. For example, passing an Effect.Damage
      /// instance selects this overload, because Damage derives from Effect.
      /// </summary>
      void Yield(global::Telnobex.DomainTypes.Effect p0);
      /// <summary>
      /// The second Yield overload takes a Particle.Any from the presentation types. It is picked
      /// when the argument's static type is Particle.Any, keeping particles apart from Effect
      /// values.
      /// </summary>
      void Yield(global::Telnobex.Presentation.DomainTypes.Particle.Any p0);
      bool LoggingEnabled { get; }
      /// <summary>
      /// An IRandom is exposed through the context rather than created per call, so code that reads
      /// it shares whatever source the implementation supplies.
      /// </summary>
      global::Telnobex.Common.DomainTypes.IRandom Random { get; }
      /// <summary>
      /// A double read-only value. This interface places no range on it.
      /// </summary>
      double Dt { get; }
    }

    /// <summary>
    /// A producer interface with two read-only flags, a Build method taking a BuildQueueTask, and a
    /// Cancel method that returns an int.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public interface IProducer
    {
      /// <summary>
      /// IsProducing and Available are separate flags. This interface does not define how they
      /// relate, so callers should not derive one from the other.
      /// </summary>
      bool IsProducing { get; }
      bool Available { get; }
      /// <summary>
      /// Takes the same BuildQueueTask type that the Effect.Produce case stores alongside its
      /// producer.
      /// </summary>
      void Build(global::Telnobex.DomainTypes.BuildQueueTask p0);
      /// <summary>
      /// Takes no arguments and returns an int. Like CancelProduction, it names no particular task,
      /// only the producer.
      /// </summary>
      int Cancel();
    }

  }

}
