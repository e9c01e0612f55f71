using System.Runtime.CompilerServices;

namespace PaintDotNet.Interop
{
    internal static unsafe partial class IUnknownExtensions
    {
        /// <summary>
        /// Compares the two pointers. COM identity holds only between IUnknown pointers, so both
        /// must have been queried for IUnknown for the answer to mean "the same object".
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void IsSameObject<T>(this ref T pObject1, T* pObject2, out bool isSameObject)
            where T : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        {
            isSameObject = Unsafe.AsPointer(ref pObject1) == pObject2;
        }

        /// <summary>
        /// Hands out the pointer with a reference of its own, which the receiver releases.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void CopyTo<T>(this ref T pObject, T** ppObject)
            where T : unmanaged, TerraFX.Interop.Windows.IUnknown.Interface
        {
            pObject.AddRef();
            *ppObject = (T*)Unsafe.AsPointer(ref pObject);
        }
    }
}
