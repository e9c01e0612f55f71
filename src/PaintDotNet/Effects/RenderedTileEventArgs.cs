using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Represents arguments for an event raised when tiles have been rendered.
    /// </summary>
    internal sealed class RenderedTileEventArgs
        : EventArgs
    {
        /// <summary>
        /// Stored as given, without copying; callers should not mutate the list afterwards.
        /// </summary>
        private readonly IReadOnlyList<RectInt32> renderedRegion;
        /// <summary>
        /// Gets the region of pixels that were rendered.
        /// </summary>
        public IReadOnlyList<RectInt32> RenderedRegion => renderedRegion;

        /// <summary>
        /// Counts tiles completed so far, so it runs toward TileCount rather than being a
        /// zero-based position.
        /// </summary>
        private readonly int tileNumber;
        /// <summary>
        /// Gets the number of tiles that have been rendered so far.
        /// </summary>
        public int TileNumber => tileNumber;

        private readonly int tileCount;
        /// <summary>
        /// Gets the total number of tiles to render.
        /// </summary>
        public int TileCount => tileCount;

        /// <summary>
        /// Initializes a new <see cref="RenderedTileEventArgs"/> instance.
        /// </summary>
        /// <param name="renderedRegion">The rendered <see cref="RectInt32"/>.</param>
        /// <param name="tileCount">The total number of tiles that need to be rendered.</param>
        /// <param name="tileNumber">The index of the rendered region.</param>
        public RenderedTileEventArgs(
            IReadOnlyList<RectInt32> renderedRegion,
            int tileCount,
            int tileNumber)
        {
            this.renderedRegion = renderedRegion;
            this.tileCount = tileCount;
            this.tileNumber = tileNumber;
        }
    }
}
