/*
 * Exposes a native IEnumString enumerator as an IStringEnumerable. The ComObjectRef base stores
 * the pointer, and m_pEnumString returns it without adding a reference.
 */
using PaintDotNet.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    internal partial class StringEnumerable
        : ComObjectRef
        , IStringEnumerable
    {
        private unsafe global::TerraFX.Interop.Windows.IEnumString* m_pEnumString
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (global::TerraFX.Interop.Windows.IEnumString*)GetNativeObjectNoAddRef(); }
        }

        internal unsafe StringEnumerable(global::TerraFX.Interop.Windows.IEnumString* pEnumString)
            : base((global::IUnknown*)pEnumString)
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
