using System;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;

namespace Telnobex.Common
{
    /// <summary>
    /// Extensions for <see cref="DomainTypes.VecI"/> type.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class VecI
    {
        /// <summary>
        /// Applies the same function to the X and Y parts, in that order.
        /// </summary>
        [CompilationArgumentCounts(new int[]
        {
            1,
            1
        })]
        public static DomainTypes.VecI map(FSharpFunc<int, int> arg00, DomainTypes.VecI arg10)
        {
            return new DomainTypes.VecI(arg00.Invoke(arg10.buh), arg00.Invoke(arg10.bui));
        }

        [CompilationArgumentCounts(new int[]
        {
            1,
            1,
            1
        })]
        public static bool inRect(DomainTypes.VecI min, DomainTypes.VecI max, DomainTypes.VecI value)
        {
            return (value.buh >= min.buh && value.buh <= max.buh) && (value.bui >= min.bui && value.bui <= max.bui);
        }

        public static int getX(DomainTypes.VecI @this)
        {
            return @this.buh;
        }

        public static int getY(DomainTypes.VecI @this)
        {
            return @this.bui;
        }

        public static Tuple<int, int> toPair(DomainTypes.VecI @this)
        {
            return new Tuple<int, int>(@this.buh, @this.bui);
        }

        public static bool isDiagonal(DomainTypes.VecI @this)
        {
            // True only when both parts are non-zero: (1, -1) is diagonal, (0, 2) is not.
            return !(@this.buh == 0 || @this.bui == 0);
        }

        [CompilationArgumentCounts(new int[]
        {
            1,
            1
        })]
        public static float distance(DomainTypes.VecI other, DomainTypes.VecI @this)
        {
            DomainTypes.VecI dist = other - @this;
            float f;
            int num = dist.buh;
            int num2 = num * num;
            num = dist.bui;
            f = (float) (num2 + num * num);
            return (float) Math.Sqrt(f);
        }

        public static DomainTypes.VecI fromVector2(Vector2 @this)
        {
            // Casting truncates toward zero, so (-1.7, 2.9) becomes (-1, 2).
            return new DomainTypes.VecI((int) @this.X, (int) @this.Y);
        }
    }
}
