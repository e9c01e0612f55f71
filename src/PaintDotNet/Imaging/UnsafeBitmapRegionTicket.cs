/*
 * A stack-only holder for a pixel region together with whatever keeps its memory valid: a pool
 * ticket, a keep-alive handle, or nothing. Dispose clears the region and disposes both holders;
 * the one not supplied is left at its default.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal ref struct UnsafeBitmapRegionTicket<TPixel>
        : IDisposable
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private RegionPtr<TPixel> region;
        private RegionPtrPoolTicket<TPixel> regionPoolTicket;
        private RefHandle<IObjectRef> keepAliveHandle;

        public UnsafeBitmapRegionTicket(RegionPtrPoolTicket<TPixel> regionPoolTicket)
        {
            // The region comes from the pool ticket by explicit conversion, and the ticket is kept
            // so that Dispose can dispose it.
            this.region = (RegionPtr<TPixel>)regionPoolTicket;
            this.regionPoolTicket = regionPoolTicket;
            this.keepAliveHandle = default;
        }

        public UnsafeBitmapRegionTicket(
            RegionPtr<TPixel> region,
            RefHandle<IObjectRef> keepAliveHandle)
        {
            this.region = region;
            this.regionPoolTicket = default;
            this.keepAliveHandle = keepAliveHandle;
        }

        /// <summary>
        /// Only the region is held here; the caller must keep its memory valid for the ticket's
        /// lifetime.
        /// </summary>
        public UnsafeBitmapRegionTicket(RegionPtr<TPixel> region)
        {
            this.region = region;
            this.regionPoolTicket = default;
            this.keepAliveHandle = default;
        }

        public void Dispose()
        {
            // The region is cleared first, so HasRegion reports false after Dispose.
            this.region = default;
            this.regionPoolTicket.Dispose();
            this.keepAliveHandle.Dispose();
        }

        public bool HasRegion => !this.region.IsEmpty;

        public readonly RegionPtr<TPixel> Region => this.region;

        /// <summary>
        /// This lets a ticket be passed wherever a RegionPtr&lt;TPixel&gt; is expected. The in
        /// parameter avoids copying the struct.
        /// </summary>
        public static implicit operator RegionPtr<TPixel>(in UnsafeBitmapRegionTicket<TPixel> ticket) => ticket.Region;
    }
}
