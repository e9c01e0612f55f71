/*
 * Wraps a Windows Forms cursor in a named Cursor that callers get only through the static Create
 * overloads, each of which builds the private StaticCursor subclass. A StaticCursor can load its
 * cursor from a stream. It can also adopt a given Windows Forms cursor as is, or copy that
 * cursor's handle into a new cursor so the wrapper does not share the caller's instance.
 * WinFormsCursor exposes the wrapped cursor, IsDynamic says whether it can change, and subclasses
 * raise Changed through OnChanged.
 */
using System;
using System.IO;
using System.Windows;
using s = System.Windows.Forms;

namespace PaintDotNet.UI.Input
{
    internal abstract class Cursor
    {
        private sealed class StaticCursor
            : Cursor
        {
            private readonly s::Cursor wfCursor;

            internal override s::Cursor WinFormsCursor
            {
                get
                {
                    return this.wfCursor;
                }
            }

            internal override bool IsDynamic
            {
                get
                {
                    // A static cursor never changes, so this class never calls OnChanged.
                    return false;
                }
            }

            public StaticCursor(
                Stream cursorStream,
                string name)
                : base(name)
            {
                this.wfCursor = new s::Cursor(cursorStream);
            }

            internal StaticCursor(
                s::Cursor wfCursor,
                string name)
                : this(wfCursor, false, name)
            {
            }

            internal StaticCursor(
                s::Cursor wfCursor,
                bool takeOwnership,
                string name)
                : base(name)
            {
                // With takeOwnership the given instance is kept, even when null; otherwise a
                // non-null cursor's handle is copied into a separate cursor.
                if (takeOwnership)
                {
                    this.wfCursor = wfCursor;
                }
                else if (wfCursor is not null)
                {
                    IntPtr handle = wfCursor.CopyHandle();
                    this.wfCursor = new s::Cursor(handle);
                }
                else
                {
                    this.wfCursor = null;
                }
            }
        }

        public static Cursor Create(Stream cursorStream, string name)
        {
            return new StaticCursor(cursorStream, name);
        }

        internal static Cursor Create(s::Cursor cursor, string name)
        {
            return new StaticCursor(cursor, name);
        }

        internal static Cursor Create(s::Cursor cursor, bool takeOwnership, string name)
        {
            return new StaticCursor(cursor, takeOwnership, name);
        }

        internal abstract bool IsDynamic { get; }
        internal abstract s::Cursor WinFormsCursor { get; }

        protected Cursor(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public event EventHandler Changed;
        protected void OnChanged()
        {
            Changed.Raise(this);
        }
    }
}
