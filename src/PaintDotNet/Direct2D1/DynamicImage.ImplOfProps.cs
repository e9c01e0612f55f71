using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    public abstract unsafe partial class DynamicImage
    {
        /// <summary>
        /// An <see cref="Impl"/> that reads its own typed properties without a cast each time, for
        /// images that derive from <see cref="DynamicImage"/> directly (effects have
        /// <see cref="DynamicEffect.Impl{TProps}"/>); TProps must be the exact properties type the
        /// image was built with.
        /// </summary>
        internal abstract class Impl<TProps>
            : Impl
            where TProps : Props
        {
            protected Impl(Type ownerType, IDeviceContext deviceContext, int inputCount, int minInputCount, int maxInputCount)
                : base(ownerType, deviceContext, inputCount, minInputCount, maxInputCount)
            {
            }

            public new TProps Properties => Unsafe.As<TProps>(base.Properties);
        }
    }
}
