/*
 * Abstract base for dynamic effects built on DynamicImage. Its IDynamicEffect members read the
 * display name, author, category and description from its Props object. The nested Props and Impl
 * types re-declare base members under narrower types. These narrowing properties use Unsafe.As,
 * which performs no type check, so they rely on the base instance really being of the narrower
 * type.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    public abstract class DynamicEffect
        : DynamicImage,
        IDynamicEffect
    {
        /// <summary>
        /// A private protected constructor limits subclasses to this assembly.
        /// </summary>
        private protected DynamicEffect(IDeviceContext deviceContext)
            : base(deviceContext)
        {
        }

        string IDynamicEffect.DisplayName => Properties.DisplayName;

        string IDynamicEffect.Author => Properties.Author;

        string IDynamicEffect.Category => Properties.Category;

        string IDynamicEffect.Description => Properties.Description;

        /// <summary>
        /// Unsafe.As skips the runtime cast check, so a Props object of another type would not be
        /// caught here.
        /// </summary>
        public new Props Properties => Unsafe.As<Props>(base.Properties);

        public new abstract class Props
            : DynamicImage.Props
        {
            public abstract string DisplayName { get; }
            public abstract string Author { get; }
            public abstract string Category { get; }
            public abstract string Description { get; }

            private protected Props(Impl impl)
                : base(impl)
            {
            }

            private protected new Impl Implementation => Unsafe.As<Impl>(base.Implementation);
        }

        internal abstract class Impl
            : DynamicImage.Impl
        {
            protected Impl(Type ownerType, IDeviceContext deviceContext, int inputCount, int minInputCount, int maxInputCount)
                : base(ownerType, deviceContext, inputCount, minInputCount, maxInputCount)
            {
            }
        }

        /// <summary>
        /// Lets an implementation see its Props as its own TProps type through the same unchecked
        /// cast.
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
