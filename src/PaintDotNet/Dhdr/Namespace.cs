namespace PaintDotNet.Dhdr
{
    // Named in a using directive of the imaging factory, which uses none of its types.
}
