/*
 * Helper functions over the integer vector type: applying one function to both parts, an inclusive
 * bounds test, reading the parts, a diagonal test, Euclidean distance, and conversion from a
 * floating-point vector. Each function returns a new value and leaves its input unchanged.
 */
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
            return new DomainTypes.VecI(arg00.Invoke(arg10.x), arg00.Invoke(arg10.y));
        }

        [CompilationArgumentCounts(new int[]
        {
            1,
            1,
            1
        })]
        public static bool inRect(DomainTypes.VecI min, DomainTypes.VecI max, DomainTypes.VecI value)
        {
            // Both bounds are inclusive. With min (0,0) and max (2,2), the point (2,0) is inside
            // and (3,1) is not.
            return (value.x >= min.x && value.x <= max.x) && (value.y >= min.y && value.y <= max.y);
        }

        public static int getX(DomainTypes.VecI @this)
        {
            return @this.x;
        }

        public static int getY(DomainTypes.VecI @this)
        {
            return @this.y;
        }

        public static Tuple<int, int> toPair(DomainTypes.VecI @this)
        {
            // The tuple holds x first, then y.
            return new Tuple<int, int>(@this.x, @this.y);
        }

        public static bool isDiagonal(DomainTypes.VecI @this)
        {
            // True only when both parts are non-zero: (1, -1) is diagonal, (0, 2) is not.
            return !(@this.x == 0 || @this.y == 0);
        }

        [CompilationArgumentCounts(new int[]
        {
            1,
            1
        })]
        public static float distance(DomainTypes.VecI other, DomainTypes.VecI @this)
        {
            // Swapping the arguments gives the same result, because each part of the difference is
            // squared.
            DomainTypes.VecI dist = other - @this;
            float f;
            int num = dist.x;
            int num2 = num * num;
            num = dist.y;
            f = num2 + num * num;
            // Example: from (1,2) to (4,6) the difference is (3,4), the squares sum to 25, and the
            // distance is 5.
            return (float) Math.Sqrt(f);
        }

        public static DomainTypes.VecI fromVector2(Vector2 @this)
        {
            // Casting truncates toward zero, so (-1.7, 2.9) becomes (-1, 2).
            return new DomainTypes.VecI((int) @this.X, (int) @this.Y);
        }
    }
}
