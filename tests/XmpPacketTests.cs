using System.Xml.Linq;
using PaintDotNet.Imaging;
using Xunit;

namespace Editor.Tests;

public class XmpPacketTests
{
    private const string Packet =
        "<?xpacket begin=\"\uFEFF\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>" +
        "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">" +
        "<rdf:Description rdf:about=\"\" xmlns:xmp=\"http://ns.adobe.com/xap/1.0/\" xmp:CreatorTool=\"Editor\"/>" +
        "</rdf:RDF></x:xmpmeta><?xpacket end=\"r\"?>";

    [Fact]
    public void ReadsTheWrapperAndWritesThePacketBackInAnother()
    {
        XmpPacket packet = XmpPacket.Load(XDocument.Parse(Packet));
        Assert.Equal(XmpPacketWrapperType.ReadOnly, packet.PacketType);

        // The document handed out is a copy: changing it leaves the packet as it was.
        XDocument copy = packet.ToXDocument();
        copy.Root!.RemoveNodes();
        Assert.Contains("CreatorTool=\"Editor\"", packet.ToString(XmpPacketWrapperType.None));

        string writable = packet.ToString(XmpPacketWrapperType.Writable);
        Assert.StartsWith("<?xpacket begin=", writable);
        Assert.EndsWith("<?xpacket end=\"w\"?>", writable);

        XmpPacket reread = XmpPacket.Load(XDocument.Parse(writable));
        Assert.Equal(XmpPacketWrapperType.Writable, reread.PacketType);
        Assert.Equal(packet.ToString(XmpPacketWrapperType.None), reread.ToString(XmpPacketWrapperType.None));
    }

    [Fact]
    public void DisposingACommittedTransactionKeepsLaterChanges()
    {
        var xmp = new PaintDotNet.FileTypes.FileTypeXmpMetadata();
        var transaction = xmp.CreateTransaction();
        transaction.XmpPacket = XmpPacket.Load(XDocument.Parse(Packet));
        transaction.Commit();

        // The section is cleared after the commit; disposing the committed transaction, as a
        // using block does, does not write its packet back over that.
        using (var later = xmp.CreateTransaction())
        {
            later.Clear();
        }

        transaction.Dispose();
        Assert.Null(xmp.XmpPacket);
    }
}
