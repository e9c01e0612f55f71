namespace PaintDotNet
{
    public static partial class ArrayUtil
    {
        /// <summary>
        /// Creates an array of the given length whose every element is a new T, each made with T's
        /// parameterless constructor.
        /// </summary>
        public static T[] CreateAndFill<T>(int length)
            where T : new()
        {
            T[] array = new T[length];

            for (int i = 0; i < array.Length; ++i)
            {
                array[i] = new T();
            }

            return array;
        }
    }
}
