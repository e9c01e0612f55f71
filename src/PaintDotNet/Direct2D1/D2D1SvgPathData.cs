/*
 * Wraps a native Direct2D SVG path data attribute behind ISvgPathData. The attribute holds two
 * parallel arrays, path commands and the float segment data they consume. Members read counts,
 * copy ranges into caller spans, overwrite ranges from caller spans, trim from the end, and build
 * a path geometry. Each call first takes a SelfHandle, which checks for disposal and supplies the
 * native pointer. Span lengths and start indexes pass through checked uint casts, so a negative
 * value throws an OverflowException before any native call is made.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
// using PaintDotNet.Rendering.Imaging;  (no such namespace here: it would hide PaintDotNet.Imaging from the Rendering files that name Imaging.X)
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Numerics.UnsafeNumericCasts;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1SvgPathData>]
    internal class D2D1SvgPathData
        : D2D1SvgAttribute, ISvgPathData
    {
        public unsafe D2D1SvgPathData(ID2D1SvgPathData* pObject)
            : base((ID2D1SvgAttribute*)(PID2D1SvgPathData)pObject)
        {
        }

        public unsafe int CommandsCount
        {
            get
            {
                using var self = AcquireSelfHandle();

                // checked throws an OverflowException if the native count exceeds int.MaxValue.
                return checked((int)self.pD2D1SvgPathData->GetCommandsCount());
            }
        }

        public unsafe int SegmentDataCount
        {
            get
            {
                using var self = AcquireSelfHandle();

                return checked((int)self.pD2D1SvgPathData->GetSegmentDataCount());
            }
        }

        public unsafe IPathGeometry CreatePathGeometry(FillMode fillMode)
        {
            using var self = AcquireSelfHandle();

            using var spPathGeometry = default(ComPtr<ID2D1PathGeometry1>);
            // The fill mode is cast straight to D2D1_FILL_MODE, so FillMode values must match it
            // numerically.
            self.pD2D1SvgPathData->CreatePathGeometry((D2D1_FILL_MODE)fillMode, spPathGeometry.GetAddressOf()).ThrowOnError();
            // NotNull makes a null wrapper an error here rather than a null return.
            return ComObjectRef.CreateRef<IPathGeometry>(spPathGeometry).NotNull();
        }

        /// <summary>
        /// Copies commands.Length commands starting at startIndex in the native array; for example,
        /// a span of 3 with startIndex 2 reads entries 2, 3 and 4.
        /// </summary>
        public unsafe void GetCommands(Span<SvgPathCommand> commands, int startIndex = 0)
        {
            using var self = AcquireSelfHandle();

            fixed (SvgPathCommand* commandsPtr = &commands.GetPinnableReference())
            {
                // Reinterprets the span as D2D1_SVG_PATH_COMMAND values, which requires
                // SvgPathCommand to match that type in size and numbering; a startIndex of -1
                // throws here rather than wrapping to 4294967295.
                self.pD2D1SvgPathData->GetCommands((D2D1_SVG_PATH_COMMAND*)commandsPtr, checked((uint)commands.Length), checked((uint)startIndex)).ThrowOnError();
            }
        }

        public unsafe void GetSegmentData(Span<float> data, int startIndex = 0)
        {
            using var self = AcquireSelfHandle();

            fixed (float* dataPtr = &data.GetPinnableReference())
            {
                self.pD2D1SvgPathData->GetSegmentData(dataPtr, checked((uint)data.Length), checked((uint)startIndex)).ThrowOnError();
            }
        }

        /// <summary>
        /// Removes the given number of commands from the tail; a negative count throws an
        /// OverflowException from the checked cast.
        /// </summary>
        public unsafe void RemoveCommandsAtEnd(int commandsCount)
        {
            using var self = AcquireSelfHandle();

            self.pD2D1SvgPathData->RemoveCommandsAtEnd(checked((uint)commandsCount)).ThrowOnError();
        }

        public unsafe void RemoveSegmentDataAtEnd(int dataCount)
        {
            using var self = AcquireSelfHandle();

            self.pD2D1SvgPathData->RemoveSegmentDataAtEnd(checked((uint)dataCount)).ThrowOnError();
        }

        /// <summary>
        /// Overwrites commands from startIndex onward with the span contents; an empty span pins to
        /// a null pointer with a count of 0.
        /// </summary>
        public unsafe void UpdateCommands(ReadOnlySpan<SvgPathCommand> commands, int startIndex = 0)
        {
            using var self = AcquireSelfHandle();

            fixed (SvgPathCommand* commandsPtr = &commands.GetPinnableReference())
            {
                self.pD2D1SvgPathData->UpdateCommands((D2D1_SVG_PATH_COMMAND*)commandsPtr, checked((uint)commands.Length), checked((uint)startIndex)).ThrowOnError();
            }
        }

        /// <summary>
        /// Same range rules as UpdateCommands, but for the float segment data.
        /// </summary>
        public unsafe void UpdateSegmentData(ReadOnlySpan<float> data, int startIndex = 0)
        {
            using var self = AcquireSelfHandle();

            fixed (float* dataPtr = &data.GetPinnableReference())
            {
                self.pD2D1SvgPathData->UpdateSegmentData(dataPtr, checked((uint)data.Length), checked((uint)startIndex)).ThrowOnError();
            }
        }

        /// <summary>
        /// new hides the base Clone, so callers get the typed ISvgPathData interface.
        /// </summary>
        public new ISvgPathData Clone()
        {
            return base.Clone().CastOrTransferRef<ISvgPathData>();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new SelfHandle(this);

        internal static unsafe D2D1SvgPathData Create(ID2D1SvgPathData* pObject)
        {
            return new D2D1SvgPathData(pObject);
        }

        internal static unsafe D2D1SvgPathData? TryCreate(IUnknown* pUnknown)
        {
            using var spSvgPathData = default(ComPtr<ID2D1SvgPathData>);
            // Returns null instead of throwing when QueryInterface fails; the ComPtr is disposed
            // on exit in either case.
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgPathData>(), (void**)spSvgPathData.GetAddressOf()).SUCCEEDED ? Create(spSvgPathData) : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1SvgPathData* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new Proxies.D2D1SvgPathDataProxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var spSvgPathData = default(ComPtr<ID2D1SvgPathData>);
            return pUnknown->QueryInterface(__uuidof<ID2D1SvgPathData>(), (void**)spSvgPathData.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef, spSvgPathData, proxyOptions) : null;
        }

        /// <summary>
        /// Scoped access to the native pointer; the constructor checks for disposal, and Dispose
        /// keeps the wrapper alive through the native call.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1SvgPathData self;

            public unsafe ID2D1SvgPathData* pD2D1SvgPathData
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1SvgPathData*)(PID2D1SvgPathData)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1SvgPathData self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }
    }
}
