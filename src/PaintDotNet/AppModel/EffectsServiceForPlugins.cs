/*
 * Presents the effects of an IEffectsService2 through the older IEffectInfo interface. On the
 * first read of EffectInfos, it keeps only the infos whose Type derives from Effect, wraps each
 * one in an EffectInfoProxy and freezes the list. Later reads return that same list. Each proxy
 * holds its own reference to the wrapped info and builds legacy EffectOptions once. It forwards
 * the remaining members and creates instances through CreateInstanceLegacy.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Effects;
using PaintDotNet.Threading;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Linq;
using System.Threading;

namespace PaintDotNet.AppModel
{
    internal sealed class EffectsServiceForPlugins
        : IEffectsService,
          IInternalImpl
    {
        private readonly IEffectsService2 effectsService2;

        public EffectsServiceForPlugins(IEffectsService2 effectsService)
        {
            this.effectsService2 = effectsService;

            this.effectInfosLazy = new(() =>
            {
                return this.effectsService2.EffectInfos
                    .Where(info => typeof(Effect).IsAssignableFrom(info.Type))
                    .Select(info => new EffectInfoProxy(info))
                    .ToImmutableArray();
            },
            LazyThreadSafetyMode.ExecutionAndPublication);
        }

        private readonly Lazy<IReadOnlyList<IEffectInfo>> effectInfosLazy;

        public IReadOnlyList<IEffectInfo> EffectInfos => this.effectInfosLazy.Value;

        void IInternalImpl.InternalImplementationOnly()
        {
        }

        private sealed class EffectInfoProxy
            : IEffectInfo,
              IInternalImpl
        {
            private readonly IEffectInfo2 info;

            private readonly EffectOptions options;
            private Image? image = null;

            public EffectInfoProxy(IEffectInfo2 info)
            {
                this.info = info.CreateRef<IEffectInfo2>();
                // Only the Configurable flag carries over: a configurable effect gets
                // EffectFlags.Configurable and any other effect gets no flags. The value is read
                // once here, so the proxy's Options never re-reads the wrapped info.
                this.options = new EffectOptions()
                {
                    Flags = info.Options.IsConfigurable ? EffectFlags.Configurable : default
                };

                // The reference taken above is not released by a finalizer.
                GC.SuppressFinalize(this);
            }

            [Obsolete]
            public bool Equals(IEffectInfo? other) => other is not null && this.info.Type == other.Type;

            public override bool Equals(object? obj) => EquatableUtil.Equals<IEffectInfo, object>(this, obj);

            public override int GetHashCode() => this.info.GetHashCode();

            [Obsolete]
            public Type Type => this.info.Type;

            [Obsolete]
            public string AssemblyLocation => this.info.AssemblyLocation;

            [Obsolete]
            public EffectCategory Category => this.info.Category;

            [Obsolete]
            public string SubMenuName => this.info.SubmenuName;

            /// <summary>
            /// A copy of the wrapped info's image, made on first use and kept: the legacy caller owns
            /// the Image it is given, so it never sees the wrapped info's own. Null for an effect
            /// without an image.
            /// </summary>
            [Obsolete]
            public Image Image => this.image ??= (Image)this.info.GetImageAsImageNoCopy()?.Clone()!;

            [Obsolete]
            public string Name => this.info.Name;

            [Obsolete]
            public EffectOptions Options => this.options;

            [Obsolete]
            public IPluginSupportInfo SupportInfo => this.info.SupportInfo;

            [Obsolete]
            public bool IsBuiltIn => this.info.IsBuiltIn;

            /// <summary>
            /// Each call forwards to the wrapped info's CreateInstanceLegacy.
            /// </summary>
            [Obsolete]
            public Effect CreateInstance() => this.info.CreateInstanceLegacy();

            void IInternalImpl.InternalImplementationOnly()
            {
            }
        }
    }
}
