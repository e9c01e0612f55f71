namespace PaintDotNet.SystemLayer
{
    /// <summary>
    /// The processor architecture that the system layer picks its native code for: 32-bit x86
    /// or 64-bit x64; Unknown stands for any other, which has no bitness
    /// (ProcessorArchitectureExtensions.ToBitness).
    /// </summary>
    public enum ProcessorArchitecture
    {
        Unknown = 0,
        X86 = 1,
        X64 = 2
    }
}
