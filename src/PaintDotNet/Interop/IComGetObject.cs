using System;

namespace PaintDotNet.Interop;

/// <summary>
/// A native-callable wrapper that holds a managed object: GetObject returns it.
/// </summary>
internal interface IComGetObject<out T>
{
    T GetObject();
}

/// <summary>
/// A wrapper whose native methods return no HRESULT: the exception of a failed call is kept in
/// <see cref="Exception"/> and reported by the next call that can return one.
/// </summary>
internal interface IComGetObjectHR<out T>
    : IComGetObject<T>
{
    Exception? Exception { get; set; }
}
