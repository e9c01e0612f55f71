/*
 * Relays native value-change callbacks for one animation variable to the UIAVariable objects
 * registered for it, which are held through weak references. Add and Remove rebuild an array under
 * m_sync and drop collected entries; the Relay methods take that array under the lock and walk it
 * outside. Each relay first checks that the callback's variable matches m_pVariable. It then
 * builds one pooled args object from the storyboard pointer and the previous and new values, only
 * if some live variable has subscribers, shares it across all of them and frees it afterwards.
 * IsDisposed is true once m_pVariable is null.
 */
using PaintDotNet.Animation;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.Animation
{
    internal partial class UIAVariableEventManager
        : IIsDisposed
    {
        private static readonly object s_sync = new object();
        private static readonly Dictionary<IntPtr, UIAVariableEventManager> s_eventManagerMap =
            new Dictionary<IntPtr, UIAVariableEventManager>();

        // Do not delete, so that the method group is cached
        private static readonly Func<IntPtr, IAnimationStoryboard> s_createStoryboardRefFn =
            CreateStoryboardRef;

        private readonly object m_sync;
        private unsafe IUIAnimationVariable* m_pVariable;
        private unsafe IUIAnimationVariableChangeHandler* m_pChangeHandler;
        private unsafe IUIAnimationVariableIntegerChangeHandler* m_pIntegerChangeHandler;

        /// <summary>
        /// Add and Remove never edit this array in place; they replace it with a new one. It is
        /// null after the last live entry is removed or after disposal.
        /// </summary>
        private WeakReference<UIAVariable>[] m_listeners;

        /// <summary>
        /// Wraps a raw storyboard pointer in an IAnimationStoryboard object reference. It is used
        /// through the cached s_createStoryboardRefFn.
        /// </summary>
        private static unsafe IAnimationStoryboard CreateStoryboardRef(IntPtr pStoryboard)
        {
            return NativeConversions.CreateObjectRef<IAnimationStoryboard>((IUnknown*)pStoryboard);
        }

        /// <summary>
        /// Registers the variable once and returns unchanged if the same instance is already
        /// listed. A counting pass sizes the new array as live entries plus one, then a copy pass
        /// keeps live entries in order and appends the variable. Example: [A, collected] plus V
        /// counts 1 + 1 = 2 and yields [A, V].
        /// </summary>
        private void Add(UIAVariable variable)
        {
            Validate.IsNotNull(variable, "variable");

            lock (m_sync)
            {
                WeakReference<UIAVariable>[] listeners;

                int newListenerCount = 0;

                if (m_listeners != null)
                {
                    for (int i = 0; i < m_listeners.Length; ++i)
                    {
                        listeners = m_listeners;

                        var wr = listeners[i];
                        if (wr != null)
                        {
                            var listener = wr.TryGetTarget();
                            if (ReferenceEquals(variable, listener))
                            {
                                GC.KeepAlive(this);
                                return;
                            }
                            else if (listener != null)
                            {
                                ++newListenerCount;
                            }
                        }
                    }
                }

                newListenerCount += 1;
                var newListeners = new WeakReference<UIAVariable>[newListenerCount];
                int newListenerIndex = 0;

                if (m_listeners != null)
                {
                    for (int i = 0; i < m_listeners.Length; ++i)
                    {
                        listeners = m_listeners;

                        var wr = m_listeners[i];

                        if (wr != null && wr.TryGetTarget() != null)
                        {
                            newListeners[newListenerIndex] = wr;
                            ++newListenerIndex;
                        }
                    }
                }

                newListeners[newListenerIndex] = new WeakReference<UIAVariable>(variable);

                m_listeners = newListeners;
            }

            // Keeps this manager reachable to the end of the call, so its finalizer can't release
            // native pointers while the method still runs.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns how many entries remain. Example: removing V from [A, V, B] counts 2 other live
        /// entries, builds [A, B] and returns 2. Removing V from [V] or [V, collected] sets the
        /// list to null and returns 0. When V is absent, the array is kept and its current length
        /// returned, which may include collected entries.
        /// </summary>
        private int Remove(UIAVariable variable)
        {
            Validate.IsNotNull(variable, "variable");

            lock (m_sync)
            {
                if (m_listeners == null)
                {
                    GC.KeepAlive(this);
                    return 0;
                }

                WeakReference<UIAVariable>[] listeners;

                int newListenerCount = 0;
                int removeCandidateCount = 0;

                for (int i = 0; i < m_listeners.Length; ++i)
                {
                    listeners = m_listeners;
                    var wr = listeners[i];

                    if (wr != null)
                    {
                        var listener = wr.TryGetTarget();
                        if (ReferenceEquals(variable, listener))
                        {
                            ++removeCandidateCount;
                        }
                        else if (listener != null)
                        {
                            ++newListenerCount;
                        }
                    }
                }

                if (removeCandidateCount == 0)
                {
                    GC.KeepAlive(this);
                    return m_listeners.Length;
                }

                if (newListenerCount == 0)
                {
                    m_listeners = null;
                    GC.KeepAlive(this);
                    return 0;
                }

                var newListeners = new WeakReference<UIAVariable>[newListenerCount];
                int newListenerIndex = 0;

                for (int i = 0; i < m_listeners.Length; ++i)
                {
                    listeners = m_listeners;
                    var wr = m_listeners[i];

                    if (wr != null)
                    {
                        var listener = wr.TryGetTarget();
                        if (!ReferenceEquals(variable, listener) && listener != null)
                        {
                            newListeners[newListenerIndex] = wr;
                            ++newListenerIndex;
                        }
                    }
                }

                m_listeners = newListeners;
                GC.KeepAlive(this);
                return m_listeners.Length;
            }
        }

        private void DisposeManagedResources()
        {
            // Cleared under the lock, so a relay that takes the array afterwards sees null and
            // returns early.
            lock (m_sync)
            {
                m_listeners = null;
            }

            DisposeNativeResources();
        }

        public unsafe bool IsDisposed { [return: MarshalAs(UnmanagedType.U1)] get { return (m_pVariable == null) ? true : false; } }

        /// <summary>
        /// Delivers a change in the double value. With no listeners it returns before comparing
        /// pointers, so the match check only runs when something is registered.
        /// </summary>
        internal unsafe void RelayValueChanged(
            IUIAnimationStoryboard* pStoryboard,
            IUIAnimationVariable* pVariable,
            double newValue,
            double previousValue)
        {
            WeakReference<UIAVariable>[] listeners = null;

            lock (m_sync)
            {
                listeners = m_listeners;
            }

            if (listeners == null)
            {
                GC.KeepAlive(this);
                return;
            }

            // Throws InvalidOperationException when the callback's variable is not the one this
            // manager holds; nothing is raised in that case.
            if (!NativeUtilities.AreObjectsEqual(m_pVariable, pVariable))
            {
                throw new InvalidOperationException("AnimationVariable objects do not match");
            }

            AnimationVariableValueChangedEventArgs<double> valueChangedArgs = null;
            try
            {
                for (int i = 0; i < listeners.Length; ++i)
                {
                    var wr = listeners[i];

                    if (wr != null)
                    {
                        var listener = wr.TryGetTarget();

                        if ((listener != null) && listener.HasValueChangedListeners())
                        {
                            if (valueChangedArgs == null)
                            {
                                // RefCreator pairs the cached factory with the raw storyboard
                                // pointer, so the args carry what is needed to produce an
                                // IAnimationStoryboard for it.
                                var storyboardFn = new RefCreator<IAnimationStoryboard>(s_createStoryboardRefFn, (IntPtr)pStoryboard);
                                // The args take previousValue before newValue, the reverse of this
                                // method's parameter order.
                                valueChangedArgs = PooledEventArgs.Get<AnimationVariableValueChangedEventArgs<double>, RefCreator<IAnimationStoryboard>, double, double>(
                                    storyboardFn, previousValue, newValue);
                            }

                            listener.RaiseValueChanged(valueChangedArgs);
                        }
                    }
                }
            }
            finally
            {
                // Frees the shared pooled args even if a handler throws. It is still null here
                // when no variable had subscribers.
                DisposableUtil.Free(ref valueChangedArgs);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Integer version of RelayValueChanged. It is gated on HasIntegerValueChangedListeners,
        /// calls RaiseIntegerValueChanged and handles the pooled args the same way.
        /// </summary>
        internal unsafe void RelayIntegerValueChanged(
            IUIAnimationStoryboard* pStoryboard,
            IUIAnimationVariable* pVariable,
            int newValue,
            int previousValue)
        {
            WeakReference<UIAVariable>[] listeners = null;

            lock (m_sync)
            {
                listeners = m_listeners;
            }

            if (listeners == null)
            {
                GC.KeepAlive(this);
                return;
            }

            if (!NativeUtilities.AreObjectsEqual(m_pVariable, pVariable))
            {
                throw new InvalidOperationException("AnimationVariable objects do not match");
            }

            AnimationVariableValueChangedEventArgs<int> valueChangedArgs = null;
            try
            {
                for (int i = 0; i < listeners.Length; ++i)
                {
                    var wr = listeners[i];

                    if (wr != null)
                    {
                        var listener = wr.TryGetTarget();

                        if ((listener != null) && listener.HasIntegerValueChangedListeners())
                        {
                            if (valueChangedArgs == null)
                            {
                                var storyboardFn = new RefCreator<IAnimationStoryboard>(s_createStoryboardRefFn, (IntPtr)pStoryboard);
                                // Uses the same previous-then-new order as the double path.
                                valueChangedArgs = PooledEventArgs.Get<AnimationVariableValueChangedEventArgs<int>, RefCreator<IAnimationStoryboard>, int, int>(
                                    storyboardFn, previousValue, newValue);
                            }

                            listener.RaiseIntegerValueChanged(valueChangedArgs);
                        }
                    }
                }
            }
            finally
            {
                DisposableUtil.Free(ref valueChangedArgs);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// disposing is true when called from Dispose(). The finalizer path (false) releases only
        /// native resources and leaves the managed listener array alone.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManagedResources();
            }
            else
            {
                DisposeNativeResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
