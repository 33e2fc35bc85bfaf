/*
 * Queues one frame's draw requests from callers: sprites, fog sprites, texts, screen and world
 * paths, per-layer models and minimap pixels. Begin must run first, because it syncs the
 * resolution with the viewport and stores the camera that drawSprite, drawText and drawModel use
 * to place things. Those helpers turn queued items into SpriteBatch or BasicEffect draws and count
 * each drawn sprite, text and model. SetMinimap and the MinimapResolution setter keep the minimap
 * textures sized to the tile grid and upload the colours.
 */
using System;
using System.Linq;
using Telnobex.Extensions;
using Telnobex.Geometry;
using static Telnobex.Presentation.DomainTypes;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.FSharp.Control;
using Telnobex.Common;
using Telnobex.Common.IL;
using Telnobex.IL;
using Microsoft.FSharp.Collections;
using Telnobex.Presentation.IL;
using Vec = Telnobex.Geometry.DomainTypes.Vec;
using VecI = Telnobex.Common.DomainTypes.VecI;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;
using XnaColor = Microsoft.Xna.Framework.Color;


namespace Telnobex.Presentation {
    public partial class Renderer : IDisposable {
        internal GraphicsDevice graphicsDevice;
        internal SpriteBatchPool batches;

        internal VecI resolution;

        /// <summary>
        /// Draw appends here; fog sprites queued by DrawFog are kept apart in fogSprites.
        /// </summary>
        internal ReusableList<Sprite> sprites = new ReusableList<Sprite>(100_000);
        internal ReusableList<Sprite> fogSprites = new ReusableList<Sprite>(100_000);

        internal ReusableList<Text> texts = new ReusableList<Text>(1_000);
        internal ReusableList<Path> paths = new ReusableList<Path>(1_000);
        internal ReusableList<MinimapRenderingInstruction> minimapPixels =
            new ReusableList<MinimapRenderingInstruction>(1_000_000);

        /// <summary>
        /// Stays None until DrawMinimap(pos, size) runs; each call replaces the previous target, so
        /// only the latest one is kept.
        /// </summary>
        internal FSharpOption<Tuple<VecI, VecI>> minimapDrawTarget;
        
        internal Texture2D dummyTexture;

        internal DomainTypes.Camera camera;

        /// <summary>
        /// Incremented once by each call of drawSprite, drawText and drawModel, and read through
        /// RenderInstructionCount.
        /// </summary>
        internal int renderInstructionCount;

        public void Draw(DomainTypes.Sprite sprite) {
            sprites.Add(sprite);
        }

        public void DrawFog(DomainTypes.Sprite sprite) {
            fogSprites.Add(sprite);
        }

        public void Draw(DomainTypes.Text text) {
            texts.Add(text);
        }

        public void Draw(ScreenPath path) {
            screenPaths.Add(path);
        }

        public void Draw(DomainTypes.Path path) {
            paths.Add(path);
        }

        public void Draw(float layer, Model model, Vec pos, double rotation, XnaColor color) {
            // The entry for this layer key holds a list as its second item, so models are queued
            // per layer.
            var (_, list) = layers.Item(layer);
            list.Add(new Tuple<Model, Vec, double, XnaColor>(model, pos, rotation, color));
        }

        internal RenderTarget2D fogLayer;
        internal RenderTarget2D minimapLayer;
        /// <summary>
        /// SetMinimap compares against this to skip rebuilding the base minimap when the tiles have
        /// not changed.
        /// </summary>
        internal DateTime lastTilesModifiedAt;
        internal Texture2D minimapBaseRender;
        internal Texture2D minimapShroud;
        internal Texture2D minimapFog;

        public void DrawMinimap(VecI pos, VecI size) {
            minimapDrawTarget = FSharpOption<Tuple<VecI, VecI>>.Some(new Tuple<VecI, VecI>(pos, size));
        }

        public void DrawMinimap(VecI pos, VecI size, float depth, XnaColor color) {
            // Each axis is clamped to at least 1, so a size of (0, 3) becomes (1, 3) and no pixel
            // has zero size.
            minimapPixels.Add(new MinimapRenderingInstruction(pos, new VecI(Math.Max(size.x, 1), Math.Max(size.y, 1)), depth, color));
        }

