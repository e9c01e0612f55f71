/*
 * Wraps an IEffectsService2 so that plugins see effect infos through proxies rather than the inner
 * service's objects. The proxy list is built on the first read of EffectInfos by wrapping each
 * inner info in an EffectInfo2Proxy and freezing the result as an immutable array. Later reads
 * return that same list. Each proxy holds its own reference to the wrapped info, made by CreateRef
 * and freed on Dispose, and forwards nearly every member to it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Linq;
using System.Threading;

namespace PaintDotNet.AppModel
{
    internal sealed class EffectsService2ForPlugins
        : IEffectsService2,
          IInternalImpl
    {
        private readonly IEffectsService2 effectsService;
        private readonly Lazy<IReadOnlyList<IEffectInfo2>> effectInfosLazy;

        public EffectsService2ForPlugins(IEffectsService2 effectsService)
        {
            this.effectsService = effectsService;

            // ExecutionAndPublication lets only one thread run the factory, so concurrent first
            // reads cannot build two sets of proxies.
            this.effectInfosLazy = new(() =>
            {
                return this.effectsService.EffectInfos
                    .Select(info => new EffectInfo2Proxy(info))
                    .ToImmutableArray();
            },
            LazyThreadSafetyMode.ExecutionAndPublication);
        }

        public IReadOnlyList<IEffectInfo2> EffectInfos => this.effectInfosLazy.Value;

        void IInternalImpl.InternalImplementationOnly()
        {
        }

        private sealed class EffectInfo2Proxy
            : RefTrackedObject,
              IEffectInfo2,
              IEquatable<IPluginInfo>,
              IEquatable<IEffectInfo2>,
              IInternalImpl
        {
            private IEffectInfo2 info;

            public EffectInfo2Proxy(IEffectInfo2 info)
            {
                // The proxy takes a separate reference, which Dispose later frees through
                // DisposableUtil.Free.
                this.info = info.CreateRef<IEffectInfo2>();
                // With finalization suppressed, the reference is released only through Dispose.
                GC.SuppressFinalize(this);
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.info, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// Equality and hashing defer to the wrapped info, so the proxy compares the way the
            /// wrapped info does.
            /// </summary>
            public override bool Equals(object? obj) => this.info.Equals(obj);

            public bool Equals(IEffectInfo2? other) => info.Equals(other);

            bool IEquatable<IPluginInfo>.Equals(IPluginInfo? other)
            {
                if (other is null)
                {
                    return false;
                }

                // Another plugin info counts as equal only if it can be viewed as an IEffectInfo2
                // and that view equals the wrapped info; using releases the temporary reference.
                using var otherInfo = other.TryCastOrCreateRefUnsafe<IEffectInfo2>();
                return otherInfo.HasRef && Equals(otherInfo.Ref);
            }

            public override int GetHashCode() => this.info.GetHashCode();

            /// <summary>
            /// Always Effect, whatever the wrapped info reports.
            /// </summary>
            public PluginType PluginType => PluginType.Effect;

            public Type Type => this.info.Type;

            public string AssemblyLocation => this.info.AssemblyLocation;

            public EffectCategory Category => this.info.Category;

            public string SubmenuName => this.info.SubmenuName;

            public string Name => this.info.Name;

            public IEffectOptions Options => this.info.Options;

            public IPluginSupportInfo SupportInfo => this.info.SupportInfo;

            public EffectGeneration Generation => this.info.Generation;

            public bool IsBuiltIn => this.info.IsBuiltIn;

            public IEffect CreateInstance(IServiceProvider services, IEffectEnvironment environment) => this.info.CreateInstance(services, environment);

            public IBitmapSource GetImage() => this.info.GetImage();

            /// <summary>
            /// Unlike the other members, this is not forwarded: callers get NotSupportedException.
            /// </summary>
            public Image GetImageAsImageNoCopy() => throw new NotSupportedException();

            public Effect CreateInstanceLegacy() => this.info.CreateInstanceLegacy();

            void IInternalImpl.InternalImplementationOnly()
            {
            }
        }
    }
}
