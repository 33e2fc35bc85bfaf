/*
 * Draws a frame from work queued since the previous End. The constructor makes the GPU resources
 * that End reuses: a 1x1 white texture, a 64-pixel disc, the full-screen layer targets, a fog
 * target and 1x1 minimap placeholders. End renders in a fixed order: each model layer into its own
 * target, fog sprites into the fog target, the minimap into its target, then everything onto the
 * back buffer, then world paths through the camera. After that End empties every queue.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static Telnobex.Presentation.DomainTypes;
using VecI = Telnobex.Common.DomainTypes.VecI;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation {
    public partial class Renderer {
        /// <summary>
        /// Starts with 1,000 slots and doubles when full. End draws these in the back-buffer batch,
        /// then clears them.
        /// </summary>
        internal ReusableList<ScreenPath> screenPaths = new ReusableList<ScreenPath>(1_000);
        internal FullScreenLayers layers;
        internal Texture2D circleTexture;

        public Renderer(GraphicsDevice graphicsDevice) {
            this.graphicsDevice = graphicsDevice;
            batches = new SpriteBatchPool(graphicsDevice);
            dummyTexture = new Texture2D(graphicsDevice, 1, 1);
            dummyTexture.SetData(new[] { XnaColor.White });
            // A white disc on transparent, 64 pixels across, for SpriteImage.WhiteCircle.
            circleTexture = new Texture2D(graphicsDevice, 64, 64);
            var disc = new XnaColor[64 * 64];
            for (int i = 0; i < disc.Length; i++) {
                // Integer division gives the row and the remainder gives the column; subtracting
                // 31.5 measures from the texture's centre. Corner pixel 0 gives 31.5²+31.5² =
                // 1984.5, which is over 1024, so it is transparent. Pixel (0, 31) gives
                // 992.25+0.25 = 992.5, so it is white and the disc reaches the edges.
                double dx = i % 64 - 31.5, dy = i / 64 - 31.5;
                disc[i] = dx * dx + dy * dy <= 32 * 32 ? XnaColor.White : XnaColor.Transparent;
            }
            circleTexture.SetData(disc);
            // The fog target and layer targets are sized from this resolution, so End can draw
            // them at the origin without scaling.
            resolution = getResolution();
            layers = new FullScreenLayers(graphicsDevice, resolution);
            fogLayer = new RenderTarget2D(graphicsDevice, resolution.x, resolution.y, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
            // The minimap starts at one tile; SetMinimap resizes it to the map.
            minimapLayer = new RenderTarget2D(graphicsDevice, 1, 1, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
            minimapBaseRender = new Texture2D(graphicsDevice, 1, 1);
            minimapShroud = new Texture2D(graphicsDevice, 1, 1);
            minimapFog = new Texture2D(graphicsDevice, 1, 1);
        }

        /// <summary>
        /// Draws everything queued since the last End, then empties the queues. The model layers,
        /// the fog and the minimap are first drawn into their own targets; then sprites, texts,
        /// screen paths and those targets go to the back buffer in one batch sorted by depth (a
        /// higher depth lands on top), and world paths in a second batch through the camera.
        /// </summary>
        public void End() {
            renderInstructionCount = 0;
            // Each layer is cleared to transparent so that, when composited, only its models cover
            // what lies below.
            foreach (var (target, models) in layers.layers.Values) {
                graphicsDevice.SetRenderTarget(target);
                graphicsDevice.Clear(XnaColor.Transparent);
                // These set depth testing, alpha blending and counter-clockwise culling for the
                // models. Under this culling, the clockwise-wound ground quad stays visible.
                graphicsDevice.DepthStencilState = DepthStencilState.Default;
                graphicsDevice.BlendState = BlendState.AlphaBlend;
                graphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
                foreach (var (model, pos, rotation, color) in models) {
                    drawModel(model, pos, rotation, color);
                }
            }

            // Each pass uses its own pool slot: 0 for fog, 1 for the minimap, 2 for the screen and
            // 3 for world paths.
            var fogBatch = batches.Item(0);
            graphicsDevice.SetRenderTarget(fogLayer);
            graphicsDevice.Clear(XnaColor.Transparent);
            fogBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.LinearClamp);
            for (int i = 0; i < fogSprites.Count; i++) {
                drawSprite(fogBatch, fogSprites[i]);
            }
            fogBatch.End();

            // minimapDrawTarget is reset to null at the end, so the minimap is drawn only in
            // frames that set it again.
            if (minimapDrawTarget != null) {
                // One pixel per tile: the tiles, then fog, shroud and the queued rectangles by depth.
                var minimapBatch = batches.Item(1);
                var whole = new Rectangle(0, 0, minimapLayer.Width, minimapLayer.Height);
                graphicsDevice.SetRenderTarget(minimapLayer);
                graphicsDevice.Clear(XnaColor.Transparent);
                minimapBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.PointClamp);
                // With FrontToBack, a lower depth is drawn first. The tiles sit at 0, fog at 0.5
                // and shroud at 0.55, so queued rectangles above 0.55 appear over the shroud.
                minimapBatch.Draw(minimapBaseRender, whole, null, XnaColor.White, 0f, Vector2.Zero, SpriteEffects.None, 0f);
                minimapBatch.Draw(minimapFog, whole, null, Color.Solarized.Base03, 0f, Vector2.Zero, SpriteEffects.None, 0.5f);
                minimapBatch.Draw(minimapShroud, whole, null, Color.Solarized.Base03, 0f, Vector2.Zero, SpriteEffects.None, 0.55f);
                for (int i = 0; i < minimapPixels.Count; i++) {
                    var pixel = minimapPixels[i];
                    minimapBatch.Draw(dummyTexture, new Rectangle(pixel.pos.x, pixel.pos.y, pixel.size.x, pixel.size.y), null, pixel.color, 0f, Vector2.Zero, SpriteEffects.None, pixel.depth);
                }
                minimapBatch.End();
            }

            // Leaving the targets discards the back buffer, so it is cleared again here.
            graphicsDevice.SetRenderTarget(null);
            graphicsDevice.Clear(Color.background);
            var batch = batches.Item(2);
            batch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.LinearClamp);
            for (int i = 0; i < sprites.Count; i++) {
                drawSprite(batch, sprites[i]);
            }
            for (int i = 0; i < texts.Count; i++) {
                drawText(batch, texts[i]);
            }
            for (int i = 0; i < screenPaths.Count; i++) {
                drawScreenPath(batch, screenPaths[i]);
            }
            // Each layer's target is drawn at a depth equal to its key, so models interleave with
            // sprites by depth.
            foreach (var layer in layers.layers) {
                batch.Draw(layer.Value.Item1, Vector2.Zero, null, XnaColor.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, layer.Key);
            }
            // Fog squares are queued at depth 0.59; together they darken the view by half.
            batch.Draw(fogLayer, Vector2.Zero, null, XnaColor.White * 0.5f, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.59f);
            if (minimapDrawTarget != null) {
                var (pos, size) = minimapDrawTarget.Value;
                // At depth 0.8 the minimap covers the fog. Its one-pixel-per-tile image is
                // stretched to the given rectangle.
                batch.Draw(minimapLayer, new Rectangle(pos.x, pos.y, size.x, size.y), null, XnaColor.White, 0f, Vector2.Zero, SpriteEffects.None, 0.8f);
            }
            batch.End();

            if (paths.Count > 0) {
                var pathBatch = batches.Item(3);
                var centre = Camera.viewCentre(resolution);
                // The view moves the camera offset to the origin, scales, then shifts to the
                // screen centre. With offset (100, 50), scale 2 and centre (640, 360), world (110,
                // 50) becomes (10, 0), then (20, 0), then (660, 360).
                var view = Matrix.CreateTranslation((float)-camera.viewOffset.x, (float)-camera.viewOffset.y, 0f)
                    * Matrix.CreateScale((float)camera.viewScale) * Matrix.CreateTranslation((float)centre.x, (float)centre.y, 0f);
                pathBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null, null, view);
                for (int i = 0; i < paths.Count; i++) {
                    drawPath(pathBatch, paths[i]);
                }
                pathBatch.End();
            }

            // Clearing keeps storage but drops every entry, so callers must queue their drawing
            // again each frame.
            sprites.Clear();
            fogSprites.Clear();
            texts.Clear();
            paths.Clear();
            screenPaths.Clear();
            minimapPixels.Clear();
            layers.Clear();
            minimapDrawTarget = null;
        }
    }
}
