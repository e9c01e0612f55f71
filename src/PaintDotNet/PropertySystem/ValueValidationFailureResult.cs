namespace PaintDotNet.PropertySystem
{
    /// <summary>
    /// What a property does with a new value that it finds invalid (for example out of range).
    /// </summary>
    public enum ValueValidationFailureResult
    {
        /// <summary>
        /// The new value is dropped and the property keeps its current value.
        /// </summary>
        Ignore,

        /// <summary>
        /// The new value is clamped to the nearest valid value.
        /// </summary>
        Clamp,

        /// <summary>
        /// An ArgumentOutOfRangeException is thrown.
        /// </summary>
        ThrowException
    }
}
