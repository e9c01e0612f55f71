using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement
{
    /// <summary>
    /// A buffer of virtual memory whose page protection can be changed after it is allocated.
    /// </summary>
    internal interface IVirtualMemory
        : IBuffer
    {
        /// <summary>
        /// Gets or sets the memory protection (read and write access to pages).
        /// </summary>
        MemoryProtection Protection { get; set; }

        /// <summary>
        /// Disregards the current contents of the buffer. The buffer will remain accessible and have the same
        /// protection options but commited memory may be decommitted/decharged.
        /// </summary>
        void DisregardContents();
    }
}
