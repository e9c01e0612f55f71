/*
 * Turns a native interface pointer into a managed proxy or wrapper by trying 58 interface types
 * one after another until ComObjectRef returns a non-null result. TryCreateProxy passes innerRef
 * and proxyOptions along to TryCreateProxy2, while TryCreateWrapper passes only the pointer and
 * the candidate type to TryCreateWrapper2. Both walk the types in blocks by namespace, from
 * IComObjectRef first to IDispatcher last. Nothing is stored between calls, so every call begins
 * at the top of the list, and a pointer that matches nothing costs 58 attempts before null comes
 * back.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Tries a fixed, ordered list of interface types against one native pointer. The first type
    /// that yields a proxy or wrapper is used. The two lists below hold the same types in the same
    /// order, so a given pointer resolves to the same type on either path. Keep them in step when
    /// adding or moving an entry.
    /// </summary>
    public sealed class PaintDotNet_ComponentModel_IObjectRef_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// Returns a proxy for the first listed type that TryCreateProxy2 accepts for pUnknown, or
        /// null if it accepts none. The list order sets the precedence, not the interfaceType
        /// argument.
        /// </summary>
        public override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Starts as null so the first guard always runs. Every later step is reached only
            // while all earlier candidates have returned null.
            IObjectRefProxy? proxy = null;
            // Each step is a separate if, not an else-if. After a match, the remaining null checks
            // still run but make no further calls. If IComObjectRef accepts the pointer, this
            // single call is the only TryCreateProxy2 call made.
            if (proxy is null)
            {
                // IComObjectRef is tried ahead of every other type, including the rest of its own
                // namespace. A pointer it accepts never reaches the more specific types below.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.ComponentModel.IComObjectRef), proxyOptions);
            }
            if (proxy is null)
            {
                // The animation types come next. Among them, a pointer accepted by more than one
                // gets the one listed first.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationInterpolator), proxyOptions);
            }
            // Position 3 of 58. If IAnimationManager and IAnimationStoryboard would both accept
            // the pointer, the manager proxy is returned, because the storyboard check at position
            // 4 sees a non-null proxy and skips its call.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationManager), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationStoryboard), proxyOptions);
            }
            // Position 5. Example: if only IAnimationTimer and IAnimationVariable would accept the
            // pointer, the chain stops after five calls with a timer proxy, and IAnimationVariable
            // at position 9 is never tried.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationTimer), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationTransition), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationTransitionFactory), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationTransitionLibrary), proxyOptions);
            }
            // Position 9 closes the animation block. A pointer gets here only after IComObjectRef
            // and seven animation types have all returned null.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Animation.IAnimationVariable), proxyOptions);
            }
            if (proxy is null)
            {
                // The remaining component-model types sit after the animation group, not beside
                // IComObjectRef. Moving them up would let them take pointers that the animation
                // types currently claim.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.ComponentModel.IObjectRefEnumerable), proxyOptions);
            }
            // Position 11. IPropertyBag2 is tried only after IObjectRefEnumerable fails, so a
            // pointer accepted by both becomes an IObjectRefEnumerable proxy.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.ComponentModel.IPropertyBag2), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.ComponentModel.IStringEnumerable), proxyOptions);
            }
            // Position 13 ends the component-model block. A pointer that reaches the graphics
            // types has been refused by all 13 earlier candidates.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.ComponentModel.IUniqueRef), proxyOptions);
            }
            if (proxy is null)
            {
                // The Direct2D group. IResource is tried after the factory, effect and property
                // types above it. Moving it earlier would let it claim pointers those types would
                // otherwise get.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IDirect2DFactory), proxyOptions);
            }
            // Position 15. IEffectContext is tried just after IDirect2DFactory and before
            // IEffectImpl at 16, so a pointer accepted by both effect types becomes an
            // IEffectContext proxy.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IEffectContext), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IEffectImpl), proxyOptions);
            }
            // Position 17. This Direct2D type has a name close to DirectWrite.IGdiInterop at 32,
            // but the two are different types, and this one is tried fifteen steps earlier.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IGdiInteropRenderTarget), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IMultithread), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IProperties), proxyOptions);
            }
            // Position 20. IRenderInfo sits just above IResource, so a pointer accepted by both
            // becomes an IRenderInfo proxy.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IRenderInfo), proxyOptions);
            }
            // Position 21. A pointer accepted by IResource and also by ISimplifiedGeometrySink,
            // ITessellationSink, ITransformGraph or ITransformNode (22 to 25) resolves to
            // IResource.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.IResource), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.ISimplifiedGeometrySink), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.ITessellationSink), proxyOptions);
            }
            // Position 24. ITransformGraph precedes ITransformNode at 25, so a pointer accepted by
            // both becomes a graph proxy.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.ITransformGraph), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct2D1.ITransformNode), proxyOptions);
            }
            if (proxy is null)
            {
                // IDevice3D is tried before IDevice3DChild. A pointer accepted by both resolves to
                // IDevice3D.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct3D11.IDevice3D), proxyOptions);
            }
            // Position 27. IDevice3DChild is called only when IDevice3D has just returned null.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Direct3D11.IDevice3DChild), proxyOptions);
            }
            if (proxy is null)
            {
                // The DirectWrite types are tried only after every Direct2D and Direct3D candidate
                // has returned null.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.IDirectWriteFactory), proxyOptions);
            }
            // Position 29. IFont is tried before IFontCollection (30) and IFontList (31), so a
            // pointer accepted by several of these resolves to the one listed first.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.IFont), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.IFontCollection), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.IFontList), proxyOptions);
            }
            // Position 32. Reaching this DirectWrite IGdiInterop means the Direct2D
            // IGdiInteropRenderTarget at 17 has already returned null for the same pointer.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.IGdiInterop), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.IInlineObject), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.ILocalizedStrings), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.ITextFormat), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.ITextRenderingParams), proxyOptions);
            }
            // Position 37 ends the DirectWrite block, ten types from IDirectWriteFactory at 28.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.DirectWrite.ITypography), proxyOptions);
            }
            if (proxy is null)
            {
                // IDxgiObject is the only DXGI entry. It sits after the DirectWrite group.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Dxgi.IDxgiObject), proxyOptions);
            }
            if (proxy is null)
            {
                // The imaging group is tried in this order. IImagingFactory comes before
                // IImagingFactoryInternal, so a pointer accepted by both resolves to the public
                // factory type.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapDecoder), proxyOptions);
            }
            // Position 40. IBitmapEncoder precedes IBitmapFrameEncode at 41, so a pointer accepted
            // by both becomes an encoder proxy.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapEncoder), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapFrameEncode), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapLock), proxyOptions);
            }
            // Position 43. IBitmapSource follows the decoder, encoder, frame encoder and
            // IBitmapLock, so a pointer accepted by both IBitmapLock and IBitmapSource resolves to
            // IBitmapLock.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapSource), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IColorContext), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IFastMetadataEncoder), proxyOptions);
            }
            // Position 46. IImagingComponentInfo is tried before both factory types at 47 and 48.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IImagingComponentInfo), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IImagingFactory), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IImagingFactoryInternal), proxyOptions);
            }
            // Positions 49 to 51 try the three metadata readers in the order block reader, query
            // reader, plain reader. A pointer accepted by the query reader and the plain reader
            // resolves to the query reader.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IMetadataBlockReader), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IMetadataQueryReader), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IMetadataReader), proxyOptions);
            }
            // Position 52 is the last imaging type. Up to this point, 52 calls may have been made
            // for one pointer.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IPalette), proxyOptions);
            }
            if (proxy is null)
            {
                // The memory-management types sit near the end and win only when no graphics or
                // imaging type has matched.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.MemoryManagement.IAllocator), proxyOptions);
            }
            // Position 54. This memory-management IBufferLock is a different type from
            // Imaging.IBitmapLock at 42, which has already returned null by the time this runs.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.MemoryManagement.IBufferLock), proxyOptions);
            }
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.MemoryManagement.IBufferSource), proxyOptions);
            }
            // Position 56. IMemoryManager comes after IAllocator, IBufferLock and IBufferSource,
            // so a pointer accepted by it and by any of those three resolves to the earlier type.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.MemoryManagement.IMemoryManager), proxyOptions);
            }
            // Position 57. IResourceCacheController is the only ObjectModel entry and sits between
            // the memory-management block and IDispatcher.
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.ObjectModel.IResourceCacheController), proxyOptions);
            }
            if (proxy is null)
            {
                // IDispatcher is the last candidate and has the lowest precedence.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Threading.IDispatcher), proxyOptions);
            }
            // Null means no listed type matched. The caller gets nothing rather than a fallback.
            return proxy;
        }

        /// <summary>
        /// Returns a wrapper for the first listed type that TryCreateWrapper2 accepts for pUnknown,
        /// or null if it accepts none. No innerRef or options apply on this path.
        /// </summary>
        public override unsafe IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            // Null start, so the first attempt always runs. Each later attempt runs only while
            // everything before it has failed.
            IObjectRef? r = null;
            // The guards here work as in TryCreateProxy. Up to 58 TryCreateWrapper2 calls happen
            // when nothing matches, and a match at position 1 costs a single call.
            if (r is null)
            {
                // The same first-wins order as TryCreateProxy. IComObjectRef takes precedence over
                // all the specific interfaces.
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.ComponentModel.IComObjectRef));
            }
            // Position 2 in both lists. If IAnimationManager were moved above
            // IAnimationInterpolator in this list only, a pointer accepted by both would wrap as
            // the manager but proxy as the interpolator.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationInterpolator));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationManager));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationStoryboard));
            }
            // Position 5, the same as on the proxy path. A pointer accepted by IAnimationTimer and
            // IAnimationVariable wraps as the timer after five calls.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationTimer));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationTransition));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationTransitionFactory));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationTransitionLibrary));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Animation.IAnimationVariable));
            }
            // Position 10. The component-model types resume here after the animation block, at the
            // same place as in TryCreateProxy.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.ComponentModel.IObjectRefEnumerable));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.ComponentModel.IPropertyBag2));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.ComponentModel.IStringEnumerable));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.ComponentModel.IUniqueRef));
            }
            // Position 14 begins the Direct2D block of twelve types, 14 to 25, in the same order
            // as the proxy list.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IDirect2DFactory));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IEffectContext));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IEffectImpl));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IGdiInteropRenderTarget));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IMultithread));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IProperties));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IRenderInfo));
            }
            // Position 21, matching the proxy list. IRenderInfo at 20 wins over IResource, and
            // IResource wins over the four types after it.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.IResource));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.ISimplifiedGeometrySink));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.ITessellationSink));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.ITransformGraph));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct2D1.ITransformNode));
            }
            if (r is null)
            {
                // As on the proxy path, IDevice3D precedes IDevice3DChild.
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct3D11.IDevice3D));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Direct3D11.IDevice3DChild));
            }
            // Position 28 begins the ten DirectWrite types, reached only after both Direct3D types
            // have returned null.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.IDirectWriteFactory));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.IFont));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.IFontCollection));
            }
            // Position 31. IFontList is tried after IFont and IFontCollection, as on the proxy
            // path.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.IFontList));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.IGdiInterop));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.IInlineObject));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.ILocalizedStrings));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.ITextFormat));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.ITextRenderingParams));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.DirectWrite.ITypography));
            }
            // Position 38, the single DXGI entry. It sits between ITypography at 37 and
            // IBitmapDecoder at 39.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Dxgi.IDxgiObject));
            }
            // Position 39 begins the fourteen imaging types, which run to IPalette at 52.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapDecoder));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapEncoder));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapFrameEncode));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapLock));
            }
            // Position 43. As in the proxy list, IBitmapLock at 42 outranks IBitmapSource for a
            // pointer both accept.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapSource));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IColorContext));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IFastMetadataEncoder));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IImagingComponentInfo));
            }
            if (r is null)
            {
                // IImagingFactory precedes IImagingFactoryInternal, matching the proxy list.
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IImagingFactory));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IImagingFactoryInternal));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IMetadataBlockReader));
            }
            // Position 50. The metadata readers keep the block, query, plain order here too.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IMetadataQueryReader));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IMetadataReader));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IPalette));
            }
            // Position 53 begins the four memory-management types. A pointer reaching this point
            // has been refused by all 52 earlier types.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.MemoryManagement.IAllocator));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.MemoryManagement.IBufferLock));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.MemoryManagement.IBufferSource));
            }
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.MemoryManagement.IMemoryManager));
            }
            // Position 57. IResourceCacheController is the second-to-last candidate here as well,
            // so only IDispatcher is tried after it.
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.ObjectModel.IResourceCacheController));
            }
            if (r is null)
            {
                // The last candidate. If it also fails, the method returns null.
                r = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Threading.IDispatcher));
            }
            // Null when no listed type produced a wrapper.
            return r;
        }
    }
}