        public void SetMinimap(DateTime tilesModifiedAt, bool[,] tiles , XnaColor[] shroud, XnaColor[] fog) {
            // The base render is rebuilt only when the timestamp differs, but shroud and fog are
            // uploaded on every call.
            if (!(lastTilesModifiedAt == tilesModifiedAt)) {
                lastTilesModifiedAt = tilesModifiedAt;
                // The resolution is set before SetData so the textures match the tile grid. Shroud
                // and fog textures are a quarter of it per axis, so 256×128 tiles give 64×32.
                MinimapResolution = new VecI(tiles.GetLength(0), tiles.GetLength(1));
                var minimapColours = SeqModule.ToArray(SeqModule.Map(FSharpFunc<Tuple<VecI, bool>, XnaColor>.FromConverter(values =>
                    (values.Item2) ? new XnaColor(20, 20, 20, 255) : new XnaColor(40, 40, 40, 255)),
                    Array2D.enumerate(tiles)));
                minimapBaseRender.SetData(minimapColours);
            }
            
            minimapShroud.SetData(shroud);
            minimapFog.SetData(fog);
        }

        public VecI MinimapResolution {
            get => new VecI(minimapLayer.Width, minimapLayer.Height);
            set {
                // Textures are recreated only when the size changes. Integer division means a
                // width of 10 gives quarter textures 2 wide.
                if (!new VecI(minimapLayer.Width, minimapLayer.Height).Equals(value)) {
                    minimapLayer = new RenderTarget2D(graphicsDevice, value.x, value.y, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
                    minimapBaseRender = new Texture2D(graphicsDevice, value.x, value.y);
                    minimapShroud.Dispose();
                    minimapShroud = new Texture2D(graphicsDevice, value.x / 4, value.y / 4);
                    minimapFog.Dispose();
                    minimapFog = new Texture2D(graphicsDevice, value.x / 4, value.y / 4);
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation, so callers must cast to IDisposable to release the
        /// batches, textures and render targets.
        /// </summary>
        void IDisposable.Dispose() {
            ((IDisposable)batches).Dispose();
            dummyTexture.Dispose();
            circleTexture.Dispose();
            ((IDisposable)layers).Dispose();
            fogLayer.Dispose();
            minimapLayer.Dispose();
            minimapShroud.Dispose();
            minimapFog.Dispose();
        }

        public void Begin(DomainTypes.Camera newCamera) {
            // Reads the viewport each frame, so a window resize is picked up before anything is
            // drawn with the new camera.
            setResolution(getResolution());
            camera = newCamera;
        }

        internal VecI getResolution() {
            var viewport = graphicsDevice.Viewport;
            return new VecI(viewport.Width, viewport.Height);
        }

        internal void setResolution(VecI newResolution) {
            // The resolution field, the layers' size and the fog target change only when the
            // viewport size differs. The old fog target is disposed before it is replaced.
            if (!layers.Resolution.Equals(newResolution)) {
                resolution = newResolution;
                layers.Resolution = resolution;
                fogLayer.Dispose();
                fogLayer = new RenderTarget2D(graphicsDevice, resolution.x, resolution.y, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
            }
        }

        public int RenderInstructionCount => renderInstructionCount;

        internal void drawSprite(SpriteBatch batch, DomainTypes.Sprite sprite) {
            var (targetPos, targetSize) = Detail.posAndSize(camera, resolution, sprite.spriteTarget);
            // With a destination rectangle, SpriteBatch puts the origin point at the rectangle's
            // position, so targetPos marks the sprite's centre and rotation is about that centre.
            var topLeft = targetPos;
            // Whole textures use their full size as the source. Sheet frames use a source
            // rectangle of one frame. White circles use the circle texture, anything else the dummy
            // texture.
            var (texture, size, sourceRectMaybe) = sprite.spriteImage is SpriteImage.Texture texturedSprite 
                ? new Tuple<Texture2D, Vec, Nullable<Rectangle>>(texturedSprite.item, Extensions.Texture2D.size(texturedSprite.item), null)
                : sprite.spriteImage is SpriteImage.Frame partedSprite 
                    ? ((Func<Tuple<Texture2D, Vec, Nullable<Rectangle>>>)(() => {
                        var (spriteSheet, spriteSheetPos) = (partedSprite.item1, partedSprite.item2);
                        // Frame (2, 1) on a sheet of 32×32 frames starts at (64, 32) and gives the
                        // source rectangle 64, 32, 32, 32.
                        var start = new VecI(spriteSheetPos.x * spriteSheet.sheetFrameSize.x,
                            spriteSheetPos.y * spriteSheet.sheetFrameSize.y);
                        var rect = new Rectangle(start.x, start.y, spriteSheet.sheetFrameSize.x, spriteSheet.sheetFrameSize.y);
                        return new Tuple<Texture2D, Vec, Nullable<Rectangle>>(spriteSheet.sheetTexture,
                            spriteSheet.sheetFrameSize.toDouble(),
                            rect);
                    }))()
                    : sprite.spriteImage.IsWhiteCircle
                        ? new Tuple<Texture2D, Vec, Nullable<Rectangle>>(circleTexture, Extensions.Texture2D.size(circleTexture), null)
                        : new Tuple<Texture2D, Vec, Nullable<Rectangle>>(dummyTexture, Extensions.Texture2D.size(dummyTexture), null);
            // The origin is measured in source pixels, so for a frame it is half the frame size,
            // not half the sheet.
            var origin = (0.5 * size).toXNA();
            renderInstructionCount++;
            batch.Draw(
                texture,
                new Rectangle((int)Math.Round(topLeft.x), (int)Math.Round(topLeft.y),
                    (int)Math.Round(targetSize.x),
                    (int)Math.Round(targetSize.y)),
                sourceRectMaybe,
                sprite.spriteColor,
                (float)sprite.spriteRotation,
                origin,
                SpriteEffects.None,
                sprite.spriteLayer);
        }

        internal void drawText(SpriteBatch batch, DomainTypes.Text text) {
            // Only the position is used; the origin is zero, so targetPos is the text's top-left
            // corner, and the scale is the same on both axes.
            var (targetPos, _) = Detail.posAndSize(camera, resolution, text.textTarget);
            renderInstructionCount++;
            batch.DrawString(
                text.textFont,
                text.textMessage,
                targetPos.toXNA(),
                text.textColor,
                0,
                Vec.Zero.toXNA(),
                new Vector2(text.textScale, text.textScale),
                SpriteEffects.None,
                text.textLayer);
        }

        internal void drawScreenPath(SpriteBatch batch, ScreenPath path) {
            // Pairwise turns points [a, b, c] into edges (a, b) and (b, c), so a path with fewer
            // than two points draws nothing.
            SeqModule.Iterate(FSharpFunc<Tuple<VecI, VecI>, Microsoft.FSharp.Core.Unit>.FromConverter(edge => {
                var (start, end) = edge;
                // The integer screen coordinates are passed as start x, end x, start y, end y.
                Detail.drawLine(dummyTexture.toXNA(), batch, start.x, end.x, start.y, end.y, path.screenPathColor, path.screenPathLayer);
                return null;
            }), SeqModule.Pairwise(path.screenPathPoints));
        }

        internal void drawPath(SpriteBatch batch, DomainTypes.Path path) {
            SeqModule.Iterate(FSharpFunc<Tuple<Vec, Vec>, Microsoft.FSharp.Core.Unit>.FromConverter(edge => {
                var (start, end) = edge;
                Detail.drawLine(dummyTexture.toXNA(), batch, start, end, path.pathColor, path.pathLayer);
                return null;
            }), SeqModule.Pairwise(path.pathPoints));
        }

        internal void drawModel(Model model, Vec pos, double rotation, XnaColor color) {
            renderInstructionCount++;
            float x = (float)pos.x;
            // The world y and the camera offset's y are both negated, so the two stay consistent
            // on the flipped axis.
            float y = (float)-pos.y;

            var scale = (float)camera.viewScale;

            float screenX = (float)camera.viewOffset.x * scale;
            // The extra term shifts the view by 0.115 of the height, for example 124.2 at a height
            // of 1080.
            float screenY = (float)camera.viewOffset.y * scale * -1 - resolution.y * ((1 - 0.77f) / 2);


            var view = Matrix.CreateLookAt(new Vector3(screenX, screenY, 1000), new Vector3(screenX, screenY, 0), Vector3.UnitY);
            // The orthographic projection covers the whole resolution and looks down from z = 1000
            // toward z = 0.
            var projection = Matrix.CreateOrthographic(resolution.x, resolution.y, -100, 10000);
            var rotationMat = Matrix.CreateRotationZ((float)-rotation);
            // XNA multiplies row vectors left to right: the model is rotated, scaled by 200, moved
            // to its position, then scaled by the view scale. The position is therefore scaled as
            // well, matching screenX and screenY, which were also multiplied by scale.
            var world = rotationMat * Matrix.CreateScale(200) * Matrix.CreateTranslation(new Vector3(x, y, 0)) * Matrix.CreateScale(scale);

            foreach (var mesh in model.Meshes) {
                foreach (var meshEffect in mesh.Effects) {
                    // Effects that are not a BasicEffect are skipped and keep their own matrices
                    // and colours.
                    if (!(meshEffect is BasicEffect effect)) {
                        continue;
                    }
                    effect.World = world;
                    effect.View = view;
                    effect.Projection = projection;

                    effect.AmbientLightColor = XnaColor.White.ToVector3();

                    effect.Alpha = 1;

                    effect.DiffuseColor = color.ToVector3();
                }
                mesh.Draw();
            }
            
            model.Draw(world, view, projection);
        }
    }
}
