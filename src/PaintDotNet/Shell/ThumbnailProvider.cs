/*
 * Produces one thumbnail for an image file from a space-separated argument string and reports the
 * outcome as an HRESULT-style integer. The first call does one-time process setup under a lock.
 * Each call then builds a ThumbnailProviderHelper from the arguments and chooses a file type by
 * its name. It renders a thumbnail from the helper's stream, bounded by the helper's maximum edge
 * length, and passes the bitmap to the helper's SetResult. Any exception becomes its HResult, and
 * garbage collection runs before every return.
 */
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.FileTypes;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using PaintDotNet.Runtime;
using PaintDotNet.Settings;
using PaintDotNet.Settings.App;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;

namespace PaintDotNet.Shell;
using IFileType = PaintDotNet.FileTypes.IFileType;

internal static partial class ThumbnailProvider
{
    /// <summary>
    /// Guards isInitialized so that overlapping calls cannot run the setup block more than once.
    /// </summary>
    private static readonly Lock sync = new();
    private static bool isInitialized = false;

    public static int GetThumbnail(string args)
    {
        try
        {
            using (sync.EnterScope())
            {
                // Setup runs on the first call only: it picks the install type, initializes
                // settings with NullStorageHandler, and blocks plugins from user locations.
                if (!isInitialized)
                {
                    AppInfoService.Instance.InstallType = WinAppModelInfo.HasCurrentPackage
                        ? AppInstallType.MSIXPackage
                        : AppInstallType.Unknown;

                    AppSettings.Initialize(NullStorageHandler.Instance);
                    AppSettings.Instance.Plugins.AllowLoadingPluginsFromUserLocations.Value = false;
                    PdnResources.UninitializeForDllHost();

                    isInitialized = true;
                }
            }

            // The helper owns the wrapped COM stream for this request and frees it when the using
            // block ends.
            using (ThumbnailProviderHelper context = new(args))
            {
                GetThumbnail(context);

                // Returning without a result counts as failure, and the thrown exception's HResult
                // becomes the return value.
                if (!context.ResultWasSet)
                {
                    throw new InternalErrorException("context.ResultWasSet is false");
                }
            }

            return 0;
        }
        catch (Exception ex)
        {
            // Zero means success; any exception, including KeyNotFoundException for an unknown
            // file type name, returns its HResult.
            return ex.HResult;
        }
        finally
        {
            // Runs after both success and failure, with repeated passes so objects freed by
            // finalizers can themselves be collected before returning.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    private static void GetThumbnail(ThumbnailProviderHelper context)
    {
        // The file type and the thumbnail are both disposed once SetResult returns, so SetResult
        // must finish using the bitmap before then.
        using (IFileType fileType = CreateFileType(context.FileTypeName))
        {
            using (IBitmapSource thumbnail = GetThumbnail(fileType, context.Stream, context.MaxEdgeLength))
            {
                context.SetResult(ImagingFactory.Instance, thumbnail);
            }
        }
    }

    private static IFileType CreateFileType(string name)
    {
        // Names must match a class name exactly, and each match gets a fresh FileTypeHost.
        return name switch
        {
            nameof(AvifFileType) => new AvifFileType(new FileTypeHost()),
            nameof(DdsFileType) => new DdsFileType(new FileTypeHost()),
            nameof(JpegXLFileType) => new JpegXLFileType(new FileTypeHost()),
            nameof(PdnFileType) => new PdnFileType(new FileTypeHost()),
            nameof(TgaFileType) => new TgaFileType(new FileTypeHost()),
            nameof(WebPFileType) => new WebPFileType(new FileTypeHost()),
            _ => throw new KeyNotFoundException(name)
        };
    }
}
