/*
 * Exposes a managed IAnimationStoryboardEventHandler to native code as a COM
 * IUIAnimationStoryboardEventHandler. Native callers reach the struct through one of two vtables:
 * the public one, whose IUnknown methods forward to pUnkOuter, and an internal IUnknown vtable
 * that owns the reference count. With no outer object, pUnkOuter points back at the internal
 * IUnknown, so every AddRef/Release lands in InternalAddRef/InternalRelease. The managed target is
 * kept alive by a pooled GC handle from Initialize until the count drops to zero. At that point
 * FinalRelease optionally disposes the target, returns the handle and frees the struct.
 */
using PaintDotNet;
using PaintDotNet.Animation;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
namespace PaintDotNet.Animation
{
    [global::PaintDotNet.Interop.ComCallableWrapperImpl<global::TerraFX.Interop.Windows.IUIAnimationStoryboardEventHandler, global::PaintDotNet.Animation.IAnimationStoryboardEventHandler>]
    internal partial struct CUIAnimationStoryboardEventHandlerCcw : global::TerraFX.Interop.Windows.IUIAnimationStoryboardEventHandler.Interface, global::TerraFX.Interop.Windows.IUnknown.Interface, global::TerraFX.Interop.INativeGuid, global::PaintDotNet.Interop.IComCallableWrapper<global::PaintDotNet.Animation.IAnimationStoryboardEventHandler>, global::PaintDotNet.Interop.IComGetObject<global::PaintDotNet.Animation.IAnimationStoryboardEventHandler>
    {
        private struct GeneratedFields
        {
            /// <summary>
            /// Public vtable pointer, read by native callers of the
            /// IUIAnimationStoryboardEventHandler interface.
            /// </summary>
            public unsafe global::TerraFX.Interop.Windows.IUIAnimationStoryboardEventHandler.Vtbl<global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw>* vtbl;
            /// <summary>
            /// Second vtable pointer; the address of this field is the internal IUnknown identity,
            /// and the internal thunks subtract its offset to find the struct.
            /// </summary>
            public unsafe global::TerraFX.Interop.Windows.IUnknown.Vtbl<global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw>* vtblInternalIUnknown;
            /// <summary>
            /// Where public QueryInterface/AddRef/Release go: the aggregating outer object, or this
            /// struct's own internal IUnknown when none was given; never left null after
            /// Initialize.
            /// </summary>
            public unsafe global::TerraFX.Interop.Windows.IUnknown* pUnkOuter;
            /// <summary>
            /// Pooled handle that keeps the managed handler reachable while native code holds
            /// references; released in FinalRelease.
            /// </summary>
            public global::PaintDotNet.Runtime.GCHandleT<global::PaintDotNet.Animation.IAnimationStoryboardEventHandler> objectHandle;
            /// <summary>
            /// When true, FinalRelease disposes the managed handler before releasing its handle.
            /// </summary>
            public global::System.Boolean disposeObject;
            /// <summary>
            /// Reference count changed only through Interlocked in InternalAddRef/InternalRelease;
            /// reaching zero triggers FinalRelease.
            /// </summary>
            public global::System.Int32 refCount;
        }
        
        private global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw.GeneratedFields generatedFields;
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe global::TerraFX.Interop.Windows.HRESULT OnStoryboardStatusChanged(global::TerraFX.Interop.Windows.IUIAnimationStoryboard* pStoryboard, global::TerraFX.Interop.Windows.UI_ANIMATION_STORYBOARD_STATUS newStatus, global::TerraFX.Interop.Windows.UI_ANIMATION_STORYBOARD_STATUS previousStatus)
        {
            try
            {
                // The native storyboard is handed over as an IUnknown pointer wrapped in
                // RefCreator, and each status enum is cast to the managed enum, keeping its
                // numeric value.
                this.GetObject().OnStatusChanged(new global::PaintDotNet.Interop.RefCreator<global::PaintDotNet.Animation.IAnimationStoryboard>((global::TerraFX.Interop.Windows.IUnknown*)(global::TerraFX.Interop.Windows.PIUIAnimationStoryboard)pStoryboard), (AnimationStoryboardStatus)newStatus, (AnimationStoryboardStatus)previousStatus);
                return global::TerraFX.Interop.Windows.S.S_OK;
            }
            catch (global::System.Exception __ex)
            {
                // These methods are reached from native code, so no exception may escape; it is
                // recorded in ExceptionTunnel and only its HResult crosses the boundary.
                global::PaintDotNet.Interop.ExceptionTunnel.SetException(__ex);
                return (global::TerraFX.Interop.Windows.HRESULT)__ex.HResult;
            }
        }
        
