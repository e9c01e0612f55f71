/*
 * Generic wrappers over IDataObject that pass typeof(T) to the non-generic presence check and data
 * retrieval. The class and its methods are marked obsolete as errors and hidden from editors, so
 * new code that calls them fails to compile.
 */
using System;
using System.Windows.Forms;

namespace PaintDotNet
{
    [Obsolete("This class is only retained for backwards compatibility with legacy plugins.", true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DataObjectExtensions
    {
        [Obsolete("This method is only retained for backwards compatibility with legacy plugins.", true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool GetDataPresent<T>(this IDataObject dataObject)
        {
            return dataObject.GetDataPresent(typeof(T));
        }

        [Obsolete("This method is only retained for backwards compatibility with legacy plugins.", true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static T? GetData<T>(this IDataObject dataObject)
            where T : class
        {
            // The as cast yields null, rather than throwing, when nothing is stored or the stored
            // object is of another type.
            return dataObject.GetData(typeof(T)) as T;
        }
    }
}
