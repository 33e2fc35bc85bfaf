using System;
using System.Collections;
using Microsoft.FSharp.Core;

/// <summary>
/// The anonymous record {| Cur; Max; Queue |} a producer's build panel is drawn from.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class BuildQueueProgress<A, B, C> : IEquatable<BuildQueueProgress<A, B, C>>, IStructuralEquatable
{
    /// <summary>
    /// The fields are hashed and compared with F# generic equality, so nested F# values compare
    /// structurally.
    /// </summary>
    internal A Cur_;
    internal B Max_;
    internal C Queue_;

    public BuildQueueProgress(A Cur, B Max, C Queue)
    {
        Cur_ = Cur;
        Max_ = Max;
        Queue_ = Queue;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public A Cur => Cur_;

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public B Max => Max_;

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public C Queue => Queue_;

    /// <summary>
    /// Mixes the fields in the order Queue, Max, Cur. The shifted sums may overflow and wrap.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
        int num = 0;
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, Queue_) + ((num << 6) + (num >> 2)));
        num = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, Max_) + ((num << 6) + (num >> 2)));
        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, Cur_) + ((num << 6) + (num >> 2)));
    }

    public override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

    /// <summary>
    /// The given comparer decides equality for every field, nested values included.
    /// </summary>
    public bool Equals(object obj, IEqualityComparer comp) =>
        obj is BuildQueueProgress<A, B, C> other
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, Cur_, other.Cur_)
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, Max_, other.Max_)
        && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, Queue_, other.Queue_);

    /// <summary>
    /// ER equality treats NaN as equal to itself, so a record holding NaN still equals itself.
    /// </summary>
    public bool Equals(BuildQueueProgress<A, B, C> obj) =>
        obj != null
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(Cur_, obj.Cur_)
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(Max_, obj.Max_)
        && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(Queue_, obj.Queue_);

    /// <summary>
    /// Null and objects of any other type are never equal.
    /// </summary>
    public override bool Equals(object obj) => obj is BuildQueueProgress<A, B, C> other && Equals(other);
}
