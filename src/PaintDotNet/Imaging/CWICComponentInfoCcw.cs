/*
 * Exposes a managed IImagingComponentInfo to native code as a WIC IWICComponentInfo. Each method
 * gets the wrapped object from GetObject(), reads one property, writes it through the caller's
 * output pointer and returns S_OK. The string getters pass their buffer length, buffer and
 * actual-length pointer to CWICCcwHelpers.CopyString and return its HRESULT. Any exception is
 * stored in ExceptionTunnel and returned as its HResult, so no managed exception crosses the COM
 * boundary.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICComponentInfo, IImagingComponentInfo>]
internal unsafe partial struct CWICComponentInfoCcw : IComCallableWrapper<IImagingComponentInfo>
{
    public HRESULT GetComponentType(WICComponentType* pType)
    {
        try
        {
            // If this check throws, the catch below returns the failure code and nothing is
            // written through the pointer.
            Validate.IsNotNull(pType);
            *pType = (WICComponentType)GetObject().ComponentType;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            // The full exception is kept here because the returned HRESULT carries only its code.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetCLSID(Guid* pclsid)
    {
        try
        {
            Validate.IsNotNull(pclsid);
            *pclsid = (Guid)GetObject().ComponentID;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetSigningStatus(uint* pStatus)
    {
        try
        {
            Validate.IsNotNull(pStatus);
            *pStatus = (uint)GetObject().SigningStatus;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetAuthor(uint cchAuthor, char* wzAuthor, uint* pcchActual)
    {
        try
        {
            // The string getters do no pointer check of their own and leave buffer sizing and the
            // actual-length output to CopyString.
            return CWICCcwHelpers.CopyString(GetObject().Author, cchAuthor, wzAuthor, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetVendorGUID(Guid* pguidVendor)
    {
        try
        {
            Validate.IsNotNull(pguidVendor);
            *pguidVendor = (Guid)GetObject().Vendor;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetVersion(uint cchVersion, char* wzVersion, uint* pcchActual)
    {
        try
        {
            return CWICCcwHelpers.CopyString(GetObject().Version, cchVersion, wzVersion, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetSpecVersion(uint cchSpecVersion, char* wzSpecVersion, uint* pcchActual)
    {
        try
        {
            return CWICCcwHelpers.CopyString(GetObject().SpecificationVersion, cchSpecVersion, wzSpecVersion, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    public HRESULT GetFriendlyName(uint cchFriendlyName, char* wzFriendlyName, uint* pcchActual)
    {
        try
        {
            return CWICCcwHelpers.CopyString(GetObject().FriendlyName, cchFriendlyName, wzFriendlyName, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // The module initializer runs when the assembly loads, so this factory is registered
        // before any wrapper for the IWICComponentInfo IID can be requested.
        ComObject.RegisterCcwFactory<CWICComponentInfoCcw, IImagingComponentInfo>(TerraFX.Interop.Windows.Windows.__uuidof<IWICComponentInfo>());
    }
}
