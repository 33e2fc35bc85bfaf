/*
 * Lists the keys of an F# map by enumerating its key-value pairs, which come in the map's key
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Extensions
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Map
    {
        public static IEnumerable<K> keys<K, V>(FSharpMap<K, V> map) => map.Select(kv => kv.Key);
    }
}
