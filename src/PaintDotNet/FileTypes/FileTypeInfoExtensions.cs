/*
 * Searches a list of file type infos for the first one that can load, or save, a given extension,
 * and builds open and save dialog filter text for one file type. Both public searches share one
 * loop and differ only in the check applied.
 */
using System.Collections.Generic;

namespace PaintDotNet.FileTypes;

public static class FileTypeInfoExtensions
{
    private enum ExtensionType
    {
        Load,
        Save,
    }

    public static int IndexOfLoadExtension(
        this IReadOnlyList<IFileTypeInfo> fileTypeInfos,
        string? findMeExt)
    {
        return IndexOfExtension(fileTypeInfos, findMeExt, ExtensionType.Load);
    }

    public static int IndexOfSaveExtension(
        this IReadOnlyList<IFileTypeInfo> fileTypeInfos,
        string? findMeExt)
    {
        return IndexOfExtension(fileTypeInfos, findMeExt, ExtensionType.Save);
    }

    private static int IndexOfExtension(
        this IReadOnlyList<IFileTypeInfo> fileTypeInfos,
        string? findMeExt,
        ExtensionType extType)
    {
        // A null extension never matches, so the result is -1.
        if (findMeExt is null)
        {
            return -1;
        }

        // Returns the first match, so earlier entries win. If entry 0 loads {"a"} and entry 1
        // loads {"b", "c"}, searching for "C" returns 1, because the comparison ignores case.
        for (int i = 0, iCount = fileTypeInfos.Count; i < iCount; ++i)
        {
            IFileTypeInfo fileType = fileTypeInfos[i];

            switch (extType)
            {
                case ExtensionType.Load:
                    if (fileType.CanLoadExtension(findMeExt))
                    {
                        return i;
                    }
                    break;
                case ExtensionType.Save:
                    if (fileType.CanSaveExtension(findMeExt))
                    {
                        return i;
                    }
                    break;
                default:
                    throw extType.InvalidEnumArgumentException();
            }
        }

        return -1;
    }

    public static string GetOpenDialogFilterText(this IFileTypeInfo fileTypeInfo)
    {
        // The filter lists the name with the load extensions, so a type with no load extensions
        // gets a filter with none.
        return new FileDialogFilterEntry(fileTypeInfo.Name, fileTypeInfo.LoadExtensions, null).ToString();
    }

    public static string GetSaveDialogFilterText(this IFileTypeInfo fileTypeInfo)
    {
        // Same as the open filter, but built from the save extensions.
        return new FileDialogFilterEntry(fileTypeInfo.Name, fileTypeInfo.SaveExtensions, null).ToString();
    }
}
