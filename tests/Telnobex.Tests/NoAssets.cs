using Microsoft.Xna.Framework.Graphics;
using VecI = Telnobex.Common.DomainTypes.VecI;

namespace Telnobex.Tests
{
    /// <summary>Assets for tests that draw nothing: units and nodes only keep them.</summary>
    sealed class NoAssets : Presentation.DomainTypes.IResourceManager
    {
        public Texture2D Texture(string name) => null;
        public SpriteFont Font(string name) => null;
        public Model Model(string name) => null;
        public Presentation.DomainTypes.SpriteSheet SpriteSheet(string name) =>
            new Presentation.DomainTypes.SpriteSheet(null, new VecI(1, 1), new VecI(1, 1));
    }
}
