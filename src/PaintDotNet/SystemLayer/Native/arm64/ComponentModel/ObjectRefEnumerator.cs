/*
 * Enumerator over IObjectRef values that holds a native IEnumUnknown pointer and the current item;
 * on disposal it clears the item and releases the native side through DisposeUnmanaged.
 */
using PaintDotNet.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    internal partial class ObjectRefEnumerator
        : Disposable, IEnumerator<IObjectRef>
    {
        unsafe IEnumUnknown* m_pEnumUnknown;
        IObjectRef m_current;

        public IObjectRef Current => 
            m_current;

        object IEnumerator.Current =>
            m_current;

        /// <summary>
        /// The return inside try still runs the finally, so base.Dispose(true) is called once and
        /// the unmanaged branch is skipped; either base call runs even if the release throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManaged();
                    return;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            try
            {
                DisposeUnmanaged();
            }
            finally
            {
                base.Dispose(false);
            }
        }

        private void DisposeManaged()
        {
            // Cleared before the release so Current reads null after a managed dispose.
            m_current = null;
            DisposeUnmanaged();
        }
    }
}
