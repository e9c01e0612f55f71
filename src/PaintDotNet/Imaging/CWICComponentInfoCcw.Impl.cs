/*
 * Implements the IWICComponentInfo getters once, as static generic methods that every wrapper
 * holding an IImagingComponentInfo can forward to. Each method asks the wrapper for its managed
 * object through GetObject, reads one property, and either writes it through the caller's pointer
 * or hands a string to CWICCcwHelpers.CopyString with the caller's buffer length, buffer and
 * length-out pointer. Every call runs inside a try block. Any exception, including one raised by a
 * pointer check, is first passed to ExceptionTunnel.SetException, and its HResult then becomes the
 * return value. No exception leaves these methods; S_OK is returned only after the output has been
 * written.
 */
using System;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// The IWICComponentInfo members shared with the wrappers of the derived info interfaces (codec,
/// decoder, encoder, metadata handler): each takes the wrapper by reference and reads the managed
/// object it holds, with the same buffer and error protocol as the members of this wrapper.
/// </summary>
unsafe partial struct CWICComponentInfoCcw
{
    /// <summary>
    /// The unmanaged TSelf constraint and the by-reference parameter let each derived wrapper
    /// struct call this with itself directly, with no boxing and no copy of the wrapper.
    /// </summary>
    internal static HRESULT GetComponentTypeImpl<TSelf>(ref TSelf self, WICComponentType* pType)
        where TSelf : unmanaged, IComGetObject<IImagingComponentInfo>
    {
        try
        {
            // The pointer check comes before the property read, so a bad pointer ends in the catch
            // below before anything is written.
            Validate.IsNotNull(pType);
            *pType = (WICComponentType)self.GetObject().ComponentType;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            // Recording comes before returning, so the exception is stored against the same
            // failure whose HResult the caller receives.
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT GetCLSIDImpl<TSelf>(ref TSelf self, Guid* pclsid)
        where TSelf : unmanaged, IComGetObject<IImagingComponentInfo>
    {
        try
        {
            Validate.IsNotNull(pclsid);
            *pclsid = (Guid)self.GetObject().ComponentID;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT GetSigningStatusImpl<TSelf>(ref TSelf self, uint* pStatus)
        where TSelf : unmanaged, IComGetObject<IImagingComponentInfo>
    {
        try
        {
            Validate.IsNotNull(pStatus);
            *pStatus = (uint)self.GetObject().SigningStatus;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT GetAuthorImpl<TSelf>(ref TSelf self, uint cchAuthor, char* wzAuthor, uint* pcchActual)
        where TSelf : unmanaged, IComGetObject<IImagingComponentInfo>
    {
        try
        {
            // There is no pointer check here; CopyString alone applies the buffer-length and
            // actual-length rules, and the string methods below share them.
            return CWICCcwHelpers.CopyString(self.GetObject().Author, cchAuthor, wzAuthor, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT GetVendorGUIDImpl<TSelf>(ref TSelf self, Guid* pguidVendor)
        where TSelf : unmanaged, IComGetObject<IImagingComponentInfo>
    {
        try
        {
            Validate.IsNotNull(pguidVendor);
            *pguidVendor = (Guid)self.GetObject().Vendor;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT GetVersionImpl<TSelf>(ref TSelf self, uint cchVersion, char* wzVersion, uint* pcchActual)
        where TSelf : unmanaged, IComGetObject<IImagingComponentInfo>
    {
        try
        {
            return CWICCcwHelpers.CopyString(self.GetObject().Version, cchVersion, wzVersion, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT GetSpecVersionImpl<TSelf>(ref TSelf self, uint cchSpecVersion, char* wzSpecVersion, uint* pcchActual)
        where TSelf : unmanaged, IComGetObject<IImagingComponentInfo>
    {
        try
        {
            return CWICCcwHelpers.CopyString(self.GetObject().SpecificationVersion, cchSpecVersion, wzSpecVersion, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    internal static HRESULT GetFriendlyNameImpl<TSelf>(ref TSelf self, uint cchFriendlyName, char* wzFriendlyName, uint* pcchActual)
        where TSelf : unmanaged, IComGetObject<IImagingComponentInfo>
    {
        try
        {
            return CWICCcwHelpers.CopyString(self.GetObject().FriendlyName, cchFriendlyName, wzFriendlyName, pcchActual);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }
}
