/*
 * Keeps effect property values keyed by integer index in two separate maps, one for raw byte
 * values held in native memory and one for object references. SetValue copies bytes into a native
 * buffer for each index and reuses that buffer when the size matches. SetValueRef stores its own
 * reference and releases any previous one. Reads copy bytes out or hand out references. Size
 * queries check the byte map, then the reference map, and then fall back to an overridable
 * default. Name-based lookups and metadata queries throw NotSupportedException, and each map is
 * guarded by its own lock.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal class CustomEffectPropertyStorage
: RefTrackedObject,
  IDeviceEffectProperties
{
    /// <summary>
    /// Native byte buffers, one per index; they are owned here and disposed when replaced or when
    /// this object is disposed.
    /// </summary>
    private readonly Dictionary<int, NativeAlloc<byte>> valueStorage = [];
    /// <summary>
    /// Entries can be null, since SetValueRef stores null when given null, so every reader checks
    /// for it.
    /// </summary>
    private readonly Dictionary<int, IObjectRef> valueRefStorage = [];

    public CustomEffectPropertyStorage()
    {
    }

    /// <summary>
    /// Native buffers are freed on both dispose paths, whereas the stored object references are
    /// disposed only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        lock (valueStorage)
        {
            foreach (var mem in valueStorage.Values)
            {
                mem.Dispose();
            }

            valueStorage.Clear();
        }

        if (disposing)
        {
            lock (valueRefStorage)
            {
                foreach (var valueRef in valueRefStorage.Values)
                {
                    valueRef?.Dispose();
                }

                valueRefStorage.Clear();
            }
        }

        base.Dispose(disposing);
    }

    int IDeviceEffectProperties.PropertyCount => throw new NotSupportedException();

    bool IDeviceEffectProperties.TryGetPropertyType(int index, out DeviceEffectPropertyType type)
    {
        throw new NotSupportedException();
    }

    public IObjectRef? GetValueRef(
        int index,
        DeviceEffectPropertyType type,
        Type interfaceType)
    {
        IObjectRef? valueRef;
        lock (valueRefStorage)
        {
            if (!valueRefStorage.TryGetValue(index, out valueRef))
            {
                return null;
            }
        }

        // The caller gets what CreateRef returns, and the stored reference stays in the map.
        return valueRef?.CreateRef(interfaceType);
    }

    public unsafe HRESULT GetValueRef(
        int index,
        DeviceEffectPropertyType type,
        Guid* iid,
        void** ppValueRef)
    {
        // Pointer arguments are validated before anything is written through them; the out pointer
        // is then nulled so every non-success path leaves it null.
        if (iid == null || ppValueRef == null)
        {
            return HRESULT.E_POINTER;
        }
        else
        {
            *ppValueRef = null;

            IObjectRef? valueRef;
            lock (valueRefStorage)
            {
                if (!valueRefStorage.TryGetValue(index, out valueRef))
                {
                    *ppValueRef = null;
                    // S_FALSE means no value is set, which keeps that case distinct from the
                    // E_POINTER argument error.
                    return HRESULT.S_FALSE;
                }
            }

            if (valueRef == null)
            {
                return HRESULT.S_FALSE;
            }

            return valueRef.GetIUnknown(*iid, ppValueRef);
        }
    }

    IObjectRef? IDeviceEffectProperties.GetValueRefByName(
        string name,
        DeviceEffectPropertyType type,
        Type interfaceType)
    {
        throw new NotSupportedException();
    }

    public bool TryGetValueSize(int index, out int size)
    {
        lock (valueStorage)
        {
            if (valueStorage.TryGetValue(index, out var bytes))
            {
                // checked makes a buffer longer than int.MaxValue throw OverflowException rather
                // than report a wrapped size.
                size = checked((int)bytes.Length);
                return true;
            }
        }

        lock (valueRefStorage)
        {
            if (valueRefStorage.TryGetValue(index, out var valueRef))
            {
                // A reference property reports the size of a pointer, for example 8 in a 64-bit
                // process.
                size = Unsafe.SizeOf<nint>();
                return true;
            }
        }

        // An index that was never set still returns true, with the size taken from the overridable
        // default, which is 0 here.
        size = GetDefaultValueSize(index);
        return true;
    }

    public void SetValueRef(
        int index,
        DeviceEffectPropertyType type,
        IObjectRef? valueRef)
    {
        // The storage takes its own reference before locking, so the caller keeps theirs; null
        // stays null.
        IObjectRef? newValueRef = valueRef?.CreateRef();

        lock (valueRefStorage)
        {
            if (valueRefStorage.TryGetValue(index, out var oldValueRef))
            {
                // Passing the object that is already stored still works, because the new reference
                // was created before the old one is freed.
                DisposableUtil.Free(ref oldValueRef);
            }

            valueRefStorage[index] = newValueRef;
        }
    }

    void IDeviceEffectProperties.SetValueRefByName(
        string name,
        DeviceEffectPropertyType type,
        IObjectRef? valueRef)
    {
        throw new NotSupportedException();
    }

    bool IDeviceEffectProperties.TryGetPropertyName(int index, out string name)
    {
        throw new NotSupportedException();
    }

    bool IDeviceEffectProperties.TryGetPropertyIndex(string name, out int index)
    {
        throw new NotSupportedException();
    }

    bool IDeviceEffectProperties.TryGetSubProperties(int index, out IDeviceEffectProperties? subProperties)
    {
        throw new NotSupportedException();
    }

    public void GetValue(
        int index,
        DeviceEffectPropertyType type,
        Span<byte> data)
    {
        // Clearing first means an unset index yields all zeros, and a shorter stored value leaves
        // the rest zeroed; for example, 4 stored bytes in a 16-byte span leave bytes 4 to 15 at
        // zero.
        data.Clear();

        lock (valueStorage)
        {
            if (valueStorage.TryGetValue(index, out var mem))
            {
                var memSpan = mem.Span;
                // Copies the smaller of the two lengths, so a stored value longer than data is
                // truncated to data.Length.
                var slice = memSpan.Slice(0, Math.Min(checked((int)mem.Length), data.Length));
                slice.CopyTo(data);
            }
        }
    }

    void IDeviceEffectProperties.GetValueByName(
        string name,
        DeviceEffectPropertyType type,
        Span<byte> data)
    {
        throw new NotSupportedException();
    }

    public void SetValue(
        int index,
        DeviceEffectPropertyType type,
        ReadOnlySpan<byte> data)
    {
        lock (valueStorage)
        {
            if (valueStorage.TryGetValue(index, out var mem))
            {
                // With an equal length the existing buffer is overwritten in place without
                // reallocating.
                if (checked((int)mem.Length) == data.Length)
                {
                    data.CopyTo(mem.Span);
                    return;
                }
                else
                {
                    // When the size changes, the old buffer is removed from the map and freed
                    // before a replacement is allocated.
                    _ = valueStorage.Remove(index);
                    mem.Dispose();
                }
            }

            var newMem = NativeAlloc.New<byte>(data.Length, true);

            // Add cannot hit a duplicate key, because any existing entry was returned early or
            // removed above; if the copy or Add throws, the new buffer is freed before rethrowing
            // so it is not leaked.
            try
            {
                data.CopyTo(newMem.Span);
                valueStorage.Add(index, newMem);
            }
            catch (Exception)
            {
                newMem.Dispose();
                throw;
            }
        }
    }

    void IDeviceEffectProperties.SetValueByName(
        string name,
        DeviceEffectPropertyType type,
        ReadOnlySpan<byte> data)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Subclasses override this to report sizes for properties that have never been set.
    /// </summary>
    protected virtual int GetDefaultValueSize(int index) => 0;

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
