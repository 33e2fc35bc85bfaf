/*
 * Extracts flat triangles from a loaded model by reading its GPU vertex and index buffers back to
 * the CPU. parse groups meshes by name, so meshes sharing a name merge into one layer. For each
 * layer it concatenates the triangles of every part of every mesh. triangles reads one part's
 * positions and indices and drops Z from each corner. parse always returns Some.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using V = Telnobex.Geometry.DomainTypes.Vec;

namespace Telnobex.Geometry
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Model3D
    {
        /// <summary>
        /// The triangles of a model's meshes, flattened to X and Y, one layer per mesh name in the
        /// order the meshes come.
        /// </summary>
        public static FSharpFunc<Model, FSharpOption<IEnumerable<Tuple<string, FSharpList<Tuple<V, V, V>>>>>> parse { get; } =
            FSharpFunc<Model, FSharpOption<IEnumerable<Tuple<string, FSharpList<Tuple<V, V, V>>>>>>.FromConverter(model =>
                FSharpOption<IEnumerable<Tuple<string, FSharpList<Tuple<V, V, V>>>>>.Some(
                    model.Meshes.GroupBy(mesh => mesh.Name)
                        .Select(layer => Tuple.Create(layer.Key, ListModule.OfSeq(layer.SelectMany(mesh => mesh.MeshParts).SelectMany(triangles))))
                        .ToList()));

        static IEnumerable<Tuple<V, V, V>> triangles(ModelMeshPart part)
        {
            var declaration = part.VertexBuffer.VertexDeclaration;
            // First throws when the declaration has no position element; normals, texture
            // coordinates and other vertex data are skipped.
            var position = declaration.GetVertexElements().First(e => e.VertexElementUsage == VertexElementUsage.Position);
            var positions = new Vector3[part.VertexBuffer.VertexCount];
            // Starting at the element's offset and stepping by the vertex stride pulls only the
            // positions out of the interleaved vertices.
            part.VertexBuffer.GetData(position.Offset, positions, 0, positions.Length, declaration.VertexStride);
            // Three indices per triangle: 2 primitives read 6 indices.
            int count = part.PrimitiveCount * 3;
            int[] indices;
            if (part.IndexBuffer.IndexElementSize == IndexElementSize.SixteenBits)
            {
                var shorts = new ushort[count];
                // StartIndex counts indices, not bytes, so the offset is doubled for 16-bit
                // indices and quadrupled below for 32-bit ones.
                part.IndexBuffer.GetData(part.StartIndex * 2, shorts, 0, count);
                indices = shorts.Select(i => (int)i).ToArray();
            }
            else
            {
                indices = new int[count];
                part.IndexBuffer.GetData(part.StartIndex * 4, indices, 0, count);
            }
            V at(int k)
            {
                // VertexOffset is added because the part's indices are relative to its first
                // vertex in the shared buffer.
                var p = positions[part.VertexOffset + indices[k]];
                return new V(p.X, p.Y);
            }
            for (int k = 0; k < count; k += 3)
                yield return Tuple.Create(at(k), at(k + 1), at(k + 2));
        }
    }
}
