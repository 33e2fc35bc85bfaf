using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Extensions
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class List
    {
        public static FSharpOption<T> tryPickRandom<T>(Common.DomainTypes.IRandom random, FSharpList<T> list) =>
            list.IsEmpty ? null : FSharpOption<T>.Some(ListModule.Item(random.Int(0, list.Length), list));

        /// <summary>The list with the element at index replaced by f of it.</summary>
        public static FSharpList<T> mapAt<T>(int index, FSharpFunc<T, T> f, FSharpList<T> list) =>
            ListModule.MapIndexed(FuncConvert.FromFunc<int, T, T>((i, x) => i == index ? f.Invoke(x) : x), list);

        /// <summary>The list with the element at index replaced by value.</summary>
        public static FSharpList<T> set<T>(int index, T value, FSharpList<T> list) =>
            mapAt(index, FSharpFunc<T, T>.FromConverter(_ => value), list);

        /// <summary>
        /// The removals and additions that turn old into new, keeping the longest run of elements
        /// that similar pairs up. Indices count the old elements before each change, so the
        /// changes apply to the old list when taken last to first.
        /// </summary>
        public static IEnumerable<DomainTypes.DiffResult<B>> diff<A, B>(FSharpList<A> old, FSharpList<B> @new, FSharpFunc<A, FSharpFunc<B, bool>> similar)
        {
            A[] a = ListModule.ToArray(old);
            B[] b = ListModule.ToArray(@new);
            var same = new bool[a.Length, b.Length];
            var lcs = new int[a.Length + 1, b.Length + 1];
            for (int i = a.Length - 1; i >= 0; i--)
                for (int j = b.Length - 1; j >= 0; j--)
                {
                    same[i, j] = FSharpFunc<A, B>.InvokeFast(similar, a[i], b[j]);
                    lcs[i, j] = same[i, j] ? lcs[i + 1, j + 1] + 1 : Math.Max(lcs[i + 1, j], lcs[i, j + 1]);
                }
            var changes = new List<DomainTypes.DiffResult<B>>();
            int x = 0, y = 0;
            while (x < a.Length || y < b.Length)
            {
                if (x < a.Length && y < b.Length && same[x, y] && lcs[x, y] == lcs[x + 1, y + 1] + 1) { x++; y++; }
                else if (y < b.Length && (x == a.Length || lcs[x, y + 1] >= lcs[x + 1, y])) changes.Add(DomainTypes.DiffResult<B>.NewAdded(x, b[y++]));
                else changes.Add(DomainTypes.DiffResult<B>.NewRemoved(x++));
            }
            return changes;
        }
    }
}
