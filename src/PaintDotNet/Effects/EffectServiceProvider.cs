/*
 * Service provider for effects that adds a palette service tied to the document's color context
 * and defers every other service type to the provider it chains to.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Effects
{
    internal class EffectServiceProvider
        : ChainedServiceProviderBase
    {
        /// <summary>
        /// Holds its own reference, made by CreateRef and released in Dispose.
        /// </summary>
        private IColorContext docColorContext;

        public EffectServiceProvider(IServiceProvider servicesBase, IColorContext docColorContext)
            : base(servicesBase)
        {
            this.docColorContext = docColorContext.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.docColorContext, disposing);
            base.Dispose(disposing);
        }

        protected IServiceProvider ServicesBase => base.ServicesBase.NotNull();

        protected override object? TryCreateService(Type serviceType)
        {
            if (serviceType == typeof(IUserPalettesService))
            {
                // Prefers an existing palette service from the base provider, re-scoped to the
                // document's color context.
                IUserPalettesService? userPalettesService = this.ServicesBase.GetService<IUserPalettesService>();

                if (userPalettesService is not null)
                {
                    return userPalettesService.WithColorContext(this.docColorContext);
                }
                else
                {
                    // Without one, a factory must be registered; GetRequiredService throws if it
                    // is missing.
                    IUserPalettesServiceFactory userPalettesServiceFactory = this.ServicesBase.GetRequiredService<IUserPalettesServiceFactory>();
                    return userPalettesServiceFactory.Create(this.docColorContext);
                }
            }
            else
            {
                return base.TryCreateService(serviceType);
            }
        }
    }
}
