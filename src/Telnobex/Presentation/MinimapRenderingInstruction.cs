/*
 * An immutable record of one minimap rectangle: integer tile position and size, a float depth and
 * a colour. The constructor sets every field, and nothing changes them afterwards.
 */
using VecI = Telnobex.Common.DomainTypes.VecI;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation {
    /// <summary>One rectangle on the minimap, in tiles: top-left, size, depth and colour.</summary>
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
    public struct MinimapRenderingInstruction {
        /// <summary>
        /// The fields are internal and readonly, so code outside the assembly can build instances
        /// but not read or alter them.
        /// </summary>
        internal readonly VecI pos;
        internal readonly VecI size;
        internal readonly float depth;
        internal readonly XnaColor color;

        public MinimapRenderingInstruction(VecI pos, VecI size, float depth, XnaColor color) {
            this.pos = pos;
            this.size = size;
            this.depth = depth;
            this.color = color;
        }
    }
}
