// The file types of HEIC/HEIF (013 FileTypes/HeicFileType.cs, HeifFileType.cs) import
// PaintDotNet.Imaging.Codecs beside PaintDotNet.Imaging. The codec infos they use
// (MicrosoftStoreCodecInfo, HeifCodecInfos) stand in PaintDotNet.Imaging, which they import too;
// the Codecs namespace holds nothing of its own, and is declared here so that their using
// resolves.
namespace PaintDotNet.Imaging.Codecs
{
}
