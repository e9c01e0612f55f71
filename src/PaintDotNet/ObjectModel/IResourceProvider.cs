using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.ObjectModel
{
    internal interface IResourceProvider
    {
        /// <summary>
        /// ResourceID and ResourceVersion identify the resource; a version change means cached
        /// copies are stale.
        /// </summary>
        ResourceID ResourceID { get; }
        long ResourceVersion { get; }

        /// <summary>
        /// Creates an instance of the resource. 
        /// </summary>
        /// <param name="services">The services to use when creating the resource.</param>
        IObjectRef CreateResource(IServiceProvider services);

        /// <summary>
        /// oldVersion is the version of the existing resource; a true result means UpdateResource
        /// may bring it current instead of creating it again.
        /// </summary>
        bool CanUpdateResource(IObjectRef resource, long oldVersion);
        void UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion);
    }
}
