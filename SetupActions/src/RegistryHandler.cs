/*
 * Writes and removes the Windows registry entries that tie an installed executable to its program
 * identifier, a URL protocol, a COM thumbnail provider, Default Programs capabilities, App Paths
 * and a set of file extensions. The constructor takes all names and paths and derives the
 * executable's file name and the keys built from it, so Register and Unregister address the same
 * locations. Register writes the fixed entries and then walks the file associations, skipping any
 * whose conditions fail. Unregister deletes the key trees and per-extension values. Register
 * notifies the shell of association changes before and after writing, and Unregister does so after
 * deleting.
 */
using Microsoft.Win32;
using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.SetupActions
{
    /// <summary>
    /// Every field is readonly and set in the constructor, so one instance can run Register and
    /// later Unregister with identical inputs.
    /// </summary>
    internal sealed class RegistryHandler
    {
        /// <summary>
        /// Used as a ShellEx subkey name under the program identifier and under .pdn, and the
        /// thumbnail provider's CLSID is written as that subkey's value.
        /// </summary>
        private const string iidThumbnailProvider = "{E357FCCD-A995-4576-B01F-234630154E96}";
        /// <summary>
        /// The value written here under appName points the system at the Capabilities key below.
        /// </summary>
        private const string hklmSoftwareRegisteredAppsKeyName = @"Software\RegisteredApplications";
        private const string hklmAppCapabilitiesKeyName = @"Software\Paint.NET\Capabilities";
        private const string hklmAppPathsKeyName = @"Software\Microsoft\Windows\CurrentVersion\App Paths";

        private readonly string appName;
        private readonly string appProgID;
        private readonly string appExeFilePath;
        private readonly string protocolName;

        private readonly string thumbnailProviderDisplayName;
        private readonly string thumbnailProviderProgid;
        private readonly string thumbnailProviderProgidCurVer;
        private readonly string thumbnailProviderClsid;
        private readonly string thumbnailProviderDllPath;

        private readonly IReadOnlyList<FileAssociation> fileAssociations;

        private readonly string appExeFileName; // paintdotnet.exe
        private readonly string hklmAppPathsAppExeKeyName; // Software\Microsoft\Windows\CurrentVersion\App Paths\paintdotnet.exe
        private readonly string hkcrApplicationsAppKeyName; // Applications\paintdotnet.exe

        private readonly string friendlyTypeName;
        private readonly string friendlyAppName;
        private readonly string applicationDescription;

        public RegistryHandler(
            string appName,
            string appProgID,
            string appExeFilePath,
            string protocolName,
            string thumbnailProviderDisplayName,
            string thumbnailProviderProgid,
            string thumbnailProviderProgidCurVer,
            string thumbnailProviderClsid,
            string thumbnailProviderDllPath,
            IEnumerable<FileAssociation> fileAssociations)
        {
            this.appName = appName;
            this.appProgID = appProgID;
            this.appExeFilePath = appExeFilePath;
            this.protocolName = protocolName;

            this.thumbnailProviderDisplayName = thumbnailProviderDisplayName;
            this.thumbnailProviderProgid = thumbnailProviderProgid;
            this.thumbnailProviderProgidCurVer = thumbnailProviderProgidCurVer;
            this.thumbnailProviderClsid = thumbnailProviderClsid;
            this.thumbnailProviderDllPath = thumbnailProviderDllPath;

            // The sequence is turned into an immutable array once, so Register and Unregister
            // iterate the same extensions even if the caller's enumerable would yield something
            // different later.
            this.fileAssociations = fileAssociations.AsOrToImmutableArray();

            // For an exe path such as C:\Apps\tool.exe this gives tool.exe, which yields the App
            // Paths key ending in \App Paths\tool.exe and the class key Applications\tool.exe.
            this.appExeFileName = Path.GetFileName(this.appExeFilePath);
            this.hklmAppPathsAppExeKeyName = $"Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\{this.appExeFileName}";
            this.hkcrApplicationsAppKeyName = $@"Applications\{this.appExeFileName}";

            // The localized display strings are fetched once here and reused by Register.
            this.friendlyTypeName = PdnResources.GetString("Setup.AppRegistration.FriendlyTypeName");
            this.friendlyAppName = PdnResources.GetString("Setup.DefaultPrograms.ApplicationName");
            this.applicationDescription = PdnResources.GetString("Setup.DefaultPrograms.ApplicationDescription");
        }

        public void Register()
        {
            Logging.WriteLine("RegistryHandler::Register");

            // The shell is notified here before any write and again at the end of the method.
            NativeUtilities.SHChangeNotifyAssociationChanged();

            // The program identifier's unnamed value and its FriendlyTypeName value both hold the
            // localized type name, and CurVer points the identifier at itself.
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.appProgID, null, this.friendlyTypeName);
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.appProgID, "FriendlyTypeName", this.friendlyTypeName);
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.appProgID + "\\CurVer", null, this.appProgID);
            // The exe path is quoted and followed by ,0, which names the first icon resource in
            // the executable.
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.appProgID + "\\DefaultIcon", null, '\"' + this.appExeFilePath + "\",0");

            // The edit and open verbs run the exe with the quoted file path as its only argument.
            // The print verb passes the same path with a print: prefix inside the quotes, for
            // example "print:C:\pic.png".
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.appProgID + "\\shell\\edit\\command", null, '\"' + this.appExeFilePath + "\" \"%1\"");
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.appProgID + "\\shell\\open\\command", null, '\"' + this.appExeFilePath + "\" \"%1\"");
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.appProgID + "\\shell\\print\\command", null, '\"' + this.appExeFilePath + "\" \"print:%1\"");

            // Registers the URL scheme. The empty "URL Protocol" value marks the key as a protocol
            // handler, and its unnamed value reads URL: followed by appName.
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.protocolName, null, "URL:" + this.appName);
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.protocolName, "URL Protocol", string.Empty);
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.protocolName + "\\DefaultIcon", null, this.appExeFilePath + ",0");
            // Like the file verbs, %1 is quoted here.
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.protocolName + "\\shell\\open\\command", null, '\"' + this.appExeFilePath + "\" \"%1\"");

            // Registers the thumbnail provider as an in-process COM server loaded from the DLL
            // path, using the Apartment threading model. The ShellEx subkey then binds it to files
            // of the program identifier.
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, "CLSID\\" + this.thumbnailProviderClsid, null, this.thumbnailProviderDisplayName);
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, "CLSID\\" + this.thumbnailProviderClsid + "\\InprocServer32", null, this.thumbnailProviderDllPath);
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, "CLSID\\" + this.thumbnailProviderClsid + "\\InprocServer32", "ThreadingModel", "Apartment");
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.appProgID + "\\ShellEx\\" + iidThumbnailProvider, null, this.thumbnailProviderClsid);

            // The provider's version-independent ProgID and its current-version ProgID both
            // resolve to the same CLSID, and CurVer links the first to the second.
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.thumbnailProviderProgid + "\\CLSID", null, this.thumbnailProviderClsid);
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.thumbnailProviderProgid + "\\CurVer", null, this.thumbnailProviderProgidCurVer);
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.thumbnailProviderProgidCurVer + "\\CLSID", null, this.thumbnailProviderClsid);

            // The .pdn extension gets the thumbnail handler directly, whether or not it appears in
            // the fileAssociations list.
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, ".pdn\\ShellEx\\" + iidThumbnailProvider, null, this.thumbnailProviderClsid);

            // This is the Default Programs registration. RegisteredApplications maps appName to
            // the Capabilities key, which holds the localized name and description, and the loop
            // below adds the per-extension entries under its FileAssociations subkey.
            RegistryUtil.SetValue(RegistryHive.LocalMachine, hklmSoftwareRegisteredAppsKeyName, appName, hklmAppCapabilitiesKeyName);
            RegistryUtil.SetValue(RegistryHive.LocalMachine, hklmAppCapabilitiesKeyName, "ApplicationName", this.friendlyAppName);
            RegistryUtil.SetValue(RegistryHive.LocalMachine, hklmAppCapabilitiesKeyName, "ApplicationDescription", this.applicationDescription);

            // App Paths lets the shell launch the executable by its file name alone, and
            // SupportedProtocols lists the URL scheme registered above.
            RegistryUtil.SetValue(RegistryHive.LocalMachine, this.hklmAppPathsAppExeKeyName, null, this.appExeFilePath);
            RegistryUtil.SetValue(RegistryHive.LocalMachine, this.hklmAppPathsAppExeKeyName, "SupportedProtocols", this.protocolName);

            // The Applications key for the exe name supplies an edit verb and a display name for
            // the executable itself. The loop fills its SupportedTypes subkey one extension at a
            // time.
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.hkcrApplicationsAppKeyName + "\\shell\\edit\\command", null, '\"' + this.appExeFilePath + "\" \"%1\"");
            RegistryUtil.SetValue(RegistryHive.ClassesRoot, this.hkcrApplicationsAppKeyName, "FriendlyAppName", this.friendlyAppName);

            string fileAssociationsKeyPath = hklmAppCapabilitiesKeyName + "\\FileAssociations";
            string supportedTypesKeyPath = this.hkcrApplicationsAppKeyName + "\\SupportedTypes";
            foreach (FileAssociation fa in this.fileAssociations)
            {
                Logging.WriteLine("registering " + fa.Extension);

                // Every condition is evaluated without an early exit, so each unmet one is logged
                // before the extension is skipped.
                bool meetsConditions = true;
                foreach (var condition in fa.Conditions)
                {
                    if (!condition.IsConditionMet())
                    {
                        meetsConditions = false;
                        Logging.WriteLine("... not registering, condition '" + condition.GetType().Name + "' was not met");
                    }
                }

                if (meetsConditions)
                {
                    // Each extension that passes its conditions is mapped to the program
                    // identifier under Capabilities\FileAssociations.
                    RegistryUtil.SetValue(RegistryHive.LocalMachine, fileAssociationsKeyPath, fa.Extension, this.appProgID);

                    // The extension's unnamed value is replaced only when AppIsDefaultProgID is
                    // set, which makes this program identifier the extension's handler.
                    if (fa.AppIsDefaultProgID)
                    {
                        RegistryUtil.SetValue(RegistryHive.ClassesRoot, fa.Extension, null, this.appProgID);
                    }

                    // A null, empty or whitespace-only perceived type is never written.
                    if (!string.IsNullOrWhiteSpace(fa.PerceivedType))
                    {
                        // https://docs.microsoft.com/en-us/windows/desktop/shell/fa-file-types#fa-perceivedtype
                        // Only create if there's no value already.
                        if (RegistryUtil.TryGetValue(RegistryHive.ClassesRoot, fa.Extension, "PerceivedType", null) == null)
                        {
                            RegistryUtil.SetValue(RegistryHive.ClassesRoot, fa.Extension, "PerceivedType", fa.PerceivedType);
                        }
                    }

                    // The SupportedTypes and OpenWithProgids entries are value names with empty
                    // data, so the presence of the name alone lists the extension or program
                    // identifier.
                    RegistryUtil.SetValue(RegistryHive.ClassesRoot, supportedTypesKeyPath, fa.Extension, string.Empty);

                    string openWithProgIdsKeyPath = fa.Extension + "\\OpenWithProgids";
                    RegistryUtil.SetValue(RegistryHive.ClassesRoot, openWithProgIdsKeyPath, this.appProgID, string.Empty);
                }
            }

            NativeUtilities.SHChangeNotifyAssociationChanged();
        }

        public void Unregister()
        {
            Logging.WriteLine("RegistryHandler::Unregister");

            // Whole key trees are deleted, so every verb, icon and ShellEx subkey written under
            // the program identifier and the protocol is removed with them.
            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.ClassesRoot, this.appProgID, true);
            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.ClassesRoot, this.protocolName, true);

            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.ClassesRoot, "CLSID\\" + this.thumbnailProviderClsid, true);
            // A null ProgID is replaced by an empty string rather than passed on.
            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.ClassesRoot, this.thumbnailProviderProgid ?? "", true);
            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.ClassesRoot, this.thumbnailProviderProgidCurVer ?? "", true);

            // Only the appName value is removed from RegisteredApplications, while the
            // Capabilities and App Paths keys are removed whole.
            RegistryUtil.TryDeleteValue(RegistryHive.LocalMachine, RegistryHandler.hklmSoftwareRegisteredAppsKeyName, appName, true);
            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.LocalMachine, hklmAppCapabilitiesKeyName, true);
            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.LocalMachine, this.hklmAppPathsAppExeKeyName, true);

            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.ClassesRoot, this.hkcrApplicationsAppKeyName, true);

            // The loop runs for every listed extension, whatever its conditions. It removes only
            // this program identifier's value from each extension's OpenWithProgids list and
            // leaves the extension key in place.
            foreach (var fa in this.fileAssociations)
            {
                Logging.WriteLine("unregistering " + fa.Extension);

                string openWithProgIdsKeyPath = fa.Extension + "\\OpenWithProgids";
                RegistryUtil.TryDeleteValue(RegistryHive.ClassesRoot, openWithProgIdsKeyPath, this.appProgID, true);
            }

            // Unlike the other extensions, the whole .pdn key tree is deleted, which also removes
            // the thumbnail ShellEx entry written by Register.
            RegistryUtil.TryDeleteSubKeyTree(RegistryHive.ClassesRoot, ".pdn", true);

            // Tells the shell the associations changed once all deletions are done.
            NativeUtilities.SHChangeNotifyAssociationChanged();
        }
    }
}
