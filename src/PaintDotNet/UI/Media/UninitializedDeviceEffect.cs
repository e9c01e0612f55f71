/*
 * Wraps a device effect type as a device image resource. When the resource is created, a new
 * TEffect is constructed by reflection with the device context taken from the services. The
 * resource is never updated in place, only created.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.ObjectModel;
using System;
using System.Reflection;
using System.Windows;

namespace PaintDotNet.UI.Media
{
    internal abstract class UninitializedDeviceEffect
        : DeviceImage, IResourceProvider<IDeviceEffect>
    {
        protected UninitializedDeviceEffect()
        {
        }
    }

    internal sealed class UninitializedDeviceEffect<TEffect>
        : UninitializedDeviceEffect,
        IResourceProvider<TEffect>
        where TEffect: DeviceEffect
    {
        public UninitializedDeviceEffect()
            : base()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new UninitializedDeviceEffect<TEffect>();
        }

        /// <summary>
        /// The constructor lookup runs once per TEffect: it needs a public constructor taking one
        /// IDeviceEffectFactory, and the device context is passed as that argument.
        /// </summary>
        private static readonly Type[] ctorArgs = [typeof(IDeviceEffectFactory)];
        private static readonly ConstructorInfo ctorInfo = typeof(TEffect).GetConstructor(ctorArgs).NotNull();

        protected override IDeviceImage CreateDirect2DResource(IServiceProvider services)
        {
            IDeviceContext dc = services.GetRequiredService<IDeviceContext>();
            return (TEffect)ctorInfo.Invoke([dc]);
        }

        protected override bool CanUpdateDirect2DResource(IDeviceImage resource, long oldVersion)
        {
            return false;
        }

        protected override void UpdateDirect2DResource(IServiceProvider services, IDeviceImage resource, long oldVersion)
        {
            throw new NotSupportedException();
        }
    }
}
