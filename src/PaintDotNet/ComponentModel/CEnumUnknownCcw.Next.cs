using System;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.ComponentModel
{
    internal unsafe partial struct CEnumUnknownCcw
    {
        /// <returns>S_OK when celt objects were fetched, S_FALSE when the enumeration ran out first, or a failure HRESULT.</returns>
        /// <remarks>
        /// Each object is handed out with one reference that the caller releases.
        /// </remarks>
        public HRESULT Next(uint celt, IUnknown** rgelt, uint* pceltFetched)
        {
            if (rgelt is null)
            {
                return E.E_POINTER;
            }
            else if (pceltFetched is null && celt != 1)
            {
                return E.E_INVALIDARG;
            }

            for (uint i = 0; i < celt; ++i)
            {
                rgelt[i] = null;
            }

            if (pceltFetched is not null)
            {
                *pceltFetched = 0;
            }

            uint fetchedCount = 0;

            try
            {
                IObjectRefEnumerator @object = GetObject();

                while (fetchedCount < celt && @object.TryGetNext(out IObjectRef next))
                {
                    using (next)
                    {
                        HRESULT hr = ComObject.GetIUnknown(next, &rgelt[fetchedCount]);
                        if (hr.FAILED)
                        {
                            throw Marshal.GetExceptionForHR(hr)!;
                        }
                    }

                    ++fetchedCount;
                }

                if (pceltFetched is not null)
                {
                    *pceltFetched = fetchedCount;
                }

                return fetchedCount == celt ? S.S_OK : S.S_FALSE;
            }
            catch (Exception ex)
            {
                // On failure the objects already handed out in this call are released again.
                for (uint i = 0; i < fetchedCount; ++i)
                {
                    rgelt[i]->Release();
                    rgelt[i] = null;
                }

                ExceptionTunnel.SetException(ex);
                return (HRESULT)ex.HResult;
            }
        }
    }
}
