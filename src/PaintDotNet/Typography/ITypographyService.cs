/*
 * Entry point listing system font families and metrics plus the available drivers, with a default
 * driver and lookup by Type.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Threading;

namespace PaintDotNet.Typography
{
    public interface ITypographyService
    {
        FontFamilyCollection SystemFontFamilies { get; }
        ISystemFontMetrics SystemFontMetrics { get; }
        ICollection<ITypographyDriver> Drivers { get; }
        ITypographyDriver DefaultDriver { get; }
        ITypographyDriver GetDriver(Type type);
    }
}