        public unsafe global::TerraFX.Interop.Windows.HRESULT OnStoryboardUpdated(global::TerraFX.Interop.Windows.IUIAnimationStoryboard* pStoryboard)
        {
            try
            {
                // Same wrapping and exception handling as the status callback, with only the
                // storyboard passed on.
                this.GetObject().OnUpdated(new global::PaintDotNet.Interop.RefCreator<global::PaintDotNet.Animation.IAnimationStoryboard>((global::TerraFX.Interop.Windows.IUnknown*)(global::TerraFX.Interop.Windows.PIUIAnimationStoryboard)pStoryboard));
                return global::TerraFX.Interop.Windows.S.S_OK;
            }
            catch (global::System.Exception __ex)
            {
                global::PaintDotNet.Interop.ExceptionTunnel.SetException(__ex);
                return (global::TerraFX.Interop.Windows.HRESULT)__ex.HResult;
            }
        }
        
        /// <summary>
        /// Runs when the module loads, so the factory is registered before any wrapper for this IID
        /// is requested.
        /// </summary>
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            // Keyed by the IUIAnimationStoryboardEventHandler IID; the default span supplies no
            // extra IIDs.
            global::PaintDotNet.Interop.ComObject.RegisterCcwFactory<global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw, global::PaintDotNet.Animation.IAnimationStoryboardEventHandler>((global::System.Guid)global::TerraFX.Interop.Windows.Windows.__uuidof<global::TerraFX.Interop.Windows.IUIAnimationStoryboardEventHandler>(), default(global::System.ReadOnlySpan<global::System.Guid>));
        }
        
        static unsafe global::System.Guid* global::TerraFX.Interop.INativeGuid.NativeGuid
        {
            // Static interface member that gives callers the IID as a pointer, using the helper.
            get => global::PaintDotNet.Interop.NativeGuidHelper.GetIIDPointer<global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw>();
        }
        
        [global::System.Runtime.CompilerServices.SkipLocalsInit]
        private static unsafe global::System.Int64 GetOffsetOfVtblInternalIUnknown()
        {
            // Uninitialized local used only for its field addresses; no value is read, so SkipInit
            // and SkipLocalsInit avoid zeroing it.
            global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw __this;
            global::System.Runtime.CompilerServices.Unsafe.SkipInit(out __this);
            // Byte distance from the struct start to vtblInternalIUnknown; the pointer difference
            // is already in bytes.
            return ((nint)(&__this.generatedFields.vtblInternalIUnknown) - (nint)(&__this)) / 1;
        }
        
        /// <summary>
        /// Shared by all instances; Initialize copies these pointers into each struct, so the
        /// tables are built once.
        /// </summary>
        private static readonly unsafe global::TerraFX.Interop.Windows.IUIAnimationStoryboardEventHandler.Vtbl<global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw>* vtblStatic = CreateVtbl();
        
        private static readonly unsafe global::TerraFX.Interop.Windows.IUnknown.Vtbl<global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw>* vtblStaticInternalIUnknown = CreateVtblInternalIUnknown();
        
