using System;
using Microsoft.FSharp.Core;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Presentation {
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Camera {
        /// <summary>
        /// The camera offset sits at the centre of the upper 77% of the screen, above the HUD, the
        /// same point Renderer.drawModel centres on; one world unit is viewScale pixels.
        /// </summary>
        internal static Vec viewCentre(VecI resolution) => new Vec(resolution.x / 2.0, resolution.y * 0.77 / 2.0);

        [CompilationArgumentCounts(new int[] {1, 1, 1})]
        public static Vec screenToWorld(VecI screenPos, VecI resolution, DomainTypes.Camera camera) =>
            (Geometry.DomainTypes.toVec(screenPos) - viewCentre(resolution)) * (1.0 / camera.viewScale) + camera.viewOffset;

        [CompilationArgumentCounts(new int[] {1, 1, 1, 1})]
        public static Tuple<Vec, Vec> screenToWorldRect(VecI topLeft, VecI bottomRight, VecI resolution, DomainTypes.Camera camera) =>
            new Tuple<Vec, Vec>(screenToWorld(topLeft, resolution, camera), screenToWorld(bottomRight, resolution, camera));
    }
}
