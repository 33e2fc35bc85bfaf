/*
 * Keeps a unit's active buffs as a list of (buff, remaining duration) pairs, reached through the
 * core's Buffs accessor with its Get value and setter. New buffs go on the front of the list.
 * update ages every entry by the elapsed time and drops expired ones. The range, damage and armor
 * lookups each return the first buff of their kind, or zero when none is active.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using static Telnobex.Unit.Component.DomainTypes;
using static Telnobex.DomainTypes;

namespace Telnobex.Unit.Component
{
    public static class Buffs
    {
        /// <summary>
        /// Pick something of interest from buffs
        /// </summary>
        public static FSharpOption<a> pickBuff<a, T>(FSharpFunc<Buff, FSharpOption<a>> picker, T core) where T : IWithBuffs<T>
        {
            var bs = core.Buffs.Get;
            // TryPick walks the list in order and stops at the first buff the picker accepts, so a
            // later entry of the same kind is never seen.
            return SeqModule.TryPick<Tuple<Buff, Double>, a>(new Converter<Tuple<Buff, Double>, FSharpOption<a>>(x => picker.Invoke(x.Item1)), bs);
        }
        /// <summary>
        /// Get range buff
        /// </summary>
        public static Double rangeBuff<a>(a core) where a : IWithBuffs<a> => OptionModule.DefaultValue(0.0, pickBuff<Double, a>(new Converter<Buff, FSharpOption<Double>>(buff =>
            {
                // Buffs of other kinds yield None, which makes TryPick keep scanning.
                if ((buff) is Buff.Range)
                {
                    var x = (Buff.Range) buff;
                    // With no Range buff active, DefaultValue turns the None into 0.0, so a caller
                    // can add the result to a base value without checking.
                    return FSharpOption<Double>.Some(x.Item);
                }
                else
                {
                    return FSharpOption<Double>.None;
                }
            }), core));
        /// <summary>
        /// Get damage buff
        /// </summary>
        public static Int32 damageBuff<a>(a core) where a : IWithBuffs<a> => OptionModule.DefaultValue(0, pickBuff<Int32, a>(new Converter<Buff, FSharpOption<Int32>>(buff =>
        {
            // Values of several Damage buffs are not summed; only the first match in list order
            // counts.
            if ((buff) is Buff.Damage)
            {
                var x = (Buff.Damage) buff;
                return FSharpOption<Int32>.Some(x.Item);
            }
            else
            {
                return FSharpOption<Int32>.None;
            }
        }), core));
        /// <summary>
        /// Get armor buff
        /// </summary>
        public static Int32 armorBuff<a>(a core) where a : IWithBuffs<a> => OptionModule.DefaultValue(0, pickBuff<Int32, a>(new Converter<Buff, FSharpOption<Int32>>(buff =>
        {
            if ((buff) is Buff.Armor)
            {
                var x = (Buff.Armor) buff;
                return FSharpOption<Int32>.Some(x.Item);
            }
            else
            {
                return FSharpOption<Int32>.None;
            }
        }), core));
        /// <summary>
        /// Tick buffs, decrementing their duration and removing expired ones
        /// </summary>
        public static T update<T>(Double dt, T core) where T : IWithBuffs<T>
        {
            var buffs = core.Buffs;
            // Only durations change here, so the list keeps its order and the newest buff of each
            // kind stays in front.
            var ticked = SeqModule.Map<Tuple<Buff, Double>, Tuple<Buff, Double>>(
                new Converter<Tuple<Buff, Double>, Tuple<Buff, Double>>(tupledArg =>
                {
                    var buff = tupledArg.Item1;
                    var duration = tupledArg.Item2;
                    return new Tuple<Buff, Double>(buff, duration - dt);
                }),
                buffs.Get);
            // Only strictly positive durations survive, so a buff that reaches exactly zero is
            // removed. For example, durations 1.5 and 0.25 with dt 0.5 become 1.0, which is kept,
            // and -0.25, which is dropped.
            var remaining = SeqModule.Filter<Tuple<Buff, Double>>(
                new Converter<Tuple<Buff, Double>, Boolean>(x => x.Item2 > 0.0),
                ticked);
            // The filtered list replaces the whole buff list through the setter, which returns the
            // updated core.
            return buffs.setter.Invoke(SeqModule.ToList(remaining));
        }

        /// <summary>
        /// Add a buff
        /// </summary>
        public static T add<T>(Buff buff, Double duration, T core) where T : IWithBuffs<T>
        {
            var buffs = core.Buffs;
            // Cons puts the new buff at the head, so pickBuff finds it ahead of older buffs of the
            // same kind. A duration of zero or less still stays listed until the next update.
            return buffs.setter.Invoke(FSharpList<Tuple<Buff, Double>>.Cons(new Tuple<Buff, Double>(buff, duration), buffs.Get));
        }
    }
}
