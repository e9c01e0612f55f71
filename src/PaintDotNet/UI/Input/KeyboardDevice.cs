/*
 * Keeps one keyboard's state for a PresentationSource: which keys are down, whether the keyboard
 * has entered the source, and which element has keyboard focus. It also raises the routed key and
 * focus events that follow from those changes. A subclass drives it by calling ProcessEnter, then
 * ProcessKeyDown and ProcessKeyUp for each key, then ProcessLeave. It implements RequestEnter for
 * Focus to use when a request arrives before entry. Focus runs cancellable preview events, records
 * the choice in the scope's FocusManager entry, then sets FocusedElement, whose change callback
 * raises the lost and got events. Focus, the Process methods and the key-state accessors call
 * VerifyAccess before touching state.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PaintDotNet.Collections;

namespace PaintDotNet.UI.Input
{
    internal abstract class KeyboardDevice
        : InputDevice
    {
        /// <summary>
        /// Outsiders can only read this property: only ProcessEnter and ProcessLeave change it
        /// through the private setter, and the callback reacts to each change.
        /// </summary>
        private static readonly DependencyPropertyKey IsEnteredPropertyKey =
            BasicProperty.RegisterReadOnly(
                nameof(IsEntered),
                typeof(bool),
                typeof(KeyboardDevice),
                new BasicPropertyMetadata(
                    BooleanUtil.GetBoxed(false),
                    (s, e) => ((KeyboardDevice)s).IsEnteredPropertyChanged(e)));

        public static readonly DependencyProperty IsEnteredProperty = IsEnteredPropertyKey.DependencyProperty;

        public bool IsEntered
        {
            get
            {
                return (bool)GetValue(IsEnteredProperty).NotNull();
            }

            private set
            {
                SetValue(IsEnteredPropertyKey, value);
            }
        }

        private void IsEnteredPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // On leave, the old focus first gets PreviewLostKeyboardFocus with a null new focus,
            // then FocusedElement is cleared, which raises LostKeyboardFocus through its own
            // callback; the preview cannot stop this.
            if (!(bool)e.NewValue)
            {
                UIElement oldFocus = FocusedElement;

                if (oldFocus != null)
                {
                    oldFocus.RaiseEvent(
                        new KeyboardFocusChangedEventArgs(
                        this,
                        KeyboardEvents.PreviewLostKeyboardFocusEvent,
                        oldFocus,
                        oldFocus,
                        null));
                }

                FocusedElement = null;
            }
            else
            {
                // Focus scopes are considered focused when they become visible.
                UIElement focusScope = this.PresentationSource.RootVisual as UIElement;
                if (focusScope != null && FocusManager.GetIsFocusScope(focusScope))
                {
                    // The element that the scope's FocusManager entry still holds, since leaving
                    // clears only the device's FocusedElement, is asked to take focus again.
                    UIElement focusedElement = FocusManager.GetFocusedElement(focusScope);
                    if (focusedElement != null)
                    {
                        focusedElement.Focus();
                    }
                }
            }
        }

        internal static readonly DependencyProperty FocusedElementProperty =
            BasicProperty.Register(
                "FocusedElement",
                typeof(UIElement),
                typeof(KeyboardDevice),
                new BasicPropertyMetadata(
                    null,
                    (s, e) => ((KeyboardDevice)s).FocusedElementPropertyChanged(e)));

        public UIElement FocusedElement
        {
            get
            {
                return (UIElement)GetValue(FocusedElementProperty);
            }

            private set
            {
                SetValue(FocusedElementProperty, value);
            }
        }

        private void FocusedElementPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Lost is raised on the old element before Got on the new one, and both carry the same
            // old and new pair; either side may be null.
            var oldFocus = (UIElement)e.OldValue;
            var newFocus = (UIElement)e.NewValue;

            if (oldFocus != null)
            {
                oldFocus.RaiseEvent(
                    new KeyboardFocusChangedEventArgs(
                    this,
                    KeyboardEvents.LostKeyboardFocusEvent,
                    oldFocus,
                    oldFocus,
                    newFocus));
            }

            if (newFocus != null)
            {
                newFocus.RaiseEvent(
                    new KeyboardFocusChangedEventArgs(
                    this,
                    KeyboardEvents.GotKeyboardFocusEvent,
                    newFocus,
                    oldFocus,
                    newFocus));
            }
        }

        /// <summary>
        /// Asks the subclass to bring about entry; Focus retries only when this returns true and
        /// IsEntered has actually become true.
        /// </summary>
        protected abstract bool RequestEnter();

        /// <summary>
        /// Holds only keys whose state is not None; a missing key reads as None, so the map stays
        /// limited to keys in a non-default state.
        /// </summary>
        private readonly Dictionary<Key, KeyStates> keyToKeyStatesMap = new Dictionary<Key, KeyStates>();

        public ModifierKeys Modifiers
        {
            get
            {
                VerifyAccess();

                // A modifier counts as down when either its left or right key has the Down flag.
                // For example, LeftCtrl and RightShift down give Control | Shift. The Impl reads
                // skip further access checks after the one above.
                KeyStates leftAltKeyStates = GetKeyStatesImpl(Key.LeftAlt);
                KeyStates rightAltKeyStates = GetKeyStatesImpl(Key.RightAlt);
                bool alt = ((leftAltKeyStates | rightAltKeyStates) & KeyStates.Down) == KeyStates.Down;

                KeyStates leftCtrlKeyStates = GetKeyStatesImpl(Key.LeftCtrl);
                KeyStates rightCtrlKeyStates = GetKeyStatesImpl(Key.RightCtrl);
                bool ctrl = ((leftCtrlKeyStates | rightCtrlKeyStates) & KeyStates.Down) == KeyStates.Down;

                KeyStates leftShiftKeyStates = GetKeyStatesImpl(Key.LeftShift);
                KeyStates rightShiftKeyStates = GetKeyStatesImpl(Key.RightShift);
                bool shift = ((leftShiftKeyStates | rightShiftKeyStates) & KeyStates.Down) == KeyStates.Down;

                ModifierKeys modifiers =
                    (alt ? ModifierKeys.Alt : ModifierKeys.None) |
                    (ctrl ? ModifierKeys.Control : ModifierKeys.None) |
                    (shift ? ModifierKeys.Shift : ModifierKeys.None);

                return modifiers;
            }
        }

        protected KeyboardDevice(PresentationSource presentationSource)
            : base(presentationSource)
        {
        }

        public KeyStates GetKeyStates(Key key)
        {
            VerifyAccess();
            return GetKeyStatesImpl(key);
        }

        private KeyStates GetKeyStatesImpl(Key key)
        {
            KeyStates keyState;
            if (!this.keyToKeyStatesMap.TryGetValue(key, out keyState))
            {
                keyState = KeyStates.None;
            }

            return keyState;
        }

        protected void SetKeyStates(Key key, KeyStates keyState)
        {
            VerifyAccess();

            // Storing None removes the entry instead, so the map never holds None values.
            if (keyState == KeyStates.None)
            {
                this.keyToKeyStatesMap.Remove(key);
            }
            else
            {
                this.keyToKeyStatesMap[key] = keyState;
            }
        }

        public bool IsKeyDown(Key key)
        {
            return (GetKeyStates(key) & KeyStates.Down) == KeyStates.Down;
        }

        public bool IsKeyUp(Key key)
        {
            return !IsKeyDown(key);
        }

        public UIElement Focus(UIElement newElement)
        {
            VerifyAccess();

            // Verify that element is a valid target
            if (newElement != null && PaintDotNet.UI.PresentationSource.FromVisual(newElement) != this.PresentationSource)
            {
                throw new InvalidOperationException("element is not from our PresentationSource");
            }

            // Before entry, a non-null request triggers RequestEnter and, if entry happened, one
            // recursive retry that takes the entered path; otherwise null is returned and focus is
            // unchanged.
            if (newElement != null && !IsEntered)
            {
                // Try to process an Enter in order for IsEntered to update
                if (RequestEnter())
                {
                    if (IsEntered)
                    {
                        return Focus(newElement);
                    }
                }

                // Process of Enter failed... no change
                return null;
            }
            else
            {
                UIElement oldFocus = FocusedElement;
                // Clearing focus while not entered cannot be vetoed: the preview is raised but its
                // Handled is ignored.
                if (newElement == null && !IsEntered)
                {
                    // If we're being told to unfocus but we're not entered, we'll skip
                    // the rest and follow the normal path.
                    if (oldFocus != null)
                    {
                        // Fire Preview event on old element to let it know we're about
                        // to lose (good for validation or asking the user).
                        oldFocus.RaiseEvent(
                            new KeyboardFocusChangedEventArgs(
                            this,
                            KeyboardEvents.PreviewLostKeyboardFocusEvent,
                            oldFocus,
                            oldFocus,
                            null));
                    }

                    // Clear out focus
                    FocusedElement = null;

                    // Return no focus
                    return null;
                }
                else if (newElement == null && FocusedElement == null)
                {
                    // If the focus was already null (probably due to the last element
                    // being removed from the tree) we have no work to do.
                    return null;
                }

                // Get focus scopes earlier... we assume there should be one
                UIElement oldFocusScope = 
                    newElement == null
                    ? FocusManager.GetFocusScope(oldFocus)
                    : FocusManager.GetFocusScope(newElement);

                // Validate whether this move is okay
                if (oldFocusScope == null)
                {
                    // We're not in a focus scope... can't do anything
                    return FocusedElement;
                }

                // The old element's PreviewLostKeyboardFocus runs first; marking it handled
                // cancels the move and returns the unchanged focus.
                if (oldFocus != null)
                {
                    KeyboardFocusChangedEventArgs oldfi =
                        new KeyboardFocusChangedEventArgs(
                        this,
                        KeyboardEvents.PreviewLostKeyboardFocusEvent,
                        oldFocus,
                        oldFocus,
                        newElement);

                    oldFocus.RaiseEvent(oldfi);

                    if (oldfi.Handled)
                    {
                        return FocusedElement;
                    }
                }

                // The new element's PreviewGotKeyboardFocus can veto the move the same way, after
                // the old element has already agreed to lose focus.
                if (newElement != null)
                {
                    KeyboardFocusChangedEventArgs nfi =
                        new KeyboardFocusChangedEventArgs(
                        this,
                        KeyboardEvents.PreviewGotKeyboardFocusEvent,
                        newElement,
                        oldFocus,
                        newElement);

                    newElement.RaiseEvent(nfi);

                    if (nfi.Handled)
                    {
                        return FocusedElement;
                    }
                }

                // The scope's record is updated before the device's, so FocusManager's throw for a
                // non-focusable element happens before FocusedElement changes and before Lost or
                // Got is raised.
                FocusManager.SetFocusedElement(
                    oldFocusScope,
                    newElement);

                // Update the state on the DP
                FocusedElement = newElement;

                // Returns the device's focus as it stands after the change callbacks have run.
                return FocusedElement;
            }
        }

        protected void ProcessEnter()
        {
            VerifyAccess();

            // Entering twice without a leave in between is an error.
            if (IsEntered)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }

            IsEntered = true;
        }

        // Return indicates whether the event was handled by the element processing it
        protected bool ProcessKeyDown(Key key)
        {
            VerifyAccess();

            // A press counts as a repeat only when the key was already exactly Down, so two
            // KeyDowns without a KeyUp give isRepeat false, then true.
            bool isRepeat = GetKeyStates(key) == KeyStates.Down;
            SetKeyStates(key, KeyStates.Down);

            // With no focused element the key state is still recorded, but no events are raised
            // and false is returned.
            UIElement focus = FocusedElement;
            if (focus != null)
            {
                // PreviewKeyDownEvent
                KeyEventArgs ke = new KeyEventArgs(this, KeyboardEvents.PreviewKeyDownEvent, focus, key, isRepeat);
                focus.RaiseEvent(ke);

                // The bubbling KeyDown is raised only when no preview handler marked the event
                // handled. Only its Handled is returned, so a preview that handled the key yields
                // false.
                if (!ke.Handled)
                {
                    // KeyDownEvent
                    KeyEventArgs keyC = new KeyEventArgs(this, KeyboardEvents.KeyDownEvent, focus, key, isRepeat);
                    focus.RaiseEvent(keyC);
                    return keyC.Handled;
                }
            }

            return false;
        }

        protected bool ProcessKeyUp(Key key)
        {
            VerifyAccess();

            KeyStates oldKeyStates = GetKeyStates(key);
            // Releasing resets the key to None, which removes its map entry; key-up events never
            // report a repeat.
            SetKeyStates(key, KeyStates.None);

            UIElement focus = FocusedElement;
            if (focus != null)
            {
                // PreviewKeyUpEvent
                KeyEventArgs ke = new KeyEventArgs(this, KeyboardEvents.PreviewKeyUpEvent, focus, key, false);
                focus.RaiseEvent(ke);

                // Follows the same preview-then-bubble order as key down; a handled preview
                // suppresses KeyUp and yields false.
                if (!ke.Handled)
                {
                    // KeyUpEvent
                    KeyEventArgs keyU = new KeyEventArgs(this, KeyboardEvents.KeyUpEvent, focus, key, false);
                    focus.RaiseEvent(keyU);
                    return keyU.Handled;
                }
            }

            return false;
        }

        protected void ProcessLeave()
        {
            VerifyAccess();

            // Leaving without an earlier enter is an error; setting false runs the leave path in
            // IsEnteredPropertyChanged.
            if (!IsEntered)
            {
                ExceptionUtil.ThrowInvalidOperationException();
            }

            IsEntered = false;
        }
    }
}
