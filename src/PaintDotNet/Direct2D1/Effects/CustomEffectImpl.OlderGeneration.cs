/*
 * Stores custom effect property values and provides the base for an effect implementation.
 * CustomEffectImplPropertyStorage maps each property index to either a byte array, set and read
 * through the raw-pointer methods, or an IObjectRef, set and read through the reference methods;
 * by-name access and property enumeration throw NotSupportedException.
 * CustomEffectImpl<TProperties> builds its property object, has it create the storage and binds
 * the two. It frees that storage, the effect context and the transform graph on dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using static System.Runtime.CompilerServices.Unsafe;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal class CustomEffectImplPropertyStorage
        : RefTrackedObject,
          IProperties
    {
        /// <summary>
        /// Each accessor locks this dictionary only for the lookup or write. Work on the fetched
        /// value happens after the lock is released, except that GetValueRef creates its reference
        /// while the lock is held.
        /// </summary>
        private Dictionary<int, object> storage = new();

        public CustomEffectImplPropertyStorage()
        {
        }

        /// <summary>
        /// Entries that implement IDisposable, which is how stored references are released, are
        /// disposed with the storage; byte arrays and null entries are skipped because the cast
        /// yields null for them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (object value in storage.Values)
                {
                    (value as IDisposable)?.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region IProperties

        int IProperties.PropertyCount => throw new NotSupportedException();

        PropertyType IProperties.GetPropertyType(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns null when the index was never set or was set to null. The new reference is made
        /// inside the lock so a concurrent SetValueRef, which frees the prior value under the same
        /// lock, cannot release it between lookup and CreateRef.
        /// </summary>
        public IObjectRef? GetValueRef(int index, PropertyType type, Type interfaceType)
        {
            object? valueAsObject;

            lock (storage)
            {
                if (!storage.TryGetValue(index, out valueAsObject))
                {
                    return null;
                }

                return ((IObjectRef?)valueAsObject)?.CreateRef(interfaceType);
            }
        }

        IObjectRef? IProperties.GetValueRefByName(string name, PropertyType type, Type interfaceType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// An unset index falls back to GetDefaultValueSize, which throws unless overridden. A
        /// reference or null entry reports pointer size (8 in a 64-bit process). A blob reports its
        /// length, so one stored with dataSize 16 returns 16. Any other stored type throws
        /// InternalErrorException.
        /// </summary>
        public int GetValueSize(int index)
        {
            object? valueAsObject;

            lock (storage)
            {
                if (!storage.TryGetValue(index, out valueAsObject))
                {
                    return GetDefaultValueSize(index);
                }
            }

            if (valueAsObject is null || valueAsObject is IObjectRef)
            {
                return SizeOf<IntPtr>();
            }

            if (valueAsObject is byte[] blob)
            {
                return blob.Length;
            }
            else
            {
                throw new InternalErrorException();
            }
        }

        public void SetValueRef(int index, PropertyType type, IObjectRef? valueRef)
        {
            // The stored entry is a new reference made from valueRef, not valueRef itself; a null
            // valueRef stores null.
            IObjectRef? valueRefCopy = valueRef?.CreateRef();

            lock (storage)
            {
                if (storage.TryGetValue(index, out object? priorValue))
                {
                    IObjectRef? priorValueRef = (IObjectRef?)priorValue;
                    DisposableUtil.Free(ref priorValueRef);
                }

                storage[index] = valueRefCopy!;
            }
        }

        void IProperties.SetValueRefByName(string name, PropertyType type, IObjectRef? valueRef)
        {
            throw new NotSupportedException();
        }

        int IProperties.TryGetPropertyIndex(string name)
        {
            throw new NotSupportedException();
        }

        string? IProperties.TryGetPropertyName(int index)
        {
            throw new NotSupportedException();
        }

        IProperties? IProperties.TryGetSubProperties(int index)
        {
            throw new NotSupportedException();
        }

        public unsafe void UnsafeGetValue(int index, PropertyType type, void* pData, int dataSize)
        {
            // Clearing first means an unset index, or a stored blob shorter than dataSize, leaves
            // zeros in the uncovered bytes.
            BufferUtil.Clear(pData, dataSize);

            bool success;
            object? valueAsObject = null;

            lock (storage)
            {
                success = storage.TryGetValue(index, out valueAsObject);
            }

            if (success)
            {
                byte[]? blob = valueAsObject as byte[];
                fixed (byte* pBlob = blob)
                {
                    // Copies the smaller size: an 8-byte blob read into a 16-byte buffer fills the
                    // first 8 bytes and leaves 8 zeros, while a 4-byte buffer gets only the blob's
                    // first 4.
                    int copySize = Math.Min(dataSize, blob!.Length);
                    BufferUtil.Copy(pData, pBlob, copySize);
                }
            }
        }

        unsafe void IProperties.UnsafeGetValueByName(string name, PropertyType type, void* pData, int dataSize)
        {
            throw new NotSupportedException();
        }

        public unsafe void UnsafeSetValue(int index, PropertyType type, void* pData, int dataSize)
        {
            // The bytes are copied out of pData before the lock is taken, so the caller's buffer
            // only has to stay valid for this call; a zero size reuses the shared empty array.
            byte[] blob = (dataSize == 0) ? Array.Empty<byte>() : new byte[dataSize];
            fixed (byte* pBlob = blob)
            {
                BufferUtil.Copy(pBlob, pData, dataSize);
            }

            lock (storage)
            {
                storage[index] = blob;
            }
        }

        unsafe void IProperties.UnsafeSetValueByName(string name, PropertyType type, void* pData, int dataSize)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Size for an index that has never been set; the base has no defaults and throws, so a
        /// derived storage must override it to answer.
        /// </summary>
        protected virtual int GetDefaultValueSize(int index)
        {
            throw new InvalidOperationException("cannot get the size of a value if the value hasn't been set yet");
        }
    }

    internal abstract class CustomEffectImpl<TProperties>
        : RefTrackedObject,
          IEffectImpl
        where TProperties : CustomEffectProperties, new()
    {
        private TProperties properties;
        private IProperties propertyStorage;
        private IEffectContext? effectContext;
        private ITransformGraph? transformGraph;

        protected internal TProperties Properties => properties;

        protected CustomEffectImpl()
        {
            // Order matters: the property object must exist before it can create its storage, and
            // binding it to that storage comes last.
            this.properties = new TProperties();
            this.propertyStorage = this.properties.CreateStorage();
            this.properties.BindToStorage(this.propertyStorage);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.propertyStorage, disposing);
            DisposableUtil.Free(ref this.effectContext, disposing);
            DisposableUtil.Free(ref this.transformGraph, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both accessors use the null-forgiving operator, so before the fields are set they return
        /// null instead of throwing.
        /// </summary>
        protected IEffectContext EffectContext => effectContext!;

        protected ITransformGraph TransformGraph => transformGraph!;

        protected virtual void OnInitialize()
        {
        }

        public void PrepareForRender(ChangeType changeType)
        {
            OnPrepareForRender(changeType);
        }

        protected virtual void OnPrepareForRender(ChangeType changeType)
        {
        }

        protected virtual void OnSetGraph()
        {
        }
    }
}
