/*
 * Wraps a native Direct2D effect in a proxy and pairs it with a properties object bound to that
 * effect. The generic class creates the properties, asks the factory for the effect by the
 * properties' EffectID and binds them before the proxy is built. The non-generic base keeps the
 * properties so callers without the type argument can still reach them.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Proxies;
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class Direct2DEffect
        : EffectProxy
    {
        public Direct2DEffectProperties Properties { get; private set; }

        private protected Direct2DEffect(IEffect innerRef, ObjectRefProxyOptions proxyOptions, Direct2DEffectProperties properties)
            : base(innerRef, proxyOptions)
        {
            this.Properties = properties.IsNotNull(nameof(properties));
        }

        /// <summary>
        /// Calls a public constructor of TEffect that takes the factory by reflection; a type
        /// without one makes Activator throw.
        /// </summary>
        internal static TEffect Create<TEffect>(IEffectFactory factory)
            where TEffect : Direct2DEffect
        {
            return (TEffect)Activator.CreateInstance(typeof(TEffect), factory)!;
        }
    }

    internal abstract class Direct2DEffect<TProperties>
        : Direct2DEffect
        where TProperties : Direct2DEffectProperties, new()
    {
        /// <summary>
        /// Hides the base property with a typed view; the cast holds because the constructors here
        /// always set it with a TProperties.
        /// </summary>
        public new TProperties Properties => (TProperties)base.Properties;

        internal Direct2DEffect(IEffectFactory factory)
            : this(CreateEffectAndProperties(factory))
        {
        }

        /// <summary>
        /// Unpacks the tuple so effect creation can run inside a constructor initializer, and wraps
        /// the effect with KeepAliveAndDisposeInner.
        /// </summary>
        private protected Direct2DEffect((IEffect innerEffect, TProperties properties) args)
            : this(args.innerEffect, ObjectRefProxyOptions.KeepAliveAndDisposeInner, args.properties)
        {
        }

        private protected Direct2DEffect(IEffect innerRef, ObjectRefProxyOptions proxyOptions, TProperties properties)
            : base(innerRef, proxyOptions, properties)
        {
        }

        private protected static (IEffect innerEffect, TProperties properties) CreateEffectAndProperties(IEffectFactory factory)
        {
            // The factory must also implement IObjectRef. Unlike CustomEffect, this path registers
            // nothing before calling CreateEffect.
            if (factory is not IObjectRef)
            {
                throw new ArgumentException("must implement IObjectRef", nameof(factory));
            }

            var properties = new TProperties();
            var result = factory.CreateEffect(properties.EffectID);
            properties.BindToStorage(result);
            return (result, properties);
        }
    }
}
