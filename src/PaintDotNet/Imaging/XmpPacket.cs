using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace PaintDotNet.Imaging;

/// <summary>
/// An immutable XMP packet: the x:xmpmeta (or bare rdf:RDF) document, and the kind of xpacket
/// wrapper it was read with. Readers get a copy of the document, so the packet never changes.
/// </summary>
public sealed partial class XmpPacket
{
    private const string XPacketTarget = "xpacket";

    /// <summary>
    /// The fixed id of the XMP specification; the begin attribute holds a byte order mark.
    /// </summary>
    private const string XPacketBeginData = "begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"";

    /// <summary>
    /// A writable packet keeps whitespace before its end so that an editor can grow it in place;
    /// the XMP specification suggests about 2 KB.
    /// </summary>
    private const int WritablePaddingLines = 20;
    private const int WritablePaddingLineLength = 100;

    private static readonly XName XmpMetaName = "{adobe:ns:meta/}xmpmeta";
    private static readonly XName RdfName = "{http://www.w3.org/1999/02/22-rdf-syntax-ns#}RDF";

    private readonly XDocument document;

    private XmpPacket(XDocument document, XmpPacketWrapperType packetType)
    {
        this.document = document;
        this.PacketType = packetType;
    }

    /// <summary>
    /// The wrapper the packet was read with: Writable for end="w", ReadOnly for end="r", and None
    /// when it had no xpacket processing instructions.
    /// </summary>
    public XmpPacketWrapperType PacketType { get; }

    /// <summary>
    /// Reads a packet from a document whose root is x:xmpmeta or rdf:RDF. The document is copied,
    /// and its xpacket processing instructions are read and left out of the copy.
    /// </summary>
    /// <exception cref="ArgumentException">The document's root is not an XMP element.</exception>
    public static XmpPacket Load(XDocument document)
    {
        ArgumentNullException.ThrowIfNull(document);

        XElement? root = document.Root;
        if (root is null || (root.Name != XmpMetaName && root.Name != RdfName))
        {
            throw new ArgumentException($"The document's root element ({root?.Name.ToString() ?? "none"}) is not {XmpMetaName} or {RdfName}", nameof(document));
        }

        XmpPacketWrapperType packetType = XmpPacketWrapperType.None;
        foreach (XProcessingInstruction pi in document.Nodes().OfType<XProcessingInstruction>())
        {
            if (pi.Target == XPacketTarget && TryGetEndAccess(pi.Data, out XmpPacketWrapperType endType))
            {
                packetType = endType;
            }
        }

        XDocument copy = new XDocument(new XElement(root));
        return new XmpPacket(copy, packetType);
    }

    /// <summary>
    /// Reads a packet from its text (with or without the xpacket wrapper); null if the text is not
    /// well-formed XML or not an XMP document.
    /// </summary>
    internal static XmpPacket? TryLoad(string text)
    {
        ArgumentNullException.ThrowIfNull(text);

        XDocument document;
        try
        {
            // XMP text may begin with a byte order mark or whitespace before the first node.
            document = XDocument.Parse(text.TrimStart('\uFEFF', ' ', '\t', '\r', '\n', '\0').TrimEnd('\0'), LoadOptions.PreserveWhitespace);
        }
        catch (XmlException)
        {
            return null;
        }

        XName? rootName = document.Root?.Name;
        if (rootName != XmpMetaName && rootName != RdfName)
        {
            return null;
        }

        return Load(document);
    }

    /// <summary>
    /// Reads a packet from its bytes, in any encoding the XML reader detects (UTF-8 by default).
    /// </summary>
    internal static XmpPacket? TryLoad(ReadOnlySpan<byte> bytes)
    {
        string text;
        using (var reader = new StreamReader(new MemoryStream(bytes.ToArray()), Encoding.UTF8, detectEncodingFromByteOrderMarks: true))
        {
            text = reader.ReadToEnd();
        }

        return TryLoad(text);
    }

    /// <summary>
    /// A copy of the packet's document, which the caller may change freely.
    /// </summary>
    public XDocument ToXDocument()
    {
        return new XDocument(this.document);
    }

    public override string ToString()
    {
        return ToString(this.PacketType);
    }

    /// <summary>
    /// The packet's text: the document alone for None, or the document inside an xpacket
    /// begin/end pair, whose end says whether the packet may be edited in place (Writable, with
    /// padding before the end) or not (ReadOnly).
    /// </summary>
    public string ToString(XmpPacketWrapperType wrapperType)
    {
        string xml = this.document.Root!.ToString(SaveOptions.DisableFormatting);

        switch (wrapperType)
        {
            case XmpPacketWrapperType.None:
                return xml;

            case XmpPacketWrapperType.ReadOnly:
            case XmpPacketWrapperType.Writable:
                StringBuilder sb = new StringBuilder();
                sb.Append("<?").Append(XPacketTarget).Append(' ').Append(XPacketBeginData).Append("?>");
                sb.Append('\n');
                sb.Append(xml);
                sb.Append('\n');
                if (wrapperType == XmpPacketWrapperType.Writable)
                {
                    for (int i = 0; i < WritablePaddingLines; ++i)
                    {
                        sb.Append(' ', WritablePaddingLineLength).Append('\n');
                    }
                }

                sb.Append("<?").Append(XPacketTarget).Append(" end=\"").Append(wrapperType == XmpPacketWrapperType.Writable ? 'w' : 'r').Append("\"?>");
                return sb.ToString();

            default:
                throw new ArgumentOutOfRangeException(nameof(wrapperType));
        }
    }

    private static bool TryGetEndAccess(string data, out XmpPacketWrapperType packetType)
    {
        // The end instruction is end="w" or end="r" (either quote).
        int index = data.IndexOf("end=", StringComparison.Ordinal);
        if (index >= 0 && index + 5 < data.Length)
        {
            switch (data[index + 5])
            {
                case 'w':
                    packetType = XmpPacketWrapperType.Writable;
                    return true;

                case 'r':
                    packetType = XmpPacketWrapperType.ReadOnly;
                    return true;
            }
        }

        packetType = XmpPacketWrapperType.None;
        return false;
    }
}
