/*
 * Hands out one SpriteBatch per pass index on the given graphics device. Batches are created
 * lazily and kept for all later frames until the pool is disposed, which disposes each batch it
 * made.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Telnobex.Presentation {
    /// <summary>The SpriteBatches a frame's passes use, one per pass index, made on first use and kept.</summary>
    public sealed class SpriteBatchPool : IDisposable {
        internal readonly GraphicsDevice graphicsDevice;
        internal readonly List<SpriteBatch> batches = new List<SpriteBatch>();

        public SpriteBatchPool(GraphicsDevice graphicsDevice) {
            this.graphicsDevice = graphicsDevice;
        }

        public SpriteBatch Item(int pass) {
            // Fills every missing index up to pass, so Item(2) on an empty pool creates three
            // batches and returns the last one.
            while (batches.Count <= pass) {
                batches.Add(new SpriteBatch(graphicsDevice));
            }
            return batches[pass];
        }

        /// <summary>
        /// Explicit implementation, so callers reach it through IDisposable or a using statement.
        /// </summary>
        void IDisposable.Dispose() {
            foreach (var batch in batches) {
                batch.Dispose();
            }
        }
    }
}
