/*
 * Generic helpers shared across the game: math constants, list and option shortcuts, a
 * bound-checked clamp, a loop that refines a value until a test passes, and ref-cell updates.
 * divBy and lerp take the arithmetic operators themselves as curried functions, so one body serves
 * any type that supplies them. clamp checks its bounds once and returns a ClampFunc closure, which
 * is then applied to each value.
 */
using System;
using FSharpPlus.Control;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

/// <summary>
/// A hodge-podge of common predicates and the like.
/// </summary>
[AutoOpen]
[CompilationMapping(SourceConstructFlags.Module)]
public static class Common
{
    public const double Pi = Math.PI;
    public const double Tau = 2.0 * Math.PI;

    /// <summary>The value when it is one of the options ("one of these" match), else None.</summary>
    public static FSharpOption<T> oneOf<T>(FSharpList<T> options, T value) =>
        ListModule.Contains(value, options) ? FSharpOption<T>.Some(value) : null;

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Pair
    {
        public static FSharpList<T> toList<T>(T a, T b) => FSharpList<T>.Cons(a, FSharpList<T>.Cons(b, FSharpList<T>.Empty));
    }

    [CompilationArgumentCounts(new int[]
    {
        1,
        1
    })]
    public static FSharpFunc<a, a> clamp<a>(a lower, a upper)
    {
        // Equal bounds pass and give a function that always returns that bound; only an upper
        // bound strictly below lower throws.
        bool flag = LanguagePrimitives.HashCompare.GenericLessThanIntrinsic<a>(upper, lower);
        if (flag)
        {
            throw new ArgumentException("Upper bound should be greater or equal to smaller", "upper");
        }
        return new ClampFunc<a>(lower, upper);
    }

    [CompilationArgumentCounts(new int[]
    {
        1,
        1,
        1
    })]
    public static u refine<u>(FSharpFunc<u, bool> condition, FSharpFunc<u, u> proc, u state)
    {
        // The test runs before each step, so a state that already meets the condition is returned
        // untouched, and a condition that never holds loops forever.
        while (!condition.Invoke(state))
        {
            var newCondition = condition;
            var newProc = proc;
            state = proc.Invoke(state);
            proc = newProc;
            condition = newCondition;
        }

        return state;
    }

    [CompilationArgumentCounts(new int[]
    {
        1,
        1
    })]
    public static c divBy<a, b, c>(FSharpFunc<b, FSharpFunc<a, c>> op_Division, a divisor, b value)
    {
        // The value is passed first and the divisor second, so divisor 2 and value 10 give 10 / 2
        // = 5.
        return FSharpFunc<b, a>.InvokeFast<c>(op_Division, value, divisor);
    }

    [CompilationArgumentCounts(new int[]
    {
        1,
        1
    })]
    public static void update<T>(FSharpRef<T> @this, FSharpFunc<T, T> fn)
    {
        @this.contents = fn.Invoke(@this.contents);
    }

    [CompilationArgumentCounts(new int[]
    {
        1,
        1
    })]
    public static a updateWith<T, a>(FSharpRef<T> @this, FSharpFunc<T, Tuple<T, a>> fn)
    {
        // fn returns the new contents paired with a result; the first item is stored back and the
        // second is returned.
        Tuple<T, a> tuple = fn.Invoke(@this.contents);
        a item = tuple.Item2;
        T item2 = tuple.Item1;
        @this.contents = item2;
        return item;
    }

    [CompilationArgumentCounts(new int[]
    {
        1,
        1,
        1
    })]
    public static f lerp<a, b, c, d, e, f>(FSharpFunc<e, FSharpFunc<d, f>> op_Addition, FSharpFunc<b, FSharpFunc<a, e>> op_Multiply, FSharpFunc<c, FSharpFunc<d, b>> op_Subtraction, a amount, c dest, d @this)
    {
        // Computes (dest - this) * amount + this: from 2 toward 10 with amount 0.25, the gap 8
        // scales to 2, plus 2 gives 4; amount 0 gives this and amount 1 gives dest.
        b b_ = FSharpFunc<c, d>.InvokeFast<b>(op_Subtraction, dest, @this);
        e e_ = FSharpFunc<b, a>.InvokeFast<e>(op_Multiply, b_, amount);
        return FSharpFunc<e, d>.InvokeFast<f>(op_Addition, e_, @this);
    }

    [Serializable]
    internal sealed class ClampFunc<a> : FSharpFunc<a, a>
    {
        public a lower;
        public a upper;

        internal ClampFunc(a lower, a upper)
        {
            this.lower = lower;
            this.upper = upper;
        }

        /// <summary>
        /// Caps at upper first, then raises to lower, so with bounds 0..10, 15 gives 10 and -3
        /// gives 0. An input that is not comparable to either bound (such as NaN) compares false
        /// both times, so the result is lower.
        /// </summary>
        public override a Invoke(a x)
        {
            a capped = LanguagePrimitives.HashCompare.GenericLessThanIntrinsic<a>(upper, x) ? upper : x;
            return LanguagePrimitives.HashCompare.GenericLessThanIntrinsic<a>(lower, capped) ? capped : lower;
        }
    }
}
