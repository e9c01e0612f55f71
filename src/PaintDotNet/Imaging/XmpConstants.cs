/*
 * Names used to find the XMP root, RDF and Description nodes, the about attribute and the
 * extended-XMP marker, plus the signature strings that open XMP data blocks.
 */
namespace PaintDotNet.Imaging
{
    public static class XmpConstants
    {
        // XMP metadata defined in ISO 16684-1:2012
        // https://www.iso.org/standard/57421.html
        public const string XmpMetaElementName = "xmpmeta";
        public const string XmpMetaElementNamespace = "adobe:ns:meta/";
        /// <summary>
        /// Each XName constant uses the "{namespace}localname" expanded form that System.Xml.Linq
        /// parses into an XName. An example is "{adobe:ns:meta/}xmpmeta".
        /// </summary>
        public const string XmpMetaElementXName = "{" + XmpMetaElementNamespace + "}" + XmpMetaElementName;

        // Older, "Legacy XMP" metadata / XMP 5.0 and prior
        internal const string LegacyXapMetaElementName = "xapmeta";
        /// <summary>
        /// The legacy root shares the current root's namespace and differs only by its local name,
        /// so both names have to be checked.
        /// </summary>
        internal const string LegacyXapMetaElementNamespace = "adobe:ns:meta/";
        internal const string LegacyXapMetaElementXName = "{" + LegacyXapMetaElementNamespace + "}" + LegacyXapMetaElementName;

        public const string RdfElementName = "RDF";
        /// <summary>
        /// RDF, Description and about all live in the same RDF namespace.
        /// </summary>
        public const string RdfElementNamespace = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        public const string RdfElementXName = "{" + RdfElementNamespace + "}" + RdfElementName;

        public const string DescriptionElementName = "Description";
        public const string DescriptionElementNamespace = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        public const string DescriptionElementXName = "{" + DescriptionElementNamespace + "}" + DescriptionElementName;

        public const string AboutUriName = "about";
        public const string AboutUriNamespace = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        public const string AboutUriXName = "{" + AboutUriNamespace + "}" + AboutUriName;

        // https://ns.adobe.com/xmp/1.0/HasExtendedXMP/
        public const string HasExtendedXmpObjectName = "HasExtendedXMP";
        /// <summary>
        /// This marker property sits in its own note namespace, not the RDF one.
        /// </summary>
        public const string HasExtendedXmpObjectNamespace = "http://ns.adobe.com/xmp/note/";
        public const string HasExtendedXmpObjectXName = "{" + HasExtendedXmpObjectNamespace + "}" + HasExtendedXmpObjectName;

        /// <summary>
        /// These strings are the header that opens a standard XMP block and the header that opens
        /// each extended-XMP chunk.
        /// </summary>
        public const string StandardXmpSignature = "http://ns.adobe.com/xap/1.0/";
        public const string ExtendedXmpChunkSignature = "http://ns.adobe.com/xmp/extension/";
    }
}
