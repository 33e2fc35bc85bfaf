/*
 * Converts a geometry vector to a MonoGame Vector2, narrowing doubles to floats.
 */
namespace Telnobex.IL {
    public static class VecExtensions {
        public static Microsoft.Xna.Framework.Vector2 toXNA(this Geometry.DomainTypes.Vec @this) => new Microsoft.Xna.Framework.Vector2((float)@this.x, (float)@this.y);
    }
}
