/*
 * Enumerator over strings that holds a native IEnumString pointer and the current string; both
 * dispose paths release the native side through DisposeUnmanaged.
 */
using System.Collections;
using System.Collections.Generic;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    internal sealed partial class StringEnumerator
        : Disposable, IEnumerator<string>
    {
        unsafe IEnumString* m_pEnumString;
        string m_current;

        public string Current =>
            m_current;

        object IEnumerator.Current =>
            m_current;

        /// <summary>
        /// base.Dispose sits in finally blocks so it runs even if the release throws; the return
        /// keeps the managed path out of the unmanaged branch.
        /// </summary>
        protected sealed override void Dispose(bool disposing)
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
            // m_current is left as is, so Current still returns the last string after disposal.
            DisposeUnmanaged();
        }
    }
}
