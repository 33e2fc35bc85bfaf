/*
 * Models a cooldown as an immutable pair of full duration and time still remaining, with a mutable
 * wrapper that swaps in new pairs. CooldownCoreModule holds the pure steps: create starts with
 * nothing remaining, update counts down by a time step without going below zero, and trigger runs
 * a producer only when nothing remains and then resets remaining to the full duration. Cooldown
 * keeps one core in a field and replaces it on Set and Trigger, so that field must hold a core
 * before either is called. CooldownCore supplies value equality, hashing and ordering.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Behavior
{
    [Serializable]
    public sealed class CooldownCore : IEquatable<CooldownCore>, IStructuralEquatable, IComparable<CooldownCore>, IComparable, IStructuralComparable
    {
        internal double DurationSeconds;
        internal double RemainingSeconds;

        public double Duration
        {
            get { return DurationSeconds; }
        }

        public double Remaining
        {
            get { return RemainingSeconds; }
        }

        public CooldownCore(double duration, double remaining)
        {
            DurationSeconds = duration;
            RemainingSeconds = remaining;
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CooldownCore, string>>(
                new PrintfFormat<FSharpFunc<CooldownCore, string>, Microsoft.FSharp.Core.Unit, string, string, CooldownCore>("%+A")).Invoke(this);
        }

        /// <summary>
        /// The three plain tests settle every pair of ordinary numbers, so the comparer is reached
        /// only when a NaN makes all three fail.
        /// </summary>
        private static int CompareValues(IComparer comp, double x, double y)
        {
            if (x < y) return -1;
            if (x > y) return 1;
            if (x == y) return 0;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, x, y);
        }

        public int CompareTo(CooldownCore obj)
        {
            return CompareTo(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((CooldownCore)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            // A non-null argument of another type makes this cast throw InvalidCastException.
            var other = (CooldownCore)obj;
            if (other == null)
            {
                // A null other always ranks below this instance.
                return 1;
            }

            // Duration decides first and remaining only breaks ties; for example (5, 1) against
            // (5, 3) ties on duration and then gives -1 from the remaining step.
            int result = CompareValues(comp, DurationSeconds, other.DurationSeconds);
            if (result != 0)
            {
                return result;
            }

            return CompareValues(comp, RemainingSeconds, other.RemainingSeconds);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // Folds remaining first and then duration into the accumulator. On the first step hash
            // is 0, so the shift terms add nothing and the result is the constant plus remaining's
            // hash.
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, RemainingSeconds) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, DurationSeconds) + ((hash << 6) + (hash >> 2)));
            return hash;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Uses ==, so a NaN field never matches, even against another NaN.
            return obj is CooldownCore other
                && DurationSeconds == other.DurationSeconds
                && RemainingSeconds == other.RemainingSeconds;
        }

        public bool Equals(CooldownCore obj)
        {
            // Unlike the comparer overload, double.Equals counts NaN as equal to NaN, so two cores
            // that both hold NaN are equal here.
            return obj != null
                && DurationSeconds.Equals(obj.DurationSeconds)
                && RemainingSeconds.Equals(obj.RemainingSeconds);
        }

        public override bool Equals(object obj)
        {
            return obj is CooldownCore other && Equals(other);
        }
    }

    [Serializable]
    public class Cooldown
    {
        internal CooldownCore cooldown;

        public void Set(double newRemaining)
        {
            CooldownCore current = cooldown;
            // Keeps the duration and sends the new remaining time through Common.clamp with bounds
            // zero and the current duration.
            cooldown = new CooldownCore(
                current.DurationSeconds,
                global::Common.clamp<double>(0d, current.DurationSeconds).Invoke(newRemaining));
        }

        /// <summary>
        /// Runs f and restarts the cooldown when it is ready; otherwise gives None.
        /// </summary>
        public FSharpOption<T> Trigger<T>(FSharpFunc<Microsoft.FSharp.Core.Unit, T> f)
        {
            // When the cooldown is not ready, trigger hands back the same core and a None result,
            // so the stored field is unchanged.
            var result = CooldownCoreModule.trigger(f, cooldown);
            cooldown = result.Item1;
            return result.Item2;
        }
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class CooldownCoreModule
    {
        /// <summary>
        /// Starts ready: nothing remains.
        /// </summary>
        public static CooldownCore create(double duration) => new CooldownCore(duration, 0.0);

        /// <summary>
        /// Example: remaining 0.3 with dt 0.5 gives Math.Max(0, -0.2) = 0, so the cooldown is
        /// ready. The duration is carried over untouched.
        /// </summary>
        public static CooldownCore update(double dt, CooldownCore c) => new CooldownCore(c.DurationSeconds, Math.Max(0.0, c.RemainingSeconds - dt));

        /// <summary>
        /// When nothing remains, runs the producer and sets the remaining time to the full duration.
        /// </summary>
        public static Tuple<CooldownCore, FSharpOption<T>> trigger<T>(FSharpFunc<Microsoft.FSharp.Core.Unit, T> producer, CooldownCore c) =>
            c.RemainingSeconds <= 0.0
                ? Tuple.Create(new CooldownCore(c.DurationSeconds, c.DurationSeconds), FSharpOption<T>.Some(producer.Invoke(null)))
                : Tuple.Create<CooldownCore, FSharpOption<T>>(c, null);
    }
}
