/*
 * Task manager lifecycle states; Active is 0 and thus the default value.
 */
namespace PaintDotNet.Threading.Tasks
{
    public enum PdnTaskManagerState
    {
        Active,
        ShuttingDown,
        Inactive
    }
}
