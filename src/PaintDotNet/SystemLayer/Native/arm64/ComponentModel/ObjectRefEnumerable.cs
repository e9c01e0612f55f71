/*
 * Exposes a native IEnumUnknown enumerator as an IObjectRefEnumerable. The pointer is handed to
 * ComObjectRef and read back without adding a reference.
 */
using PaintDotNet.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    internal partial class ObjectRefEnumerable
        : ComObjectRef
        , IObjectRefEnumerable
    {
        private unsafe global::TerraFX.Interop.Windows.IEnumUnknown* m_pEnumUnknown
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (global::TerraFX.Interop.Windows.IEnumUnknown*)GetNativeObjectNoAddRef(); }
        }

        internal unsafe ObjectRefEnumerable(global::TerraFX.Interop.Windows.IEnumUnknown* pEnumUnknown)
            : base((global::IUnknown*)pEnumUnknown)
        {
        }

        /// <summary>
        /// Non-generic enumeration forwards to the typed GetEnumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
