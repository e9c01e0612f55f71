/*
 * Hosts the bundled DDS plugin inside the app. DdsFileType builds a BundledFileTypeCollection for
 * the DdsFileTypePlus DLL in the DDSFileTypePlus folder, giving it a DdsFileTypePlusHost, whose
 * chained service provider answers requests for the plugin's string interface from either
 * namespace with a DdsFileTypePlusStrings that reads app resources. The loaded plugin is then
 * wrapped with the app's own DDS name and options that list ".dds" first.
 */
using PaintDotNet.Dds;
using PaintDotNet.Diagnostics;
using PaintDotNet.Resources;
using System.Linq;

namespace PaintDotNet.FileTypes
{
    internal sealed class DdsFileTypePlusHost
        : IFileTypeHost
    {
        private readonly IFileTypeHost innerHost;
        private readonly IFileTypeServiceProvider services;

        public DdsFileTypePlusHost(IFileTypeHost innerHost)
        {
            // The host keeps the inner host only to chain its services; a null host throws here.
            this.innerHost = Validate.IsNotNull(innerHost, nameof(innerHost));

            this.services = new DdsFileTypePlusServiceProvider(this.innerHost.Services);
        }

        public IFileTypeServiceProvider Services => this.services;
    }

    internal sealed class DdsFileTypePlusServiceProvider
        : ChainedFileTypeServiceProviderBase
    {
        public DdsFileTypePlusServiceProvider(IFileTypeServiceProvider innerServices)
            : base(innerServices)
        {
        }

        /// <summary>
        /// Both string interfaces, the current one and the obsolete one, get a new
        /// DdsFileTypePlusStrings on each request; any other type yields null.
        /// </summary>
        protected override object TryCreateService(System.Type serviceType)
        {
            if (serviceType == typeof(PaintDotNet.FileTypes.Dds.IDdsFileTypePlusStrings) ||
                serviceType == typeof(PaintDotNet.Dds.IDdsFileTypePlusStrings))
            {
                return new DdsFileTypePlusStrings();
            }

            return null;
        }
    }

