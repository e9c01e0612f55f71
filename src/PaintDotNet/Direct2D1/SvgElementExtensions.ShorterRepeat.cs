namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Provides extension methods for <see cref="ISvgElement"/>.
    /// This class cannot be inherited.
    /// </summary>
    internal static class SvgElementExtensions
    {
        /// <summary>
        /// Indicates whether the attribute value of the element has been set in this or a previous call to <see cref="ISvgElement.SetAttributeValue(string, SvgAttributePodType, void*, int)"/> .
        /// </summary>
        /// <param name="svgElement"></param>
        /// <param name="name">The attribute name to be retrieved.</param>
        /// <returns>
        /// true if the attribute has been specified; otherwise, false.
        /// </returns>
        public static bool IsAttributeSpecified(this ISvgElement svgElement, string name)
        {
            // The out value from the underlying call is discarded; only the returned flag is kept.
            return svgElement.IsAttributeSpecified(name, out _);
        }

        /// <summary>
        /// Retrieves the name of the attribute specified by index.
        /// </summary>
        /// <param name="svgElement"></param>
        /// <param name="index">The index of the specified attribute that you are querying.</param>
        /// <returns>
        /// Returns the name of the attribute, or an empty string  if <paramref name="index"/> is invalid.
        /// </returns>
        /// <remarks>
        /// The index may be used to enumerate through out all specified attributes  during the lifetime of this element.
        /// The indexes will not change if attributes are specified then removed, the indexes  indicate the order in which the attributes were specified for this element.
        /// </remarks>
        public static string GetSpecifiedAttributeName(this ISvgElement svgElement, int index)
        {
            // The out value from the underlying call is discarded and only the name string is
            // returned.
            return svgElement.GetSpecifiedAttributeName(index, out _);
        }

        /// <summary>
        /// Gets the attribute value out as the specified POD type. This method checks that the attribute value could be converted to the POD type through SetAttributeValue. </summary>
        /// <typeparam name="T">The type of POD value to return.</typeparam>
        /// <param name="svgElement"></param>
        /// <param name="name">The attribute name to be retrieved.</param>
        /// <param name="type">The type of the resulting attribute. This method tries to convert the attribute to this type.</param>
        /// <returns>The value of the attribute.</returns>
        /// <remarks> This method ensures that the attribute value converts to type T according to <see cref="ISvgElement.SetAttributeValue(string, SvgAttributePodType, void*, int)"/>.
        /// <para>Note that it does not guarantee that the POD type will match the returned value for GetType for the value, because the attribute can be converted multiple times. Example: <c>SVG_ATTR_POD_TYPE_FLOAT</c> to <c>SVG_ATTR_POD_TYPE_INT</c> to <c>SVG_ATTR_POD_TYPE_FLOAT</c>
        /// compatible types can coerce to each other. Example: <c>SVG_ATTR_POD_TYPE_INT</c> and <c>SVG_ATTR_POD_TYPE_UINT</c>, or <c>SVG_ATTR_POD_TYPE_FLOAT</c> of one dimentionality to <c>SVG_ATTR_POD_TYPE_FLOAT</c> of another dimentionality.</para></remarks>
        public static unsafe T GetAttributeValue<T>(this ISvgElement svgElement, string name, SvgAttributePodType type) where T : unmanaged
        {
            // The value starts zeroed, so any bytes the call leaves unwritten read back as zero
            // rather than stack garbage.
            T value = default;
            // The unmanaged constraint lets the stack local be addressed directly and makes
            // sizeof(T) its exact byte size, e.g. 4 for a float; T must match the layout that type
            // expects, since the call writes that many bytes into value.
            svgElement.UnsafeGetAttributeValue(name, type, (void*)&value, sizeof(T));
            return value;
        }
    }
}
