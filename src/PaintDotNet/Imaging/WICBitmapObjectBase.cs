/*
 * Maps a WIC object's runtime pixel format GUID to a generic instantiation for the matching
 * TPixel, so a COM object can get a pixel-typed wrapper or proxy. The two species entry points
 * read the format through a caller-supplied function and raise a failing HRESULT as an exception.
 * They then hand off to TryCreateGenericObject, which packs the pointer, interface type, format
 * and function structs into one tuple. PixelFormats.TryInvoke calls
 * TryCreateGenericObjectFunc.Invoke<TPixel> with that tuple, and it runs the species check before
 * the create function. Callers pass behaviour as struct type arguments, not delegates.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PointerToolkit;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

internal abstract unsafe partial class WICBitmapObjectBase(IUnknown* pObject)
    : ComObjectRef(pObject)
{
    protected static unsafe TResult? TryCreateGenericObject<TObject, TCheckSpeciesMatchFunc, TCreateGenericObjectFunc, TResult>(
        TObject* pObject,
        Type interfaceType,
        in PixelFormat objectPixelFormat,
        in TCheckSpeciesMatchFunc checkSpeciesMatchFn,
        in TCreateGenericObjectFunc createGenericObjectFn)
        where TObject : unmanaged, IUnknown.Interface
        where TCheckSpeciesMatchFunc : ICheckSpeciesMatchFunc
        where TCreateGenericObjectFunc : struct, ICreateGenericObjectFunc<TObject, TResult>
        where TResult : class
    {
        // Filled only through TryInvoke's out parameter. It may still be null on success when the
        // species check declines.
        TResult? result = default;

        TryCreateGenericObjectFunc<TObject, TCheckSpeciesMatchFunc, TCreateGenericObjectFunc, TResult> fn = default;

        // The pointer is stored as Ptr<TObject> because C# does not allow pointer types as tuple
        // elements or generic type arguments. The cast back happens inside the adapter.
        var context = (pObject: PtrOperators.__ptr<TObject>(pObject), interfaceType, objectPixelFormat, checkSpeciesMatchFn, createGenericObjectFn);

        // Null is returned in two cases: TryInvoke reports failure, or the adapter returned null
        // because the check inside declined.
        if (!PixelFormats.TryInvoke<TryCreateGenericObjectFunc<TObject, TCheckSpeciesMatchFunc, TCreateGenericObjectFunc, TResult>, (Ptr<TObject> pObject, Type interfaceType, PixelFormat objectPixelFormat, TCheckSpeciesMatchFunc checkSpeciesMatchFn, TCreateGenericObjectFunc createGenericObjectFn), TResult>(
            fn,
            in objectPixelFormat,
            in context,
            out result))
        {
            return null;
        }
        else
        {
            return result;
        }
    }

    protected static unsafe TResult? TryCreateGenericSpecies<TObject, TGetPixelFormatFunc, TCheckSpeciesMatchFunc, TCreateSpeciesFunc, TResult>(
        TObject* pObject,
        Type interfaceType,
        in TGetPixelFormatFunc getPixelFormatFn,
        in TCheckSpeciesMatchFunc checkSpeciesMatchFn,
        in TCreateSpeciesFunc createSpeciesFn)
        where TObject : unmanaged, IUnknown.Interface
        where TGetPixelFormatFunc : struct, IGetPixelFormatFunc<TObject>
        where TCheckSpeciesMatchFunc : struct, ICheckSpeciesMatchFunc
        where TCreateSpeciesFunc : struct, ICreateGenericObjectFunc<TObject, TResult>
        where TResult : WICBitmapObjectBase
    {
        // Turning a failed format query into an exception keeps it apart from the null result,
        // which means only "no matching pixel species".
        using var exceptionTunnel = new ExceptionTunnel();
        PixelFormat objectPixelFormat;
        // The cast to Guid* makes the query write straight into PixelFormat, which assumes that
        // type has the same layout as a GUID.
        exceptionTunnel.ThrowOnError(getPixelFormatFn.Invoke(pObject, (Guid*)&objectPixelFormat));

        return
            TryCreateGenericObject<TObject, TCheckSpeciesMatchFunc, TCreateSpeciesFunc, TResult>(
                pObject,
                interfaceType,
                in objectPixelFormat,
                in checkSpeciesMatchFn,
                in createSpeciesFn);
    }

    protected static unsafe IObjectRefProxy? TryCreateGenericsSpeciesProxy<TObject, TGetPixelFormatFunc, TCheckSpeciesMatchFunc, TCreateSpeciesProxyFunc>(
        IObjectRef innerRef,
        TObject* pObject,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions,
        in TGetPixelFormatFunc getPixelFormatFn,
        in TCheckSpeciesMatchFunc checkSpeciesMatchFn,
        in TCreateSpeciesProxyFunc createSpeciesProxyFn)
        where TObject : unmanaged, IUnknown.Interface
        where TGetPixelFormatFunc : struct, IGetPixelFormatFunc<TObject>
        where TCheckSpeciesMatchFunc : struct, ICheckSpeciesMatchFunc
        where TCreateSpeciesProxyFunc : struct, ICreateSpeciesProxyFunc<TObject>
    {
        using var exceptionTunnel = new ExceptionTunnel();
        PixelFormat objectPixelFormat;
        // Reads the format the same way as the non-proxy path, so a failing HRESULT also throws
        // here and does not return null.
        exceptionTunnel.ThrowOnError(getPixelFormatFn.Invoke(pObject, (Guid*)&objectPixelFormat));

        // Binds innerRef and proxyOptions into a struct so the proxy factory fits the
        // single-pointer ICreateGenericObjectFunc shape that TryCreateGenericObject expects.
        var fn = new CreateGenericSpeciesProxyClosure<TObject, TCreateSpeciesProxyFunc>(createSpeciesProxyFn, innerRef, proxyOptions);
        return
            TryCreateGenericObject<TObject, TCheckSpeciesMatchFunc, CreateGenericSpeciesProxyClosure<TObject, TCreateSpeciesProxyFunc>, IObjectRefProxy>(
                pObject,
                interfaceType,
                in objectPixelFormat,
                in checkSpeciesMatchFn,
                in fn);
    }

    /// <summary>
    /// Reads the object's pixel format GUID into the caller's buffer and reports the outcome as an
    /// HRESULT.
    /// </summary>
    protected interface IGetPixelFormatFunc<TObject>
        where TObject : unmanaged, IUnknown.Interface
    {
        unsafe HRESULT Invoke(TObject* pObject, Guid* pPixelFormat);
    }

    /// <summary>
    /// Decides, for the TPixel picked from the format, whether a wrapper of interfaceType may be
    /// built. Returning false makes creation yield null.
    /// </summary>
    protected interface ICheckSpeciesMatchFunc
    {
        bool Invoke<TPixel>(Type interfaceType)
            where TPixel : unmanaged, INaturalPixelInfo;
    }

    /// <summary>
    /// Builds the typed result once TPixel is known and the check has passed.
    /// </summary>
    protected interface ICreateGenericObjectFunc<TObject, TResult>
        where TObject : unmanaged, IUnknown.Interface
        where TResult : class
    {
        unsafe TResult Invoke<TPixel>(TObject* pObject)
            where TPixel : unmanaged, INaturalPixelInfo;
    }

    /// <summary>
    /// Proxy counterpart of ICreateGenericObjectFunc. It also receives the inner reference and
    /// options that CreateGenericSpeciesProxyClosure carries.
    /// </summary>
    protected interface ICreateSpeciesProxyFunc<TObject>
        where TObject : unmanaged, IUnknown.Interface
    {
        unsafe IObjectRefProxy Invoke<TPixel>(
            IObjectRef innerRef,
            TObject* pObject,
            ObjectRefProxyOptions proxyOptions)
            where TPixel : unmanaged, INaturalPixelInfo;
    }

    /// <summary>
    /// Adapter that PixelFormats.TryInvoke calls with the concrete TPixel. It unpacks the tuple
    /// context, runs the check, then runs creation.
    /// </summary>
    private readonly struct TryCreateGenericObjectFunc<TObject, TCheckSpeciesMatchFunc, TCreateGenericObjectFunc, TResult> :
        IPixelFormatFunc<(Ptr<TObject> pObject, Type interfaceType, PixelFormat objectPixelFormat, TCheckSpeciesMatchFunc checkSpeciesMatchFn, TCreateGenericObjectFunc createGenericObjectFn), TResult>
        where TObject : unmanaged, IUnknown.Interface
        where TCheckSpeciesMatchFunc : ICheckSpeciesMatchFunc
        where TCreateGenericObjectFunc : struct, ICreateGenericObjectFunc<TObject, TResult>
        where TResult : class
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TResult? Invoke<TPixel>(
            in (Ptr<TObject> pObject, Type interfaceType, PixelFormat objectPixelFormat, TCheckSpeciesMatchFunc checkSpeciesMatchFn, TCreateGenericObjectFunc createGenericObjectFn) context)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Copies the function struct out of the readonly in-tuple so Invoke runs on a local
            // copy.
            var checkSpeciesMatchFn = context.checkSpeciesMatchFn;
            if (!checkSpeciesMatchFn.Invoke<TPixel>(context.interfaceType))
            {
                return null;
            }

            var createGenericObjectFn = context.createGenericObjectFn;
            // Restores the typed pointer from the Ptr<TObject> stored in the context.
            return createGenericObjectFn.Invoke<TPixel>((TObject*)context.pObject);
        }

        /// <summary>
        /// The interface signature is non-nullable, so the null-forgiving operator lets a declined
        /// check's null reach TryInvoke's out result.
        /// </summary>
        TResult IPixelFormatFunc<(Ptr<TObject> pObject, Type interfaceType, PixelFormat objectPixelFormat, TCheckSpeciesMatchFunc checkSpeciesMatchFn, TCreateGenericObjectFunc createGenericObjectFn), TResult>.Invoke<TPixel>(
            in (Ptr<TObject> pObject, Type interfaceType, PixelFormat objectPixelFormat, TCheckSpeciesMatchFunc checkSpeciesMatchFn, TCreateGenericObjectFunc createGenericObjectFn) context)
        {
            return this.Invoke<TPixel>(in context)!;
        }
    }

    private readonly struct CreateGenericSpeciesProxyClosure<TObject, TCreateSpeciesProxyFunc> :
        ICreateGenericObjectFunc<TObject, IObjectRefProxy>
        where TObject : unmanaged, IUnknown.Interface
        where TCreateSpeciesProxyFunc : struct, ICreateSpeciesProxyFunc<TObject>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public CreateGenericSpeciesProxyClosure(
            TCreateSpeciesProxyFunc createSpeciesProxyFn,
            IObjectRef innerRef,
            ObjectRefProxyOptions proxyOptions)
        {
            this.createSpeciesProxyFn = createSpeciesProxyFn;
            this.innerRef = innerRef;
            this.proxyOptions = proxyOptions;
        }

        private readonly TCreateSpeciesProxyFunc createSpeciesProxyFn;
        private readonly IObjectRef innerRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe IObjectRefProxy Invoke<TPixel>(TObject* pObject)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Copies the readonly field to a local before calling Invoke, as in the adapter above.
            var createSpeciesProxyFn = this.createSpeciesProxyFn;
            return createSpeciesProxyFn.Invoke<TPixel>(this.innerRef, pObject, this.proxyOptions);
        }
    }
}