    internal sealed class DdsFileTypePlusStrings
        : FileTypes.Dds.IDdsFileTypePlusStrings,
          PaintDotNet.Dds.IDdsFileTypePlusStrings
    {
        public DdsFileTypePlusStrings()
        {
        }

        /// <summary>
        /// Maps each known name to a resource key and looks it up; the file type name shares the
        /// "DdsFileType.Name" key that DdsFileType uses for its own name.
        /// </summary>
        public string TryGetString(PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames name)
        {
            var stringKey = name switch
            {
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.FileTypeName => "DdsFileType.Name",

                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_AlphaMode_Label => "DdsFileTypePlus.OptionsControl_AlphaMode_Label",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_Label => "DdsFileTypePlus.OptionsControl_MipMaps_Label",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_MipMaps_Label => "DdsFileTypePlus.OptionsControl_MipMaps_MipMaps_Label",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_Resampling_AverageS_Item => "DdsFileTypePlus.OptionsControl_MipMaps_Resampling_AverageS_Item",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_Resampling_Bicubic_Item => "DdsFileTypePlus.OptionsControl_MipMaps_Resampling_Bicubic_Item",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_Resampling_Bilinear_Item => "DdsFileTypePlus.OptionsControl_MipMaps_Resampling_Bilinear_Item",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_Resampling_Label => "DdsFileTypePlus.OptionsControl_MipMaps_Resampling_Label",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_Resampling_MagicKernelSharp2021_Item => "DdsFileTypePlus.OptionsControl_MipMaps_Resampling_MagicKernelSharp2021_Item",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_Resampling_MagicKernelSharp_Item => "DdsFileTypePlus.OptionsControl_MipMaps_Resampling_MagicKernelSharp_Item",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_MipMaps_Resampling_NearestNeighbor_Item => "DdsFileTypePlus.OptionsControl_MipMaps_Resampling_NearestNeighbor_Item",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.OptionsControl_FileFormat_Label => "DdsFileTypePlus.OptionsControl_FileFormat_Label",

                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_AlphaMode_Cutout => "DdsFileTypePlus.Option_AlphaMode_Cutout",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_AlphaMode_Straight => "DdsFileTypePlus.Option_AlphaMode_Straight",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_AlphaMode_Opaque => "DdsFileTypePlus.Option_AlphaMode_Opaque",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_AlphaMode_Premultiplied => "DdsFileTypePlus.Option_AlphaMode_Premultiplied",

                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_Automatic => "DdsFileTypePlus.Option_FileFormat_Automatic",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_Uncompressed => "DdsFileTypePlus.Option_FileFormat_Uncompressed",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_BC1Linear => "DdsFileTypePlus.Option_FileFormat_BC1Linear",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_BC1Perceptual => "DdsFileTypePlus.Option_FileFormat_BC1Perceptual",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_BC4Linear => "DdsFileTypePlus.Option_FileFormat_BC4Linear",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_BC4Perceptual => "DdsFileTypePlus.Option_FileFormat_BC4Perceptual",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_BC5Linear => "DdsFileTypePlus.Option_FileFormat_BC5Linear",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_BC5Perceptual => "DdsFileTypePlus.Option_FileFormat_BC5Perceptual",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_BC7Linear => "DdsFileTypePlus.Option_FileFormat_BC7Linear",
                PaintDotNet.FileTypes.Dds.DdsFileTypePlusStringNames.Option_FileFormat_BC7Perceptual => "DdsFileTypePlus.Option_FileFormat_BC7Perceptual",

                _ => null
            };

            // A name with no mapped key returns null without touching resources; a missing
            // resource falls back to the lookup's default result.
            return stringKey == null
                ? null
                : PdnResources.GetString(stringKey, KeyNotFoundResult.ReturnDefault);
        }

        /// <summary>
        /// The old enum is converted by numeric value, so both enums must keep the same numbers for
        /// the same names.
        /// </summary>
        [System.Obsolete]
        string PaintDotNet.Dds.IDdsFileTypePlusStrings.TryGetString(
            PaintDotNet.Dds.DdsFileTypePlusStringName name)
        {
            return this.TryGetString((FileTypes.Dds.DdsFileTypePlusStringNames)name);
        }
    }

    internal sealed class DdsFileType
        : BundledFileType<DdsFileType>,
        IDdsFileType
    {
        /// <summary>
        /// Chains the constructors: build the loader, create the one plugin instance, then wrap it
        /// with the app's name and reordered options.
        /// </summary>
        internal DdsFileType(IFileTypeHost host)
            : this(new BundledFileTypeCollection(
                new DdsFileTypePlusHost(host),
                "DDSFileTypePlus",
                "DdsFileTypePlus.dll"))
        {
        }

        private DdsFileType(BundledFileTypeCollection loader)
            : this(loader.CreateFileType())
        {
        }

        private DdsFileType(IFileType innerFileType)
            : base(innerFileType, PdnResources.GetString("DdsFileType.Name"), CreateOptions(innerFileType.Info))
        {
        }

        /// <summary>
        /// Moves ".dds" to the front of each extension list, so [".abc", ".dds"] becomes [".dds",
        /// ".abc"]; if ".dds" is absent it is still inserted, and Remove drops only its first
        /// occurrence.
        /// </summary>
        private static FileTypeOptions CreateOptions(IFileTypeInfo info)
        {
            var loadExts = info.LoadExtensions.ToList();
            loadExts.Remove(".dds");
            loadExts.Insert(0, ".dds");

            var saveExts = info.SaveExtensions.ToList();
            saveExts.Remove(".dds");
            saveExts.Insert(0, ".dds");

            // The plugin's own options are copied with only the two extension lists replaced.
            FileTypeOptions opts = info.CreateFileTypeOptions() with
            {
                LoadExtensions = loadExts,
                SaveExtensions = saveExts,
            };

            return opts;
        }
    }
}
