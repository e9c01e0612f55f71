namespace PaintDotNet.AppModel;

/// <summary>
/// The program's side of the user files service: the subfolders that carry a localized name,
/// each named by the resource that holds that name.
/// </summary>
internal interface IUserFilesServiceInternal
    : IUserFilesService
{
    string GetLocalizedDirectoryPath(string subDirResName);

    void RegisterLocalizedDirectory(string subDirResName);
}
