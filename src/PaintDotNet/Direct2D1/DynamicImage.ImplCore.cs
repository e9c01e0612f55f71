/*
 * Holds the state behind a dynamic image under one lock: a list of owned input references with a
 * parallel cache of their local bounds, property values kept in storage laid out by the property
 * map, and a lazily built output. Changing an input or the input count, or calling
 * InvalidateOutput, frees the output. CreateOutputRef rebuilds it by calling OnUpdatingOutput and
 * then OnCreateOutput, and uses a closed empty command list when the latter gives null. Property
 * writes of ordered numeric types are checked against their registered bounds before the lock is
 * taken. Dispose marks the object once, then releases the output, every input and the device
 * context reference.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace PaintDotNet.Direct2D1
{
    public abstract unsafe partial class DynamicImage
    {
        /// <summary>
        /// The working half of a dynamic image: its inputs, its property values (laid out by the
        /// owner type's property map) and its output image. Any change to an input or to a property
        /// (unless it opts out) drops the output, and the next draw builds it again through
        /// <see cref="OnCreateOutput"/>.
        /// </summary>
        internal abstract class Impl
            : IDisposable
        {
            /// <summary>
            /// An object that hosts the output of an image and knows the image it came from.
            /// </summary>
            internal interface IOutputEffectHost
                : IObjectRef
            {
                Impl Owner { get; }
            }

            /// <summary>
            /// One lock guards the inputs, the bounds cache, the output, the disposed flag and
            /// access to property storage. System.Threading.Lock allows the same thread to enter
            /// again, which SetInput and InputCount rely on when they call InvalidateOutput while
            /// already holding it.
            /// </summary>
            private readonly Lock sync = new();
            /// <summary>
            /// Parallel to inputLocalBounds: both lists always have the same length, and index i in
            /// each refers to the same input. Each non-null entry is a reference this object owns.
            /// </summary>
            private readonly List<IDeviceImage?> inputs = new();
            /// <summary>
            /// Null means the bounds have not been computed since the input was last set.
            /// </summary>
            private readonly List<RectFloat?> inputLocalBounds = new();
            private readonly DynamicImagePropertyMap propertyMap;
            private readonly DynamicImagePropertyStorage propertyStorage;
            /// <summary>
            /// Its own reference, released in DisposeImpl.
            /// </summary>
            private IDeviceContext deviceContext;
            /// <summary>
            /// Null means the output must be rebuilt before the next draw.
            /// </summary>
            private IDeviceImage? output;
            private bool isDisposed;

            protected Impl(Type ownerType, IDeviceContext deviceContext, int inputCount, int minInputCount, int maxInputCount)
            {
                Validate.IsNotNull(ownerType);
                Validate.IsNotNull(deviceContext);

                // A negative minimum or a maximum below the minimum is reported against
                // maxInputCount.
                if (minInputCount < 0 || maxInputCount < minInputCount)
                {
                    throw new ArgumentOutOfRangeException(nameof(maxInputCount));
                }

                // For example, min 1, max 2 and inputCount 3 throws here.
                if (inputCount < minInputCount || inputCount > maxInputCount)
                {
                    throw new ArgumentOutOfRangeException(nameof(inputCount));
                }

                this.OwnerType = ownerType;
                this.MinInputCount = minInputCount;
                this.MaxInputCount = maxInputCount;
                // The Impl keeps its own reference, so the caller's device context may be disposed
                // independently.
                this.deviceContext = (IDeviceContext)ObjectRefExtensions.CreateRef(deviceContext, typeof(IDeviceContext));

                for (int i = 0; i < inputCount; ++i)
                {
                    this.inputs.Add(null);
                    this.inputLocalBounds.Add(null);
                }

                // Order matters: Properties must exist before the map lookup, which uses its
                // runtime type, and the storage is made from the map last. CreateProperties runs
                // inside this constructor, so it runs before a derived Impl's constructor body.
                this.Properties = CreateProperties();
                this.propertyMap = GetPropertyMap(ownerType, GetType(), this.Properties.GetType());
                this.propertyStorage = this.propertyMap.CreateStorage(this);
            }

            public Type OwnerType { get; }

            public IDeviceContext DeviceContext => this.deviceContext;

            public Props Properties { get; }

            public int MinInputCount { get; }

            public int MaxInputCount { get; }

            protected abstract Props CreateProperties();

            /// <summary>
            /// Builds the output from the current inputs and properties; null gives an empty image.
            /// </summary>
            protected abstract IDeviceImage? OnCreateOutput();

            /// <summary>
            /// Runs just before <see cref="OnCreateOutput"/>, for state that the output depends on.
            /// </summary>
            protected virtual void OnUpdatingOutput()
            {
            }

            /// <summary>
            /// With one input the name is "Input". With three inputs, index 0 is "Input0"; the
            /// invariant culture keeps the digits the same on every system.
            /// </summary>
            protected virtual string OnGetInputName(int inputCount, int index)
            {
                return inputCount == 1 ? "Input" : "Input" + index.ToString(CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Lets callers hold the lock across several calls; the lock is released when the
            /// returned scope is disposed.
            /// </summary>
            public Lock.Scope EnterLock() => this.sync.EnterScope();

            public void Dispose()
            {
                using (EnterLock())
                {
                    // Setting the flag under the lock means only the first of several concurrent
                    // Dispose calls goes on to release anything.
                    if (this.isDisposed)
                    {
                        return;
                    }

                    this.isDisposed = true;
                }

                DisposeImpl(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// The output is freed first, then each input. Input slots are nulled but the list
            /// keeps its length, and the device context reference is released last.
            /// </summary>
            protected virtual void DisposeImpl(bool disposing)
            {
                if (disposing)
                {
                    using (EnterLock())
                    {
                        DisposableUtil.Free(ref this.output);

                        for (int i = 0; i < this.inputs.Count; ++i)
                        {
                            this.inputs[i]?.Dispose();
                            this.inputs[i] = null;
                        }

                        DisposableUtil.Free(ref this.deviceContext!);
                    }
                }
            }

            #region Inputs

            public int InputCount
            {
                get
                {
                    using (EnterLock())
                    {
                        return this.inputs.Count;
                    }
                }

                set
                {
                    // Checked before the lock, since the bounds never change after construction.
                    if (value < this.MinInputCount || value > this.MaxInputCount)
                    {
                        throw new ArgumentOutOfRangeException(nameof(value), value, $"must be in [{this.MinInputCount}, {this.MaxInputCount}]");
                    }

                    using (EnterLock())
                    {
                        // An unchanged count leaves the output alone.
                        if (value == this.inputs.Count)
                        {
                            return;
                        }

                        // Shrinking removes from the end and disposes each owned reference; for
                        // example, 3 to 1 removes index 2 and then index 1.
                        while (this.inputs.Count > value)
                        {
                            int last = this.inputs.Count - 1;
                            this.inputs[last]?.Dispose();
                            this.inputs.RemoveAt(last);
                            this.inputLocalBounds.RemoveAt(last);
                        }

                        // Growing adds unset slots with no cached bounds.
                        while (this.inputs.Count < value)
                        {
                            this.inputs.Add(null);
                            this.inputLocalBounds.Add(null);
                        }

                        InvalidateOutput();
                    }
                }
            }

            private void VerifyInputIndex(int index)
            {
                // The unsigned cast turns a negative index into a huge value, so one comparison
                // rejects both ends; -1 becomes 4294967295.
                if ((uint)index >= (uint)this.inputs.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), index, $"must be in [0, {this.inputs.Count})");
                }
            }

            /// <summary>
            /// A new reference to the input, which the caller disposes; null when it is not set.
            /// </summary>
            public IDeviceImage? GetInput(int index)
            {
                using (EnterLock())
                {
                    VerifyInputIndex(index);
                    IDeviceImage? input = this.inputs[index];
                    // The caller gets a new reference to dispose, while the slot keeps its own.
                    return input is null ? null : (IDeviceImage)ObjectRefExtensions.CreateRef(input, typeof(IDeviceImage));
                }
            }

            /// <summary>
            /// The input without a new reference; it stays valid while the input is set.
            /// </summary>
            public IDeviceImage? GetInputNoAddRef(int index)
            {
                using (EnterLock())
                {
                    VerifyInputIndex(index);
                    return this.inputs[index];
                }
            }

            public void SetInput(int index, IDeviceImage? image)
            {
                using (EnterLock())
                {
                    VerifyInputIndex(index);

                    // Setting the same instance again takes no new reference and keeps the output.
                    if (ReferenceEquals(this.inputs[index], image))
                    {
                        return;
                    }

                    // The slot holds its own reference, so the caller's reference stays the
                    // caller's to dispose.
                    IDeviceImage? newInput = image is null ? null : (IDeviceImage)ObjectRefExtensions.CreateRef(image, typeof(IDeviceImage));
                    this.inputs[index]?.Dispose();
                    this.inputs[index] = newInput;
                    // The cached bounds belonged to the old image, so they are recomputed on the
                    // next request.
                    this.inputLocalBounds[index] = null;
                    InvalidateOutput();
                }
            }

            public IDynamicImageInputInfo GetInputInfo(int index)
            {
                using (EnterLock())
                {
                    VerifyInputIndex(index);
                    // The name depends on the current count, so input names change when InputCount
                    // changes between 1 and more.
                    return new InputInfo(index, OnGetInputName(this.inputs.Count, index));
                }
            }

            /// <summary>
            /// The input's bounds in the device context's local space, kept until the input
            /// changes; empty when the input is not set.
            /// </summary>
            public RectFloat GetCachedInputLocalBounds(int index)
            {
                using (EnterLock())
                {
                    VerifyInputIndex(index);
                    RectFloat? bounds = this.inputLocalBounds[index];

                    // Computed once and cached. An unset input yields a default RectFloat, which
                    // is cached too until the input is set.
                    if (!bounds.HasValue)
                    {
                        IDeviceImage? input = this.inputs[index];
                        bounds = input is null ? default(RectFloat) : this.deviceContext.GetImageLocalBounds(input);
                        this.inputLocalBounds[index] = bounds;
                    }

                    return bounds.Value;
                }
            }

            private sealed class InputInfo
                : IDynamicImageInputInfo
            {
                public InputInfo(int index, string name)
                {
                    this.Index = index;
                    this.Name = name;
                }

                public int Index { get; }

                public string Name { get; }
            }

            #endregion

            #region Output

            /// <summary>
            /// Drops the output; the next draw builds it again.
            /// </summary>
            public void InvalidateOutput()
            {
                // Also called with the lock already held, from SetInput and the InputCount setter.
                using (EnterLock())
                {
                    DisposableUtil.Free(ref this.output);
                }
            }

            /// <summary>
            /// A new reference to the output, built first when there is none.
            /// </summary>
            public IDeviceImage CreateOutputRef()
            {
                using (EnterLock())
                {
                    // Checked under the same lock that Dispose uses to set the flag.
                    if (this.isDisposed)
                    {
                        throw new ObjectDisposedException(GetType().FullName);
                    }

                    if (this.output is null)
                    {
                        // Both hooks run while the lock is held. The derived code may call back
                        // into GetInput or the property getters, since the lock lets the same
                        // thread enter again.
                        OnUpdatingOutput();
                        IDeviceImage? newOutput = OnCreateOutput();

                        if (newOutput is null)
                        {
                            // An empty command list draws nothing.
                            ICommandList emptyImage = this.deviceContext.CreateCommandList();
                            // A command list must be closed before it can be drawn as an image.
                            emptyImage.Close();
                            newOutput = emptyImage;
                        }

                        this.output = newOutput;
                    }

                    // The output is reused by every draw until something drops it; each call still
                    // returns a fresh reference for the caller to dispose.
                    return (IDeviceImage)ObjectRefExtensions.CreateRef(this.output, typeof(IDeviceImage));
                }
            }

            #endregion

            #region Properties

            public BufferPrecision Precision
            {
                // The property is looked up by its registered name, like any other property.
                get => GetValue<BufferPrecision>(Props.PrecisionProperty.Name);
                set => SetValue(Props.PrecisionProperty.Name, in value);
            }

            public IDynamicImagePropertyInfo GetPropertyInfo(string propertyName) => this.propertyMap.GetPropertyInfo(propertyName);

            public IReadOnlyList<IDynamicImagePropertyInfo> GetPropertyInfos() => this.propertyMap.PropertyInfos;

            public int GetValueSize(string propertyName)
            {
                return this.propertyStorage.GetValueSize(propertyName);
            }

            public void GetValue(string propertyName, Span<byte> value)
            {
                using (EnterLock())
                {
                    this.propertyStorage.GetValue(propertyName, value);
                }
            }

            public void SetValue(string propertyName, ReadOnlySpan<byte> value)
            {
                // The cast throws InvalidCastException when the name belongs to an object
                // property. The bounds check runs before the lock is taken.
                var propertyInfo = (IDynamicImageValuePropertyInfo)this.propertyMap.GetPropertyInfo(propertyName);
                VerifyInBounds(propertyInfo, value);

                using (EnterLock())
                {
                    this.propertyStorage.SetValue(propertyName, value);
                }
            }

            public T GetValue<T>(string propertyName)
                where T : unmanaged
            {
                T value = default;
                // Reads straight into the bytes of a local T; an int property fills all 4 bytes of
                // value.
                GetValue(propertyName, new Span<T>(ref value).AsBytes());
                return value;
            }

            public void SetValue<T>(string propertyName, in T value)
                where T : unmanaged
            {
                // Passes the bytes of value without copying it into a buffer first.
                SetValue(propertyName, new ReadOnlySpan<T>(in value).AsBytes());
            }

            public object? GetValueObject(string propertyName)
            {
                using (EnterLock())
                {
                    return this.propertyStorage.GetValueObject(propertyName);
                }
            }

            public void SetValueObject(string propertyName, object? value)
            {
                var propertyInfo = this.propertyMap.GetPropertyInfo(propertyName);

                // Null passes this check. A value of the wrong type throws ArgumentException
                // naming both types.
                if (value is not null && !propertyInfo.ValueType.IsInstanceOfType(value))
                {
                    throw new ArgumentException($"{propertyName} takes a {propertyInfo.ValueType.FullName}, not a {value.GetType().FullName}", nameof(value));
                }

                using (EnterLock())
                {
                    this.propertyStorage.SetValueObject(propertyName, value);
                }
            }

            public T GetValueObject<T>(string propertyName)
                where T : class
            {
                // A stored object of another type throws InvalidCastException here; a null value
                // comes back as null.
                return (T)GetValueObject(propertyName)!;
            }

            public void SetValueObject<T>(string propertyName, T value)
                where T : class
            {
                SetValueObject(propertyName, (object?)value);
            }

            /// <summary>
            /// Rejects a value below the property's minimum or above its maximum, for value types
            /// that can be ordered.
            /// </summary>
            private static void VerifyInBounds(IDynamicImageValuePropertyInfo propertyInfo, ReadOnlySpan<byte> value)
            {
                Type valueType = propertyInfo.ValueType;

                // No bounds registered means no check, whatever the type.
                if (propertyInfo.MinValue.IsEmpty && propertyInfo.MaxValue.IsEmpty)
                {
                    return;
                }

                // Only int, float, double, uint and long are bounded. Any other type, enums
                // included, is stored without a bounds check even if bounds were registered.
                if (valueType == typeof(int))
                {
                    VerifyInBounds<int>(propertyInfo, value);
                }
                else if (valueType == typeof(float))
                {
                    VerifyInBounds<float>(propertyInfo, value);
                }
                else if (valueType == typeof(double))
                {
                    VerifyInBounds<double>(propertyInfo, value);
                }
                else if (valueType == typeof(uint))
                {
                    VerifyInBounds<uint>(propertyInfo, value);
                }
                else if (valueType == typeof(long))
                {
                    VerifyInBounds<long>(propertyInfo, value);
                }
            }

            private static void VerifyInBounds<T>(IDynamicImageValuePropertyInfo propertyInfo, ReadOnlySpan<byte> value)
                where T : unmanaged, IComparable<T>
            {
                // A wrong-sized span is not checked here.
                if (value.Length != sizeof(T))
                {
                    return; // the storage reports the size mismatch
                }

                // For example, with min 0 and max 100 a value of 150 compares above the maximum
                // and throws "must be at most 100". A float or double NaN compares below every
                // value, so it fails a minimum but passes a maximum.
                T tValue = MemoryMarshal.Read<T>(value);

                if (!propertyInfo.MinValue.IsEmpty && tValue.CompareTo(MemoryMarshal.Read<T>(propertyInfo.MinValue)) < 0)
                {
                    throw new ArgumentOutOfRangeException(propertyInfo.Name, tValue, $"must be at least {MemoryMarshal.Read<T>(propertyInfo.MinValue)}");
                }

                if (!propertyInfo.MaxValue.IsEmpty && tValue.CompareTo(MemoryMarshal.Read<T>(propertyInfo.MaxValue)) > 0)
                {
                    throw new ArgumentOutOfRangeException(propertyInfo.Name, tValue, $"must be at most {MemoryMarshal.Read<T>(propertyInfo.MaxValue)}");
                }
            }

            #endregion
        }
    }
}
