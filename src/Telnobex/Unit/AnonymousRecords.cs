/*
 * Record classes for anonymous-record shapes. Gauge pairs a current and a maximum value and
 * provides structural equality, hashing and printing. xa only stores its three fields and exposes
 * them as read-only properties.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

/// <summary>
/// The anonymous record {| Cur; Max |} a unit's UI gauges are made of.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class Gauge<A, B> : IEquatable<Gauge<A, B>>, IStructuralEquatable
{
    internal A Cur_;
    internal B Max_;

    public Gauge(A Cur, B Max)
    {
        Cur_ = Cur;
        Max_ = Max;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public A Cur => Cur_;

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public B Max => Max_;

    public override string ToString()
    {
        // Formats the record with the F# %+A printer, which prints its fields.
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<Gauge<A, B>, string>, Unit, string, string, Gauge<A, B>>("%+A")).Invoke(this);
    }

    public int GetHashCode(IEqualityComparer comp)
    {
        int num = 0;
        // Hashes Max first and then folds in Cur, so swapping the two values changes the hash.
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, Max_) + ((num << 6) + (num >> 2)));
        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, Cur_) + ((num << 6) + (num >> 2)));
    }

    public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

    public bool Equals(object obj, IEqualityComparer comp)
    {
        // Comparer-driven equality: both fields must match under comp, with Cur checked before
        // Max.
        return obj is Gauge<A, B> other
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, Cur_, other.Cur_)
            && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, Max_, other.Max_);
    }

    public bool Equals(Gauge<A, B> obj)
    {
        // Typed equality uses F# equivalence-relation equality, under which a floating NaN field
        // equals itself.
        return obj != null
            && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(Cur_, obj.Cur_)
            && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(Max_, obj.Max_);
    }

    /// <summary>
    /// Object equality accepts only a Gauge with the same type arguments.
    /// </summary>
    public override bool Equals(object obj) => obj is Gauge<A, B> other && Equals(other);
}

/// <summary>
/// The anonymous record {| Length; Pos; Rotation |} a tank's leg segments are drawn from.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class xa<A, B, C>
{
    internal A Length_;
    internal B Pos_;
    internal C Rotation_;

    /// <summary>
    /// Stores the three values as given; xa defines no equality or hashing of its own, so instances
    /// compare by reference.
    /// </summary>
    public xa(A Length, B Pos, C Rotation)
    {
        Length_ = Length;
        Pos_ = Pos;
        Rotation_ = Rotation;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public A Length => Length_;

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public B Pos => Pos_;

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public C Rotation => Rotation_;
}
