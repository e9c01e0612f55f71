using System.Collections.Generic;

namespace PaintDotNet.DirectWrite;

internal abstract partial class FontMap
{
    /// <summary>
    /// Takes a reference of its own to the factory; the names are listed on first use (see
    /// OnInitialize), compared as font names are.
    /// </summary>
    protected FontMap(IDirectWriteFactory dwFactory)
    {
        Validate.IsNotNull(dwFactory);
        this.dwFactory = dwFactory.CreateRef();
        this.fontPropertiesCache = new Dictionary<string, FontProperties?>(PaintDotNet.DirectWrite.DirectWriteFactory.FontNameComparer!);
    }
}
