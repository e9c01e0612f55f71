namespace PaintDotNet.Shell
{
    /// <summary>
    /// Defines the locations you can query using <see cref="Shell.GetVirtualFolderPath(int)"/>.
    /// </summary>
    internal enum VirtualFolderName
    {
        /// <summary>
        /// The path returned is for the user's Desktop, i.e. C:\Users\UserName\Desktop.
        /// </summary>
        UserDesktop,

        /// <summary>
        /// The path returned is for the user's My Documents folder, i.e. C:\Users\UserName\Documents.
        /// </summary>
        UserDocuments,

        /// <summary>
        /// The path returned is for the user's My Pictures, i.e. C:\Users\UserName\Pictures.
        /// </summary>
        UserPictures,

        /// <summary>
        /// The path returned is for the user's local AppData folder, i.e. C:\Users\UserName\AppData\Local.
        /// </summary>
        UserLocalAppData,

        /// <summary>
        /// The path returned is for the user's roaming AppData folder, i.e. C:\Users\UserName\AppData\Roaming.
        /// </summary>
        UserRoamingAppData,

        /// <summary>
        /// The path returned is for the "Program Files" folder, for the architecture consistent with Paint.NET itself
        /// (i.e., the 64-bit Program Files folder if running as 64-bit, and the 32-bit Program Files (x86) folder if
        /// running as 32-bit).
        /// </summary>
        SystemProgramFiles,

        /// <summary>
        /// The path returned is for the "Fonts" folder in the Windows directory.
        /// </summary>
        SystemFonts,

        // The older names of the user's documents folder.
        Personal = UserDocuments,
        Documents = UserDocuments,
    }
}
