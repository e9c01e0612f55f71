/*
 * Exposes a WebP file type whose loading and saving come from a separately bundled file type,
 * which BundledFileTypeCollection creates from the named assembly. The host given to it is wrapped
 * so that service requests pass through WebPFileTypeServiceProvider, which can supply
 * WebPFileTypeStrings. Those map the bundle's error names to localized resource strings. The
 * options reported for the file type are the bundle's own, with .webp moved to the front of both
 * extension lists.
 */
using PaintDotNet.FileTypes;
using PaintDotNet.FileTypes.WebP;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes
{
    internal sealed class WebPFileType
        : BundledFileType<WebPFileType>,
        IWebPFileType
    {
        /// <summary>
        /// Constructor chain: wrap the host, build the bundle collection, ask it for the inner file
        /// type, then hand that to the base with the name "WebP" and the adjusted options.
        /// </summary>
        internal WebPFileType(IFileTypeHost host)
            : this(new BundledFileTypeCollection(new WebPFileTypeHost(host), "WebPFileType", "WebPFileType.dll"))
        {
        }

        private WebPFileType(BundledFileTypeCollection loader)
            : this(loader.CreateFileType())
        {
        }

        private WebPFileType(IFileType innerFileType)
            : base(innerFileType, "WebP", CreateOptions(innerFileType.Info))
        {
        }

        /// <summary>
        /// Remove drops only the first ".webp" and Insert then puts one at index 0, so .webp comes
        /// first whether or not the bundle listed it. For example, [".foo", ".webp"] becomes
        /// [".webp", ".foo"], and [".foo"] becomes [".webp", ".foo"].
        /// </summary>
        private static FileTypeOptions CreateOptions(IFileTypeInfo info)
        {
            List<string> loadExtensions = [.. info.LoadExtensions];
            loadExtensions.Remove(".webp");
            loadExtensions.Insert(0, ".webp");

            List<string> saveExtensions = [.. info.SaveExtensions];
            saveExtensions.Remove(".webp");
            saveExtensions.Insert(0, ".webp");

            // with { } makes a copy, so assigning the extension lists below does not touch the
            // object that CreateFileTypeOptions returned.
            FileTypeOptions newInfo = info.CreateFileTypeOptions() with { };

            newInfo.LoadExtensions = loadExtensions;
            newInfo.SaveExtensions = saveExtensions;

            return newInfo;
        }
    }

    internal sealed class WebPFileTypeHost
        : IFileTypeHost
    {
        private readonly IFileTypeHost innerHost;
        private readonly IFileTypeServiceProvider services;

        /// <summary>
        /// innerHost is kept only to reach its services, which are wrapped once here; every read of
        /// Services returns that same wrapper.
        /// </summary>
        public WebPFileTypeHost(IFileTypeHost innerHost)
        {
            this.innerHost = innerHost;
            this.services = new WebPFileTypeServiceProvider(this.innerHost.Services);
        }

        public IFileTypeServiceProvider Services
        {
            get
            {
                return this.services;
            }
        }

        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    internal sealed class WebPFileTypeServiceProvider
        : ChainedFileTypeServiceProviderBase
    {
        public WebPFileTypeServiceProvider(IFileTypeServiceProvider innerServices)
            : base(innerServices)
        {
        }

        /// <summary>
        /// Only the older PaintDotNet.WebP.IWebPFileTypeStrings type is answered here, with a new
        /// WebPFileTypeStrings for each request; any other type gets null.
        /// </summary>
        protected override object? TryCreateService(Type serviceType)
        {
            if (serviceType == typeof(PaintDotNet.WebP.IWebPFileTypeStrings))
            {
                return new WebPFileTypeStrings();
            }
            return null;
        }
    }

    internal sealed class WebPFileTypeStrings
        : PaintDotNet.FileTypes.WebP.IWebPFileTypeStrings,
        PaintDotNet.WebP.IWebPFileTypeStrings
    {
        public string? TryGetString(PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames name)
        {
            string? resourceName;

            switch (name)
            {
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrBadSignature:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrInvalidParam:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrBitstreamError:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrInvalidConfiguration:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrBitstreamOutOfMemory:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrFileOutOfMemory:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrNotEnoughData:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrOutOfMemory:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrReaderCallback:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrWriterCallback:
                case PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames.ErrUnknown:
                    // The interpolated enum gives its member name, so ErrBadSignature looks up
                    // "WebPFileType.ErrBadSignature".
                    resourceName = $"WebPFileType.{name}";
                    break;
                // Names not listed above return null without any resource lookup.
                default:
                    resourceName = null;
                    break;
            }

            return resourceName is not null
                ? PdnResources.GetString(resourceName)
                : null;
        }

        [Obsolete]
        string? PaintDotNet.WebP.IWebPFileTypeStrings.TryGetString(PaintDotNet.WebP.WebPFileTypeStringNames name)
        {
            // The cast converts by numeric value, so the two WebPFileTypeStringNames enums must
            // give the same number to the same error for the right string to come back.
            return TryGetString((PaintDotNet.FileTypes.WebP.WebPFileTypeStringNames)name);
        }
    }
}
