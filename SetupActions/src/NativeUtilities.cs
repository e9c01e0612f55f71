using System;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using static TerraFX.Interop.Windows.S;

namespace PaintDotNet.SetupActions
{
    internal static class NativeUtilities
    {
        public static void SHChangeNotifyAssociationChanged()
        {
            Logging.WriteLine("SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, 0, 0)");

            unsafe
            {
                SHChangeNotify(
                    SHCNE_ASSOCCHANGED,
                    SHCNF_IDLIST,
                    null,
                    null);
            }
        }

        public static string SHGetFolderPath(int nFolder)
        {
            Logging.WriteLine($"SHGetFolderPath({nFolder})");

            unsafe
            {
                // SHGetFolderPathW expects a buffer of at least MAX_PATH characters and writes a
                // null-terminated string, which the string constructor reads up to the terminator.
                char* result = stackalloc char[MAX_PATH];
                SHGetFolderPathW(HWND.NULL, nFolder, HANDLE.NULL, 0, result).ThrowOnError();
                string rv = new string(result);
                Logging.WriteLine("SHGetFolderPath returning '" + rv + "'");
                return rv;
            }
        }

        /// <summary>
        /// Constructs a shortcut link and stores it in a file.
        /// </summary>
        /// <param name="shortcutPath">The path where the shortcut that will be created. It effectively becomes the filename for the shortcut.</param>
        /// <param name="targetPath">The path to which the shortcut is pointing. This can be a file, a folder, or even a URL if you really wish.</param>
        /// <param name="workingDirectory">The working directory for the shortcut.</param>
        /// <param name="description">A description or tooltip for the shortcut. This can be null.</param>
        public static void CreateShortcut(string shortcutPath, string targetPath, string workingDirectory, string description)
        {
            Logging.WriteLine($"CreateShortcut('{shortcutPath}', '{targetPath}', '{workingDirectory}', '{description}')");

            unsafe
            {
                fixed (char* pShortcutPath = shortcutPath)
                fixed (char* pTargetPath = targetPath)
                fixed (char* pWorkingDir = workingDirectory)
                fixed (char* pDescription = description)
                {
                    HRESULT hr = S.S_OK;

                    // Stays null when no shortcut exists yet or its hotkey cannot be read, so a
                    // new shortcut gets no hotkey.
                    ushort? oldHotkey = null;

                    {
                        // Open up the file to find out what prior hotkey has been assigned, and save it so we can preserve it
                        using var existingLink = new ComPtr<IShellLinkW>();

                        hr = CoCreateInstance(
                            __uuidof<ShellLink>(),
                            null,
                            (uint)CLSCTX.CLSCTX_INPROC_SERVER,
                            __uuidof<IShellLinkW>(),
                            (void**)existingLink.GetAddressOf());
                        // The probe link object is created outside any check, so a COM failure
                        // here throws even when no shortcut exists yet.
                        hr.ThrowOnError();

                        {
                            using var existingFile = new ComPtr<IPersistFile>();

                            // QueryInterface for the IPersistFile interface
                            hr = existingLink.As(&existingFile);
                            hr.ThrowOnError();

                            // Load the shortcut
                            hr = existingFile.Get()->Load(pShortcutPath, (uint)STGM_READ);

                            // A failed Load usually just means the shortcut file does not exist
                            // yet, so it is not treated as an error.
                            if (hr.SUCCEEDED)
                            {
                                // Get the hotkey
                                ushort hotkey = 0;
                                hr = existingLink.Get()->GetHotkey(&hotkey);
                                if (hr.SUCCEEDED)
                                {
                                    oldHotkey = hotkey;
                                }
                            }
                        }
                    }

                    // Create the shortcut

                    using var comPtr = new ComPtr<IShellLinkW>();

                    // Create an IShellLink in memory. Notice the CLSCTX_INPROC_SERVER.
                    hr = CoCreateInstance(
                        __uuidof<ShellLink>(),
                        null,
                        (uint)CLSCTX.CLSCTX_INPROC_SERVER,
                        __uuidof<IShellLinkW>(),
                        (void**)comPtr.GetAddressOf());
                    hr.ThrowOnError();

                    // Set the properties of the shortcut
                    hr = comPtr.Get()->SetDescription(pDescription);
                    hr.ThrowOnError();

                    hr = comPtr.Get()->SetShowCmd(SW_NORMAL);
                    hr.ThrowOnError();

                    hr = comPtr.Get()->SetPath(pTargetPath);
                    hr.ThrowOnError();

                    hr = comPtr.Get()->SetWorkingDirectory(pWorkingDir);
                    hr.ThrowOnError();

                    // This has to come before Save so the hotkey is written into the file that
                    // replaces the old one.
                    if (oldHotkey.HasValue)
                    {
                        // Restore the old hotkey if there was one
                        hr = comPtr.Get()->SetHotkey(oldHotkey.Value);

                        // A failure to restore the hotkey is deliberately ignored so the shortcut
                        // is still saved.
                        hr = S.S_OK;
                    }

                    // Query IShellLink for the IPersistFile interface and save the shortcut
                    using var comPtr2 = new ComPtr<IPersistFile>();

                    // QueryInterface for the IPersistFile interface
                    hr = comPtr.As(&comPtr2);
                    hr.ThrowOnError();

                    // Save overwrites the file that was read above, which is why the hotkey had to
                    // be read first.
                    hr = comPtr2.Get()->Save(pShortcutPath, false);
                    hr.ThrowOnError();
                }
            }
        }

        /// <summary>
        /// First asks for the folder with CSIDL_FLAG_CREATE so a missing folder is created, then
        /// retries the plain lookup if that fails. If both fail, the exception from the second
        /// attempt propagates.
        /// </summary>
        public static string GetSpecialFolderPath(uint csidl)
        {
            string result;

            try
            {
                result = SHGetFolderPath((int)csidl | CSIDL_FLAG_CREATE);
            }
            catch (Exception ex)
            {
                Logging.WriteLine("SHGetFolderPath[1] threw: " + ex.ToString());

                try
                {
                    result = SHGetFolderPath((int)csidl);
                }
                catch (Exception ex2)
                {
                    Logging.WriteLine("SHGetFolderPath[2] threw: " + ex2.ToString());
                    // This rethrows the second exception; the first one has already been logged.
                    throw;
                }
            }

            Logging.WriteLine($"GetSpecialFolderPath(csidl={csidl}) returning {result}");

            return result;
        }

        /// <summary>
        /// Same as GetSpecialFolderPath, but returns null instead of throwing when both lookups
        /// fail.
        /// </summary>
        public static string? TryGetSpecialFolderPath(uint csidl)
        {
            try
            {
                return GetSpecialFolderPath(csidl);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
