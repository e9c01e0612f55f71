/*
 * Answers native IPropertyBag2 calls from the managed bag that GetObject returns. In each method
 * the whole body sits in a try: an exception goes to ExceptionTunnel and its HResult becomes the
 * result. GetPropertyInfo allocates names that pass to the caller only on success. Read and Write
 * convert between the bag's values and VARIANTs with VariantConverter.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using HRESULT = TerraFX.Interop.Windows.HRESULT;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// IPropertyBag2's property slots over the managed bag: the properties are the bag's names in
    /// its order, with the variant type of their current values; values cross as VARIANTs.
    /// </summary>
    unsafe partial struct CPropertyBag2Ccw
    {
        public HRESULT GetPropertyInfo(uint iProperty, uint cProperties, PROPBAG2* pPropBag, uint* pcProperties)
        {
            // Declared outside the try so that the catch knows how many entries already hold an
            // allocated name.
            uint filled = 0;
            try
            {
                Validate.Begin()
                    .IsNotNull(pPropBag)
                    .IsNotNull(pcProperties)
                    .Check();

                *pcProperties = 0;

                IPropertyBag2 bag = GetObject();
                uint count = (uint)bag.Count;
                // An index past the last property fails the call, with *pcProperties already 0.
                if (iProperty >= count)
                {
                    return E.E_INVALIDARG;
                }

                // iProperty is below count here, so the subtraction cannot wrap; with 5
                // properties, iProperty 3 and cProperties 10, available is min(10, 2) = 2, and
                // properties 3 and 4 are filled.
                uint available = Math.Min(cProperties, count - iProperty);
                for (; filled < available; ++filled)
                {
                    string name = bag.GetName(checked((int)(iProperty + filled)))
                        ?? throw new InvalidOperationException("The property bag has a property with no name.");

                    // The caller frees each name with CoTaskMemFree.
                    pPropBag[filled] = default;
                    pPropBag[filled].dwType = 1; // PROPBAG2_TYPE_DATA
                    // The variant type comes from the property's current value, looked up by name
                    // rather than by index.
                    pPropBag[filled].vt = GetVarType(bag.GetValue(name)!);
                    // The name is allocated as the entry's last step, and filled grows only after
                    // it, so a throw earlier in this entry leaves no name for the catch to free.
                    pPropBag[filled].pstrName = AllocString(name);
                }

                *pcProperties = filled;
                return S.S_OK;
            }
            catch (Exception ex)
            {
                // The names handed out so far are the caller's only on success.
                for (uint i = 0; i < filled; ++i)
                {
                    CoTaskMemFree(pPropBag[i].pstrName);
                    pPropBag[i].pstrName = null;
                }

                ExceptionTunnel.SetException(ex);
                // *pcProperties is written only after the loop, so on failure it stays 0.
                return ex.HResult;
            }
        }

        /// <summary>
        /// Each value's own result goes to phrError when the caller passes it; the call fails with
        /// the first failing value's result.
        /// </summary>
        public HRESULT Read(uint cProperties, PROPBAG2* pPropBag, IErrorLog* pErrLog, VARIANT* pvarValue, HRESULT* phrError)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(pPropBag)
                    .IsNotNull(pvarValue)
                    .Check();

                IPropertyBag2 bag = GetObject();
                HRESULT result = S.S_OK;
                for (uint i = 0; i < cProperties; ++i)
                {
                    string name = new string(pPropBag[i].pstrName);
                    // A failed conversion is recorded and the loop goes on to the remaining
                    // properties; an exception from the bag instead ends the whole call in the
                    // catch.
                    HRESULT hr = VariantConverter.ToNative(bag.GetValue(name), &pvarValue[i]);
                    if (phrError != null)
                    {
                        phrError[i] = hr;
                    }

                    if (hr.FAILED && result.SUCCEEDED)
                    {
                        result = hr;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }

        public HRESULT Write(uint cProperties, PROPBAG2* pPropBag, VARIANT* pvarValue)
        {
            try
            {
                Validate.Begin()
                    .IsNotNull(pPropBag)
                    .IsNotNull(pvarValue)
                    .Check();

                IPropertyBag2 bag = GetObject();
                for (uint i = 0; i < cProperties; ++i)
                {
                    // Properties are set one at a time, so a throw partway leaves the earlier ones
                    // already set in the bag.
                    bag.Set(new string(pPropBag[i].pstrName), VariantConverter.FromNative(&pvarValue[i]));
                }

                return S.S_OK;
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return ex.HResult;
            }
        }
    }
}
