/*
 * Keeps one full-screen render target per depth value, each paired with a list of models to draw
 * at that depth; each entry holds a model, a Vec, a double and a colour. Item finds or creates a
 * layer, callers add to its list, and enumeration yields depth, target and list triples. Clear
 * empties the lists but keeps the targets. Setting Resolution replaces every target with one of
 * the new size and keeps the lists, and Dispose releases the targets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using FSharpPlus;
using XnaColor = Microsoft.Xna.Framework.Color;

namespace Telnobex.Presentation
{
    using static Geometry.DomainTypes;

    [Serializable]
    public partial class FullScreenLayers : IEnumerable<Tuple<float, RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>>, IDisposable
    {
        /// <summary>
        /// Size of every target this object creates, with x as width and y as height.
        /// </summary>
        internal Common.DomainTypes.VecI resolution;
        /// <summary>Per depth: a full-screen target and the models queued for it this frame.</summary>
        internal Dictionary<float, Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>> layers = new Dictionary<float, Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>>();
        internal GraphicsDevice graphicsDevice;

        public FullScreenLayers(GraphicsDevice graphicsDevice, Common.DomainTypes.VecI resolution)
        {
            this.graphicsDevice = graphicsDevice;
            this.resolution = resolution;
        }

        public Common.DomainTypes.VecI Resolution
        {
            get => resolution;
            set
            {
                // An equal value returns early, so assigning the same resolution keeps the
                // existing targets.
                if (!resolution.Equals(value))
                {
                    resolution = value;
                    Dictionary<float, Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>> layersNew = new Dictionary<float, Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>>();
                    foreach (var layer in layers)
                    {
                        var (texture, lst) = layer.Value;
                        // The old target is disposed before its replacement is built, and the same
                        // list object carries over, so queued models survive a resize.
                        texture.Dispose();
                        layersNew[layer.Key] = new Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>(new RenderTarget2D(graphicsDevice, resolution.x, resolution.y, false, default, DepthFormat.Depth24), lst);
                    }
                    layers = layersNew;
                }
            }
        }

        public Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>> Item(float depth)
        {
            // Depths match exactly as float keys, so 0.5f and 0.5001f get separate layers.
            if (layers.TryGetValue(depth, out var x))
                return x;
            var l = new List<Tuple<Model, Vec, double, XnaColor>>();
            var m = new RenderTarget2D(graphicsDevice, resolution.x, resolution.y, false, default, DepthFormat.Depth24);
            layers[depth] = new Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>(m, l);
            // The returned tuple is a new object, but it shares the stored target and list, so
            // models added to its Item2 land in the layer.
            return new Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>(m, l);
        }

        public void Dispose()
        {
           ((IDisposable)this).Dispose();
        }

        public void Clear()
        {
            // Only the model lists are emptied, and the targets stay allocated for reuse.
            foreach(Tuple<RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>> kvp in layers.Values)
                kvp.Item2.Clear();
        }

        void System.IDisposable.Dispose()
        {
            foreach (var kvp in layers)
            {
                kvp.Value.Item1.Dispose();
            }
        }

        IEnumerator<Tuple<float, RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>> IEnumerable<Tuple<float, RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>>.GetEnumerator()
        {
            // Triples come in dictionary order, which is not sorted by depth.
            return layers.Select(keyValue => { var depth = keyValue.Key; var (texture, objs) = keyValue.Value; return new Tuple<float, RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>(depth, texture, objs); }).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Tuple<float, RenderTarget2D, List<Tuple<Model, Vec, double, XnaColor>>>>)this).GetEnumerator();
        }
    }
}
