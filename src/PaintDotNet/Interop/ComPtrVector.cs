/*
 * A growable native list of ComPtr<T> that owns its elements. Dispose releases every stored
 * pointer and then frees the vector's memory.
 */
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal struct ComPtrVector<T> : IDisposable
    where T : unmanaged, IUnknown.Interface
{
    private NativeVector<ComPtr<T>> vector;

    public ComPtrVector()
    {
        this.vector = default;
    }

    public unsafe void Dispose()
    {
        for (var i = 0u; i < vector.Length; ++i)
        {
            vector[i].Dispose();
        }

        vector.Dispose();
    }

    /// <summary>
    /// The checked cast throws OverflowException when the count passes int.MaxValue.
    /// </summary>
    public int Length => checked((int)vector.Length);

    public ref ComPtr<T> this[int index] => ref vector[index];

    public unsafe void Add(T* pObject)
    {
        // The raw pointer is stored as a ComPtr<T> element, which Dispose later releases.
        vector.Add(pObject);
    }

    public unsafe bool TryAdd(T* pObject)
    {
        return vector.TryAdd(pObject);
    }

    public unsafe ComPtr<T>* GetAddressOfElement(int index)
    {
        return vector.GetAddressOfElement(index);
    }
}
