using PaintDotNet.Typography;
using System;
using System.Collections.Generic;
using System.IO;

namespace PaintDotNet.SystemLayer.Native.x86.Typography.DirectWrite
{
    public class DirectWriteFontFamilyCollection
        : FontFamilyCollection, IDisposable
    {
        private DirectWriteTypographyDriver m_driver;
        private string m_systemFontsDir;
        private FileSystemWatcher m_systemFontsDirWatcher;
        private int m_bFirstRefresh;

        /// <summary>
        /// Both fields are assigned before the null checks, so a null argument still throws
        /// ArgumentNullException.
        /// </summary>
        public DirectWriteFontFamilyCollection(DirectWriteTypographyDriver driver, string systemFontsDir)
        {
            m_driver = driver;
            m_systemFontsDir = systemFontsDir;
            m_bFirstRefresh = 1;

            if (driver is null)
            {
                throw new ArgumentNullException(nameof(driver));
            }

            if (systemFontsDir is null)
            {
                throw new ArgumentNullException(nameof(systemFontsDir));
            }
        }

        private void DisposeSystemFontsWatcher()
        {
            // Calling this twice is harmless, because the null check skips disposal once the field
            // is cleared.
            m_systemFontsDirWatcher?.Dispose();
            m_systemFontsDirWatcher = null;
        }

        protected override void Initialize()
        {
            // Initialize can run more than once, so the watcher is created only on the first call
            // and later calls just rebuild the list.
            if (m_systemFontsDirWatcher is null)
            {
                m_systemFontsDirWatcher = new FileSystemWatcher(m_systemFontsDir);
                m_systemFontsDirWatcher.Filter = "*.*";
                // A 4096-byte buffer holds few events; if many fonts change at once the watcher
                // can overflow and drop events.
                m_systemFontsDirWatcher.InternalBufferSize = 4096;
                m_systemFontsDirWatcher.NotifyFilter =
                    NotifyFilters.FileName |
                    NotifyFilters.DirectoryName |
                    NotifyFilters.Attributes |
                    NotifyFilters.Size |
                    NotifyFilters.LastWrite |
                    NotifyFilters.Security;
                FileSystemEventHandler handler = new FileSystemEventHandler(OnFontsDirWatcherChanged);
                // Only Changed and Deleted are hooked, so a font added without a Changed event
                // leaves the list as it is.
                m_systemFontsDirWatcher.Changed += handler;
                m_systemFontsDirWatcher.Deleted += handler;
                m_systemFontsDirWatcher.EnableRaisingEvents = true;
            }

            Refresh();
        }

        private void OnFontsDirWatcherChanged(object sender, FileSystemEventArgs e)
        {
            // This can run on a thread-pool thread, so it only marks the list stale and leaves the
            // rebuild to the next request for the list.
            UninitializeFontList(); // mark my font list as uninitialized (as if I just got constructed)

            // tell the world that we're gonna reload when they get their hands on the font list
            OnCollectionChanged();
        }

        // pulls a list of every font on the system and stores it in the collection
        private void Refresh()
        {
            IEnumerable<FontFamily> fonts = GetFontFamilies();
            SetFontFamilies(fonts);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeSystemFontsWatcher();
            }
        }

#pragma warning disable CS3009 // Base type is not CLS-compliant
        public sealed override void Dispose()
#pragma warning restore CS3009 // Base type is not CLS-compliant
        {
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
