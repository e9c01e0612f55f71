/*
 * Caches a ref-counted object built by OnCreate and hands out references to it through Value. A
 * lazy that runs OnCreate at most once per instance supplies the object. Value keeps a strong
 * reference and marks it in use. A NotifyBeginDraw that finds the mark already cleared turns the
 * reference weak and disposes the lazy's instance, leaving only that weak link.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using System;
using System.Threading;

namespace PaintDotNet.Effects
{
    internal abstract class CachedEnvironmentObject<T>
        : Disposable
        where T : class, IObjectRef
    {
        private Functional.LazyResult<T>? valueLazy;
        private T? valueRef;
        private WeakReference<T>? weakValueRef;
        /// <summary>
        /// Set by every Value read and cleared by NotifyBeginDraw. A second NotifyBeginDraw with no
        /// read in between demotes the reference.
        /// </summary>
        private bool inUse;

        protected abstract T OnCreate();

        protected CachedEnvironmentObject()
        {
        }

        protected override void Dispose(bool disposing)
        {
            this.Invalidate(disposing);
            base.Dispose(disposing);
        }

        protected void Invalidate(bool notFinalizing = true)
        {
            // The lazy's instance is disposed only when not finalizing and only if OnCreate ran
            // and produced a value; valueRef is a separate reference and is freed next.
            if (notFinalizing && this.valueLazy != null && this.valueLazy.IsEvaluated && this.valueLazy.IsValue)
            {
                this.valueLazy.Value.Dispose();
            }

            this.valueLazy = null;
            DisposableUtil.Free(ref this.valueRef, notFinalizing);
            this.weakValueRef = null;
        }

        public T Value
        {
            get
            {
                if (this.valueRef != null && this.valueRef.IsDisposed)
                {
                    this.valueRef = null;
                    this.weakValueRef = null;
                }

                // Revives the weakly held reference if it is still reachable and not disposed.
                // Otherwise both fields are cleared, so a fresh object is built.
                if (this.valueRef == null && this.weakValueRef != null)
                {
                    this.valueRef = this.weakValueRef.TryGetTarget();
                    if (this.valueRef == null || this.valueRef.IsDisposed)
                    {
                        this.valueRef = null;
                        this.weakValueRef = null;
                    }
                }

                // NotifyBeginDraw nulls valueLazy after disposing its instance, so reaching here
                // without a reference creates a new lazy and a new OnCreate call.
                if (this.valueRef == null && this.valueLazy == null)
                {
                    this.valueLazy = Functional.LazyResult.New(this.OnCreate, LazyThreadSafetyMode.ExecutionAndPublication);
                }

                if (this.valueRef == null)
                {
                    T value = this.valueLazy!.Value;
                    // Callers get a reference made from the lazy's instance, not the instance
                    // itself.
                    this.valueRef = (T)value.CreateRef();
                }

                this.inUse = true;
                return this.valueRef;
            }
        }

        public void NotifyBeginDraw()
        {
            if (this.inUse)
            {
                this.inUse = false;
            }
            else if (this.valueRef != null)
            {
                // If the reference was disposed elsewhere, the cache resets completely and the
                // next Value builds anew.
                if (this.valueRef.IsDisposed)
                {
                    this.valueRef = null;
                    this.weakValueRef = null;
                    this.valueLazy = null;
                }
                else
                {
                    this.weakValueRef = new WeakReference<T>(this.valueRef);
                    this.valueRef = null;

                    if (this.valueLazy != null && this.valueLazy.IsEvaluated && this.valueLazy.IsValue)
                    {
                        this.valueLazy.Value.Dispose();
                        this.valueLazy = null;
                    }
                }
            }
        }
    }
}