        /// <summary>
        /// Computed once; GetThisFromInternalIUnknownThis relies on it to undo the internal
        /// IUnknown adjustment.
        /// </summary>
        private static readonly global::System.Int64 offsetof_vtblInternalIUnknown = global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw.GetOffsetOfVtblInternalIUnknown();
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static unsafe global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* GetThisFromInternalIUnknownThis(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pInternalIUnknownThis)
        {
            // Native code calls the internal vtable with a pointer to the vtblInternalIUnknown
            // field, not the struct start; subtracting the offset recovers the struct, e.g. with
            // an offset of 8, p maps back to p − 8.
            return (global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw*)((nint)pInternalIUnknownThis - (nint)global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw.offsetof_vtblInternalIUnknown);
        }
        
        /// <summary>
        /// Must run before the struct is used from native code: it installs both vtables, picks the
        /// IUnknown target and pins the managed object by handle.
        /// </summary>
        public unsafe global::TerraFX.Interop.Windows.HRESULT Initialize(global::TerraFX.Interop.Windows.IUnknown* pUnkOuter, global::PaintDotNet.Animation.IAnimationStoryboardEventHandler @object, global::System.Boolean disposeObject)
        {
            this.generatedFields.vtbl = global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw.vtblStatic;
            this.generatedFields.vtblInternalIUnknown = global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw.vtblStaticInternalIUnknown;
            this.generatedFields.pUnkOuter = pUnkOuter;
            // Starts at zero; the count only rises through InternalAddRef, so the first release
            // back to zero runs FinalRelease.
            this.generatedFields.refCount = 0;
            this.generatedFields.disposeObject = disposeObject;
            // A null outer means no aggregation: the struct becomes its own controlling IUnknown,
            // so public IUnknown calls reach the internal count.
            if ((nuint)(nint)pUnkOuter == 0)
            {
                this.generatedFields.pUnkOuter = this.GetInternalIUnknown();
            }
            
            try
            {
                // A Normal handle keeps the target alive without pinning; if renting fails, the
                // vtables and pUnkOuter are already set but no handle is stored.
                this.generatedFields.objectHandle = global::PaintDotNet.Runtime.GCHandlePool.Shared.Rent<global::PaintDotNet.Animation.IAnimationStoryboardEventHandler>(@object, global::System.Runtime.InteropServices.GCHandleType.Normal);
            }
            catch (global::System.Exception __ex)
            {
                global::PaintDotNet.Interop.ExceptionTunnel.SetException(__ex);
                return (global::TerraFX.Interop.Windows.HRESULT)__ex.HResult;
            }
            
            return global::TerraFX.Interop.Windows.S.S_OK;
        }
        
