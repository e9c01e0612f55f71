/*
 * Combines two optional metadata decoders. When both exist it wraps them in a
 * CombinedMetadataDecoder; otherwise it returns whichever one is non-null, or null when neither
 * is.
 */
using PaintDotNet.Imaging;
using System.Diagnostics.CodeAnalysis;
#nullable enable

namespace PaintDotNet.Data
{
    internal static class MetadataDecoderExtensions
    {
        [return: NotNullIfNotNull(nameof(decoder1))]
        [return: NotNullIfNotNull(nameof(decoder2))]
        public static IMetadataDecoder? CombineWith(this IMetadataDecoder? decoder1, IMetadataDecoder? decoder2)
        {
            if (decoder1 is not null && decoder2 is not null)
            {
                return new CombinedMetadataDecoder([decoder1, decoder2]);
            }
            else
            {
                return decoder1 ?? decoder2;
            }
        }
    }
}
