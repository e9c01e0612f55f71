/*
 * Chooses a color profile for an image from its raw color context and pixel format, falling back
 * to the format's default when the context is missing, unreadable or unsupported, and derives a
 * linear counterpart of a profile.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;

namespace PaintDotNet
{
    internal static class DocumentHelpers
    {
        public static IColorProfile GetColorProfileFromColorContextRaw(IColorContext colorContextRaw, PixelFormat pixelFormat)
        {
            using BeginEventScope ebook = Systrace.BeginEvent();

            IColorProfile colorProfile;

            // With no embedded context, the pixel format alone decides the profile.
            if (colorContextRaw is null)
            {
                colorProfile = pixelFormat.CreateDefaultColorProfile();
            }
            else
            {
                colorProfile = ColorProfile.TryCreate(colorContextRaw);
                // A null from TryCreate means the context could not be turned into a profile, so
                // the default is used, as in the no-context case.
                if (colorProfile is null)
                {
                    colorProfile = pixelFormat.CreateDefaultColorProfile();
                }
                else if (!colorProfile.IsSimpleTrcXyzProfile() || !colorProfile.Flags.HasFlag(ColorProfileFlags.MatrixColumnVectorsCalculated | ColorProfileFlags.MediaWhitePointTagPresent))
                {
                    // We currently only support simple TRC/XZY profiles, and not ICC v4.
                    // If we encouter such a color profile, we ignore it in favor of our
                    // default color profile.
                    colorProfile = colorProfile.ReplaceRef(pixelFormat.CreateDefaultColorProfile());
                }
            }

            return colorProfile;
        }

        public static IColorProfile GetColorProfileLinearFromColorProfile(IColorProfile colorProfile)
        {
            using BeginEventScope ebook = Systrace.BeginEvent();

            // If linearizing yields no profile, a new reference to the shared linear working-space
            // fallback is returned instead, so the caller still gets a linear profile.
            if (colorProfile.TryLinearize() is IColorProfile linearColorProfile)
            {
                return linearColorProfile;
            }
            else
            {
                return ColorProfiles.WorkingSpaceLinearFallback.CreateRef();
            }
        }
    }
}
