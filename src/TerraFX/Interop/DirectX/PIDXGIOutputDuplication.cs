/*
 * Holds an IDXGIOutputDuplication pointer in a ref struct that converts implicitly to it and to
 * IDXGIObject, IUnknown and void pointers. Each conversion keeps the address and adds no
 * reference.
 */
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.DirectX;

public readonly unsafe ref struct PIDXGIOutputDuplication
{
    /// <summary>
    /// Being the sole field keeps the wrapper exactly one pointer in size.
    /// </summary>
    private readonly IDXGIOutputDuplication* p;

    /// <summary>
    /// Copies the pointer bits directly into the wrapper without validating them.
    /// </summary>
    public static implicit operator PIDXGIOutputDuplication(IDXGIOutputDuplication* p) => *(PIDXGIOutputDuplication*)&p;

    public static implicit operator IDXGIOutputDuplication*(PIDXGIOutputDuplication p) => p.p;

    public static implicit operator IDXGIObject*(PIDXGIOutputDuplication p) => (IDXGIObject*)p.p;

    public static implicit operator IUnknown*(PIDXGIOutputDuplication p) => (IUnknown*)p.p;

    public static implicit operator void*(PIDXGIOutputDuplication p) => p.p;
}
