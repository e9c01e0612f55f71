using System;
using System.Windows.Forms;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using HANDLE = TerraFX.Interop.Windows.HANDLE;
using HRESULT = TerraFX.Interop.Windows.HRESULT;

namespace PaintDotNet.Security;

internal static partial class WinTrust
{
    /// <summary>
    /// Verifies the file's Authenticode signature with WinVerifyTrust (the generic verify action,
    /// revocation checked on the whole chain but the root). The handle, when not null, is the
    /// already-open file whose name is also given. The UI flags choose which outcomes WinVerifyTrust
    /// may show to the user, owned by the given window. Returns the verification result; only a
    /// success HRESULT means the signature is trusted.
    /// </summary>
    private static unsafe HRESULT VerifySignedFileCore(IWin32Window? owner, string fileName, HANDLE hFile, bool showNegativeUI, bool showPositiveUI)
    {
        ArgumentNullException.ThrowIfNull(fileName);

        uint uiChoice;
        if (showNegativeUI && showPositiveUI)
        {
            uiChoice = WTD_UI_ALL;
        }
        else if (showNegativeUI)
        {
            // Shows only the failures.
            uiChoice = WTD_UI_NOGOOD;
        }
        else if (showPositiveUI)
        {
            // Shows only the successes.
            uiChoice = WTD_UI_NOBAD;
        }
        else
        {
            uiChoice = WTD_UI_NONE;
        }

        HWND hwnd = (owner is null) ? HWND.NULL : (HWND)owner.Handle;

        fixed (char* pFileName = fileName)
        {
            WINTRUST_FILE_INFO fileInfo = default;
            fileInfo.cbStruct = (uint)sizeof(WINTRUST_FILE_INFO);
            fileInfo.pcwszFilePath = pFileName;
            fileInfo.hFile = hFile;
            fileInfo.pgKnownSubject = null;

            WINTRUST_DATA trustData = default;
            trustData.cbStruct = (uint)sizeof(WINTRUST_DATA);
            trustData.dwUIChoice = uiChoice;
            trustData.fdwRevocationChecks = WTD_REVOKE_WHOLECHAIN;
            trustData.dwUnionChoice = WTD_CHOICE_FILE;
            trustData.pFile = &fileInfo;
            trustData.dwStateAction = WTD_STATEACTION_VERIFY;
            trustData.dwProvFlags = WTD_REVOCATION_CHECK_CHAIN_EXCLUDE_ROOT;
            trustData.dwUIContext = WTD_UICONTEXT_EXECUTE;

            Guid actionID = WINTRUST_ACTION_GENERIC_VERIFY_V2;
            HRESULT result = (HRESULT)WinVerifyTrust(hwnd, &actionID, &trustData);

            // The state data kept by the verify action is released whatever the outcome.
            trustData.dwStateAction = WTD_STATEACTION_CLOSE;
            WinVerifyTrust(hwnd, &actionID, &trustData);

            return result;
        }
    }
}
