using PaintDotNet.ComponentModel;

namespace PaintDotNet.AppModel;

/// <summary>
/// The folder where the user's own files for the program live (in the user's documents).
/// </summary>
public interface IUserFilesService
    : IObjectRef,
      IInternalImpl
{
    /// <summary>
    /// The folder's path.
    /// </summary>
    string UserFilesPath { get; }

    /// <summary>
    /// The folder's path, or null where it cannot be found.
    /// </summary>
    string TryGetUserFilesPath();
}
