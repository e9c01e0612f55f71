/*
 * Loading flags for an image source; ReleaseSource combined with CacheOnDemand gives 3.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    [Flags]
    public enum ImageSourceLoadingOptions
        : int
    {
        None = 0,
        ReleaseSource = 1,
        CacheOnDemand = 2,
    }
}
