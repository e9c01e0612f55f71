/*
 * Forwards visibility changes of hooked controls down their subtree. Each control handed to it
 * gets one cached VisibleChanged delegate. When that control's visibility flips, every node the
 * breadth-first tree walk yields that implements IOnAncestorVisibleChanged is told, with the
 * changed control as the ancestor argument. The host passed to Initialize is only stored.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using PaintDotNet.AppModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// This is used to add event hooks that propagate "ancestor visibility changed" notices into the
    /// application model tree as <see cref="IOnAncestorVisibleChanged"/>.
    /// </summary>
    internal sealed class AncestorVisibleChangedEventHook
        : Disposable
        , IChildControlHook
    {
        private readonly EventHandler onControlVisibleChanged;
        private IChildControlHookHost host;

        public AncestorVisibleChangedEventHook()
        {
            // Created once and reused for every subscribe and unsubscribe, so hooking many
            // controls allocates no further delegates.
            onControlVisibleChanged = OnControlVisibleChanged;
        }

        [MemberNotNull(nameof(host))]
        public void Initialize(IChildControlHookHost host)
        {
            VerifyNotDisposed();
            this.host = host;
        }

        public void OnHookControl(Control control)
        {
            control.VisibleChanged += onControlVisibleChanged;
        }

        public void OnUnhookControl(Control control)
        {
            control.VisibleChanged -= onControlVisibleChanged;
        }

        private void OnControlVisibleChanged(object? sender, EventArgs? e)
        {
            // A null sender or null args ends the call before tracing, since the sender is cast to
            // Control below.
            if (sender is null || e is null)
            {
                return;
            }

            using var _ = Systrace.BeginEvent("AncestorVisibleChangedEventHook::OnControlVisibleChanged");

            var control = (Control)sender;

            foreach (var visit in control.EnumerateTreeBreadthFirst(false))
            {
                // Each yielded node is tested on its own, so nodes that do not implement the
                // interface are skipped.
                if (visit is IOnAncestorVisibleChanged child)
                {
                    child.OnAncestorVisibleChanged(control, EventArgs.Empty);
                }
            }
        }
    }
}
