/*
 * Wraps an IEffectInfo2 that describes an effect, so that each property read, factory call and
 * equality test first verifies the proxy is not disposed and then forwards to the wrapped object.
 * Most members that IEffectInfo2 shares with PaintDotNet.AppModel.IPluginInfo are written twice:
 * once publicly and once explicitly for IPluginInfo. The explicit versions cast the wrapped object
 * to that interface, so its own IPluginInfo implementation gives the answer. Nothing is cached, so
 * every call reaches the wrapped object.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectInfo2Proxy
        : ObjectRefProxy<Effects.IEffectInfo2>,
          IEffectInfo2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectInfo2Proxy(Effects.IEffectInfo2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public string AssemblyLocation { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.AssemblyLocation; } }

        public EffectCategory Category { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Category; } }

        public EffectGeneration Generation { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Generation; } }

        public bool IsBuiltIn { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.IsBuiltIn; } }

        public string Name { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Name; } }

        public IEffectOptions Options { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Options; } }

        public string SubmenuName { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.SubmenuName; } }

        public IPluginSupportInfo SupportInfo { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.SupportInfo; } }

        public Type Type { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Type; } }

        /// <summary>
        /// The services and environment are handed to the wrapped object as given. The returned
        /// effect is passed back without a proxy around it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffect CreateInstance(IServiceProvider services, IEffectEnvironment environment)
        {
            VerifyNotDisposed();
            return this.InnerRef.CreateInstance(services, environment);
        }

        /// <summary>
        /// It forwards to the wrapped object's legacy factory after the disposed check. Each call
        /// returns whatever the wrapped object produces.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Effect CreateInstanceLegacy()
        {
            VerifyNotDisposed();
            return this.InnerRef.CreateInstanceLegacy();
        }

        /// <summary>
        /// The bitmap source comes straight from the wrapped object, with no conversion or proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public PaintDotNet.Imaging.IBitmapSource GetImage()
        {
            VerifyNotDisposed();
            return this.InnerRef.GetImage();
        }

        /// <summary>
        /// Like GetImage, it forwards the result without converting or caching it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public System.Drawing.Image GetImageAsImageNoCopy()
        {
            VerifyNotDisposed();
            return this.InnerRef.GetImageAsImageNoCopy();
        }

        /// <summary>
        /// These explicit IPluginInfo members cast the wrapped object to IPluginInfo. If that
        /// object implements the interface explicitly with different results, callers using
        /// IPluginInfo see those results.
        /// </summary>
        string PaintDotNet.AppModel.IPluginInfo.AssemblyLocation { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return ((PaintDotNet.AppModel.IPluginInfo)this.InnerRef).AssemblyLocation; } }

        bool PaintDotNet.AppModel.IPluginInfo.IsBuiltIn { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return ((PaintDotNet.AppModel.IPluginInfo)this.InnerRef).IsBuiltIn; } }

        string PaintDotNet.AppModel.IPluginInfo.Name { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return ((PaintDotNet.AppModel.IPluginInfo)this.InnerRef).Name; } }

        /// <summary>
        /// PluginType is implemented only once, publicly, and it also serves callers that use
        /// IPluginInfo.
        /// </summary>
        public PaintDotNet.AppModel.PluginType PluginType { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return InnerRef.PluginType; } }

        IPluginSupportInfo PaintDotNet.AppModel.IPluginInfo.SupportInfo { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return ((PaintDotNet.AppModel.IPluginInfo)this.InnerRef).SupportInfo; } }

        Type PaintDotNet.AppModel.IPluginInfo.Type { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return ((PaintDotNet.AppModel.IPluginInfo)this.InnerRef).Type; } }

        /// <summary>
        /// The other value is passed on unchanged, so when it is itself a proxy, the wrapped
        /// object's Equals receives the proxy rather than what the proxy wraps.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(PaintDotNet.AppModel.IPluginInfo other)
        {
            VerifyNotDisposed();
            return InnerRef.Equals(other);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// Overload resolution picks this typed overload for IEffectInfo2 arguments, and it
        /// forwards in the same way as the IPluginInfo overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Equals(Effects.IEffectInfo2 other)
        {
            VerifyNotDisposed();
            return InnerRef.Equals(other);
        }
    }
}
