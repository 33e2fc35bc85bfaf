using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Extensions
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Seq
    {
        /// <summary>The element with the smallest key (the first of equals), or None for an empty sequence.</summary>
        public static FSharpFunc<IEnumerable<T>, FSharpOption<T>> tryMinBy<T, K>(FSharpFunc<T, K> projection) =>
            FSharpFunc<IEnumerable<T>, FSharpOption<T>>.FromConverter(source =>
                SeqModule.IsEmpty(source) ? null : FSharpOption<T>.Some(SeqModule.MinBy(projection, source)));

        public static IEnumerable<Tuple<int, T>> enumerate<T>(IEnumerable<T> source) => source.Select((x, i) => Tuple.Create(i, x));

        public static FSharpOption<IEnumerable<T>> tryNotEmpty<T>(IEnumerable<T> source) =>
            SeqModule.IsEmpty(source) ? null : FSharpOption<IEnumerable<T>>.Some(source);

        /// <summary>The head and the rest, or None for an empty sequence.</summary>
        public static FSharpOption<Tuple<T, IEnumerable<T>>> tryHeadTail<T>(IEnumerable<T> source) =>
            SeqModule.IsEmpty(source) ? null : FSharpOption<Tuple<T, IEnumerable<T>>>.Some(Tuple.Create(SeqModule.Head(source), SeqModule.Tail(source)));

        /// <summary>
        /// The element after the first one that matches, wrapping to the head when that one is
        /// last or none matches; None for an empty sequence.
        /// </summary>
        public static FSharpOption<T> tryFindNextOrHead<T>(FSharpFunc<T, bool> predicate, IEnumerable<T> source)
        {
            var next = source.SkipWhile(x => !predicate.Invoke(x)).Skip(1);
            return SeqModule.TryHead(next.Any() ? next : source);
        }

        /// <summary>Each element, followed by what the chooser gives for it when it gives Some.</summary>
        public static IEnumerable<T> intersperseChosen<T>(FSharpFunc<T, FSharpOption<T>> chooser, IEnumerable<T> source)
        {
            foreach (var x in source)
            {
                yield return x;
                var chosen = chooser.Invoke(x);
                if (chosen != null) yield return chosen.Value;
            }
        }
    }
}
