namespace Telnobex.Environment
{
    using System;
    using System.Linq;
    using Microsoft.FSharp.Collections;
    using Microsoft.FSharp.Core;
    using Model = Microsoft.Xna.Framework.Graphics.Model;
    using GeometryTypes = Telnobex.Geometry.DomainTypes;
    using Vec = Telnobex.Geometry.DomainTypes.Vec;
    using VecI = Telnobex.Common.DomainTypes.VecI;
    using IResourceManager = Telnobex.Presentation.DomainTypes.IResourceManager;

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class DomainTypes
    {
        /// <summary>
        /// One cave piece of 20 by 20 tiles: its model and turn, the sides it opens on (unit steps
        /// on the chunk grid), its ground tiles and its outline around the chunk centre.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class Chunk
        {
            internal Model model;
            internal double rotation;
            internal FSharpList<VecI> exits;
            internal bool[,] tiles;
            internal FSharpList<Tuple<Vec, Vec>> edges;

            public Chunk(Model model, double rotation, FSharpList<VecI> exits, bool[,] tiles, FSharpList<Tuple<Vec, Vec>> edges)
            {
                this.model = model;
                this.rotation = rotation;
                this.exits = exits;
                this.tiles = tiles;
                this.edges = edges;
            }
        }

        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class ChunkSet
        {
            internal FSharpList<Chunk> chunks;
            internal Chunk square;
            internal Chunk choke;

            public ChunkSet(FSharpList<Chunk> chunks, Chunk square, Chunk choke)
            {
                this.chunks = chunks;
                this.square = square;
                this.choke = choke;
            }

            /// <summary>
            /// The model turned by rotation and scaled to the chunk's 400 units (as Renderer.drawModel
            /// draws it); a tile is ground when its centre lies in a triangle of the first layer.
            /// </summary>
            static Chunk turn(Model model, double rotation, VecI[] exits)
            {
                var toChunk = FSharpFunc<Vec, Vec>.FromConverter(p => Telnobex.Geometry.Vec.rotate(rotation, GeometryTypes.vec(p.X, -p.Y)) * 200d);
                var ground = OptionModule.GetValue(Telnobex.Geometry.Model3D.parse.Invoke(model))
                    .Select(layer => ListModule.Map(FSharpFunc<Tuple<Vec, Vec, Vec>, Tuple<Vec, Vec, Vec>>.FromConverter(tri =>
                        Telnobex.Geometry.Triangle.map(toChunk, tri.Item1, tri.Item2, tri.Item3)), layer.Item2))
                    .First();
                var tiles = Telnobex.Extensions.Array2D.initV(new VecI(20, 20), FSharpFunc<VecI, bool>.FromConverter(pos =>
                {
                    var point = WorldMap.Detail.mapToWorld(pos) - Telnobex.Geometry.Vec.xy(200d);
                    return ground.Any(tri => Telnobex.Geometry.Vec.inTriangle(point, tri.Item1, tri.Item2, tri.Item3));
                }));
                var turned = exits.Select(side => Telnobex.Geometry.Vec.rotate(rotation, GeometryTypes.toVec(side)))
                    .Select(side => new VecI((int)Math.Round(side.X), (int)Math.Round(side.Y)));
                return new Chunk(model, rotation, ListModule.OfSeq(turned), tiles, ListModule.OfSeq(Telnobex.Geometry.Mesh.outline(ground)));
            }

            static FSharpList<Chunk> turns(IResourceManager rm, string name, params VecI[] exits)
            {
                var model = rm.Model(name);
                return ListModule.OfSeq(Enumerable.Range(0, 4).Select(k => turn(model, k * global::Common.Pi / 2d, exits)));
            }

            /// <summary>
            /// Every piece in its four turns; the sides given are those of the unturned model. Ends,
            /// chokes, bends, forks and crosses together open on every set of sides, so any open
            /// position can be closed.
            /// </summary>
            public static ChunkSet create(IResourceManager rm)
            {
                VecI right = new VecI(1, 0), down = new VecI(0, 1), left = new VecI(-1, 0), up = new VecI(0, -1);
                var choke = turns(rm, "Chunk-Choke", left, right);
                var chunks = ListModule.Concat(new[]
                {
                    choke,
                    turns(rm, "Chunk-End", right),
                    turns(rm, "Chunk-Bend", right, down),
                    turns(rm, "Chunk-Fork", left, right, down),
                    turns(rm, "Chunk-Cross", left, right, down, up)
                });
                return new ChunkSet(chunks, turn(rm.Model("Chunk-Square"), 0d, new VecI[0]), choke.Head);
            }
        }
    }
}
