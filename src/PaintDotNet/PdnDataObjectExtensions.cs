using PaintDotNet;

namespace PaintDotNet
{
    /// <summary>
    /// Provides convenience methods for use with instances of <see cref="IPdnDataObject"/>.
    /// </summary>
    public static class PdnDataObjectExtensions
    {
        /// <summary>
        /// Determines if the data is in, or can be converted to, the specified format.
        /// </summary>
        /// <typeparam name="T">The format to inquire about.</typeparam>
        /// <returns>
        /// <see langword="true"/> if data is in or can be converted to the specified
        /// format; otherwise, <see langword="false"/>.
        /// </returns>
        public static bool GetDataPresent<T>(this IPdnDataObject dataObject)
        {
            // Only the type identity of T is passed on, so conversion rules are whatever the data
            // object applies to that type; the generic form just avoids writing typeof at call
            // sites.
            return dataObject.GetDataPresent(typeof(T));
        }

        /// <summary>
        /// Retrieves the data that is associated with the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the data to retrieve.</typeparam>
        /// <returns>
        /// The requested data, or <see langword="null"/> if the data object has
        /// no data in an available format.
        /// </returns>
        public static T? GetData<T>(this IPdnDataObject dataObject)
            where T: class
        {
            // The "as" cast yields null both when no data exists and when the stored object is not
            // a T, so a null result does not distinguish the two.
            return dataObject.GetData(typeof(T)) as T;
        }
    }
}
