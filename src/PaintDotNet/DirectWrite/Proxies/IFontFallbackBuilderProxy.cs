/*
 * Wraps an IFontFallbackBuilder so that each mapping call and the build step first run the proxy's
 * disposal check and then forward to the wrapped builder. The builder is fed mappings either one
 * range set at a time or copied from an existing fallback, and CreateFontFallback produces the
 * result from what was added. The constructor checks the wrapped object once at creation.
 */
using PaintDotNet.Rendering;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using System;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontFallbackBuilderProxy
        : ObjectRefProxy<IFontFallbackBuilder>,
          IFontFallbackBuilder
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFallbackBuilderProxy(
            IFontFallbackBuilder objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // The base constructor stores the reference, and this line then checks the wrapped
            // builder itself, so a proxy cannot start out around an object that already fails the
            // check.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// The proxy passes every argument explicitly. Only the defaults declared here apply on
        /// this path; any defaults InnerRef declares are never used. For example, omitting scale
        /// sends 1.0 to InnerRef. The spans are forwarded without length checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddMapping(
            ReadOnlySpan<UnicodeRange> ranges,
            ReadOnlySpan<string> targetFamilyNames,
            IFontCollection? fontCollection = null,
            string? localeName = null,
            string? baseFamilyName = null,
            float scale = 1.0f)
        {
            VerifyNotDisposed();
            InnerRef.AddMapping(ranges, targetFamilyNames, fontCollection, localeName, baseFamilyName, scale);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void AddMappings(IFontFallback fontFallback)
        {
            VerifyNotDisposed();
            InnerRef.AddMappings(fontFallback);
        }

        /// <summary>
        /// The fallback comes straight from InnerRef, unwrapped. Mappings added after this call are
        /// not reflected by the proxy itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFontFallback CreateFontFallback()
        {
            VerifyNotDisposed();
            return InnerRef.CreateFontFallback();
        }

        [Obsolete("", error: true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
