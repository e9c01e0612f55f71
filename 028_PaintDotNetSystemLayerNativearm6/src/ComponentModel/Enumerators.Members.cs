using System.Collections.Generic;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    // The members of the native enumeration wrappers that their own files leave out: each
    // GetEnumerator walks a clone of the native enumerator, from its start, so enumerations do not
    // disturb each other; the enumerators hold one reference of their own, which DisposeUnmanaged
    // gives back once.

    partial class ObjectRefEnumerable
    {
        public unsafe IEnumerator<IObjectRef> GetEnumerator()
        {
            VerifyNotDisposed();
            IEnumUnknown* pClone = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(m_pEnumUnknown->Clone(&pClone), null, pClone);
                NativeUtilities.ThrowOnError(pClone->Reset());
                return new ObjectRefEnumerator(pClone);
            }
            finally
            {
                if (pClone != null)
                {
                    pClone->Release();
                }

                GC.KeepAlive(this);
            }
        }
    }

    partial class ObjectRefEnumerator
    {
        internal unsafe ObjectRefEnumerator(IEnumUnknown* pEnumUnknown)
        {
            if (pEnumUnknown == null)
            {
                throw new ArgumentNullException(nameof(pEnumUnknown));
            }

            pEnumUnknown->AddRef();
            m_pEnumUnknown = pEnumUnknown;
        }

        /// <summary>
        /// Each object enumerated is a new wrapper that belongs to the caller.
        /// </summary>
        public unsafe bool MoveNext()
        {
            VerifyNotDisposed();
            IUnknown* pUnknown = null;
            uint fetched = 0;
            try
            {
                int hr = m_pEnumUnknown->Next(1, &pUnknown, &fetched);
                NativeUtilities.ThrowOnError(hr);

                // S_FALSE with nothing fetched marks the end.
                if (hr == HRESULT.S_OK && fetched == 1 && pUnknown != null)
                {
                    m_current = new ComObjectRef(pUnknown);
                    return true;
                }

                m_current = null;
                return false;
            }
            finally
            {
                if (pUnknown != null)
                {
                    pUnknown->Release();
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe void Reset()
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pEnumUnknown->Reset());
            m_current = null;
            GC.KeepAlive(this);
        }

        private unsafe void DisposeUnmanaged()
        {
            IEnumUnknown* pEnumUnknown = m_pEnumUnknown;
            m_pEnumUnknown = null;
            if (pEnumUnknown != null)
            {
                pEnumUnknown->Release();
            }
        }
    }

    partial class StringEnumerable
    {
        public unsafe IEnumerator<string> GetEnumerator()
        {
            VerifyNotDisposed();
            IEnumString* pEnumString = m_pEnumString;
            IEnumString* pClone = null;
            try
            {
                NativeUtilities.ThrowOnErrorOrNull(pEnumString->Clone(&pClone), null, pClone);
                NativeUtilities.ThrowOnError(pClone->Reset());
                return new StringEnumerator(pClone);
            }
            finally
            {
                if (pClone != null)
                {
                    pClone->Release();
                }

                GC.KeepAlive(this);
            }
        }
    }

    partial class StringEnumerator
    {
        internal unsafe StringEnumerator(IEnumString* pEnumString)
        {
            if (pEnumString == null)
            {
                throw new ArgumentNullException(nameof(pEnumString));
            }

            pEnumString->AddRef();
            m_pEnumString = pEnumString;
        }

        /// <summary>
        /// The native enumerator hands out each string in task memory, which is freed here once
        /// copied.
        /// </summary>
        public unsafe bool MoveNext()
        {
            VerifyNotDisposed();
            char* pString = null;
            uint fetched = 0;
            try
            {
                int hr = m_pEnumString->Next(1, &pString, &fetched);
                NativeUtilities.ThrowOnError(hr);

                if (hr == HRESULT.S_OK && fetched == 1 && pString != null)
                {
                    m_current = new string(pString);
                    return true;
                }

                m_current = null;
                return false;
            }
            finally
            {
                if (pString != null)
                {
                    Marshal.FreeCoTaskMem((nint)pString);
                }

                GC.KeepAlive(this);
            }
        }

        public unsafe void Reset()
        {
            VerifyNotDisposed();
            NativeUtilities.ThrowOnError(m_pEnumString->Reset());
            m_current = null;
            GC.KeepAlive(this);
        }

        private unsafe void DisposeUnmanaged()
        {
            IEnumString* pEnumString = m_pEnumString;
            m_pEnumString = null;
            if (pEnumString != null)
            {
                pEnumString->Release();
            }
        }
    }
}
