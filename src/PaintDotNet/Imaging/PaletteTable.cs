/*
 * Holds a validated palette of 1 to 256 colors in which every entry is fully opaque except at most
 * one #00000000 entry. The constructor checks the colors and moves any transparent entry to the
 * end. This makes OpaqueColors the run of Colors before that entry, or all of Colors when there is
 * none. TransparentIndex is then either null or the last index. CreatePalette passes the reordered
 * colors to the imaging factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging
{
    internal sealed class PaletteTable
    {
        public const int MaxColorCount = 256;

        private readonly ColorBgra32[] colors;
        private readonly ColorBgr24[] opaqueColors;
        private readonly byte? transparentIndex;

        public PaletteTable(IEnumerable<ColorBgra32> colors)
        {
            // Materializes the sequence once so it can be counted, scanned and reordered.
            var colorList = colors.ToList();

            if (colorList.Count == 0)
            {
                throw new ArgumentException("must be non-empty", nameof(colors));
            }

            if (colorList.Count > MaxColorCount)
            {
                throw new ArgumentException($"the maximum # of colors is {MaxColorCount}");
            }

            // Validate the table only has 1 transparent color
            byte? transparentIndex = null;

            for (int i = 0, n = colorList.Count; i < n; i++)
            {
                var color = colorList[i];

                // Partial alpha is rejected. A=0 is accepted only when the whole packed value is
                // zero, so B, G and R must be zero too.
                if (color.A != Byte.MaxValue)
                {
                    if (color.A == 0)
                    {
                        if (color.Bgra != 0)
                        {
                            throw new ArgumentException("if a transparent color is included, it must be #00000000");
                        }

                        if (transparentIndex.HasValue)
                        {
                            throw new ArgumentException("only 1 transparent color may be included");
                        }

                        // The index fits in a byte because the count was already capped at 256.
                        transparentIndex = (byte)i;
                    }
                    else
                    {
                        throw new ArgumentException("only colors with A=0 or A=255 are allowed");
                    }
                }
            }

            // Example: [red, #00000000, blue] becomes [red, blue, #00000000], with
            // TransparentIndex 2.
            if (transparentIndex is not null)
            {
                colorList.RemoveAt(transparentIndex.Value);
                colorList.Add(new ColorBgra32());
                this.transparentIndex = (byte)(colorList.Count - 1);
            }
            else
            {
                this.transparentIndex = null;
            }

            this.colors = colorList.ToArray();

            // The transparent entry is last, so its index equals the number of opaque entries
            // before it.
            this.opaqueColors = new ColorBgr24[this.transparentIndex ?? colorList.Count];

            for (int i = 0; i < this.opaqueColors.Length; ++i)
            {
                this.opaqueColors[i] = this.colors[i].Bgr;
            }
        }

        public IReadOnlyList<ColorBgra32> Colors
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.colors;
        }

        public IReadOnlyList<ColorBgr24> OpaqueColors
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.opaqueColors;
        }

        public byte? TransparentIndex
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.transparentIndex;
        }

        public IPalette CreatePalette()
        {
            return ImagingFactory.Instance.CreatePalette(this.colors);
        }
    }
}
