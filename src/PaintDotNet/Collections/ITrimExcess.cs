namespace PaintDotNet.Collections
{
    /// <summary>
    /// A collection that can give back the storage it holds beyond what its items need.
    /// </summary>
    public interface ITrimExcess
    {
        void TrimExcess();
    }
}
