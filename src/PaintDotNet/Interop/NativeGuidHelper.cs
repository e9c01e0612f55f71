using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// Hands out IID pointers that stay valid for native calls without pinning.
    /// </summary>
    internal static class NativeGuidHelper
    {
        /// <summary>
        /// Gets the <see cref="IUnknown"/> interface identifier (IID) pointer for the specified type.
        /// </summary>
        /// <typeparam name="T">The type to query for the IID.</typeparam>
        /// <returns>
        /// A pointer that points to a <see cref="Guid"/> that identifies the interface.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe Guid* GetIIDPointer<T>()
            where T : unmanaged, IUnknown.Interface
        {
            return IIDHelper<T>.pGuid;
        }

        /// <summary>
        /// Implements a transient, auto-generated cache that associates <see cref="Guid"/> values to a generic type parameter.
        /// </summary>
        /// <typeparam name="T">The type to associate to a <see cref="Guid"/>.</typeparam>
        private static class IIDHelper<T>
            where T : unmanaged, IUnknown.Interface
        {
            /// <summary>
            /// Memory tied to typeof(T) lives as long as the type, so the pointer never moves or
            /// dangles while T is loaded.
            /// </summary>
            private static unsafe Guid* Create()
            {
                // For the TerraFX structs this comes from their GuidAttribute.
                var guid = typeof(T).GUID;
                var pGuid = (Guid*)RuntimeHelpers.AllocateTypeAssociatedMemory(
                    typeof(T),
                    sizeof(Guid));
                *pGuid = guid;
                return pGuid;
            }

            /// <summary>
            /// One static class per T, so each IID is built once, on first use for that T.
            /// </summary>
            public static readonly unsafe Guid* pGuid = Create();
        }
    }
}
