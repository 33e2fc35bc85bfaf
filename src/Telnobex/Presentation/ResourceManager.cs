// The game ships no art, so this resource manager makes every asset a blank placeholder at run
// time with the program's GraphicsDevice, cached by name: a small white texture, a font whose
// glyphs are blank cells over such a texture, a sprite sheet over a white texture, and a model
// that is one flat square of ground covering a whole 400 by 400 chunk. The HUD's frame art
// ("UI/UI-Background", "-Shadow", "-Overlay") is laid over the whole screen, so its placeholder
// is clear: a white one would hide the world.
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static Telnobex.Presentation.DomainTypes;
using VecI = Telnobex.Common.DomainTypes.VecI;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation {
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public class ResourceManager : IResourceManager {
        internal readonly GraphicsDevice graphicsDevice;
        internal readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
        internal readonly Dictionary<string, SpriteFont> fonts = new Dictionary<string, SpriteFont>();
        internal readonly Dictionary<string, Model> models = new Dictionary<string, Model>();
        internal readonly Dictionary<string, SpriteSheet> sheets = new Dictionary<string, SpriteSheet>();

        public ResourceManager(GraphicsDevice graphicsDevice) {
            this.graphicsDevice = graphicsDevice;
        }

        internal Texture2D white(int width, int height) => filled(width, height, XnaColor.White);

        internal Texture2D filled(int width, int height, XnaColor colour) {
            var texture = new Texture2D(graphicsDevice, width, height);
            texture.SetData(Enumerable.Repeat(colour, width * height).ToArray());
            return texture;
        }

        internal static T cached<T>(Dictionary<string, T> cache, string name, System.Func<T> make) {
            if (!cache.TryGetValue(name, out var asset)) {
                asset = make();
                cache[name] = asset;
            }
            return asset;
        }

        Texture2D IResourceManager.Texture(string name) => cached(textures, name, () =>
            filled(16, 16, name.StartsWith("UI/UI-") ? XnaColor.Transparent : XnaColor.White));

        /// <summary>Every printable ASCII character is a 6x10 cell (space is empty), 8 apart, 14 to a line; others show as '?'.</summary>
        SpriteFont IResourceManager.Font(string name) => cached(fonts, name, () => {
            var chars = Enumerable.Range(32, 95).Select(c => (char)c).ToList();
            var glyphs = chars.Select(c => c == ' ' ? Rectangle.Empty : new Rectangle(0, 0, 6, 10)).ToList();
            var cropping = chars.Select(_ => new Rectangle(0, 2, 6, 10)).ToList();
            var kerning = chars.Select(_ => new Vector3(1f, 6f, 1f)).ToList();
            return new SpriteFont(white(16, 16), glyphs, cropping, chars, 14, 0f, kerning, '?');
        });

        /// <summary>8 by 4 frames of 16x16 pixels.</summary>
        SpriteSheet IResourceManager.SpriteSheet(string name) =>
            cached(sheets, name, () => new SpriteSheet(white(128, 64), new VecI(16, 16), new VecI(8, 4)));

        /// <summary>
        /// One mesh, "Ground", of two triangles over model space -1..1 in X and Y (what
        /// WorldMap.absoluteToWorld and Renderer.drawModel take for a whole chunk), wound
        /// clockwise as seen from the camera.
        /// </summary>
        Model IResourceManager.Model(string name) => cached(models, name, () => {
            var vertices = new VertexBuffer(graphicsDevice, VertexPositionNormalTexture.VertexDeclaration, 4, BufferUsage.None);
            vertices.SetData(new[] { new Vector2(-1f, -1f), new Vector2(1f, -1f), new Vector2(1f, 1f), new Vector2(-1f, 1f) }
                .Select(p => new VertexPositionNormalTexture(new Vector3(p, 0f), Vector3.UnitZ, (p + Vector2.One) / 2f)).ToArray());
            var indices = new IndexBuffer(graphicsDevice, IndexElementSize.SixteenBits, 6, BufferUsage.None);
            indices.SetData(new short[] { 0, 2, 1, 0, 3, 2 });
            var part = new ModelMeshPart { VertexBuffer = vertices, IndexBuffer = indices, NumVertices = 4, PrimitiveCount = 2 };
            var mesh = new ModelMesh(graphicsDevice, new List<ModelMeshPart> { part }) { Name = "Ground" };
            part.Effect = new BasicEffect(graphicsDevice);
            var bone = new ModelBone { Name = name, Transform = Matrix.Identity };
            bone.AddMesh(mesh);
            mesh.ParentBone = bone;
            return new Model(graphicsDevice, new List<ModelBone> { bone }, new List<ModelMesh> { mesh }) { Root = bone };
        });
    }
}
