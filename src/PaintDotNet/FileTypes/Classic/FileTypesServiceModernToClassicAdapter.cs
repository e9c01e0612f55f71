/*
 * Exposes a modern file types service through the classic service interface. The list of classic
 * infos is built from the modern infos on first access to FileTypes and cached in a field. Later
 * calls therefore see the same adapter objects, along with any file type instances those adapters
 * have cached. Both lookups walk that list in order and return the first info whose options accept
 * the extension, or null when none does.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.FileTypes.Classic
{
    internal sealed class FileTypesServiceModernToClassicAdapter
        : PaintDotNet.IFileTypesService
    {
        private readonly IFileTypesService service;
        private IReadOnlyList<PaintDotNet.IFileTypeInfo>? fileTypes;

        public FileTypesServiceModernToClassicAdapter(IFileTypesService service)
        {
            this.service = service;
        }

        public IReadOnlyList<PaintDotNet.IFileTypeInfo> FileTypes
            => this.fileTypes ??= service.Infos.SelectRO(
                fti2 =>
                    new FileTypeInfoModernToClassicAdapter(fti2));

        public PaintDotNet.IFileTypeInfo? FindFileTypeForLoadingExtension(string ext)
        {
            foreach (var fileType in this.FileTypes)
            {
                if (fileType.Options.CanLoadExtension(ext))
                {
                    return fileType;
                }
            }

            return null;
        }

        public PaintDotNet.IFileTypeInfo? FindFileTypeForSavingExtension(string ext)
        {
            foreach (var fileType in this.FileTypes)
            {
                if (fileType.Options.CanSaveExtension(ext))
                {
                    return fileType;
                }
            }

            return null;
        }
    }
}
