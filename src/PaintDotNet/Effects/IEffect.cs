/*
 * Contract for an effect: its info, options, environment and services, plus creation of its config
 * form and renderers, with generic helpers that forward to the Type-based members.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Effects
{
    public interface IEffect
        : IObjectRef
    {
        IEffectInfo2 EffectInfo { get; }
        IEffectOptions Options { get; }
        IEffectEnvironment Environment { get; }

        System.IServiceProvider Services { get; }

        IEffectConfigForm CreateConfigForm();

        bool IsRendererAvailable(Type interfaceType);

        bool IsRendererAvailable<TRenderer>()
            where TRenderer : class, IEffectRenderer
        {
            return IsRendererAvailable(typeof(TRenderer));
        }

        IEffectRenderer CreateRenderer(Type interfaceType);

        TRenderer CreateRenderer<TRenderer>()
            where TRenderer : class, IEffectRenderer
        {
            // Throws InvalidCastException if the renderer returned for the type doesn't implement
            // TRenderer.
            return (TRenderer)CreateRenderer(typeof(TRenderer));
        }

        /// <summary>
        /// Internal, so code outside this assembly can't call it.
        /// </summary>
        internal void Initialize(IServiceProvider services, IEffectEnvironment2 environment);
    }
}
