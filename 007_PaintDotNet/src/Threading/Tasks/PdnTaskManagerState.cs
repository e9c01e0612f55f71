namespace PaintDotNet.Threading.Tasks
{
    internal enum PdnTaskManagerState
    {
        /// <summary>
        /// Active is zero, so an unset field reads as Active.
        /// </summary>
        Active,
        ShuttingDown,
        Inactive
    }
}
