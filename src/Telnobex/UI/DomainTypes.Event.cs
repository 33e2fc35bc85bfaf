/*
 * Gives a closed set of UI input events value equality and hashing: moving the pointer, releasing,
 * pressing or double-pressing a button, and selecting an area. Each kind is a nested subclass
 * whose constructor passes a fixed integer tag to the base class. Equals and GetHashCode switch on
 * that tag, cast this (and the other event) to the matching subclass, and then compare or hash its
 * fields. Two events are equal only when their tags match and every field matches, and the hash is
 * built from the same fields. The debug view classes give the debugger a field-by-field display of
 * an event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Operators = Microsoft.FSharp.Core.Operators;
using PrintfModule = Microsoft.FSharp.Core.PrintfModule;
using Telnobex.Common;
using Telnobex.UI;

namespace Telnobex.UI
{
  public static partial class DomainTypes
  {
    public abstract partial class Event : global::System.IEquatable<global::Telnobex.UI.DomainTypes.Event>, global::System.Collections.IStructuralEquatable, global::System.IComparable<global::Telnobex.UI.DomainTypes.Event>, global::System.IComparable, global::System.Collections.IStructuralComparable
    {
      /// <summary>
      /// Mixes one field hash into a running hash: a fixed constant, plus the value, plus the
      /// running hash shifted left by 6, plus the running hash shifted right by 2. All of
      /// GetHashCode's cases fold their fields through this one helper.
      /// </summary>
      private static int CombineHash(int hash, int value)
      {
        // Example: hash 1 and value 0 give -1640531527 + 0 + 64 + 0 = -1640531463. In C#'s default
        // unchecked context the addition wraps on overflow and does not throw.
        return -1640531527 + (value + ((hash << 6) + (hash >> 2)));
      }

      /// <summary>
      /// Hashes an event with a caller-supplied comparer, so a collection using custom structural
      /// equality gets hashes that agree with Equals(object, IEqualityComparer). The tag seeds the
      /// hash, and each field of the case is then folded in through CombineHash.
      /// </summary>
      public int GetHashCode(global::System.Collections.IEqualityComparer comp)
      {
        int num;
        // Tag selects the case. Each branch casts this to the subclass whose constructor passes
        // that tag to base.
        switch (this.Tag)
        {
          case 1:
          {
            global::Telnobex.UI.DomainTypes.Event.ButtonUp buttonUp = (global::Telnobex.UI.DomainTypes.Event.ButtonUp) this;
            // Seeding with the tag separates kinds that carry identical fields. A ButtonUp and a
            // ButtonDown with the same press, modifiers and position start from 1 and 2, so they
            // almost surely hash apart.
            num = 1;
            // Fields are folded from last to first (item3, item2, item1). Because CombineHash is
            // not symmetric, this order has to stay fixed or stored hashes would change.
            num = CombineHash(num, buttonUp.item3.GetHashCode(comp));
            // The modifier set goes through the F# generic hashing helper with the same comparer,
            // so the set's elements are hashed rather than its reference.
            num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(comp, buttonUp.item2));
            num = CombineHash(num, buttonUp.item1.GetHashCode(comp));
            return num;
          }
          case 2:
          {
            global::Telnobex.UI.DomainTypes.Event.ButtonDown buttonDown = (global::Telnobex.UI.DomainTypes.Event.ButtonDown) this;
            // Has the same shape as ButtonUp. Only the seed 2 tells the two hashes apart.
            num = 2;
            num = CombineHash(num, buttonDown.item3.GetHashCode(comp));
            num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(comp, buttonDown.item2));
            num = CombineHash(num, buttonDown.item1.GetHashCode(comp));
            return num;
          }
          case 3:
          {
            global::Telnobex.UI.DomainTypes.Event.Select select = (global::Telnobex.UI.DomainTypes.Event.Select) this;
            num = 3;
            // The selected area is a pair of positions.
            Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> area = select.item2;
            // The first corner's hash is multiplied by 33 (shift by 5 plus itself) and XORed with
            // the second's. For example, hashes 2 and 5 give (64 + 2) ^ 5 = 66 ^ 5 = 71.
            int firstHash = area.Item1.GetHashCode(comp);
            // Because of the multiplication the pair hash depends on order: swapping the corners
            // normally changes it, which fits Equals comparing the corners position by position.
            num = CombineHash(num, ((firstHash << 5) + firstHash) ^ area.Item2.GetHashCode(comp));
            // The modifier set is folded after the area, again the reverse of the field order.
            num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(comp, select.item1));
            return num;
          }
          case 4:
          {
            global::Telnobex.UI.DomainTypes.Event.DoublePress doublePress = (global::Telnobex.UI.DomainTypes.Event.DoublePress) this;
            // Has the same shape as the two button cases, seeded with 4.
            num = 4;
            num = CombineHash(num, doublePress.item3.GetHashCode(comp));
            num = CombineHash(num, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(comp, doublePress.item2));
            num = CombineHash(num, doublePress.item1.GetHashCode(comp));
            return num;
          }
          // The default branch covers tag 0 (MouseMove) and every other tag. If a tag outside 0–4
          // ever reached it, the cast below would throw InvalidCastException instead of hashing.
          default:
          {
            global::Telnobex.UI.DomainTypes.Event.MouseMove mouseMove = (global::Telnobex.UI.DomainTypes.Event.MouseMove) this;
            num = 0;
            // The flag contributes 1 for true and 0 for false. For example, seed 0 with true gives
            // -1640531527 + 1 + 0 + 0 = -1640531526 before the position is folded in.
            num = CombineHash(num, mouseMove.item2 ? 1 : 0);
            num = CombineHash(num, mouseMove.item1.GetHashCode(comp));
            return num;
          }
        }
      }

      /// <summary>
      /// The parameterless hash uses F#'s generic equality comparer, so events used as dictionary
      /// keys or set members hash by content and stay consistent with Equals(object).
      /// </summary>
      public sealed override int GetHashCode()
      {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Structural equality that passes the caller's comparer down to every field, the counterpart
      /// of GetHashCode(IEqualityComparer).
      /// </summary>
      public bool Equals(object obj, global::System.Collections.IEqualityComparer comp)
      {
        global::Telnobex.UI.DomainTypes.Event event2 = obj as global::Telnobex.UI.DomainTypes.Event;
        // A null argument, a value that is not an Event, or an event of a different kind all give
        // false here. Because the tags match, both casts below name the same subclass.
        if (event2 == null || this._tag != event2._tag)
          return false;
        switch (this.Tag)
        {
          case 1:
          {
            global::Telnobex.UI.DomainTypes.Event.ButtonUp buttonUp1 = (global::Telnobex.UI.DomainTypes.Event.ButtonUp) this;
            global::Telnobex.UI.DomainTypes.Event.ButtonUp buttonUp2 = (global::Telnobex.UI.DomainTypes.Event.ButtonUp) event2;
            // Fields are compared in order with && short-circuiting, so a mismatch in the press
            // skips comparing the set and the position. This order affects only cost, not the
            // result.
            return buttonUp1.item1.Equals(buttonUp2.item1, comp)
              && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(comp, buttonUp1.item2, buttonUp2.item2)
              && buttonUp1.item3.Equals(buttonUp2.item3, comp);
          }
          case 2:
          {
            global::Telnobex.UI.DomainTypes.Event.ButtonDown buttonDown1 = (global::Telnobex.UI.DomainTypes.Event.ButtonDown) this;
            global::Telnobex.UI.DomainTypes.Event.ButtonDown buttonDown2 = (global::Telnobex.UI.DomainTypes.Event.ButtonDown) event2;
            return buttonDown1.item1.Equals(buttonDown2.item1, comp)
              && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(comp, buttonDown1.item2, buttonDown2.item2)
              && buttonDown1.item3.Equals(buttonDown2.item3, comp);
          }
          case 3:
          {
            global::Telnobex.UI.DomainTypes.Event.Select select1 = (global::Telnobex.UI.DomainTypes.Event.Select) this;
            global::Telnobex.UI.DomainTypes.Event.Select select2 = (global::Telnobex.UI.DomainTypes.Event.Select) event2;
            // Select compares its modifier set first and returns false early on a mismatch, before
            // it touches the area.
            if (!LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(comp, select1.item1, select2.item1))
              return false;
            Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item = select1.item2;
            Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> tuple = select2.item2;
            // The two corners are compared one by one with the comparer instead of through Tuple's
            // own Equals, so the comparer reaches each position. Corners count as different if
            // they are swapped.
            return item.Item1.Equals(tuple.Item1, comp) && item.Item2.Equals(tuple.Item2, comp);
          }
          case 4:
          {
            global::Telnobex.UI.DomainTypes.Event.DoublePress doublePress1 = (global::Telnobex.UI.DomainTypes.Event.DoublePress) this;
            global::Telnobex.UI.DomainTypes.Event.DoublePress doublePress2 = (global::Telnobex.UI.DomainTypes.Event.DoublePress) event2;
            return doublePress1.item1.Equals(doublePress2.item1, comp)
              && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(comp, doublePress1.item2, doublePress2.item2)
              && doublePress1.item3.Equals(doublePress2.item3, comp);
          }
          default:
          {
            global::Telnobex.UI.DomainTypes.Event.MouseMove mouseMove1 = (global::Telnobex.UI.DomainTypes.Event.MouseMove) this;
            global::Telnobex.UI.DomainTypes.Event.MouseMove mouseMove2 = (global::Telnobex.UI.DomainTypes.Event.MouseMove) event2;
            // Two pointer moves are equal when the positions are equal and the flags are
            // identical.
            return mouseMove1.item1.Equals(mouseMove2.item1, comp) && mouseMove1.item2 == mouseMove2.item2;
          }
        }
      }

      /// <summary>
      /// Typed equality without a comparer. Fields go through the F# ER equality intrinsic or the
      /// fields' own Equals, so the result does not depend on a caller's comparer. This is the
      /// overload Equals(object) forwards to.
      /// </summary>
      public bool Equals(global::Telnobex.UI.DomainTypes.Event obj)
      {
        // As in the comparer overload, null or a tag mismatch ends the comparison before any cast.
        if (obj == null || this._tag != obj._tag)
          return false;
        switch (this.Tag)
        {
          case 1:
          {
            global::Telnobex.UI.DomainTypes.Event.ButtonUp buttonUp1 = (global::Telnobex.UI.DomainTypes.Event.ButtonUp) this;
            global::Telnobex.UI.DomainTypes.Event.ButtonUp buttonUp2 = (global::Telnobex.UI.DomainTypes.Event.ButtonUp) obj;
            // Compares press, modifier set and position, stopping at the first field that differs.
            return buttonUp1.item1.Equals(buttonUp2.item1)
              && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(buttonUp1.item2, buttonUp2.item2)
              && buttonUp1.item3.Equals(buttonUp2.item3);
          }
          case 2:
          {
            global::Telnobex.UI.DomainTypes.Event.ButtonDown buttonDown1 = (global::Telnobex.UI.DomainTypes.Event.ButtonDown) this;
            global::Telnobex.UI.DomainTypes.Event.ButtonDown buttonDown2 = (global::Telnobex.UI.DomainTypes.Event.ButtonDown) obj;
            return buttonDown1.item1.Equals(buttonDown2.item1)
              && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(buttonDown1.item2, buttonDown2.item2)
              && buttonDown1.item3.Equals(buttonDown2.item3);
          }
          case 3:
          {
            global::Telnobex.UI.DomainTypes.Event.Select select1 = (global::Telnobex.UI.DomainTypes.Event.Select) this;
            global::Telnobex.UI.DomainTypes.Event.Select select2 = (global::Telnobex.UI.DomainTypes.Event.Select) obj;
            // Here the whole area pair goes through the ER intrinsic in one call. The comparer
            // overload instead splits the pair into its corners.
            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(select1.item1, select2.item1)
              && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI>>(select1.item2, select2.item2);
          }
          case 4:
          {
            global::Telnobex.UI.DomainTypes.Event.DoublePress doublePress1 = (global::Telnobex.UI.DomainTypes.Event.DoublePress) this;
            global::Telnobex.UI.DomainTypes.Event.DoublePress doublePress2 = (global::Telnobex.UI.DomainTypes.Event.DoublePress) obj;
            // Uses the same field order and short-circuiting as the other button cases.
            return doublePress1.item1.Equals(doublePress2.item1)
              && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier>>(doublePress1.item2, doublePress2.item2)
              && doublePress1.item3.Equals(doublePress2.item3);
          }
          default:
          {
            global::Telnobex.UI.DomainTypes.Event.MouseMove mouseMove1 = (global::Telnobex.UI.DomainTypes.Event.MouseMove) this;
            global::Telnobex.UI.DomainTypes.Event.MouseMove mouseMove2 = (global::Telnobex.UI.DomainTypes.Event.MouseMove) obj;
            // The default branch covers MouseMove. A tag outside 0–4 would fail at the cast above.
            return mouseMove1.item1.Equals(mouseMove2.item1) && mouseMove1.item2 == mouseMove2.item2;
          }
        }
      }

      /// <summary>
      /// Object equality is false for null or any non-Event. Everything else is handled by the
      /// typed overload, so both overloads give the same result.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        global::Telnobex.UI.DomainTypes.Event event2 = obj as global::Telnobex.UI.DomainTypes.Event;
        if (event2 != null)
          return this.Equals(event2);
        else
          return false;
      }

      /// <summary>
      /// Pointer-move case with tag 0. It carries a position and a flag and has no button or
      /// modifiers.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof (global::Telnobex.UI.DomainTypes.Event.MouseMoveDebugView))]
      [global::System.Runtime.CompilerServices.SpecialName]
      public class MouseMove : global::Telnobex.UI.DomainTypes.Event
      {
        /// <summary>
        /// The raw fields are hidden from the debugger. The debugger shows them through the Item
        /// properties and the proxy type named above.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.Common.DomainTypes.VecI item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly bool item2;

        /// <summary>
        /// The constructor is internal, so code outside the assembly cannot create cases directly.
        /// base(0) stores the tag that every switch in Equals and GetHashCode relies on.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal MouseMove(global::Telnobex.Common.DomainTypes.VecI item1, bool item2)
          : base(0)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        /// <summary>
        /// CompilationMapping marks this property as field 0 of union case 0, which lets F#
        /// reflection and tools map it back to the case's first field.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.Common.DomainTypes.VecI Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        /// <summary>
        /// Field 1 of case 0 is the boolean flag that Equals compares with ==.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }
      }

      /// <summary>
      /// Button-release case with tag 1: the press, the active modifier set and a position.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof (global::Telnobex.UI.DomainTypes.Event.ButtonUpDebugView))]
      [global::System.Runtime.CompilerServices.SpecialName]
      public class ButtonUp : global::Telnobex.UI.DomainTypes.Event
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.UI.DomainTypes.ButtonPress item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> item2;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.Common.DomainTypes.VecI item3;

        /// <summary>
        /// The fields are readonly and set only here, so an event's hash stays the same as long as
        /// its fields' hashes stay the same.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal ButtonUp(global::Telnobex.UI.DomainTypes.ButtonPress item1, FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> item2, global::Telnobex.Common.DomainTypes.VecI item3)
          : base(1)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }

        /// <summary>
        /// The two numbers are the case tag (1) and the field's position. They must match the
        /// constructor's argument order.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.UI.DomainTypes.ButtonPress Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 2)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.Common.DomainTypes.VecI Item3
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }
      }

      /// <summary>
      /// Button-press case with tag 2. Its fields have the same types and order as ButtonUp, so
      /// only the tag separates a press from a release in equality and hashing.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof (global::Telnobex.UI.DomainTypes.Event.ButtonDownDebugView))]
      [global::System.Runtime.CompilerServices.SpecialName]
      public class ButtonDown : global::Telnobex.UI.DomainTypes.Event
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.UI.DomainTypes.ButtonPress item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> item2;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.Common.DomainTypes.VecI item3;

        /// <summary>
        /// base(2) is the value the switches compare. Passing a different tag here would route
        /// equality and hashing to another case's cast.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal ButtonDown(global::Telnobex.UI.DomainTypes.ButtonPress item1, FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> item2, global::Telnobex.Common.DomainTypes.VecI item3)
          : base(2)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.UI.DomainTypes.ButtonPress Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 2)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.Common.DomainTypes.VecI Item3
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }
      }

      /// <summary>
      /// Selection case with tag 3. Unlike the button cases, the modifier set comes first, followed
      /// by the area as a pair of positions.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof (global::Telnobex.UI.DomainTypes.Event.SelectDebugView))]
      [global::System.Runtime.CompilerServices.SpecialName]
      public class Select : global::Telnobex.UI.DomainTypes.Event
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> item1;
        /// <summary>
        /// The area is a reference-type Tuple. Equality and hashing look at its two positions, not
        /// at the tuple reference.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item2;

        /// <summary>
        /// base(3) ties this subclass to the Select branches of Equals and GetHashCode.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal Select(FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> item1, Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item2)
          : base(3)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }
      }

      /// <summary>
      /// Double-press case with tag 4. It has the same field shape as ButtonUp and ButtonDown and
      /// is separated from them only by its tag.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof (global::Telnobex.UI.DomainTypes.Event.DoublePressDebugView))]
      [global::System.Runtime.CompilerServices.SpecialName]
      public class DoublePress : global::Telnobex.UI.DomainTypes.Event
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.UI.DomainTypes.ButtonPress item1;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> item2;
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.Common.DomainTypes.VecI item3;

        /// <summary>
        /// base(4) selects the DoublePress branches. The field order press, modifiers, position
        /// matches the CompilationMapping indexes 0, 1 and 2 below.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal DoublePress(global::Telnobex.UI.DomainTypes.ButtonPress item1, FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> item2, global::Telnobex.Common.DomainTypes.VecI item3)
          : base(4)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.UI.DomainTypes.ButtonPress Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 2)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.Common.DomainTypes.VecI Item3
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }
      }

      /// <summary>
      /// Debugger proxy named by MouseMove's DebuggerTypeProxy. The debugger builds it from the
      /// inspected event and shows its public properties instead of the raw fields.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class MouseMoveDebugView
      {
        /// <summary>
        /// The wrapped event is hidden, so the debugger shows only the two Item properties and not
        /// a nested copy of the object.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal global::Telnobex.UI.DomainTypes.Event.MouseMove _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public MouseMoveDebugView(global::Telnobex.UI.DomainTypes.Event.MouseMove obj)
        {
          this._obj = obj;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.Common.DomainTypes.VecI Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            // It reads the event's internal field directly, which works because the proxy is
            // nested in the same type.
            return this._obj.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this._obj.item2;
          }
        }
      }

      /// <summary>
      /// Proxy for ButtonUp, built the same way. It shows the press, the modifier set and the
      /// position as three properties.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class ButtonUpDebugView
      {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal global::Telnobex.UI.DomainTypes.Event.ButtonUp _obj;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ButtonUpDebugView(global::Telnobex.UI.DomainTypes.Event.ButtonUp obj)
        {
          this._obj = obj;
        }

        /// <summary>
        /// It carries the same case and field indexes as ButtonUp.Item1, so tools see the same
        /// field layout through the proxy.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.UI.DomainTypes.ButtonPress Item1
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this._obj.item1;
          }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 1)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public FSharpSet<global::Telnobex.UI.DomainTypes.ButtonModifier> Item2
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this._obj.item2;
          }
        }

        /// <summary>
        /// The third property exposes the position, matching ButtonUp's field index 2.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 2)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::Telnobex.Common.DomainTypes.VecI Item3
        {
          [global::System.Diagnostics.DebuggerNonUserCode]
          get
          {
            return this._obj.item3;
          }
        }
      }
    }
  }
}
