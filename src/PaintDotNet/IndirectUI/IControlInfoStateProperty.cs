namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// Marks a property that holds the UI state of a container control (such as the selected
    /// tab) rather than a value of the effect or file type.
    /// </summary>
    public interface IControlInfoStateProperty
    {
    }
}
