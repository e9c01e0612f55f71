/*
 * Holds a COM instance-creation callback in one of two forms: an unmanaged function pointer or a
 * managed delegate. Each constructor sets one field and leaves the other null. The implicit
 * conversions let either form be passed wherever a factory is expected.
 */
using System;

namespace PaintDotNet.Interop;

internal readonly partial struct ComObjectFactory
{
    private readonly unsafe delegate*<void*, object, Guid*, void**, int> invokePtr;
    private readonly CoCreateInstanceDelegate invokeDelegate;

    public unsafe ComObjectFactory(delegate*<void*, object, Guid*, void**, int> invokePtr)
    {
        this.invokePtr = invokePtr;
        // The null-forgiving operator only silences the nullability check, so code using this
        // struct has to test which field is set.
        this.invokeDelegate = null!;
    }

    public unsafe ComObjectFactory(CoCreateInstanceDelegate invokeDelegate)
    {
        this.invokePtr = null;
        this.invokeDelegate = invokeDelegate;
    }

    public static unsafe implicit operator ComObjectFactory(delegate*<void*, object, Guid*, void**, int> invokePtr)
    {
        return new ComObjectFactory(invokePtr);
    }

    public static implicit operator ComObjectFactory(CoCreateInstanceDelegate invokeDelegate)
    {
        return new ComObjectFactory(invokeDelegate);
    }
}
