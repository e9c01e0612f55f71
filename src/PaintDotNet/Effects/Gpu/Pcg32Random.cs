namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// The PCG32 generator (64-bit linear congruential state, XSH-RR output): the CPU-side random
/// source of the mosaic effects, so that one seed always gives the same layout. A mutable struct:
/// pass it by ref, or a copy repeats the same numbers.
/// </summary>
internal struct Pcg32Random
{
    private const ulong Multiplier = 6364136223846793005UL;

    private ulong state;
    private readonly ulong increment;

    /// <summary>
    /// Seeds as the reference generator does: the state starts at zero, steps once, takes the
    /// seed, and steps again. The sequence picks one of 2^63 streams (the increment is
    /// sequence * 2 + 1); the default gives the increment 1442695040888963407.
    /// </summary>
    public Pcg32Random(ulong seed, ulong sequence = 721347520444481703UL)
    {
        this.increment = (sequence << 1) | 1;
        this.state = 0;
        Step();
        this.state += seed;
        Step();
    }

    private void Step()
    {
        this.state = unchecked(this.state * Multiplier + this.increment);
    }

    /// <summary>
    /// Returns the next value, uniform over all of uint.
    /// </summary>
    public uint Next()
    {
        ulong oldState = this.state;
        Step();
        uint xorShifted = unchecked((uint)(((oldState >> 18) ^ oldState) >> 27));
        int rotation = (int)(oldState >> 59);
        return (xorShifted >> rotation) | (xorShifted << ((-rotation) & 31));
    }

    /// <summary>
    /// Returns a value uniform in [0, bound). Draws below 2^32 mod bound are rejected so that
    /// every remainder is equally likely. A bound of 0 or 1 gives 0.
    /// </summary>
    public uint Next(uint bound)
    {
        if (bound <= 1)
        {
            return 0;
        }

        uint threshold = unchecked(0u - bound) % bound;
        while (true)
        {
            uint r = Next();
            if (r >= threshold)
            {
                return r % bound;
            }
        }
    }
}
