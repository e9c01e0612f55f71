/*
 * Wraps a user palettes service so its Default and Current palettes are exposed in a chosen colour
 * context. Each palette is converted on first access and cached.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;

#nullable enable

namespace PaintDotNet.AppModel;

internal static class UserPalettesServiceExtensions
{
    public static IUserPalettesService WithColorContext(this IUserPalettesService service, IColorContext colorContext)
    {
        return new UserPalettesServiceWithColorContext(service, colorContext);
    }

    private sealed class UserPalettesServiceWithColorContext : IUserPalettesService, IInternalImpl
    {
        private readonly IUserPalettesService serviceBase;
        private readonly IColorContext colorContext;
        private IManagedColorList? defaultPalette;
        private IManagedColorList? currentPalette;

        public UserPalettesServiceWithColorContext(IUserPalettesService serviceBase, IColorContext colorContext)
        {
            this.serviceBase = serviceBase;
            // Takes its own reference to the colour context rather than keeping the caller's.
            this.colorContext = colorContext.CreateRef();
        }

        public IColorContext ColorContext => this.colorContext;

        /// <summary>
        /// Cached on first read; later reads return the same list even if serviceBase.Default would
        /// return a different one.
        /// </summary>
        public IManagedColorList Default => this.defaultPalette ??= CreateColorList(this.serviceBase.Default);

        public IManagedColorList Current => this.currentPalette ??= CreateColorList(this.serviceBase.Current);

        private IManagedColorList CreateColorList(IManagedColorList colorListBase)
        {
            // A list already in the target context is returned as-is, without conversion.
            if (colorListBase.ColorContext.Equals(colorContext))
            {
                return colorListBase;
            }
            else
            {
                return colorListBase.WithColorContext(this.colorContext);
            }
        }

        void IInternalImpl.InternalImplementationOnly()
        {
            throw new NotImplementedException();
        }
    }
}
