/*
 * Wraps a Windows Forms cursor together with a name and releases it through Dispose. Depending on
 * the constructor, the cursor is loaded from a stream, adopted as given, or rebuilt from a copy of
 * its handle.
 */
using System;
using System.IO;

namespace PaintDotNet.UI.Input
{
    internal sealed class Cursor 
        : IDisposable
    {
        private System.Windows.Forms.Cursor? wfCursor;
        private string name;

        public string Name => this.name;

        internal System.Windows.Forms.Cursor WinFormsCursor => this.wfCursor!;

        public Cursor(Stream cursorStream, string name)
        {
            this.wfCursor = new System.Windows.Forms.Cursor(cursorStream);
            this.name = name;
        }

        internal Cursor(System.Windows.Forms.Cursor wfCursor, string name)
            : this(wfCursor, false, name)
        {
        }

        internal Cursor(System.Windows.Forms.Cursor wfCursor, bool takeOwnership, string name)
        {
            this.name = name;

            // With takeOwnership, the given object itself is stored and later freed by Dispose, so
            // the caller must not dispose it too. Otherwise a new cursor is built from a copy of
            // its handle. A null cursor stays null, and WinFormsCursor then returns null despite
            // its null-forgiving operator.
            if (takeOwnership)
            {
                this.wfCursor = wfCursor;
            }
            else
            {
                if (wfCursor != (System.Windows.Forms.Cursor?)null)
                {
                    var handle = wfCursor.CopyHandle();
                    this.wfCursor = new System.Windows.Forms.Cursor(handle);
                }
                else
                {
                    this.wfCursor = null;
                }
            }
        }

        public void Dispose()
        {
            DisposableUtil.Free(ref this.wfCursor);
        }
    }
}
