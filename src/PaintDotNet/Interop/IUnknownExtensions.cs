using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// Provides extensions for <see cref="IUnknown"/> interface implementations.
    /// </summary>
    internal static unsafe partial class IUnknownExtensions
    {
        /// <summary>
        /// The AddRef/Release pair leaves the count unchanged, so the value equals the count before
        /// the call. Other threads may change it at once, so it is only a snapshot.
        /// </summary>
        public static uint GetRefCount<T>(this ref T pObject)
            where T : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        {
            pObject.AddRef();
            return pObject.Release();
        }

        /// <summary>
        /// Determines whether the object is the same as the other one.
        /// This only works if it is called with the object queried to be <see cref="IUnknown"/>.
        /// </summary>
        /// <typeparam name="T">The type of the object.</typeparam>
        /// <param name="pObject1">The current object.</param>
        /// <param name="pObject2">The other object.</param>
        /// <returns>
        /// <see langword="true"/> if <paramref name="pObject1"/> is an identical object as <paramref name="pObject2"/>; otherwise, <see langword="false"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsSameObject<T>(this ref T pObject1, T* pObject2)
            where T : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        {
            pObject1.IsSameObject(pObject2, out bool isSameObject);
            return isSameObject;
        }

        /// <summary>
        /// Only managed wrappers answer IFxObjectRef, so a successful query is the test.
        /// </summary>
        public static bool IsManagedObjectWrapper<T>(this ref T pObject)
            where T : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        {
            ComPtr<IFxObjectRef> pfxObjectRef = default;

            try
            {
                HRESULT hr = pObject.QueryInterface(&pfxObjectRef);
                return hr.SUCCEEDED;
            }
            finally
            {
                // Runs whether or not the query succeeded, so the reference it may have added is
                // always released.
                pfxObjectRef.Dispose();
            }
        }

        /// <summary>
        /// The IID comes from the type, so callers cannot pass a mismatched IID and pointer type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT QueryInterface<T, U>(this ref T pObject, U** ppObject)
            where T : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
            where U : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        {
            // Underlying API queries for the IID value of the type directly from the attribute on the interface
            return pObject.QueryInterface((Guid*)__uuidof<U>(), (void**)ppObject);
        }

        /// <summary>
        /// The cast relies on ComPtr&lt;U&gt; holding just its U*, so its address is the address of
        /// that pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT QueryInterface<T, U>(this ref T pObject, ComPtr<U>* pspObject)
            where T : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
            where U : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        {
            return pObject.QueryInterface((U**)pspObject);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void CopyTo<T>(this ref T pObject, ComPtr<T>* ppObject)
            where T : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        {
            pObject.CopyTo((T**)ppObject);
        }
    }
}
