/*
 * Maps key combinations to handler delegates and dispatches incoming key data to them, but only to
 * handlers whose target belongs to the current modal form. RegisterFormHotKey stores each handler
 * weakly in a per-key list and strongly in a list attached to the handler's target. It also hooks
 * the target's Disposed event, so that UnregisterAllHotKeysForTarget drops the target's entries
 * when it goes away. ProcessCmdKeyData first lets focused text controls keep their editing
 * shortcuts, then ProcessFormHotKey offers the key to handlers from the newest registration back.
 * Every change to the key table happens under one lock. Whenever a dead weak reference is seen, a
 * cleanup is requested, and CleanRegistrations later prunes dead references and empty keys.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Controls;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;

namespace PaintDotNet
{
    internal sealed class HotKeyRegistrar
    {
        #region CleanupSourceImpl
        /// <summary>
        /// Hooks the registrar into CleanupManager while holding it only weakly, so this cleanup
        /// registration alone does not keep the registrar alive.
        /// </summary>
        private sealed class CleanupSourceImpl
            : CleanupSource
        {
            private readonly WeakReference<HotKeyRegistrar> ownerWeakRef;

            public CleanupSourceImpl(HotKeyRegistrar owner)
            {
                ownerWeakRef = new(owner);
            }

            protected override void OnPerformCleanup()
            {
                if (ownerWeakRef.TryGetTarget(out HotKeyRegistrar? owner))
                {
                    owner.CleanRegistrations();
                }
                else
                {
                    // The registrar has been collected, so there is nothing left to clean and the
                    // source takes itself out of the manager.
                    CleanupManager.RemoveCleanupSource(this);
                }
            }
        }
        #endregion

        /// <summary>
        /// Stays null in design mode, which is why every RequestCleanup call goes through ?.
        /// </summary>
        private readonly CleanupSourceImpl? cleanupSource;
        private readonly Lock sync = new();
        /// <summary>
        /// Maps each exact key combination, modifier bits included, to its handlers in registration
        /// order. Handlers are held only weakly here, and the table is guarded by sync.
        /// </summary>
        private readonly SnapshottableDictionary<Keys, SnapshottableList<WeakReference<Func<Keys, bool>>>> registrations = [];
        /// <summary>
        /// Identity key under which each target's list of its handlers is stored as attached data;
        /// that list holds the delegates strongly, unlike registrations.
        /// </summary>
        private readonly object attachedHotKeyHandlersKey = new();
        private readonly Func<List<object>> attachedHotKeyHandlersFactory = () => new List<object>(1);
        /// <summary>
        /// Sources whose hot key dispatch is currently running, used by ProcessFormHotKey to block
        /// re-entrant dispatch for the same source; it is read and written outside sync.
        /// </summary>
        private ConcurrentHashSet<object> processFormHotKeyMutexes = [];

        public HotKeyRegistrar()
        {
            // Design-time instances skip CleanupManager registration.
            if (!DesignModeUtil.DesignMode)
            {
                this.cleanupSource = new(this);
                CleanupManager.AddCleanupSource(this.cleanupSource);
            }
        }

        /// <summary>
        /// The handler must be an instance delegate, so a delegate with no Target throws
        /// ArgumentNullException. Registering the same handler twice adds two list entries and two
        /// Disposed subscriptions.
        /// </summary>
        public void RegisterFormHotKey(Keys keys, Func<Keys, bool> handler)
        {
            if (handler.Target is not { } target)
            {
                throw new ArgumentNullException("handler.Target");
            }

            IComponent? targetComponent = target as IComponent;
            IHotKeyTarget? targetHotKeyTarget = target as IHotKeyTarget;
            IIsDisposed? targetDisposedInfo = target as IIsDisposed;

            // && binds tighter than ||, so this rejects a target that has neither IComponent nor
            // IHotKeyTarget, or one that lacks IIsDisposed.
            if (targetComponent is null && targetHotKeyTarget is null
                || targetDisposedInfo is null)
            {
                throw new ArgumentException("target object must implement IComponent or IHotKeyTarget, and IIsDisposed", "handler");
            }

            lock (this.sync)
            {
                if (!this.registrations.TryGetValue(keys, out SnapshottableList<WeakReference<Func<Keys, bool>>>? list))
                {
                    list = new(1);
                    this.registrations.Add(keys, list);
                }

                // Only a weak reference goes into the key table; the strong reference goes into
                // the target's attached list below.
                list.Add(new(handler));

                List<object> targetAHH = AttachedData.GetOrSetValue(target, this.attachedHotKeyHandlersKey, this.attachedHotKeyHandlersFactory);
                targetAHH.Add(handler);

                // IComponent wins when the target implements both interfaces, matching the order
                // the two unregister paths use when detaching.
                if (targetComponent is not null)
                {
                    targetComponent.Disposed += OnHotKeyTargetDisposed;
                }
                else if (targetHotKeyTarget is not null)
                {
                    targetHotKeyTarget.Disposed += OnHotKeyTargetDisposed;
                }
                else
                {
                    throw new InternalErrorException();
                }
            }
        }

        /// <summary>
        /// Runs once per subscription made by RegisterFormHotKey. The first call removes all of the
        /// target's handlers, so later calls find nothing left to remove.
        /// </summary>
        private void OnHotKeyTargetDisposed(object? sender, EventArgs e)
        {
            if (sender is not null)
            {
                this.UnregisterAllHotKeysForTarget(sender);
            }
        }

        /// <summary>
        /// Removes every registration, under any key, whose delegate's immediate Target is this
        /// object. It also takes those delegates out of the target's attached list and drops the
        /// list once it is empty.
        /// </summary>
        private void UnregisterAllHotKeysForTarget(object target)
        {
            bool foundGcedWeakRef = false;

            lock (this.sync)
            {
                // Iterates a snapshot so that keys can be removed from the dictionary inside the
                // loop.
                foreach (KeyValuePair<Keys, SnapshottableList<WeakReference<Func<Keys, bool>>>> kvp in this.registrations.GetSnapshot())
                {
                    SnapshottableList<WeakReference<Func<Keys, bool>>> list = kvp.Value;

                    // Walks backwards so that RemoveAt does not shift entries still to be visited.
                    for (int i = list.Count - 1; i >= 0; --i)
                    {
                        if (list[i].TryGetTarget(out Func<Keys, bool>? weakHandler))
                        {
                            // Compares by reference against the delegate's own Target, not the
                            // object GetConcreteTarget would unwrap to.
                            if (target == weakHandler.Target)
                            {
                                list.RemoveAt(i);
                                List<object> targetAHH = AttachedData.GetOrSetValue(target, this.attachedHotKeyHandlersKey, this.attachedHotKeyHandlersFactory);
                                targetAHH.Remove(weakHandler);

                                if (targetAHH.Count == 0)
                                {
                                    AttachedData.RemoveValue(target, this.attachedHotKeyHandlersKey);
                                }
                            }
                        }
                        else
                        {
                            // Collected entries are left in place here; CleanRegistrations removes
                            // them after the cleanup request below.
                            foundGcedWeakRef = true;
                        }
                    }

                    if (list.Count == 0)
                    {
                        this.registrations.Remove(kvp.Key);
                    }

                    // Unregister lifetime event
                    if (target is IComponent targetComponent)
                    {
                        targetComponent.Disposed -= OnHotKeyTargetDisposed;
                    }
                    else if (target is IHotKeyTarget targetHotKeyTarget)
                    {
                        targetHotKeyTarget.Disposed -= OnHotKeyTargetDisposed;
                    }
                }
            }

            // The cleanup is requested only after the lock has been released.
            if (foundGcedWeakRef)
            {
                this.cleanupSource?.RequestCleanup();
            }
        }

        /// <summary>
        /// Removes one registration of an equal delegate under keys, searching from the newest.
        /// Returns false if the key has no list or no match is found. Returns true after removing
        /// the entry and one Disposed subscription from the target.
        /// </summary>
        public bool UnregisterFormHotKey(Keys keys, Func<Keys, bool> handler)
        {
            if (handler.Target is not { } target)
            {
                throw new ArgumentNullException("handler.Target");
            }

            bool foundGcedWeakRef = false;

            // The finally block lets every return path, including the early ones, still request
            // cleanup when a dead weak reference was seen.
            try
            {
                lock (this.sync)
                {
                    if (!this.registrations.TryGetValue(keys, out SnapshottableList<WeakReference<Func<Keys, bool>>>? list))
                    {
                        return false;
                    }

                    bool needCleanup = false;

                    for (int i = list.Count - 1; i >= 0; --i)
                    {
                        if (!list[i].TryGetTarget(out Func<Keys, bool>? weakHandler))
                        {
                            foundGcedWeakRef = true;
                            continue;
                        }

                        // Uses delegate equality, so a separate delegate instance for the same
                        // method and target also matches.
                        if (weakHandler == handler)
                        {
                            list.RemoveAt(i);
                            List<object> targetAHH = AttachedData.GetOrSetValue(target, this.attachedHotKeyHandlersKey, this.attachedHotKeyHandlersFactory);
                            targetAHH.Remove(weakHandler);

                            if (targetAHH.Count == 0)
                            {
                                AttachedData.RemoveValue(target, this.attachedHotKeyHandlersKey);
                            }

                            needCleanup = true;
                            break;
                        }
                    }

                    if (list.Count == 0)
                    {
                        _ = this.registrations.Remove(keys);
                    }

                    if (!needCleanup)
                    {
                        return false;
                    }

                    // Unregister lifetime event
                    if (target is IComponent targetComponent)
                    {
                        targetComponent.Disposed -= OnHotKeyTargetDisposed;
                    }
                    else if (target is IHotKeyTarget targetHotKeyTarget)
                    {
                        targetHotKeyTarget.Disposed -= OnHotKeyTargetDisposed;
                    }

                    return true;
                }
            }
            finally
            {
                if (foundGcedWeakRef)
                {
                    this.cleanupSource?.RequestCleanup();
                }
            }
        }

        /// <summary>
        /// Returns true when a registered handler consumed the key, or when a dispatch for the same
        /// source is already running. Returns false for text-editing keys held back by
        /// ShouldProcessHotKey.
        /// </summary>
        public bool ProcessCmdKeyData(object source, Keys keyData)
        {
            bool shouldProcess;

            // Don't translate these keys when focused in a textbox
            if (ShouldProcessHotKey(keyData))
            {
                shouldProcess = this.ProcessFormHotKey(source, keyData);
            }
            else
            {
                shouldProcess = false;
            }

            return shouldProcess;
        }

        /// <summary>
        /// Returns false only for a text-editing key while a text-entry control has focus, so such
        /// controls keep their own editing shortcuts. Every other key returns true.
        /// </summary>
        private static bool ShouldProcessHotKey(Keys keys)
        {
            // Backspace, Delete and the arrows match on key code alone, so Shift+Left or
            // Ctrl+Delete also count as text-editing keys.
            Keys keysOnly = keys & Keys.KeyCode;
            bool isTextEditingKey;

            switch (keysOnly)
            {
                case Keys.Back:     // backspace
                case Keys.Delete:   // delete

                // Arrow Keys
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    isTextEditingKey = true;
                    break;

                default:
                    // These chords must match exactly, modifiers included. For example, Ctrl+C
                    // counts, but Ctrl+Shift+C does not and always goes on to the hot key table.
                    isTextEditingKey =
                        keys == (Keys.Control | Keys.A) ||
                        keys == (Keys.Control | Keys.Z) ||
                        keys == (Keys.Control | Keys.Y) ||
                        keys == (Keys.Control | Keys.X) ||
                        keys == (Keys.Control | Keys.C) ||
                        keys == (Keys.Control | Keys.V) ||
                        keys == (Keys.Shift | Keys.Delete) ||
                        keys == (Keys.Control | Keys.Insert) ||
                        keys == (Keys.Shift | Keys.Insert);
                    break;
            }

            if (!isTextEditingKey)
            {
                return true;
            }

            // Don't mess with text controls
            Control? focusedControl = ApplicationUtil.FindFocus();

            // Controls that are not among the built-in text controls can opt into the same
            // treatment by implementing IControlHandlesTextHotKeys.
            if (focusedControl is TextBox ||
                focusedControl is ComboBox ||
                focusedControl is UpDownBase ||
                focusedControl is IControlHandlesTextHotKeys)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks up handlers for the exact keyData and offers it to each, newest first, whose
        /// concrete target resolves to the current modal form. Stops at the first handler that
        /// returns true.
        /// </summary>
        private bool ProcessFormHotKey(object source, Keys keyData)
        {
            bool foundGcedWeakRef = false;
            bool processedHotKey = false;

            // A call that arrives while a dispatch for the same source is still running reports
            // the key as handled without invoking any handler.
            if (this.processFormHotKeyMutexes.Contains(source))
            {
                // We're already processing this key
                processedHotKey = true;
            }
            else
            {
                this.processFormHotKeyMutexes.Add(source);
                try
                {
                    IReadOnlyList<WeakReference<Func<Keys, bool>>>? list = null;

                    // Only the lookup and snapshot happen under the lock; handlers then run
                    // outside it, against the snapshot taken here.
                    lock (this.sync)
                    {
                        if (this.registrations.TryGetValue(keyData, out SnapshottableList<WeakReference<Func<Keys, bool>>>? baseList))
                        {
                            list = baseList.GetSnapshot();
                        }
                    }

                    if (list is not null)
                    {
                        for (int i = list.Count - 1; i >= 0; --i)
                        {
                            if (!list[i].TryGetTarget(out Func<Keys, bool>? weakHandler))
                            {
                                foundGcedWeakRef = true;
                                continue;
                            }

                            // The Target was non-null at registration, and nested delegates are
                            // unwrapped to reach the object whose form decides eligibility.
                            object target = GetConcreteTarget(weakHandler.Target!);

                            // The handler is called only when its form is the current modal one; a
                            // false return lets older registrations try.
                            if (this.IsTargetFormActive(target) && weakHandler(keyData))
                            {
                                processedHotKey = true;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    this.processFormHotKeyMutexes.Remove(source);
                }
            }

            if (foundGcedWeakRef)
            {
                this.cleanupSource?.RequestCleanup();
            }

            return processedHotKey;
        }

        /// <summary>
        /// Example: a delegate whose Target is another delegate whose Target is a form resolves to
        /// that form. A delegate in the chain with no Target throws.
        /// </summary>
        private static object GetConcreteTarget(object target)
        {
            // If it's a delegate then we need to call
            // this again. Otherwise we know we've got the
            // "real" target object.
            if (target is not Delegate targetDelegate)
            {
                return target;
            }

            if (targetDelegate.Target is not { } nextTarget)
            {
                throw new InternalErrorException();
            }

            return GetConcreteTarget(nextTarget);
        }

        /// <summary>
        /// Takes a Control directly, or an IFormAssociate through its AssociatedForm, and finds the
        /// form containing it. Returns true only when that form is PdnBaseForm.CurrentModalForm,
        /// and false for any other target or for a control not placed on a form.
        /// </summary>
        private bool IsTargetFormActive(object target)
        {
            Control? targetControl = null;

            if (targetControl is null
                && target is Control control)
            {
                targetControl = control;
            }

            if (targetControl is null
                && target is IFormAssociate formAssociate)
            {
                targetControl = formAssociate.AssociatedForm;
            }

            if (targetControl is null)
            {
                return false;
            }

            Form? targetForm = targetControl.FindForm();

            if (targetForm is null)
            {
                return false;
            }

            Form? mnf = PdnBaseForm.CurrentModalForm;

            if (ReferenceEquals(targetForm, mnf))
            {
                // Found the right form
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Invoked through the cleanup source. Removes collected weak references under every key
        /// and drops keys left with no handlers; the lists attached to targets are not touched.
        /// </summary>
        private void CleanRegistrations()
        {
            lock (this.sync)
            {
                foreach (KeyValuePair<Keys, SnapshottableList<WeakReference<Func<Keys, bool>>>> kvp in this.registrations.GetSnapshot())
                {
                    Keys keys = kvp.Key;
                    SnapshottableList<WeakReference<Func<Keys, bool>>> list = kvp.Value;

                    for (int i = list.Count - 1; i >= 0; --i)
                    {
                        if (!list[i].TryGetTarget(out _))
                        {
                            list.RemoveAt(i);
                        }
                    }

                    if (list.Count == 0)
                    {
                        this.registrations.Remove(keys);
                    }
                }
            }
        }
    }
}
