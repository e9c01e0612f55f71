using PaintDotNet.AppModel;
using System;
using System.IO;

namespace PaintDotNet.SetupActions
{
    /// <summary>
    /// The action of "/cleanupStaging": deletes the staging folder, where an update's files are
    /// unpacked before they are installed (the "Staging" folder under the app cache root). A
    /// missing folder is not an error. Returns the exit code: 0, or the HResult of the failure.
    /// </summary>
    internal sealed class CleanupStagingAction
    {
        private const string stagingDirName = "Staging";

        public int Execute()
        {
            Logging.WriteLine("CleanupStagingAction::Execute");

            string stagingDirPath;
            try
            {
                stagingDirPath = Path.Combine(FileSystemService.Instance.AppCacheRootDir, stagingDirName);
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"Couldn't get the staging dir: {ex}");
                return ex.HResult;
            }

            Logging.WriteLine("stagingDirPath=" + stagingDirPath);

            if (!Directory.Exists(stagingDirPath))
            {
                Logging.WriteLine("staging dir does not exist -- nothing to clean up");
                return 0;
            }

            try
            {
                Directory.Delete(stagingDirPath, recursive: true);
                Logging.WriteLine("deleted: " + stagingDirPath);
                return 0;
            }
            catch (Exception ex)
            {
                Logging.WriteLine($"Couldn't delete the staging dir: {ex}");
                return ex.HResult;
            }
        }
    }
}
