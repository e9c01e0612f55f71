/*
 * Gives each hooked control its own ControlCursorHandler, kept in a map keyed by control and
 * disposed on unhook. A handler watches the control's Cursor. When the current cursor carries an
 * IDynamicCursorSource and was assigned through DynamicCursor.Set, the handler subscribes to that
 * source's Changed event. On a change it moves to the control's thread if needed. Provided the
 * control still shows the same cursor object, it assigns the source's WinFormsCursor through
 * DynamicCursor.Set, which for a different cursor raises CursorChanged and re-attaches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// This is used to add event hooks for "dynamic cursors" (see <see cref="DynamicCursor"/>) which
    /// automatically reassign <see cref="Control.Cursor"/> from their <see cref="IDynamicCursorSource"/>
    /// when that source changes.
    /// </summary>
    internal sealed class DynamicCursorHook
        : Disposable
        , IChildControlHook
    {
        private IChildControlHookHost? host;
        private readonly Dictionary<Control, ControlCursorHandler> controlToHandlerMap = new();

        public DynamicCursorHook()
        {
        }

        [MemberNotNull(nameof(host))]
        public void Initialize(IChildControlHookHost host)
        {
            VerifyNotDisposed();
            this.host = host;
        }

        public void OnHookControl(Control control)
        {
            var handler = new ControlCursorHandler(control);
            // Dictionary.Add throws on a second hook of the same control, and the indexer in
            // OnUnhookControl throws for a control that was never hooked.
            controlToHandlerMap.Add(control, handler);
            // Initialize reads the control's current cursor at once, so a dynamic cursor already
            // in place is followed without waiting for a change.
            handler.Initialize();
        }

        public void OnUnhookControl(Control control)
        {
            var handler = controlToHandlerMap[control];
            controlToHandlerMap.Remove(control);
            handler.Dispose();
        }

        private sealed class ControlCursorHandler : Disposable
        {
            private readonly Control control;

            private EventHandler? onControlCursorChangedHandler;
            private EventHandler? onCursorSourceChangedHandler;

            /// <summary>
            /// The cursor seen at the last CursorChanged; a source change is applied only while the
            /// control still holds this exact object.
            /// </summary>
            private Cursor? cursor;
            private IDynamicCursorSource? cursorSource;

            public ControlCursorHandler(Control control)
            {
                this.control = control;
                this.onControlCursorChangedHandler = OnControlCursorChanged;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.control.CursorChanged -= this.onControlCursorChangedHandler;
                    this.cursor = null;

                    if (this.cursorSource is not null)
                    {
                        if (this.onCursorSourceChangedHandler is not null)
                        {
                            this.cursorSource.Changed -= this.onCursorSourceChangedHandler;
                        }
                        this.cursorSource = null;
                    }
                }

                this.onControlCursorChangedHandler = null;
                this.onCursorSourceChangedHandler = null;

                base.Dispose(disposing);
            }

            public void Initialize()
            {
                this.control.CursorChanged += this.onControlCursorChangedHandler;
                OnControlCursorChanged();
            }

            private void OnControlCursorChanged(object? sender, EventArgs? e)
            {
                if (IsDisposed)
                {
                    return;
                }

                if (sender is null || e is null)
                {
                    return;
                }

                OnControlCursorChanged();
            }

            private void OnControlCursorChanged()
            {
                if (IsDisposed)
                {
                    return;
                }

                if (this.cursorSource is not null)
                {
                    if (this.onCursorSourceChangedHandler is not null)
                    {
                        this.cursorSource.Changed -= this.onCursorSourceChangedHandler;
                    }

                    this.cursorSource = null;
                }

                this.cursor = this.control.Cursor;
                // IsSetting is true only while DynamicCursor.Set runs, and assigning
                // Control.Cursor raises CursorChanged synchronously inside it. So only cursors set
                // through that method have their source followed; a cursor with a source that is
                // assigned directly is recorded, but its source is ignored.
                if (this.cursor is not null &&
                    DynamicCursor.TryGetSource(this.cursor, out var source) &&
                    DynamicCursor.IsSetting(this.control))
                {
                    this.cursorSource = source;
                    // Created on first need and reused, so the same delegate instance is later
                    // removed.
                    this.onCursorSourceChangedHandler ??= OnCursorSourceChanged;
                    this.cursorSource.Changed += this.onCursorSourceChangedHandler;
                }
            }

            private void OnCursorSourceChanged(object? sender, EventArgs e)
            {
                if (IsDisposed)
                {
                    return;
                }

                // Changed may be raised on another thread, so the update is posted to the
                // control's thread. Non-critical exceptions from BeginInvoke, such as the one for
                // a control without a handle, are dropped.
                if (this.control.InvokeRequired2())
                {
                    try
                    {
                        this.control.BeginInvoke(new Action(() =>
                        {
                            OnCursorSourceChanged();
                        }));
                    }
                    catch (Exception ex)
                    {
                        if (ex.IsCriticalException())
                        {
                            throw;
                        }
                    }
                }
                else
                {
                    OnCursorSourceChanged();
                }
            }

            private void OnCursorSourceChanged()
            {
                if (IsDisposed)
                {
                    return;
                }

                // The control may have been disposed while the posted call waited.
                if (this.IsDisposed || this.control.IsDisposed)
                {
                    return;
                }

                // Example: if the control's cursor was replaced by another after the dynamic one
                // was set, control.Cursor no longer equals cursor and the source change is
                // ignored.
                if (this.cursorSource is not null && ReferenceEquals(this.control.Cursor, this.cursor))
                {
                    DynamicCursor.Set(this.control, this.cursorSource.WinFormsCursor);
                }
            }
        }
    }
}
