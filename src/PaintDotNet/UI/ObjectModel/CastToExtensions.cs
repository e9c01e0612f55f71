namespace PaintDotNet.UI.ObjectModel
{
    /// <summary>
    /// The fluent cast the dependency-property getters use: <c>GetValue(p).NotNull().CastTo&lt;T&gt;()</c>
    /// unboxes or casts the stored value to the property's type.
    /// </summary>
    public static class CastToExtensions
    {
        public static T CastTo<T>(this object value)
        {
            return (T)value;
        }
    }
}
