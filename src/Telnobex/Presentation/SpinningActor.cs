using Microsoft.FSharp.Core;

namespace Telnobex.Presentation {
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class SpinningActor {
        /// <summary>Turns at its speed (radians per second) while busy; an idle actor holds still.</summary>
        [CompilationArgumentCounts(new int[] {1, 1, 1})]
        public static DomainTypes.SpinningActor update(double dt, bool idle, DomainTypes.SpinningActor @this) =>
            idle ? @this : new DomainTypes.SpinningActor(@this.actorSpeed, @this.actorRotation + @this.actorSpeed * dt, @this.actorTexture);
    }
}
