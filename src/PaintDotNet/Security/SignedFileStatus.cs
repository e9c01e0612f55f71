namespace PaintDotNet.Security
{
    /// <summary>
    /// Represents the status of a signed file.
    /// </summary>
    public enum SignedFileStatus
    {
        /// <summary>
        /// The signature is valid.
        /// </summary>
        Valid = 0,

        /// <summary>
        /// The file is not signed.
        /// </summary>
        NotSigned = 1,

        /// <summary>
        /// The signature is not valid.
        /// </summary>
        Invalid = 2,
    }
}
