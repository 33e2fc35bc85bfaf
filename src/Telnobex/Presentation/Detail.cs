using System;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Telnobex.IL;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using VecI = Telnobex.Common.DomainTypes.VecI;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation {
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Detail {
        /// <summary>
        /// Where a target lands on screen, in pixels: its position and size. World targets go
        /// through the camera (see Camera.viewCentre); screen targets are already pixels.
        /// </summary>
        [CompilationArgumentCounts(new int[] {1, 1, 1})]
        public static Tuple<Vec, Vec> posAndSize(DomainTypes.Camera camera, VecI resolution, DomainTypes.SpriteTarget target) {
            if (target.IsWorld) {
                var (pos, size) = target.world;
                return new Tuple<Vec, Vec>((pos - camera.viewOffset) * camera.viewScale + Camera.viewCentre(resolution), size * camera.viewScale);
            }
            var (screenPos, screenSize) = target.screen;
            return new Tuple<Vec, Vec>(Geometry.DomainTypes.toVec(screenPos), Geometry.DomainTypes.toVec(screenSize));
        }

        [CompilationArgumentCounts(new int[] {1, 1, 1, 1, 1, 1, 1, 1})]
        public static void drawLine(Texture2D texture, SpriteBatch batch, int x1, int x2, int y1, int y2, XnaColor color, float layer) {
            drawLine(texture, batch, new Vec(x1, y1), new Vec(x2, y2), color, layer);
        }

        /// <summary>A one-unit-thick line from a to b: the 1x1 texture stretched along the segment, at the layer depth.</summary>
        [CompilationArgumentCounts(new int[] {1, 1, 1, 1, 1, 1})]
        public static void drawLine(Texture2D texture, SpriteBatch batch, Vec a, Vec b, XnaColor color, float layer) {
            var edge = b - a;
            batch.Draw(texture, a.toXNA(), null, color, (float)Geometry.Vec.atan(edge), new Vector2(0f, 0.5f),
                new Vector2((float)Geometry.Vec.length(edge), 1f), SpriteEffects.None, layer);
        }
    }
}
