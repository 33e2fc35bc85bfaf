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

        /// <summary>Some () when the set holds the item (an active pattern), else None.</summary>
        public static FSharpOption<Microsoft.FSharp.Core.Unit> contains<T>(T item, FSharpSet<T> @this) =>
            @this.Contains(item) ? FSharpOption<Microsoft.FSharp.Core.Unit>.Some(null) : null;

        /// <summary>Some () when the set holds every item of the list, else None.</summary>
        public static FSharpOption<Microsoft.FSharp.Core.Unit> containsAll<T>(FSharpList<T> items, FSharpSet<T> @this) =>
            ListModule.ForAll(FSharpFunc<T, bool>.FromConverter(@this.Contains), items) ? FSharpOption<Microsoft.FSharp.Core.Unit>.Some(null) : null;
    }
}
