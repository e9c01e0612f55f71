/*
 * Holds one piece of content with its content and target colour profiles, and sets up the shared
 * state that rendering draws on: a lock, a reference to the content, a fixed array of softly held
 * hardware contexts, two concurrent queues for per-thread contexts, and a Win32 critical section.
 * GetHardwareContext hands out hardware contexts round-robin under the lock. It reuses a slot's
 * context only while that context is still alive and matches the requested GPU choice. Every
 * hardware or per-thread software context copies the parent's content and four profiles when it is
 * built.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Gpu;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using PaintDotNet.Threading;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PaintDotNet.Tools.Move;

/// <summary>
/// The construction half: the content and its colour profiles, the round-robin slots of hardware
/// contexts (held softly, one per processor), and the per-thread contexts' constructors.
/// </summary>
internal sealed partial class TransformedContentContext
{
    public TransformedContentContext(
        IBitmapSource content,
        IColorProfile contentColorProfile,
        IColorProfile contentColorProfileLinear,
        IColorProfile targetColorProfile,
        IColorProfile targetColorProfileLinear)
    {
        this.Content = content;
        this.ContentColorProfile = contentColorProfile;
        this.ContentColorProfileLinear = contentColorProfileLinear;
        this.TargetColorProfile = targetColorProfile;
        this.TargetColorProfileLinear = targetColorProfileLinear;

        this.sync = new Lock();
        this.contentRef = content.CreateRef();
        // One slot per processor, never fewer than one, so the modulo in GetHardwareContext never
        // divides by zero; with 8 processors the slots are 0 through 7, and up to eight hardware
        // contexts can be held at once.
        this.softHardwareContexts = new SoftReference<HardwareContext>?[Math.Max(1, Environment.ProcessorCount)];
        this.perThreadHardwareContextCache = new ConcurrentQueue<PerThreadHardwareContext>();
        this.perThreadSoftwareContextCache = new ConcurrentQueue<PerThreadSoftwareContext>();
        this.softwareSync = new Win32CriticalSection();
    }

    /// <summary>
    /// The next slot's hardware context when it is still alive and made for this GPU choice;
    /// otherwise a new one on the current adapter takes the slot.
    /// </summary>
    private HardwareContext GetHardwareContext(GpuChoice gpuChoice)
    {
        using (sync.EnterScope())
        {
            // The index moves on every call, whether or not the slot is reused, so consecutive
            // callers land on different slots; with 4 slots and an index of 3, this call uses slot
            // 3 and the next uses (3 + 1) % 4 = 0.
            int index = hardwareContextIndex;
            hardwareContextIndex = (index + 1) % softHardwareContexts.Length;

            // An empty slot, a context already collected, or one made for another GPU choice all
            // fall through to building a replacement.
            if (softHardwareContexts[index] is { } softContext
                && softContext.TryGetTarget(out HardwareContext? existingContext)
                && existingContext.GpuChoice == gpuChoice)
            {
                return existingContext;
            }

            // The replacement takes the parent's dxgiAdapter as its preferred adapter and
            // overwrites whatever the slot held.
            HardwareContext hardwareContext = new HardwareContext(this, gpuChoice, dxgiAdapter);
            softHardwareContexts[index] = new SoftReference<HardwareContext>(hardwareContext);
            return hardwareContext;
        }
    }

    private sealed partial class HardwareContext
    {
        public HardwareContext(TransformedContentContext parentContext, GpuChoice gpuChoice, IDxgiAdapter? preferredHardwareAdapter)
        {
            ParentContext = parentContext;
            GpuChoice = gpuChoice;

            this.factory = Direct2DFactory.UseFinalizable();
            this.content = parentContext.Content;
            this.contentColorProfile = parentContext.ContentColorProfile;
            this.contentColorProfileLinear = parentContext.ContentColorProfileLinear;
            this.targetColorProfile = parentContext.TargetColorProfile;
            this.targetColorProfileLinear = parentContext.TargetColorProfileLinear;

            // One tile of the recommended hardware edge; the buffered context grows for a larger
            // destination.
            int tileEdge = 1 << GetRecommendedTileEdgeLog2(true);
            // The device context and the buffer both use Pbgra32; if GetRecommendedTileEdgeLog2
            // returns 8, the starting size is 256 by 256.
            this.bufferedDeviceContext = new BufferedDeviceContext(
                this.factory.Ref,
                new SizeInt32(tileEdge, tileEdge),
                CreateDeviceContextParameters(DevicePixelFormats.Pbgra32, true, preferredHardwareAdapter),
                DevicePixelFormats.Pbgra32);

            // The drawer gets the same content and four profiles that were just copied from the
            // parent.
            this.contentDrawer = new TransformedContentDrawer(
                this.content,
                this.contentColorProfile,
                this.contentColorProfileLinear,
                this.targetColorProfile,
                this.targetColorProfileLinear);
        }
    }

    private sealed partial class PerThreadSoftwareContext
    {
        /// <summary>
        /// Unlike the hardware context, this one takes only a factory ticket and the parent's
        /// content and profiles, and builds no device context or drawer here.
        /// </summary>
        public PerThreadSoftwareContext(TransformedContentContext parentContext)
            : base(parentContext)
        {
            this.factoryTicket = Direct2DFactory.UseFinalizable();
            this.content = parentContext.Content;
            this.contentColorProfile = parentContext.ContentColorProfile;
            this.contentColorProfileLinear = parentContext.ContentColorProfileLinear;
            this.targetColorProfile = parentContext.TargetColorProfile;
            this.targetColorProfileLinear = parentContext.TargetColorProfileLinear;
        }
    }
}
