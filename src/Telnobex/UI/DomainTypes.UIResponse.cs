/*
 * Defines the payload-carrying cases of the UIResponse<a> tagged union, along with its structural
 * hashing and equality. Each nested case class derives from UIResponse<a>, passes a fixed integer
 * tag to the base constructor and stores one readonly payload. The hash and equality methods
 * switch on that tag and downcast this, and the other value, to the matching case class to reach
 * the payload. Tag numbers and classes must stay paired across the constructors and both switches,
 * because a wrong pairing makes an explicit downcast throw InvalidCastException. Every case mixes
 * its tag into the hash, so equal payloads under different cases usually hash differently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using MonoGame.Extended.Tweening;

namespace Telnobex.UI
{
  public static partial class DomainTypes
  {
    public partial class UIResponse<a> : IEquatable<UIResponse<a>>, IStructuralEquatable, IComparable<UIResponse<a>>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// Hashes by case. The tag becomes a mix term (tag &lt;&lt; 6) + (tag &gt;&gt; 2), which is
      /// added to the payload's hash and then to a fixed constant. Pair payloads fold the first
      /// element's hash h1 as 33 * h1 (h1 &lt;&lt; 5 plus h1) and XOR it with the second element's
      /// hash h2. The comparer is passed down to every payload hash that accepts one; only the
      /// Notify message ignores it.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        UIResponse<a> uIResponse = this;
        int num = 0;
        // Tag 0 carries no payload in this switch, so its hash is just the tag itself, 0.
        switch (Tag)
        {
          case 0:
            return _tag;
          case 1:
          {
            Action action = (Action)(object)uIResponse;
            num = 1;
            var item = action.item;
            // Tag 1 mix is (1 << 6) + (1 >> 2) = 64 + 0 = 64, so the result is the constant plus
            // the payload hash plus 64. The payload has the open type a, so FSharp.Core's generic
            // hash with the comparer is used instead of a typed GetHashCode call.
            return -1640531527 + ((global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<a>(comp, item) + ((num << 6) + (num >> 2))) | 0);
          }
          case 2:
          {
            UseAbility useAbility = (UseAbility)(object)uIResponse;
            num = 2;
            // The tuple is unpacked once so that each element can be hashed separately with the
            // comparer.
            Tuple<DomainTypes.AbilityUse, Common.DomainTypes.Ability> item2 = useAbility.item;
            DomainTypes.AbilityUse item3 = item2.Item1;
            Common.DomainTypes.Ability item4 = item2.Item2;
            int num2 = item3.GetHashCode(comp);
            // Tag 2 mix is 128 + 0 = 128. With h1 the AbilityUse hash and h2 the Ability hash, the
            // result is constant + ((33 * h1) ^ h2) + 128, and int arithmetic wraps on overflow in
            // an unchecked context.
            return -1640531527 + ((((((num2 << 5) + num2) ^ item4.GetHashCode(comp)) + ((num << 6) + (num >> 2))) | 0) | 0);
          }
          case 3:
          {
            Notify notify = (Notify)(object)uIResponse;
            num = 3;
            Tuple<global::Telnobex.DomainTypes.Severity, string> item5 = notify.item;
            global::Telnobex.DomainTypes.Severity item6 = item5.Item1;
            string item7 = item5.Item2;
            int num2 = item6.GetHashCode(comp);
            int num3;
            // A null message hashes as 0 instead of being dereferenced. A non-null message uses
            // string.GetHashCode without the comparer, which matches the comparer-free
            // string.Equals used for this case in Equals.
            if (!(item7 is null))
              num3 = item7.GetHashCode();
            else
              num3 = 0;
            // Tag 3 mix is 192 + 0 = 192, added after the Severity and message hashes are folded.
            return -1640531527 + (((((((num2 << 5) + num2) ^ num3) + ((num << 6) + (num >> 2))) | 0) | 0) | 0);
          }
          case 4:
          {
            ControlGroup controlGroup = (ControlGroup)(object)uIResponse;
            num = 4;
            // The GroupEvent payload is hashed with the comparer, and the tag 4 mix is 256 + 1 =
            // 257.
            return -1640531527 + ((controlGroup.item.GetHashCode(comp) + ((num << 6) + (num >> 2))) | 0);
          }
          case 5:
          {
            Select select = (Select)(object)uIResponse;
            num = 5;
            // Select, SelectAppend, SelectAlike and SelectAppendAlike share the same VecI pair
            // layout and formula, so only the tag mix separates them. Tag 5 gives 320 + 1 = 321, 6
            // gives 384 + 1 = 385, 7 gives 448 + 1 = 449, and 8 gives 512 + 2 = 514.
            Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item8 = select.item;
            global::Telnobex.Common.DomainTypes.VecI item9 = item8.Item1;
            global::Telnobex.Common.DomainTypes.VecI item10 = item8.Item2;
            int num2 = item9.GetHashCode(comp);
            return -1640531527 + ((((((num2 << 5) + num2) ^ item10.GetHashCode(comp)) + ((num << 6) + (num >> 2))) | 0) | 0);
          }
          case 6:
          {
            SelectAppend selectAppend = (SelectAppend)(object)uIResponse;
            num = 6;
            // Same pair fold as Select, with mix 385.
            Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item11 = selectAppend.item;
            global::Telnobex.Common.DomainTypes.VecI item12 = item11.Item1;
            global::Telnobex.Common.DomainTypes.VecI item13 = item11.Item2;
            int num2 = item12.GetHashCode(comp);
            return -1640531527 + ((((((num2 << 5) + num2) ^ item13.GetHashCode(comp)) + ((num << 6) + (num >> 2))) | 0) | 0);
          }
          case 7:
          {
            SelectAlike selectAlike = (SelectAlike)(object)uIResponse;
            num = 7;
            // Same pair fold as Select, with mix 449.
            Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item14 = selectAlike.item;
            global::Telnobex.Common.DomainTypes.VecI item15 = item14.Item1;
            global::Telnobex.Common.DomainTypes.VecI item16 = item14.Item2;
            int num2 = item15.GetHashCode(comp);
            return -1640531527 + ((((((num2 << 5) + num2) ^ item16.GetHashCode(comp)) + ((num << 6) + (num >> 2))) | 0) | 0);
          }
          case 8:
          {
            SelectAppendAlike selectAppendAlike = (SelectAppendAlike)(object)uIResponse;
            num = 8;
            // Same pair fold as Select, with mix 514.
            Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item17 = selectAppendAlike.item;
            global::Telnobex.Common.DomainTypes.VecI item18 = item17.Item1;
            global::Telnobex.Common.DomainTypes.VecI item19 = item17.Item2;
            int num2 = item18.GetHashCode(comp);
            return -1640531527 + ((((((num2 << 5) + num2) ^ item19.GetHashCode(comp)) + ((num << 6) + (num >> 2))) | 0) | 0);
          }
          case 10:
          {
            PanCamera panCamera = (PanCamera)(object)uIResponse;
            num = 10;
            global::Telnobex.Common.DomainTypes.VecI item20 = panCamera.item;
            // PanCamera holds one VecI, hashed with the comparer; the tag 10 mix is 640 + 2 = 642.
            return -1640531527 + ((item20.GetHashCode(comp) + ((num << 6) + (num >> 2))) | 0);
          }
          case 11:
          {
            ScrollCamera scrollCamera = (ScrollCamera)(object)uIResponse;
            num = 11;
            // The int payload serves as its own hash. For item 5: 5 + ((11 << 6) + (11 >> 2)) = 5
            // + 706 = 711, and the method returns -1640531527 + 711 = -1640530816.
            return -1640531527 + ((scrollCamera.item + ((num << 6) + (num >> 2))) | 0);
          }
          case 12:
          {
            LerpCamera lerpCamera = (LerpCamera)(object)uIResponse;
            num = 12;
            var item21 = lerpCamera.item;
            // The Vec payload goes through FSharp.Core's generic hash with the comparer; the tag
            // 12 mix is 768 + 3 = 771.
            return -1640531527 + ((global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<global::Telnobex.Geometry.DomainTypes.Vec>(comp, item21) + ((num << 6) + (num >> 2))) | 0);
          }
        }
        // Reached for any tag the switch does not list, which hashes as the bare tag, the same as
        // tag 0.
        return _tag;
      }

      /// <summary>
      /// The parameterless hash used by dictionaries and sets delegates to the comparer-taking
      /// overload with FSharp.Core's GenericEqualityComparer, so both give the same value for that
      /// comparer.
      /// </summary>
      public sealed override int GetHashCode()
      {
        return GetHashCode(global::Microsoft.FSharp.Core.LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Structural equality under a comparer. An obj that is not a UIResponse&lt;a&gt; is unequal,
      /// and so are values with different tags. For equal tags, both sides are downcast to the same
      /// case class and their payloads are compared, with pairs short-circuiting on the first
      /// element.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (this == null)
          return obj == null;
        if (!(obj is UIResponse<a> other))
          return false;
        // Tags are compared before any downcast, so the casts below only ever pair two instances
        // of the same case class.
        if (_tag == other._tag)
        {
          switch (Tag)
          {
            case 0:
              // Tag 0 has no payload here, so matching tags are enough.
              return true;
            case 1:
            {
              Action action = (Action)(object)this;
              Action action2 = (Action)(object)other;
              var item = action.item;
              var item2 = action2.item;
              // The generic payload of type a is compared through FSharp.Core's generic equality
              // with the comparer, mirroring the tag 1 hash.
              return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<a>(comp, item, item2);
            }
            case 2:
            {
              UseAbility useAbility = (UseAbility)(object)this;
              UseAbility useAbility2 = (UseAbility)(object)other;
              Tuple<DomainTypes.AbilityUse, Common.DomainTypes.Ability> item3 = useAbility.item;
              Tuple<DomainTypes.AbilityUse, Common.DomainTypes.Ability> item4 = useAbility2.item;
              DomainTypes.AbilityUse item5 = item3.Item1;
              Common.DomainTypes.Ability item6 = item3.Item2;
              DomainTypes.AbilityUse item7 = item4.Item1;
              Common.DomainTypes.Ability item8 = item4.Item2;
              // The Ability is compared only when the AbilityUse parts are equal, and both
              // comparisons receive the comparer.
              if (item5.Equals(item7, comp))
                return item6.Equals(item8, comp);
              return false;
            }
            case 3:
            {
              Notify notify = (Notify)(object)this;
              Notify notify2 = (Notify)(object)other;
              Tuple<global::Telnobex.DomainTypes.Severity, string> item9 = notify.item;
              Tuple<global::Telnobex.DomainTypes.Severity, string> item10 = notify2.item;
              global::Telnobex.DomainTypes.Severity item11 = item9.Item1;
              string item12 = item9.Item2;
              global::Telnobex.DomainTypes.Severity item13 = item10.Item1;
              string item14 = item10.Item2;
              // The message text is compared with static string.Equals, which is ordinal, accepts
              // null on either side and ignores the comparer; two null messages count as equal.
              if (item11.Equals(item13, comp))
                return string.Equals(item12, item14);
              return false;
            }
            case 4:
            {
              ControlGroup controlGroup = (ControlGroup)(object)this;
              ControlGroup controlGroup2 = (ControlGroup)(object)other;
              global::Telnobex.Common.DomainTypes.GroupEvent item15 = controlGroup.item;
              global::Telnobex.Common.DomainTypes.GroupEvent item16 = controlGroup2.item;
              // GroupEvent payloads are compared with the comparer.
              return item15.Equals(item16, comp);
            }
            case 5:
            {
              Select select = (Select)(object)this;
              Select select2 = (Select)(object)other;
              Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item17 = select.item;
              Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item18 = select2.item;
              global::Telnobex.Common.DomainTypes.VecI item19 = item17.Item1;
              global::Telnobex.Common.DomainTypes.VecI item20 = item17.Item2;
              global::Telnobex.Common.DomainTypes.VecI item21 = item18.Item1;
              global::Telnobex.Common.DomainTypes.VecI item22 = item18.Item2;
              // The four selection cases compare their VecI pairs the same way, element by
              // element. Because tags were already matched, a Select never equals a SelectAppend,
              // even when both hold the same two points.
              if (item19.Equals(item21, comp))
                return item20.Equals(item22, comp);
              return false;
            }
            case 6:
            {
              SelectAppend selectAppend = (SelectAppend)(object)this;
              SelectAppend selectAppend2 = (SelectAppend)(object)other;
              Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item17 = selectAppend.item;
              Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item18 = selectAppend2.item;
              global::Telnobex.Common.DomainTypes.VecI item19 = item17.Item1;
              global::Telnobex.Common.DomainTypes.VecI item20 = item17.Item2;
              global::Telnobex.Common.DomainTypes.VecI item21 = item18.Item1;
              global::Telnobex.Common.DomainTypes.VecI item22 = item18.Item2;
              if (item19.Equals(item21, comp))
                return item20.Equals(item22, comp);
              return false;
            }
            case 7:
            {
              SelectAlike selectAlike = (SelectAlike)(object)this;
              SelectAlike selectAlike2 = (SelectAlike)(object)other;
              Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item17 = selectAlike.item;
              Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item18 = selectAlike2.item;
              global::Telnobex.Common.DomainTypes.VecI item19 = item17.Item1;
              global::Telnobex.Common.DomainTypes.VecI item20 = item17.Item2;
              global::Telnobex.Common.DomainTypes.VecI item21 = item18.Item1;
              global::Telnobex.Common.DomainTypes.VecI item22 = item18.Item2;
              if (item19.Equals(item21, comp))
                return item20.Equals(item22, comp);
              return false;
            }
            case 8:
            {
              SelectAppendAlike selectAppendAlike = (SelectAppendAlike)(object)this;
              SelectAppendAlike selectAppendAlike2 = (SelectAppendAlike)(object)other;
              Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item17 = selectAppendAlike.item;
              Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item18 = selectAppendAlike2.item;
              global::Telnobex.Common.DomainTypes.VecI item19 = item17.Item1;
              global::Telnobex.Common.DomainTypes.VecI item20 = item17.Item2;
              global::Telnobex.Common.DomainTypes.VecI item21 = item18.Item1;
              global::Telnobex.Common.DomainTypes.VecI item22 = item18.Item2;
              if (item19.Equals(item21, comp))
                return item20.Equals(item22, comp);
              return false;
            }
            case 10:
            {
              PanCamera panCamera = (PanCamera)(object)this;
              PanCamera panCamera2 = (PanCamera)(object)other;
              global::Telnobex.Common.DomainTypes.VecI item23 = panCamera.item;
              global::Telnobex.Common.DomainTypes.VecI item24 = panCamera2.item;
              // A single VecI is compared with the comparer.
              return item23.Equals(item24, comp);
            }
            case 11:
            {
              ScrollCamera scrollCamera = (ScrollCamera)(object)this;
              ScrollCamera scrollCamera2 = (ScrollCamera)(object)other;
              // The int payloads are compared with ==, so the comparer plays no part.
              return scrollCamera.item == scrollCamera2.item;
            }
            case 12:
            {
              LerpCamera lerpCamera = (LerpCamera)(object)this;
              LerpCamera lerpCamera2 = (LerpCamera)(object)other;
              var item25 = lerpCamera.item;
              var item26 = lerpCamera2.item;
              // The Vec payload is compared through FSharp.Core's generic equality with the
              // comparer, mirroring the tag 12 hash.
              return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<global::Telnobex.Geometry.DomainTypes.Vec>(comp, item25, item26);
            }
          }
          // Equal tags outside the listed cases are treated as equal with no payload check, which
          // matches the bare-tag hash above.
          return true;
        }
        // Different tags always mean unequal values, whatever the payloads.
        return false;
      }

      /// <summary>
      /// Typed equality without a caller-supplied comparer. A null obj is unequal to a non-null
      /// this. When the tags match, both values are handed to DomainTypes.UIResponseEquals with a
      /// null comparer.
      /// </summary>
      public bool Equals(UIResponse<a> obj)
      {
        UIResponse<a> uIResponse = this;
        if (uIResponse == null)
          return obj == null;
        if (obj == null)
          return false;
        if (_tag == obj._tag)
          return DomainTypes.UIResponseEquals(uIResponse, obj, null);
        return false;
      }

      /// <summary>
      /// Object equality entry point. Anything that is not a UIResponse&lt;a&gt;, null included,
      /// returns false; otherwise the typed overload decides.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        if (!(obj is UIResponse<a> other))
          return false;
        return Equals(other);
      }

      /// <summary>
      /// Case for tag 1, carrying a single value of the union's type parameter a. Its constructor
      /// is internal, so outside code gets instances from elsewhere rather than by calling new.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.ActionCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Action : UIResponse<a>
      {
        /// <summary>
        /// The payload is hidden from the debugger's member list; the DebuggerTypeProxy and
        /// DebuggerDisplay attributes on the class decide how the case is shown.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly a item;

        /// <summary>
        /// The 1 passed to the base constructor must equal the case number at which the hash and
        /// equality switches downcast to Action, or those casts fail.
        /// </summary>
        [DebuggerNonUserCode]
        internal Action(a item)
          : base(1)
        {
          this.item = item;
        }

        /// <summary>
        /// CompilationMapping marks Item as field 0 of union case 1 for FSharp.Core reflection, so
        /// its number must agree with the base tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public a Item => item;
      }

      /// <summary>
      /// Case for tag 2, pairing an AbilityUse with an Ability in one Tuple that the hash and
      /// equality code reach through Item1 and Item2.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.AbilityUseCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class UseAbility : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<DomainTypes.AbilityUse, Common.DomainTypes.Ability> item;

        [DebuggerNonUserCode]
        internal UseAbility(Tuple<DomainTypes.AbilityUse, Common.DomainTypes.Ability> item)
          : base(2)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public Tuple<DomainTypes.AbilityUse, Common.DomainTypes.Ability> Item => item;
      }

      /// <summary>
      /// Case for tag 3, pairing a Severity with a message string that may be null, a case the hash
      /// and equality code both handle.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.NotifyCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Notify : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<global::Telnobex.DomainTypes.Severity, string> item;

        [DebuggerNonUserCode]
        internal Notify(Tuple<global::Telnobex.DomainTypes.Severity, string> item)
          : base(3)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        public Tuple<global::Telnobex.DomainTypes.Severity, string> Item => item;
      }

      /// <summary>
      /// Case for tag 4, wrapping a single GroupEvent.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.GroupEventCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class ControlGroup : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.Common.DomainTypes.GroupEvent item;

        [DebuggerNonUserCode]
        internal ControlGroup(global::Telnobex.Common.DomainTypes.GroupEvent item)
          : base(4)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        public global::Telnobex.Common.DomainTypes.GroupEvent Item => item;
      }

      /// <summary>
      /// Case for tag 5, holding two VecI values. SelectAppend, SelectAlike and SelectAppendAlike
      /// below have the same shape and differ only by tag, which is all that keeps them apart in
      /// equality and hashing.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.SelectCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class Select : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item;

        [DebuggerNonUserCode]
        internal Select(Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item)
          : base(5)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        public Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item => item;
      }

      /// <summary>
      /// Tag 6 case with the same VecI pair shape as Select.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.SelectAppendCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class SelectAppend : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item;

        [DebuggerNonUserCode]
        internal SelectAppend(Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item)
          : base(6)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        public Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item => item;
      }

      /// <summary>
      /// Tag 7 case with the same VecI pair shape as Select.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.SelectAlikeCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class SelectAlike : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item;

        [DebuggerNonUserCode]
        internal SelectAlike(Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item)
          : base(7)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
        public Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item => item;
      }

      /// <summary>
      /// Tag 8 case with the same VecI pair shape as Select.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.SelectAppendAlikeCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class SelectAppendAlike : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item;

        [DebuggerNonUserCode]
        internal SelectAppendAlike(Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> item)
          : base(8)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 8, 0)]
        public Tuple<global::Telnobex.Common.DomainTypes.VecI, global::Telnobex.Common.DomainTypes.VecI> Item => item;
      }

      /// <summary>
      /// Tag 10 case with one VecI, hashed and compared with the comparer.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.PanCameraCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class PanCamera : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.Common.DomainTypes.VecI item;

        [DebuggerNonUserCode]
        internal PanCamera(global::Telnobex.Common.DomainTypes.VecI item)
          : base(10)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 10, 0)]
        public global::Telnobex.Common.DomainTypes.VecI Item => item;
      }

      /// <summary>
      /// Tag 11 case with a plain int payload, which is hashed as itself and compared with ==.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.ScrollCameraCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class ScrollCamera : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int item;

        [DebuggerNonUserCode]
        internal ScrollCamera(int item)
          : base(11)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 11, 0)]
        public int Item => item;
      }

      /// <summary>
      /// Tag 12 case with a Vec payload, hashed and compared through FSharp.Core's generic helpers
      /// rather than typed calls.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(UIResponse<>.LerpCameraCase))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class LerpCamera : UIResponse<a>
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly global::Telnobex.Geometry.DomainTypes.Vec item;

        [DebuggerNonUserCode]
        internal LerpCamera(global::Telnobex.Geometry.DomainTypes.Vec item)
          : base(12)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 12, 0)]
        public global::Telnobex.Geometry.DomainTypes.Vec Item => item;
      }
    }
  }
}
