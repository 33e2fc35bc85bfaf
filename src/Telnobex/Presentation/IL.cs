namespace Telnobex.Presentation.IL {
    public static class Texture2DExtensions {
        /// <summary>The MonoGame texture itself, as the line drawing takes it.</summary>
        public static Microsoft.Xna.Framework.Graphics.Texture2D toXNA(this Microsoft.Xna.Framework.Graphics.Texture2D @this) => @this;
    }
}
