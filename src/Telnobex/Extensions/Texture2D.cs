/*
 * Gives a MonoGame texture's width and height in pixels as a geometry vector, ready for vector
 * arithmetic.
 */
using Microsoft.FSharp.Core;

namespace Telnobex.Extensions
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Texture2D
    {
        public static Geometry.DomainTypes.Vec size(Microsoft.Xna.Framework.Graphics.Texture2D texture) =>
            new Geometry.DomainTypes.Vec(texture.Width, texture.Height);
    }
}
