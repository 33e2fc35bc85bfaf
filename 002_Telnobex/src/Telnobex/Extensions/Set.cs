using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Telnobex.Extensions
{
    public static class Set
    {
        public static bool hasCommonElement<T>(FSharpSet<T> other, FSharpSet<T> @this)
        {
            // Returns false when @this is empty; stops at the first shared element.
            return SetModule.Exists(FSharpFunc<T, bool>.FromConverter((T set) => other.Contains<T>(set)), @this);
        }
    }
}
