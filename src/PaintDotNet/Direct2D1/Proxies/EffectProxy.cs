/*
 * Wraps an IEffect so that callers can hold an EffectProxy wherever an IEffect is expected, while
 * every member passes straight through to InnerRef. InnerRef is the wrapped effect and comes from
 * the ObjectRefProxy<IEffect> base. The proxy keeps no state of its own and adds no checks, so
 * indexes, names, sizes and pointers reach the wrapped effect unchanged. AggressiveInlining asks
 * the JIT to inline each forwarder, which keeps the extra layer cheap on hot paths.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    public class EffectProxy
        : ObjectRefProxy<IEffect>, IEffect
    {
        /// <summary>
        /// The reference and options go to the base class as given; this constructor adds no
        /// validation of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public EffectProxy(IEffect objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Both get and set go to the wrapped effect, so a change made through the proxy is seen by
        /// anyone else holding that effect.
        /// </summary>
        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.InputCount;
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.InputCount = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceImage GetInput(int index) => InnerRef.GetInput(index);

        /// <summary>
        /// The default of true for invalidate applies only to callers that go through this proxy;
        /// the value then reaches the wrapped effect explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetInput(int index, IDeviceImage? input, bool invalidate = true) => InnerRef.SetInput(index, input, invalidate);

        public int PropertyCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PropertyCount;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PropertyType GetPropertyType(int index) => InnerRef.GetPropertyType(index);

        /// <summary>
        /// Takes the same index, type and interface type as the inner call, and returns whatever
        /// reference the wrapped effect hands back.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetValueRef(int index, PropertyType type, Type interfaceType) => InnerRef.GetValueRef(index, type, interfaceType);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetValueRefByName(string name, PropertyType type, Type interfaceType) => InnerRef.GetValueRefByName(name, type, interfaceType);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int GetValueSize(int index) => InnerRef.GetValueSize(index);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueRef(int index, PropertyType type, IObjectRef valueRef) => InnerRef.SetValueRef(index, type, valueRef);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetValueRefByName(string name, PropertyType type, IObjectRef valueRef) => InnerRef.SetValueRefByName(name, type, valueRef);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int TryGetPropertyIndex(string name) => InnerRef.TryGetPropertyIndex(name);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string? TryGetPropertyName(int index) => InnerRef.TryGetPropertyName(index);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IProperties? TryGetSubProperties(int index) => InnerRef.TryGetSubProperties(index);

        /// <summary>
        /// The raw pointer and byte count are passed on untouched; nothing here checks that pData
        /// points to at least dataSize bytes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeGetValue(int index, PropertyType type, void* pData, int dataSize) => InnerRef.UnsafeGetValue(index, type, pData, dataSize);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeGetValueByName(string name, PropertyType type, void* pData, int dataSize) => InnerRef.UnsafeGetValueByName(name, type, pData, dataSize);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeSetValue(int index, PropertyType type, void* pData, int dataSize) => InnerRef.UnsafeSetValue(index, type, pData, dataSize);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void UnsafeSetValueByName(string name, PropertyType type, void* pData, int dataSize) => InnerRef.UnsafeSetValueByName(name, type, pData, dataSize);

        /// <summary>
        /// The wrapped effect reports its factory as IDirect2DFactory. This getter casts it to
        /// IDirect2DFactory1, so the cast throws InvalidCastException if the factory is not of that
        /// type.
        /// </summary>
        public IDirect2DFactory1 Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDirect2DFactory1)InnerRef.Factory;
        }

        /// <summary>
        /// The IFactoryProperty view returns the wrapped factory without the cast, so it never
        /// fails on the factory's type.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }
    }
}
