/*
 * Keeps a set of every control in the owner's tree and mirrors it to a list of IChildControlHook
 * objects. Initialize walks the owner's tree breadth first. From then on, ControlAdded and
 * ControlRemoved events on each tracked control grow or shrink the set by whole subtrees. A
 * control entering the set is subscribed to those two events and passed to each hook's
 * OnHookControl; leaving reverses both. Hooks added later are replayed over the current set, and a
 * removed hook is unhooked from every tracked control and then disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// This is used to track arbitrary hierarchies of child controls, and to hook them up to
    /// <see cref="IChildControlHook"/> objects.
    /// </summary>
    internal sealed class ChildControlsTracker
        : Disposable
        , IChildControlHookHost
    {
        private Control? owner;

        private readonly ControlEventHandler onControlControlAdded;
        private readonly ControlEventHandler onControlControlRemoved;

        /// <summary>
        /// Membership guards hooking: a control is hooked only when Add returns true and unhooked
        /// only when Remove returns true, so each control is subscribed at most once.
        /// </summary>
        private readonly HashSet<Control> hookedControls = new();

        private readonly List<IChildControlHook> hooks = new();

        public ChildControlsTracker(Control owner)
        {
            this.owner = owner;
            this.onControlControlAdded = OnControlControlAdded;
            this.onControlControlRemoved = OnControlControlRemoved;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooking runs while the hooks are still in the list, so each hook receives
                // OnUnhookControl for every tracked control before both collections are emptied.
                foreach (var control in hookedControls)
                {
                    UnhookControl(control);
                }

                hookedControls.Clear();
                hooks.Clear();
            }

            this.owner = null!;

            base.Dispose(disposing);
        }

        public void Initialize()
        {
            using var _ = Systrace.BeginEvent("ChildControlsTracker::Initialize");
            // Until this runs no control is tracked, so AddHook has nothing to replay.
            HookControlTree(this.owner!);
        }

        public bool IsHooked(Control control)
        {
            return this.hookedControls.Contains(control);
        }

        public void AddHook(IChildControlHook hook)
        {
            // Adding the same hook twice throws InvalidOperationException; otherwise it would
            // receive every control twice.
            if (this.hooks.Contains(hook))
            {
                throw new InvalidOperationException();
            }

            this.hooks.Add(hook);
            hook.Initialize(this);

            // Replays the current set so a hook added after Initialize still sees every control
            // already tracked.
            foreach (var control in this.hookedControls)
            {
                hook.OnHookControl(control);
            }
        }

        public void RemoveHook(IChildControlHook hook)
        {
            if (!this.hooks.Contains(hook))
            {
                throw new KeyNotFoundException();
            }

            foreach (var control in this.hookedControls)
            {
                hook.OnUnhookControl(control);
            }

            // Once added, the hook is owned by the tracker: removing it also disposes it.
            this.hooks.Remove(hook);
            hook.Dispose();
        }

        private void HookControlTree(Control control)
        {
            using var _ = Systrace.BeginEvent("ChildControlsTracker::HookControlTree");

            foreach (var visit in control.EnumerateControlsBreadthFirst(includeRoot: true))
            {
                // Example: adding a panel that holds two buttons hooks three controls; if that
                // subtree was already tracked, Add returns false for each and nothing is
                // subscribed again.
                if (this.hookedControls.Add(visit))
                {
                    HookControl(visit);
                }
            }
        }

        private void HookControl(Control control)
        {
            control.ControlAdded += this.onControlControlAdded;
            control.ControlRemoved += this.onControlControlRemoved;

            foreach (var hook in hooks)
            {
                hook.OnHookControl(control);
            }
        }

        private void UnhookControlTree(Control control)
        {
            using var _ = Systrace.BeginEvent("ChildControlsTracker::UnhookControlTree");

            foreach (var visit in control.EnumerateControlsBreadthFirst(includeRoot: true))
            {
                if (this.hookedControls.Remove(visit))
                {
                    UnhookControl(visit);
                }
            }
        }

        private void UnhookControl(Control control)
        {
            control.ControlAdded -= this.onControlControlAdded;
            control.ControlRemoved -= this.onControlControlRemoved;

            foreach (var hook in hooks)
            {
                hook.OnUnhookControl(control);
            }
        }

        private void OnControlControlAdded(object? sender, ControlEventArgs? e)
        {
            if (sender is null || e is null)
            {
                return;
            }

            using var _ = Systrace.BeginEvent("ChildControlsTracker::OnControlControlAdded");

            if (e?.Control is Control control)
            {
                this.HookControlTree(control);
            }
        }

        private void OnControlControlRemoved(object? sender, ControlEventArgs? e)
        {
            if (sender is null || e is null)
            {
                return;
            }

            using var _ = Systrace.BeginEvent("ChildControlsTracker::OnControlControlRemoved");

            if (e is not null && e.Control is Control control)
            {
                this.UnhookControlTree(control);
            }
        }
    }
}
