using PaintDotNet;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using ComObject = PaintDotNet.Interop.ComObject;
using PaintDotNet.Collections.Pooled;
using PaintDotNet.Primitives;
using PaintDotNet.Primitives.Immutable;
using PaintDotNet.Runtime;
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.InteropServices.ObjectiveC;
using System.Threading;
using TerraFX.Interop;
using TerraFX.Interop.Windows;
using TerraFX.Interop.DirectX;
using static TerraFX.Interop.Windows.Windows;
using static PaintDotNet.ComponentModel.__PointerToolkit;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Windows;

namespace PaintDotNet.Direct2D1
{
    [global::PaintDotNet.Interop.ComCallableWrapperImplAttribute<global::TerraFX.Interop.DirectX.ID2D1TransformGraph, global::PaintDotNet.Direct2D1.ITransformGraph>]
    internal unsafe partial struct CD2D1TransformGraphCcw
        : global::TerraFX.Interop.DirectX.ID2D1TransformGraph.Interface,
          global::TerraFX.Interop.Windows.IUnknown.Interface,
          global::TerraFX.Interop.INativeGuid,
          global::PaintDotNet.Interop.IComCallableWrapper<global::PaintDotNet.Direct2D1.ITransformGraph>,
          global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Direct2D1.ITransformGraph>
    {
        private GeneratedFields generatedFields;

        public uint GetInputCount()
        {
            ITransformGraph obj = default;

            try
            {
                obj = this.GetObject();
                var result = obj.InputCount;
                return checked((uint)result);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }

            return 0;
        }

        public HRESULT SetSingleTransformNode(global::TerraFX.Interop.DirectX.ID2D1TransformNode* node)
        {
            global::PaintDotNet.Direct2D1.ITransformGraph obj = default;

            try
            {
                Validate.IsNotNull(node);
                using var node2 = ObjectExtensions.NotNull(ComObjectRef.CreateRef<ITransformNode>(node));
                obj = this.GetObject();
                obj.SetSingleTransformNode(node2);
                return (HRESULT)0;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public HRESULT AddNode(global::TerraFX.Interop.DirectX.ID2D1TransformNode* node)
        {
            global::PaintDotNet.Direct2D1.ITransformGraph obj = default;

            try
            {
                Validate.IsNotNull(node);
                using var node2 = ObjectExtensions.NotNull(ComObjectRef.CreateRef<ITransformNode>(node));
                obj = this.GetObject();
                obj.AddNode(node2);
                return (HRESULT)0;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public HRESULT RemoveNode(global::TerraFX.Interop.DirectX.ID2D1TransformNode* node)
        {
            global::PaintDotNet.Direct2D1.ITransformGraph obj = default;

            try
            {
                Validate.IsNotNull(node);
                using var node2 = ObjectExtensions.NotNull(ComObjectRef.CreateRef<ITransformNode>(node));
                obj = this.GetObject();
                obj.RemoveNode(node2);
                return (HRESULT)0;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public HRESULT SetOutputNode(global::TerraFX.Interop.DirectX.ID2D1TransformNode* node)
        {
            global::PaintDotNet.Direct2D1.ITransformGraph obj = default;

            try
            {
                Validate.IsNotNull(node);
                using var node2 = ObjectExtensions.NotNull(ComObjectRef.CreateRef<ITransformNode>(node));
                obj = this.GetObject();
                obj.SetOutputNode(node2);
                return (HRESULT)0;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public HRESULT ConnectNode(global::TerraFX.Interop.DirectX.ID2D1TransformNode* fromNode, global::TerraFX.Interop.DirectX.ID2D1TransformNode* toNode, uint toNodeInputIndex)
        {
            global::PaintDotNet.Direct2D1.ITransformGraph obj = default;

            try
            {
                Validate.Begin()
                    .IsNotNull(fromNode)
                    .IsNotNull(toNode)
                    .Check();

                using var fromNode2 = ObjectExtensions.NotNull(ComObjectRef.CreateRef<ITransformNode>(fromNode));
                using var toNode2 = ObjectExtensions.NotNull(ComObjectRef.CreateRef<ITransformNode>(toNode));
                obj = this.GetObject();
                obj.ConnectNode(fromNode2, toNode2, checked((int)toNodeInputIndex));
                return (HRESULT)0;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public HRESULT ConnectToEffectInput(uint toEffectInputIndex, global::TerraFX.Interop.DirectX.ID2D1TransformNode* node, uint toNodeInputIndex)
        {
            global::PaintDotNet.Direct2D1.ITransformGraph obj = default;

            try
            {
                Validate.IsNotNull(node);
                using var node2 = ObjectExtensions.NotNull(ComObjectRef.CreateRef<ITransformNode>(node));
                obj = this.GetObject();
                obj.ConnectToEffectInput(checked((int)toEffectInputIndex), node2, checked((int)toNodeInputIndex));
                return (HRESULT)0;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        public void Clear()
        {
            global::PaintDotNet.Direct2D1.ITransformGraph obj = default;

            try
            {
                obj = this.GetObject();
                obj.Clear();
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }
        }

        public HRESULT SetPassthroughGraph(uint effectInputIndex)
        {
            global::PaintDotNet.Direct2D1.ITransformGraph obj = default;

            try
            {
                obj = this.GetObject();
                obj.SetPassthroughGraph(checked((int)effectInputIndex));
                return (HRESULT)0;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }

        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            ComObject.RegisterCcwFactory<CD2D1TransformGraphCcw, ITransformGraph>(global::TerraFX.Interop.Windows.Windows.__uuidof<ID2D1TransformGraph>(), default(ReadOnlySpan<global::System.Guid>));
        }

        static unsafe global::System.Guid* global::TerraFX.Interop.INativeGuid.NativeGuid => NativeGuidHelper.GetIIDPointer<CD2D1TransformGraphCcw>();

        [SkipLocalsInit]
        private static long GetOffsetOfVtblInternalIUnknown()
        {
            CD2D1TransformGraphCcw tmp;
            Unsafe.SkipInit(out tmp);
            return (((nint)(&tmp.generatedFields.vtblInternalIUnknown) - (nint)(&tmp)) / 1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static CD2D1TransformGraphCcw* GetThisFromInternalIUnknownThis(CD2D1TransformGraphCcw* pInternalIUnknownThis)
        {
            return (CD2D1TransformGraphCcw*)((nint)pInternalIUnknownThis - (nint)offsetof_vtblInternalIUnknown);
        }

        public HRESULT Initialize(IUnknown* pUnkOuter, ITransformGraph @object, bool disposeObject)
        {
            generatedFields.vtbl = vtblStatic;
            generatedFields.vtblInternalIUnknown = vtblStaticInternalIUnknown;
            generatedFields.pUnkOuter = pUnkOuter;
            generatedFields.refCount = 0;
            generatedFields.disposeObject = disposeObject;
            if (((nuint)(nint)pUnkOuter) == 0)
            {
                generatedFields.pUnkOuter = GetInternalIUnknown();
            }

            try
            {
                generatedFields.objectHandle = GCHandlePool.Shared.Rent<global::PaintDotNet.Direct2D1.ITransformGraph>(@object, GCHandleType.Normal);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }

            return (HRESULT)0;
        }

        private void FinalRelease()
        {
            try
            {
            }
            catch (Exception ex)
            {
                throw new FailFastException(ex);
            }

            if (generatedFields.disposeObject)
            {
                try
                {
                    ((IDisposable?)GetObject())?.Dispose();
                }
                catch (Exception ex2)
                {
                    throw new FailFastException(ex2);
                }
            }

            GCHandlePool.Shared.Return<global::PaintDotNet.Direct2D1.ITransformGraph>(ref generatedFields.objectHandle, GCHandleType.Normal);
            generatedFields.pUnkOuter = null;
            ComObject.FreeComObject(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private CD2D1TransformGraphCcw* GetThis()
        {
            return (CD2D1TransformGraphCcw*)Unsafe.AsPointer(ref this);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public global::PaintDotNet.Direct2D1.ITransformGraph GetObject()
        {
            return generatedFields.objectHandle.Target;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public HRESULT QueryInterface(System.Guid* riid, void** ppvObject)
        {
            return ((*generatedFields.pUnkOuter)).QueryInterface(riid, ppvObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint AddRef()
        {
            return ((*generatedFields.pUnkOuter)).AddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint Release()
        {
            return ((*generatedFields.pUnkOuter)).Release();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int QueryInterface(CD2D1TransformGraphCcw* pThis, System.Guid* arg1, void** arg2)
        {
            return (int)((*pThis)).QueryInterface(arg1, arg2);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static uint AddRef(CD2D1TransformGraphCcw* pThis)
        {
            return ((*pThis)).AddRef();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static uint Release(CD2D1TransformGraphCcw* pThis)
        {
            return ((*pThis)).Release();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static uint GetInputCount(CD2D1TransformGraphCcw* pThis)
        {
            return ((*pThis)).GetInputCount();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int SetSingleTransformNode(CD2D1TransformGraphCcw* pThis, global::TerraFX.Interop.DirectX.ID2D1TransformNode* arg1)
        {
            return (int)((*pThis)).SetSingleTransformNode(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int AddNode(CD2D1TransformGraphCcw* pThis, global::TerraFX.Interop.DirectX.ID2D1TransformNode* arg1)
        {
            return (int)((*pThis)).AddNode(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int RemoveNode(CD2D1TransformGraphCcw* pThis, global::TerraFX.Interop.DirectX.ID2D1TransformNode* arg1)
        {
            return (int)((*pThis)).RemoveNode(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int SetOutputNode(CD2D1TransformGraphCcw* pThis, global::TerraFX.Interop.DirectX.ID2D1TransformNode* arg1)
        {
            return (int)((*pThis)).SetOutputNode(arg1);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int ConnectNode(CD2D1TransformGraphCcw* pThis, global::TerraFX.Interop.DirectX.ID2D1TransformNode* arg1, global::TerraFX.Interop.DirectX.ID2D1TransformNode* arg2, uint arg3)
        {
            return (int)((*pThis)).ConnectNode(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int ConnectToEffectInput(CD2D1TransformGraphCcw* pThis, uint arg1, global::TerraFX.Interop.DirectX.ID2D1TransformNode* arg2, uint arg3)
        {
            return (int)((*pThis)).ConnectToEffectInput(arg1, arg2, arg3);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static void Clear(CD2D1TransformGraphCcw* pThis)
        {
            ((*pThis)).Clear();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int SetPassthroughGraph(CD2D1TransformGraphCcw* pThis, uint arg1)
        {
            return (int)((*pThis)).SetPassthroughGraph(arg1);
        }

        private static readonly global::TerraFX.Interop.DirectX.ID2D1TransformGraph.Vtbl<CD2D1TransformGraphCcw>* vtblStatic = CreateVtbl();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalAddRef()
        {
            return ((uint)Interlocked.Increment(ref generatedFields.refCount));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint InternalRelease()
        {
            int newRefCount = Interlocked.Decrement(ref generatedFields.refCount);
            if (newRefCount == 0)
            {
                FinalRelease();
            }

            return ((uint)newRefCount);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static int InternalQueryInterface(CD2D1TransformGraphCcw* pInternalIUnknownThis, System.Guid* riid, void** ppvObject)
        {
            return (int)((*GetThisFromInternalIUnknownThis(pInternalIUnknownThis))).InternalQueryInterface(riid, ppvObject);
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static uint InternalAddRef(CD2D1TransformGraphCcw* pInternalIUnknownThis)
        {
            return ((*GetThisFromInternalIUnknownThis(pInternalIUnknownThis))).InternalAddRef();
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
        private static uint InternalRelease(CD2D1TransformGraphCcw* pInternalIUnknownThis)
        {
            return ((*GetThisFromInternalIUnknownThis(pInternalIUnknownThis))).InternalRelease();
        }

        private static readonly global::TerraFX.Interop.Windows.IUnknown.Vtbl<CD2D1TransformGraphCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();

        private static readonly long offsetof_vtblInternalIUnknown = GetOffsetOfVtblInternalIUnknown();

        private struct GeneratedFields
        {
            public global::TerraFX.Interop.DirectX.ID2D1TransformGraph.Vtbl<CD2D1TransformGraphCcw>* vtbl;
            public global::TerraFX.Interop.Windows.IUnknown.Vtbl<CD2D1TransformGraphCcw>* vtblInternalIUnknown;
            public global::TerraFX.Interop.Windows.IUnknown* pUnkOuter;
            public GCHandleT<global::PaintDotNet.Direct2D1.ITransformGraph> objectHandle;
            public bool disposeObject;
            public int refCount;
        }
    }
}
