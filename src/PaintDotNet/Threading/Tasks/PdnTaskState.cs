/*
 * Task progress states; NotYetRunning is 0, the default value.
 */
namespace PaintDotNet.Threading.Tasks
{
    public enum PdnTaskState
    {
        NotYetRunning,
        Running,
        Finished
    }
}
