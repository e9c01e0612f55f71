/*
 * Supplies the installed GDI font families to the FontFamilyCollection base and signals when they
 * may have changed. Initialize starts a FileSystemWatcher on the system fonts folder once, then
 * refreshes the list; the watcher's Changed and Deleted events drop the cached list and raise the
 * collection-changed notification. GetFontFamilies enumerates every face through
 * EnumFontFamiliesExW on a memory DC, skips '@' faces and removes duplicates.
 */
using PaintDotNet.IO;
using PaintDotNet.Typography;
using System;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.SystemLayer.GdiText
{
    public sealed class GdiSystemFontFamilyCollection
        : FontFamilyCollection, IDisposable
    {
        /// <summary>
        /// Created on the first Initialize and released only by Dispose; there is no finalizer, so
        /// an undisposed collection keeps watching.
        /// </summary>
        private FileSystemWatcher fontsDirWatcher;

        /// <summary>
        /// Copies of the three values the enumeration callback receives, held after the callback
        /// returns; only the face name is read later.
        /// </summary>
        private struct EnumFontsData
        {
            public NativeStructs.ENUMLOGFONTEXW lpelfe;
            public NativeStructs.NEWTEXTMETRICEXW lpntme;
            public uint FontType;
        }

        public GdiSystemFontFamilyCollection()
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && this.fontsDirWatcher != null)
            {
                this.fontsDirWatcher.Dispose();
                this.fontsDirWatcher = null;
            }
        }

        protected override void Initialize()
        {
            if (this.fontsDirWatcher == null)
            {
                string fontsPath = Shell.GetVirtualPath(VirtualFolderName.SystemFonts, false);
                this.fontsDirWatcher = new FileSystemWatcher(fontsPath);
                this.fontsDirWatcher.Filter = "*.*";
                this.fontsDirWatcher.InternalBufferSize = 4096;
                this.fontsDirWatcher.NotifyFilter =
                    NotifyFilters.FileName |
                    NotifyFilters.DirectoryName |
                    NotifyFilters.Attributes |
                    NotifyFilters.Size |
                    NotifyFilters.LastWrite |
                    NotifyFilters.Security;
                this.fontsDirWatcher.Changed += this.FontsDirWatcher_Changed;
                this.fontsDirWatcher.Deleted += this.FontsDirWatcher_Changed;
                this.fontsDirWatcher.EnableRaisingEvents = true;
            }

            this.Refresh();
        }

        /// <summary>
        /// FileSystemWatcher raises this on a thread-pool thread, not the caller's; it only
        /// discards the list and raises the notification.
        /// </summary>
        private void FontsDirWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            this.UninitializeFontList();
            this.OnCollectionChanged();
        }

        private void Refresh()
        {
            IEnumerable<FontFamily> families = GetFontFamilies();
            this.SetFontFamilies(families);
        }

        /// <summary>
        /// The same family name can appear once per character set, so a HashSet keeps families that
        /// compare equal only once; the result is unordered.
        /// </summary>
        public IEnumerable<FontFamily> GetFontFamilies()
        {
            ICollection<EnumFontsData> collection = GetEnumFontFamilesExList();
            HashSet<FontFamily> hash = new HashSet<FontFamily>();

            foreach (EnumFontsData efontArg in collection)
            {
                EnumFontsData efont = efontArg;
                string fontName = efont.lpelfe.elfLogFont.lfFaceName;

                // Names starting with '@' are the vertical-text variants GDI lists next to some
                // fonts, so they are skipped.
                if (fontName[0] == '@')
                {
                    continue;
                }

                FontFamily fontFamily = new FontFamily(this, fontName);
                hash.Add(fontFamily);
            }

            return hash;
        }

        /// <summary>
        /// Runs one EnumFontFamiliesExW pass over a screen-compatible memory DC and returns copies
        /// of every callback record; the DC is deleted in finally even if enumeration throws.
        /// </summary>
        private static ICollection<EnumFontsData> GetEnumFontFamilesExList()
        {
            IntPtr hdc = IntPtr.Zero;

            try
            {
                hdc = NativeMethods.CreateCompatibleDC(IntPtr.Zero);

                if (hdc == IntPtr.Zero)
                {
                    NativeUtilities.ThrowOnWin32Error("CreateCompatibleDC returned NULL");
                }

                // DEFAULT_CHARSET with an empty face name asks GDI for every family in every
                // character set.
                var lf = new NativeStructs.LOGFONTW();
                lf.lfCharSet = NativeConstants.DEFAULT_CHARSET;
                lf.lfFaceName = string.Empty;
                lf.lfPitchAndFamily = 0;

                var fontDataList = new List<EnumFontsData>(400);

                // The ref parameters are valid only during the callback, so each record is copied
                // into the list.
                NativeDelegates.EnumFontFamExProcW eproc =
                    delegate (ref NativeStructs.ENUMLOGFONTEXW lpelfe, ref NativeStructs.NEWTEXTMETRICEXW lpntme, uint FontType, IntPtr lParam)
                    {
                        var efont = new EnumFontsData();
                        efont.lpelfe = lpelfe;
                        efont.lpntme = lpntme;
                        efont.FontType = FontType;
                        fontDataList.Add(efont);
                        return 1; // continue enumeration
                    };

                NativeMethods.EnumFontFamiliesExW(hdc, ref lf, eproc, IntPtr.Zero, 0);

                // Keeps the delegate reachable until the native enumeration has returned, so the
                // collector can't reclaim it while GDI still calls it.
                GC.KeepAlive(eproc);

                return fontDataList;
            }
            finally
            {
                if (hdc != IntPtr.Zero)
                {
                    NativeMethods.DeleteDC(hdc);
                    hdc = IntPtr.Zero;
                }
            }
        }
    }
}
