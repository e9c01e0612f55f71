using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.ObjectModel
{
    /// <summary>
    /// Provides services associated with the retrieval of cached resources.
    /// </summary>
    internal interface IResourceCacheHost
        : IDisposable
    {
        /// <summary>
        /// Attempts to create a reference to the service associated with the specified <paramref name="interfaceType"/>.
        /// </summary>
        /// <param name="interfaceType">The <see cref="Type"/> of the service to get.</param>
        /// <returns>When successful the service specified by <paramref name="interfaceType"/>; otherwise <see langword="null"/>.</returns>
        IObjectRef? TryCreateServiceRef(Type interfaceType);
    }
}
