namespace PaintDotNet.Imaging.Codecs
{
    // Imported by HeicFileType and HeifFileType beside PaintDotNet.Imaging, where the codec infos they
    // use (MicrosoftStoreCodecInfo, HeifCodecInfos) stand; it holds nothing of its own.
}
