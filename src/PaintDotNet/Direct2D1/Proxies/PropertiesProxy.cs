/*
 * Wraps an IProperties object so the proxy can itself be handed out as an IProperties. Every
 * member reads or writes through the InnerRef supplied by the ObjectRefProxy base, and adds no
 * checks, caching or conversion of its own. Index-based and name-based accessors go to the
 * matching methods on the wrapped object, so any range or lookup rules are the wrapped object's.
 * The results of the TryGet methods, including any not-found value, also come from the wrapped
 * object. Each member is marked for aggressive inlining so the extra call costs little.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class PropertiesProxy
        : ObjectRefProxy<IProperties>
        , IProperties
    {
        /// <summary>
        /// Only hands objectRef and proxyOptions to the base class, which provides the InnerRef
        /// that every member below forwards to.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PropertiesProxy(IProperties objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public int PropertyCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.PropertyCount;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PropertyType GetPropertyType(int index)
        {
            return this.InnerRef.GetPropertyType(index);
        }

        /// <summary>
        /// The PropertyType and interfaceType arguments pass through unchanged, so the wrapped
        /// object decides how the value is typed and which IObjectRef comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetValueRef(int index, PropertyType type, Type interfaceType)
        {
            return this.InnerRef.GetValueRef(index, type, interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetValueRefByName(string name, PropertyType type, Type interfaceType)
        {
            return this.InnerRef.GetValueRefByName(name, type, interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetValueSize(int index)
        {
            return this.InnerRef.GetValueSize(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueRef(int index, PropertyType type, IObjectRef valueRef)
        {
            this.InnerRef.SetValueRef(index, type, valueRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueRefByName(string name, PropertyType type, IObjectRef valueRef)
        {
            this.InnerRef.SetValueRefByName(name, type, valueRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int TryGetPropertyIndex(string name)
        {
            return this.InnerRef.TryGetPropertyIndex(name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string TryGetPropertyName(int index)
        {
            return this.InnerRef.TryGetPropertyName(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IProperties TryGetSubProperties(int index)
        {
            return this.InnerRef.TryGetSubProperties(index);
        }

        /// <summary>
        /// The pointer and dataSize go to the wrapped object as given. This proxy checks neither,
        /// so matching the buffer to the property's type and size is left to the caller and the
        /// wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeGetValue(int index, PropertyType type, void* pData, int dataSize)
        {
            this.InnerRef.UnsafeGetValue(index, type, pData, dataSize);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeGetValueByName(string name, PropertyType type, void* pData, int dataSize)
        {
            this.InnerRef.UnsafeGetValueByName(name, type, pData, dataSize);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeSetValue(int index, PropertyType type, void* pData, int dataSize)
        {
            this.InnerRef.UnsafeSetValue(index, type, pData, dataSize);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeSetValueByName(string name, PropertyType type, void* pData, int dataSize)
        {
            this.InnerRef.UnsafeSetValueByName(name, type, pData, dataSize);
        }
    }
}
