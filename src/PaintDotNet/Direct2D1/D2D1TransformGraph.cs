/*
 * Wraps a native ID2D1TransformGraph, the node graph behind a custom Direct2D effect, so managed
 * code can add, remove, connect and clear nodes and choose the output. Every member acquires a
 * SelfHandle, which checks for disposal and keeps the wrapper reachable. Methods that take an
 * ITransformNode call EnsureFactoryStapledTo on it and fetch its native ID2D1TransformNode through
 * ComObject.GetIUnknown, both before entering the factory lock. Native failures surface through
 * ThrowOnError. Int indices are cast to uint in a checked context, so negative values throw
 * OverflowException.
 */
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1
{
    [ComObjectRefImpl<ID2D1TransformGraph>]
    internal partial class D2D1TransformGraph
        : D2D1ThreadUnsafeObject,
        ITransformGraph
    {
        public unsafe D2D1TransformGraph(ID2D1TransformGraph* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <inheritdoc/>
        public unsafe int InputCount
        {
            get
            {
                using var selfHandle = AcquireSelfHandle();

                using (var multithread = EnterFactoryLock())
                {
                    // The native count is unsigned, and the checked cast makes a count above
                    // int.MaxValue throw OverflowException rather than turn negative.
                    return checked((int)selfHandle.pD2D1TransformGraph->GetInputCount());
                }
            }
        }

        /// <inheritdoc/>
        public unsafe void AddNode(ITransformNode node)
        {
            using var selfHandle = AcquireSelfHandle();

            // Runs on the node before its native pointer is taken, as in every node-taking method
            // of this class.
            EnsureFactoryStapledTo(node);

            // The ComPtr holds the reference written by GetIUnknown and releases it when the
            // method returns, after the graph call has finished with it.
            using var spNode = new ComPtr<ID2D1TransformNode>();
            ComObject.GetIUnknown(node, spNode.GetAddressOf()).ThrowOnError();

            using (var multithread = EnterFactoryLock())
            {
                selfHandle.pD2D1TransformGraph->AddNode(spNode.Get()).ThrowOnError();
            }
        }

        /// <inheritdoc/>
        public unsafe void Clear()
        {
            using var selfHandle = AcquireSelfHandle();

            using (var multithread = EnterFactoryLock())
            {
                // The native Clear returns no HRESULT, so unlike the other calls there is nothing
                // to pass to ThrowOnError.
                selfHandle.pD2D1TransformGraph->Clear();
            }
        }

        /// <inheritdoc/>
        public unsafe void ConnectNode(ITransformNode fromNode, ITransformNode toNode, int toNodeInputIndex)
        {
            using var selfHandle = AcquireSelfHandle();

            // Both endpoints get the same check and lookup as a single node, in order. If the
            // second lookup throws, the first ComPtr is still released by its using declaration.
            EnsureFactoryStapledTo(fromNode);
            EnsureFactoryStapledTo(toNode);

            using var spFromNode = new ComPtr<ID2D1TransformNode>();
            ComObject.GetIUnknown(fromNode, spFromNode.GetAddressOf()).ThrowOnError();

            using var spToNode = new ComPtr<ID2D1TransformNode>();
            ComObject.GetIUnknown(toNode, spToNode.GetAddressOf()).ThrowOnError();

            using (var multithread = EnterFactoryLock())
            {
                // Connects fromNode's output to input toNodeInputIndex of toNode. The checked cast
                // makes a negative index throw before the native call.
                selfHandle.pD2D1TransformGraph->ConnectNode(
                    spFromNode.Get(),
                    spToNode.Get(),
                    checked((uint)toNodeInputIndex)).ThrowOnError();
            }
        }

        /// <inheritdoc/>
        public unsafe void ConnectToEffectInput(int toEffectInputIndex, ITransformNode node, int toNodeInputIndex)
        {
            using var selfHandle = AcquireSelfHandle();

            EnsureFactoryStapledTo(node);

            using var spNode = new ComPtr<ID2D1TransformNode>();
            ComObject.GetIUnknown(node, spNode.GetAddressOf()).ThrowOnError();

            using (var multithread = EnterFactoryLock())
            {
                // The checked expression covers both argument casts, so a negative effect input
                // index or node input index throws OverflowException. For example,
                // toEffectInputIndex -1 never reaches the native call.
                checked(selfHandle.pD2D1TransformGraph->ConnectToEffectInput(
                    (uint)toEffectInputIndex,
                    spNode.Get(),
                    (uint)toNodeInputIndex)).ThrowOnError();
            }
        }

        /// <summary>
        /// Removes a node from the graph after the same factory check and native lookup as AddNode.
        /// </summary>
        public unsafe void RemoveNode(ITransformNode node)
        {
            using var selfHandle = AcquireSelfHandle();

            EnsureFactoryStapledTo(node);

            using var spNode = new ComPtr<ID2D1TransformNode>();
            ComObject.GetIUnknown(node, spNode.GetAddressOf()).ThrowOnError();

            using (var multithread = EnterFactoryLock())
            {
                selfHandle.pD2D1TransformGraph->RemoveNode(spNode.Get()).ThrowOnError();
            }
        }

        /// <summary>
        /// Makes the given node the graph's output after the same factory check and lookup as
        /// AddNode.
        /// </summary>
        public unsafe void SetOutputNode(ITransformNode node)
        {
            using var selfHandle = AcquireSelfHandle();

            EnsureFactoryStapledTo(node);

            using var spNode = new ComPtr<ID2D1TransformNode>();
            ComObject.GetIUnknown(node, spNode.GetAddressOf()).ThrowOnError();

            using (var multithread = EnterFactoryLock())
            {
                selfHandle.pD2D1TransformGraph->SetOutputNode(spNode.Get()).ThrowOnError();
            }
        }

        /// <inheritdoc/>
        public unsafe void SetPassthroughGraph(int effectInputIndex)
        {
            using var selfHandle = AcquireSelfHandle();

            using (var multithread = EnterFactoryLock())
            {
                // Routes the chosen effect input straight through. A negative index throws
                // OverflowException from the checked cast.
                selfHandle.pD2D1TransformGraph->SetPassthroughGraph(checked((uint)effectInputIndex)).ThrowOnError();
            }
        }

        /// <inheritdoc/>
        public unsafe void SetSingleTransformNode(ITransformNode node)
        {
            using var selfHandle = AcquireSelfHandle();

            EnsureFactoryStapledTo(node);

            using var spNode = new ComPtr<ID2D1TransformNode>();
            ComObject.GetIUnknown(node, spNode.GetAddressOf()).ThrowOnError();

            using (var multithread = EnterFactoryLock())
            {
                // The native graph is handed the single node that the factory check and lookup
                // just validated.
                selfHandle.pD2D1TransformGraph->SetSingleTransformNode(spNode.Get()).ThrowOnError();
            }
        }

        /// <summary>
        /// Members take this with a using declaration, so the handle lives until the member
        /// returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// Same guard as in D2D1Transform. Its constructor checks for disposal, and GC.KeepAlive in
        /// Dispose keeps the wrapper reachable while the pointer from
        /// DangerousGetNativeObjectNoAddRef is used.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly D2D1TransformGraph self;

            public unsafe ID2D1TransformGraph* pD2D1TransformGraph
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (ID2D1TransformGraph*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(D2D1TransformGraph self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }
    }
}
