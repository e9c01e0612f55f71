using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Exposes the functionality of a file type. PDN has a number of file types built in.
    /// Others can be provided by plugins.
    /// </summary>
    public interface IFileType
        : IObjectRef,
        IInternalImpl
    {
        IFileTypeInfo Info { get; }
        /// <summary>
        /// Internal members can only be implemented inside this assembly, so plugins cannot supply
        /// them.
        /// </summary>
        internal bool IsBuiltIn { get; }

        internal IFileTypeHost Host { get; }

        /// <summary>
        /// Each call is expected to return a new loader.
        /// </summary>
        IFileTypeLoader CreateLoader();
        IFileTypeSaver CreateSaver();
    }
}
