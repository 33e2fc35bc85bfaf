/*
 * Moves a point from one vector to another over a duration in seconds. init starts progress at
 * zero, update adds each frame's time, get applies the easing to the clamped fraction, and
 * complete reports when progress reaches the duration.
 */
using Microsoft.FSharp.Core;
using Vec = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Presentation {
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class TweenedVec {
        [CompilationArgumentCounts(new int[] {1, 1, 1})]
        public static DomainTypes.TweenedVec init(double duration, Vec from, Vec to) => new DomainTypes.TweenedVec(from, to, 0.0, duration);

        /// <summary>Progress counts seconds, like duration.</summary>
        [CompilationArgumentCounts(new int[] {1, 1})]
        public static DomainTypes.TweenedVec update(double dt, DomainTypes.TweenedVec @this) =>
            new DomainTypes.TweenedVec(@this.tweenOld, @this.tweenDest, @this.tweenProgress + dt, @this.tweenDuration);

        /// <summary>The eased point between old and dest; past the duration it stays at dest.</summary>
        [CompilationArgumentCounts(new int[] {1, 1})]
        public static Vec get(FSharpFunc<double, double> easing, DomainTypes.TweenedVec @this) =>
            (@this.tweenDest - @this.tweenOld) * easing.Invoke(System.Math.Min(1.0, @this.tweenProgress / @this.tweenDuration)) + @this.tweenOld;

        /// <summary>
        /// update never clamps progress, so once this is true it stays true; get caps the fraction
        /// at 1 on its own, e.g. duration 2 and progress 0.5 give 0.25, so linear easing from (0,0)
        /// to (8,4) yields (2,1).
        /// </summary>
        public static bool complete(DomainTypes.TweenedVec @this) => @this.tweenProgress >= @this.tweenDuration;
    }
}