        private unsafe void FinalRelease()
        {
            try
            {
            }
            catch (global::System.Exception __ex)
            {
                // Any failure here ends the process through FailFastException rather than
                // returning to the native Release caller.
                throw new FailFastException(__ex);
            }
            
            // Disposal runs while the handle is still held, since GetObject reads its target
            // through it.
            if (this.generatedFields.disposeObject)
            {
                try
                {
                    ((global::System.IDisposable)this.GetObject())?.Dispose();
                }
                catch (global::System.Exception __ex)
                {
                    // Disposal failures are likewise turned into FailFastException.
                    throw new FailFastException(__ex);
                }
            }
            
            // Handle goes back to the pool and pUnkOuter is cleared before the memory is freed,
            // which comes last because nothing may touch the fields afterward.
            global::PaintDotNet.Runtime.GCHandlePool.Shared.Return(ref this.generatedFields.objectHandle, global::System.Runtime.InteropServices.GCHandleType.Normal);
            this.generatedFields.pUnkOuter = null;
            global::PaintDotNet.Interop.ComObject.FreeComObject(ref this);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private unsafe global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* GetThis()
        {
            // Turns the reference into a raw pointer without pinning, so it is meaningful only
            // while the instance cannot be moved.
            return (global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw*)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in this);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public global::PaintDotNet.Animation.IAnimationStoryboardEventHandler GetObject()
        {
            // Reads the managed target through the pooled handle; valid only between Initialize
            // and FinalRelease.
            return this.generatedFields.objectHandle.Target;
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe global::TerraFX.Interop.Windows.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        {
            // Goes to the controlling IUnknown, so identity and interface lookup follow the outer
            // object when aggregated, or the internal one otherwise.
            return (*this.generatedFields.pUnkOuter).QueryInterface(riid, ppvObject);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe global::System.UInt32 AddRef()
        {
            // Counting goes through the controlling IUnknown too, so aggregated wrappers share the
            // outer object's lifetime.
            return (*this.generatedFields.pUnkOuter).AddRef();
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public unsafe global::System.UInt32 Release()
        {
            return (*this.generatedFields.pUnkOuter).Release();
        }
        
        /// <summary>
        /// Entries of the public vtable treat the incoming pointer as the struct itself, with no
        /// offset adjustment, unlike the internal thunks below.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] {typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)})]
        private static unsafe global::System.Int32 QueryInterface(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pThis, global::System.Guid* arg1, void** arg2)
        {
            return (global::System.Int32)(*pThis).QueryInterface(arg1, arg2);
        }
        
        [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] {typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)})]
        private static unsafe global::System.UInt32 AddRef(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pThis)
        {
            return (*pThis).AddRef();
        }
        
        [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] {typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)})]
        private static unsafe global::System.UInt32 Release(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pThis)
        {
            return (*pThis).Release();
        }
        
        [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] {typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)})]
        private static unsafe global::System.Int32 OnStoryboardStatusChanged(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pThis, global::TerraFX.Interop.Windows.IUIAnimationStoryboard* arg1, global::TerraFX.Interop.Windows.UI_ANIMATION_STORYBOARD_STATUS arg2, global::TerraFX.Interop.Windows.UI_ANIMATION_STORYBOARD_STATUS arg3)
        {
            // HRESULT is returned to native code as its raw 32-bit value.
            return (global::System.Int32)(*pThis).OnStoryboardStatusChanged(arg1, arg2, arg3);
        }
        
        [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] {typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)})]
        private static unsafe global::System.Int32 OnStoryboardUpdated(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pThis, global::TerraFX.Interop.Windows.IUIAnimationStoryboard* arg1)
        {
            return (global::System.Int32)(*pThis).OnStoryboardUpdated(arg1);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public global::System.UInt32 InternalAddRef()
        {
            // Returns the new count, e.g. 0 becomes 1 on the first native reference.
            return (global::System.UInt32)global::System.Threading.Interlocked.Increment(ref this.generatedFields.refCount);
        }
        
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public global::System.UInt32 InternalRelease()
        {
            // The decremented value is kept in a local because FinalRelease frees the struct, so
            // the field can't be read after it.
            global::System.Int32 refCount = global::System.Threading.Interlocked.Decrement(ref this.generatedFields.refCount);
            if (refCount is 0)
            {
                // Only the call that takes the count from 1 to 0 sees zero, so teardown runs once.
                this.FinalRelease();
            }
            
            return (global::System.UInt32)refCount;
        }
        
        [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] {typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)})]
        private static unsafe global::System.Int32 InternalQueryInterface(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pInternalIUnknownThis, global::System.Guid* riid, void** ppvObject)
        {
            // Internal vtable entries first map the field pointer back to the struct, then call
            // the instance method.
            return (global::System.Int32)(*global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw.GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalQueryInterface(riid, ppvObject);
        }
        
        [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] {typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)})]
        private static unsafe global::System.UInt32 InternalAddRef(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pInternalIUnknownThis)
        {
            // Same adjustment, then the counted increment.
            return (*global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw.GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalAddRef();
        }
        
        [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] {typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)})]
        private static unsafe global::System.UInt32 InternalRelease(global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw* pInternalIUnknownThis)
        {
            // Same adjustment; this call may free the struct, and the returned count comes from
            // the local in InternalRelease.
            return (*global::PaintDotNet.Animation.CUIAnimationStoryboardEventHandlerCcw.GetThisFromInternalIUnknownThis(pInternalIUnknownThis)).InternalRelease();
        }
    }
}
