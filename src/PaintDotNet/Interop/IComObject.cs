using System;

namespace PaintDotNet.Interop;

/// <summary>
/// A managed object that stands for a native COM object and hands out its interfaces.
/// </summary>
internal unsafe interface IComObject
{
    /// <summary>
    /// As IUnknown::QueryInterface: on success *ppvObject holds a new reference the caller
    /// releases; the result is an HRESULT.
    /// </summary>
    int QueryInterface(in Guid iid, void** ppvObject);
}

/// <summary>
/// A COM object whose primary native interface is <typeparamref name="T"/>.
/// </summary>
internal unsafe interface IComObject<T>
    : IComObject
    where T : unmanaged
{
    /// <summary>
    /// Writes the native interface to *ppObject with a reference added for the caller.
    /// </summary>
    int AddRef(T** ppObject);
}
