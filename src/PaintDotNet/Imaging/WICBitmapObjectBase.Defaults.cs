/*
 * Provides shorter overloads of the species-creation helpers that take the pixel-format,
 * species-match and creation steps only as type arguments. Each builds default instances of the
 * three structs and passes them, with its other arguments, to the overload that takes them as
 * values, so the two forms behave the same. Because the steps are value types used through generic
 * constraints, each combination gets its own compiled code instead of calls through interfaces.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal abstract unsafe partial class WICBitmapObjectBase
{
    // The function structs hold no state, so callers may leave them out: their default values are
    // used.

    protected static TResult? TryCreateGenericSpecies<TObject, TGetPixelFormatFunc, TCheckSpeciesMatchFunc, TCreateSpeciesFunc, TResult>(
        TObject* pObject,
        Type interfaceType)
        where TObject : unmanaged, IUnknown.Interface
        where TGetPixelFormatFunc : struct, IGetPixelFormatFunc<TObject>
        where TCheckSpeciesMatchFunc : struct, ICheckSpeciesMatchFunc
        where TCreateSpeciesFunc : struct, ICreateGenericObjectFunc<TObject, TResult>
        where TResult : WICBitmapObjectBase
    {
        return TryCreateGenericSpecies<TObject, TGetPixelFormatFunc, TCheckSpeciesMatchFunc, TCreateSpeciesFunc, TResult>(
            pObject,
            interfaceType,
            default(TGetPixelFormatFunc),
            default(TCheckSpeciesMatchFunc),
            default(TCreateSpeciesFunc));
    }

    /// <summary>
    /// Unlike the overload above, this one takes no result type argument: the creation step yields
    /// an IObjectRefProxy over innerRef.
    /// </summary>
    protected static IObjectRefProxy? TryCreateGenericsSpeciesProxy<TObject, TGetPixelFormatFunc, TCheckSpeciesMatchFunc, TCreateSpeciesProxyFunc>(
        IObjectRef innerRef,
        TObject* pObject,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
        where TObject : unmanaged, IUnknown.Interface
        where TGetPixelFormatFunc : struct, IGetPixelFormatFunc<TObject>
        where TCheckSpeciesMatchFunc : struct, ICheckSpeciesMatchFunc
        where TCreateSpeciesProxyFunc : struct, ICreateSpeciesProxyFunc<TObject>
    {
        return TryCreateGenericsSpeciesProxy<TObject, TGetPixelFormatFunc, TCheckSpeciesMatchFunc, TCreateSpeciesProxyFunc>(
            innerRef,
            pObject,
            interfaceType,
            proxyOptions,
            default(TGetPixelFormatFunc),
            default(TCheckSpeciesMatchFunc),
            default(TCreateSpeciesProxyFunc));
    }
}
