namespace PaintDotNet
{
    /// <summary>
    /// A value that can set itself from a value of type T (as a point of one numeric type from a
    /// point of another).
    /// </summary>
    public interface IConvertibleFrom<in T>
    {
        void ConvertFrom(T value);
    }
}
