/*
 * Gives each Direct3D 11 wrapper interface a CreateRef overload that returns a reference already
 * typed as that same interface. Each overload passes its own interface type to the Type-taking
 * CreateRef and casts the result.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11;

public static class Direct3D11ObjectRefExtensions
{
    /// <summary>
    /// The overload is chosen from the variable's compile-time type, so a device held in an
    /// ID3D11Device variable gets an ID3D11Device reference even if the object also implements
    /// ID3D11Device5.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11Device CreateRef(this ID3D11Device objectRef) => (ID3D11Device)objectRef.CreateRef(typeof(ID3D11Device));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11Device1 CreateRef(this ID3D11Device1 objectRef) => (ID3D11Device1)objectRef.CreateRef(typeof(ID3D11Device1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11Device2 CreateRef(this ID3D11Device2 objectRef) => (ID3D11Device2)objectRef.CreateRef(typeof(ID3D11Device2));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11Device3 CreateRef(this ID3D11Device3 objectRef) => (ID3D11Device3)objectRef.CreateRef(typeof(ID3D11Device3));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11Device4 CreateRef(this ID3D11Device4 objectRef) => (ID3D11Device4)objectRef.CreateRef(typeof(ID3D11Device4));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11Device5 CreateRef(this ID3D11Device5 objectRef) => (ID3D11Device5)objectRef.CreateRef(typeof(ID3D11Device5));

    /// <summary>
    /// A null result passes through the cast unchanged, while a non-null object of another type
    /// throws InvalidCastException here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11DeviceChild CreateRef(this ID3D11DeviceChild objectRef) => (ID3D11DeviceChild)objectRef.CreateRef(typeof(ID3D11DeviceChild));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11DeviceContext CreateRef(this ID3D11DeviceContext objectRef) => (ID3D11DeviceContext)objectRef.CreateRef(typeof(ID3D11DeviceContext));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11DeviceContext1 CreateRef(this ID3D11DeviceContext1 objectRef) => (ID3D11DeviceContext1)objectRef.CreateRef(typeof(ID3D11DeviceContext1));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11DeviceContext2 CreateRef(this ID3D11DeviceContext2 objectRef) => (ID3D11DeviceContext2)objectRef.CreateRef(typeof(ID3D11DeviceContext2));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11DeviceContext3 CreateRef(this ID3D11DeviceContext3 objectRef) => (ID3D11DeviceContext3)objectRef.CreateRef(typeof(ID3D11DeviceContext3));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11DeviceContext4 CreateRef(this ID3D11DeviceContext4 objectRef) => (ID3D11DeviceContext4)objectRef.CreateRef(typeof(ID3D11DeviceContext4));

    /// <summary>
    /// AggressiveInlining asks the JIT to fold these one-line forwards into the caller, so using
    /// them costs no more than calling the Type-taking CreateRef directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11Multithread CreateRef(this ID3D11Multithread objectRef) => (ID3D11Multithread)objectRef.CreateRef(typeof(ID3D11Multithread));

    /// <summary>
    /// To support a new interface, add an overload in this same shape with the interface name in
    /// all three places; a mismatch between the typeof and the cast compiles but fails at run time.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ID3D11Resource CreateRef(this ID3D11Resource objectRef) => (ID3D11Resource)objectRef.CreateRef(typeof(ID3D11Resource));
}
