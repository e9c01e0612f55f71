/*
 * Shares one ColorProfile per distinct profile-byte content across the process for as long as
 * something else keeps it alive. The shared map goes from a profile's big hash to a soft reference
 * to that profile, and one lock guards it. GetOrAdd looks the hash up first and builds a new
 * profile outside the lock only on a miss. It then rechecks under the lock before storing, so two
 * racing builders leave one cached instance. TryGet and Trim drop entries whose soft reference has
 * cleared; Trim runs through the cleanup manager registration made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Runtime;

namespace PaintDotNet.Imaging;

internal sealed partial class ColorProfile
{
    private static readonly ColorProfile.Cache cache = new ColorProfile.Cache();

    private sealed class Cache
        : ITrimmable
    {
        private readonly Lock sync = new Lock();

        private readonly Dictionary<ColorProfileBigHash, SoftReference<ColorProfile>> bigHashToProfile = new();

        public Cache()
        {
            CleanupManager.RegisterTrimmableObject(this);
        }

        public void GetOrAdd(
            ReadOnlySpan<byte> profileBytes,
            ColorProfileBigHash? profileBytesBigHash,
            IColorContext? colorContext,
            ReadOnlySpanFunc<byte, IColorContext?, ColorProfile> factory,
            out IColorProfile colorProfile)
        {
            // Callers that already hold the hash pass it in, so the bytes are not hashed a second
            // time.
            ColorProfileBigHash bigHash = profileBytesBigHash ?? profileBytes.CreateLogicalBigHash();

            if (this.TryGet(bigHash, out colorProfile))
            {
                return;
            }

            // careful to do expensive operations outside of the lock
            RefHandle<ColorProfile> newProfile = factory(profileBytes, colorContext).CreateRefHandle();
            try
            {
                lock (this.sync)
                {
                    // Another thread may have stored this hash while the factory ran; in that case
                    // its profile is returned and ours is released by the finally block. A false
                    // result also means any cleared entry for the key was just removed, so the Add
                    // below cannot hit a duplicate key.
                    if (this.TryGet(bigHash, out colorProfile))
                    {
                        return;
                    }

                    // The caller gets its own reference, and the detached profile is what the soft
                    // reference holds.
                    colorProfile = newProfile.Ref.CreateRef();
                    this.bigHashToProfile.Add(bigHash, new SoftReference<ColorProfile>(newProfile.Detach()));
                    return;
                }
            }
            finally
            {
                newProfile.Dispose();
            }
        }

        public bool TryGet(
            ColorProfileBigHash profileBytesBigHash,
            [NotNullWhen(true)] out IColorProfile? colorProfile)
        {
            ColorProfile? result = null;
            lock (this.sync)
            {
                if (this.bigHashToProfile.TryGetValue(profileBytesBigHash, out SoftReference<ColorProfile>? colorProfileRef))
                {
                    result = colorProfileRef.Target;

                    if (result is null)
                    {
                        // the SoftReference is cleared, so we can remove it from the dictionary
                        this.bigHashToProfile.Remove(profileBytesBigHash);
                    }
                }
            }

            // The reference is added outside the lock; the strong local keeps the profile from
            // being collected in between.
            colorProfile = result is not null ? result.CreateRef() : null;

            return colorProfile is not null;
        }

        /// <summary>
        /// trimMode is not consulted, so every call does the same sweep. Keys are rechecked under
        /// the second lock because GetOrAdd may have removed a cleared entry and stored a live
        /// profile under the same key after the snapshot.
        /// </summary>
        public void Trim(TrimMode trimMode)
        {
            List<KeyValuePair<ColorProfileBigHash, SoftReference<ColorProfile>>> bigHashesAndProfilesToDispose;
            lock (this.sync)
            {
                bigHashesAndProfilesToDispose = this.bigHashToProfile.ToList();
            }

            // outside of lock
            for (int i = bigHashesAndProfilesToDispose.Count - 1; i >= 0; --i)
            {
                ColorProfile? colorProfileAlive = bigHashesAndProfilesToDispose[i].Value.Target;
                if (colorProfileAlive is not null)
                {
                    // colorProfile is still alive, remove it from the dispose list
                    bigHashesAndProfilesToDispose.RemoveAt(i);
                }
            }

            lock (this.sync)
            {
                for (int j = bigHashesAndProfilesToDispose.Count - 1; j >= 0; --j)
                {
                    ColorProfileBigHash profileBytesBigHash = bigHashesAndProfilesToDispose[j].Key;

                    if (this.bigHashToProfile.TryGetValue(profileBytesBigHash, out SoftReference<ColorProfile>? colorProfileRef))
                    {
                        ColorProfile? colorProfile = colorProfileRef.Target;

                        if (colorProfile is null)
                        {
                            this.bigHashToProfile.Remove(profileBytesBigHash);
                        }
                    }
                }
            }
        }
    }
}
