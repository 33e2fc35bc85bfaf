/*
 * Runs a function under a monitor lock on the given object and returns the function's result.
 */
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Telnobex.Common
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Threading
    {
        [CompilationArgumentCounts(new int[]
        {
            1,
            1
        })]
        public static a @lock<a>(object lockobj, FSharpFunc<Microsoft.FSharp.Core.Unit, a> f)
        {
            // The lock is released when f returns and also when it throws.
            lock (lockobj)
            {
                return f.Invoke(null);
            }
        }
    }
}
