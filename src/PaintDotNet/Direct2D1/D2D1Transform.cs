/*
 * Wraps a native Direct2D ID2D1Transform so managed code can ask how rectangles map between the
 * transform's inputs and its output. Each public method first acquires a SelfHandle, which checks
 * that the wrapper is not disposed and keeps it reachable until the method ends. The method then
 * converts RectInt32 values to native RECTs and makes the native call inside the EnterFactoryLock
 * scope. ThrowOnError turns a failing HRESULT into an exception, and the results are converted
 * back before they reach the caller.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1Transform>]
    internal partial class D2D1Transform
        : D2D1TransformNode,
        ITransform
    {
        /// <summary>
        /// Stores the pointer through the base constructor as an ID2D1TransformNode. SelfHandle
        /// later casts it back to ID2D1Transform, which is valid because ID2D1Transform derives
        /// from that node interface.
        /// </summary>
        public unsafe D2D1Transform(ID2D1Transform* pObject)
            : base((ID2D1TransformNode*)pObject)
        {
        }

        /// <summary>
        /// Asks the transform for its output rectangle and the opaque part of it, given one
        /// rectangle and one opaque sub-rectangle per input. Both spans must be the same length,
        /// and that length is the input count passed to the native call.
        /// </summary>
        public unsafe void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            // Acquired before the argument check, so a disposed wrapper fails first even when the
            // spans differ in length.
            using var selfHandle = AcquireSelfHandle();

            if (inputRects.Length != inputOpaqueSubRects.Length)
            {
                // For example, two input rects with one opaque sub-rect throw here, before any
                // native buffer is allocated.
                ExceptionUtil.ThrowArgumentException();
            }

            using NativeAlloc<RECT> inputRectsNative = NativeAlloc.New<RECT>(inputRects.Length, true);
            // The native method reads RECT arrays, so each RectInt32 is copied into a native
            // buffer that the using declaration owns until the method ends.
            WindowsUtil.ConvertToRECTs(inputRects, inputRectsNative);

            using NativeAlloc<RECT> inputOpaqueSubRectsNative = NativeAlloc.New<RECT>(inputOpaqueSubRects.Length, true);
            WindowsUtil.ConvertToRECTs(inputOpaqueSubRects, inputOpaqueSubRectsNative);

            RECT outputRectNative;
            RECT outputOpaqueSubRectNative;
            // Only the native call runs inside the factory lock scope; the conversions before and
            // after it happen outside.
            using (var multithread = EnterFactoryLock())
            {
                selfHandle.pD2D1Transform->MapInputRectsToOutputRect(
                    inputRectsNative,
                    inputOpaqueSubRectsNative,
                    (uint)inputRects.Length,
                    &outputRectNative,
                    &outputOpaqueSubRectNative).ThrowOnError();
            }

            // Reached only after ThrowOnError has passed, so a failed call never assigns native
            // data to the out parameters.
            outputRect = (RectInt32)__cast(outputRectNative);
            outputOpaqueSubRect = (RectInt32)__cast(outputOpaqueSubRectNative);
        }

        /// <summary>
        /// Maps an invalidated rectangle on one input to the output area it invalidates.
        /// </summary>
        public unsafe void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            using var selfHandle = AcquireSelfHandle();

            RECT invalidOutputRectNative;
            using (var multithread = EnterFactoryLock())
            {
                // The checked cast rejects negative indices: -1 throws OverflowException instead
                // of wrapping to 4294967295.
                selfHandle.pD2D1Transform->MapInvalidRect(
                    checked((uint)inputIndex),
                    (RECT)__cast(invalidInputRect),
                    &invalidOutputRectNative).ThrowOnError();
            }

            invalidOutputRect = (RectInt32)__cast(invalidOutputRectNative);
        }

        /// <inheritdoc/>
        public unsafe void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            using var selfHandle = AcquireSelfHandle();

            RECT outputRectNative = (RECT)__cast(outputRect);

            // Pins the caller's span so the native call writes RECTs straight into it. For an
            // empty span the pointer is null and the count passed is 0.
            fixed (RectInt32* pInputRects = &inputRects.GetPinnableReference())
            {
                using (var multithread = EnterFactoryLock())
                {
                    selfHandle.pD2D1Transform->MapOutputRectToInputRects(
                        &outputRectNative,
                        (RECT*)pInputRects,
                        (uint)inputRects.Length).ThrowOnError();

                    // The native call leaves RECT data in the caller's buffer. It is converted in
                    // place, with the same memory as source and destination, before the caller
                    // reads it as RectInt32.
                    WindowsUtil.ConvertToRectInt32s(
                        (RECT*)pInputRects,
                        pInputRects,
                        inputRects.Length);
                }
            }
        }

        /// <summary>
        /// Members take this with a using declaration, so the handle's Dispose runs when the member
        /// returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// A stack-only guard. Its constructor checks that the wrapper is not disposed, and Dispose
        /// calls GC.KeepAlive so the wrapper stays reachable while its raw pointer is in use.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1Transform self;

            public unsafe ID2D1Transform* pD2D1Transform
            {
                // Returns the stored pointer without adding a reference, so it is only meant to be
                // used while the handle keeps the wrapper alive.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1Transform*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1Transform self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }
    }
}
