/*
 * A fixed-length native array of ComPtr<T> that owns its elements. Slots start zeroed, as null
 * pointers, and Dispose releases each one before freeing the block.
 */
using PaintDotNet.Runtime;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

internal struct ComPtrArray<T> : IDisposable
    where T : unmanaged, IUnknown.Interface
{
    private NativeAlloc<ComPtr<T>> array;

    public ComPtrArray()
    {
        this.array = default;
    }

    public ComPtrArray(int length)
    {
        this.array = NativeAlloc.New<ComPtr<T>>(length, zeroInit: true);
    }

    public unsafe void Dispose()
    {
        for (var i = 0u; i < array.Length; ++i)
        {
            array[i].Dispose();
        }

        array.Dispose();
    }

    /// <summary>
    /// The checked cast throws OverflowException if the native length exceeds int.MaxValue.
    /// </summary>
    public int Length => checked((int)array.Length);

    /// <summary>
    /// Returned by ref, so writes land in the array itself.
    /// </summary>
    public ref ComPtr<T> this[int index] => ref array[index];

    public unsafe ComPtr<T>* GetAddressOfElement(int index)
    {
        return array.GetAddressOfElement(index);
    }
}
