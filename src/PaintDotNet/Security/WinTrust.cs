/*
 * Provides wrappers around VerifySignedFileCore that turn its HRESULT into a bool or a
 * SignedFileStatus. The name-only overloads pass HANDLE.NULL, while the handle overload passes the
 * file's raw handle along with the name. The UI flags are passed through, except in the
 * one-argument form, which turns both off.
 */
using System.Buffers;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using HANDLE = TerraFX.Interop.Windows.HANDLE;
using HRESULT = TerraFX.Interop.Windows.HRESULT;

namespace PaintDotNet.Security;

internal static partial class WinTrust
{
    public static bool VerifySignedFile(string fileName)
    {
        return VerifySignedFile(null, fileName, showNegativeUI: false, showPositiveUI: false);
    }

    public static unsafe SignedFileStatus GetSignedFileStatus(string fileName)
    {
        HRESULT result = VerifySignedFileCore(null, fileName, HANDLE.NULL, showNegativeUI: false, showPositiveUI: false);

        // Any success code counts as Valid. Only TRUST_E_NOSIGNATURE maps to NotSigned, and every
        // other failure maps to Invalid.
        if (result.SUCCEEDED)
        {
            return SignedFileStatus.Valid;
        }
        else if (result == TRUST_E_NOSIGNATURE)
        {
            return SignedFileStatus.NotSigned;
        }
        else
        {
            return SignedFileStatus.Invalid;
        }
    }

    public static bool VerifySignedFile(IWin32Window? owner, string fileName, bool showNegativeUI, bool showPositiveUI)
    {
        HRESULT result = VerifySignedFileCore(owner, fileName, HANDLE.NULL, showNegativeUI, showPositiveUI);
        return result.SUCCEEDED;
    }

    public static bool VerifySignedFile(IWin32Window? owner, SafeFileHandle fileHandle, string fileName, bool showNegativeUI, bool showPositiveUI)
    {
        using SafeHandleValue handleValue = fileHandle.UseHandle();

        // A handle with no usable value fails verification without calling the core routine.
        if (!handleValue.HasValue)
        {
            return false;
        }

        HRESULT result = VerifySignedFileCore(owner, fileName, (HANDLE)handleValue.Value, showNegativeUI, showPositiveUI);
        return result.SUCCEEDED;
    }
}
