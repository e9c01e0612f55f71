/*
 * Splits a rectangle into a row-major grid of square tiles whose edge is a power of two, with the
 * last column and row clipped to the rectangle's far edges. The readonly struct only stores the
 * rectangle and exponent, and each GetEnumerator call hands them to a fresh struct Enumerator. The
 * Enumerator tracks the current tile's offset from the rectangle's origin. MoveNext steps that
 * offset across each row, then down to the next row, and Current turns the offset into clipped
 * bounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

/// <summary>
/// This allocation-free collection returns <see cref="RectInt32"/>'s that represent the tile
/// bounds for the given tile edge size (given as a power of 2 exponent). These bounds
/// always (exactly) tile the input rectangle, i.e. there will be no overlaps and the union of all
/// enumerated tiles will equal the input rectangle.
/// </summary>
internal readonly struct TileRectEnumerable
   : IEnumerable<RectInt32>
{
   private readonly int x;
   private readonly int y;
   private readonly int width;
   private readonly int height;
   private readonly int tileEdgeLog2;

   [MethodImpl (MethodImplOptions.AggressiveInlining)]
   public TileRectEnumerable (
      int x,
      int y,
      int width,
      int height,
      int tileEdgeLog2)
   {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
      this.tileEdgeLog2 = tileEdgeLog2;
   }

   [MethodImpl (MethodImplOptions.AggressiveInlining)]
   public TileRectEnumerable (RectInt32 rect, int tileEdgeLog2)
      : this (rect.x, rect.y, rect.width, rect.height, tileEdgeLog2)
   {
   }

   [MethodImpl (MethodImplOptions.AggressiveInlining)]
   public TileRectEnumerable (SizeInt32 size, int tileEdge)
      : this (0, 0, size.width, size.height, tileEdge)
   {
   }

   [MethodImpl (MethodImplOptions.AggressiveInlining)]
   public Enumerator GetEnumerator ()
   {
      // Returning the struct Enumerator directly lets foreach use it without boxing, while the
      // interface overloads below box it.
      return new Enumerator (x, y, width, height, tileEdgeLog2);
   }

   IEnumerator<RectInt32> IEnumerable<RectInt32>.GetEnumerator ()
   {
      return GetEnumerator ();
   }

   IEnumerator IEnumerable.GetEnumerator ()
   {
      return GetEnumerator ();
   }

   public struct Enumerator
      : IEnumerator<RectInt32>
   {
      private readonly int x;
      private readonly int y;
      private readonly int width;
      private readonly int height;
      private readonly int tileEdge;

      private int tileDX;
      private int tileDY;

      [MethodImpl (MethodImplOptions.AggressiveInlining)]
      public Enumerator (
         int x,
         int y,
         int width,
         int height,
         int tileEdgeLog2)
      {
         this.x = x;
         this.y = y;
         this.width = width;
         this.height = height;
         // The exponent becomes the edge length, so 7 gives 128-pixel tiles.
         this.tileEdge = 1 << tileEdgeLog2;

         // Starting the column past the right edge and the row one tile above makes the first
         // MoveNext wrap to offset (0, 0).
         this.tileDX = this.width;
         this.tileDY = -this.tileEdge;
      }

      [MethodImpl (MethodImplOptions.AggressiveInlining)]
      public readonly void Dispose ()
      {
      }

      public readonly RectInt32 Current
      {
         [MethodImpl (MethodImplOptions.AggressiveInlining)]
         get
         {
            // The right and bottom edges are clamped to the rectangle, so with width 300 and edge
            // 128 the columns start at 0, 128 and 256, and the last is only 44 wide.
            RectInt32 rect = RectInt32.FromEdges (
               this.x + this.tileDX,
               this.y + this.tileDY,
               this.x + Math.Min (this.tileDX + this.tileEdge, this.width),
               this.y + Math.Min (this.tileDY + this.tileEdge, this.height));

            return rect;
         }
      }

      readonly object IEnumerator.Current => this.Current;

      [MethodImpl (MethodImplOptions.AggressiveInlining)]
      public bool MoveNext ()
      {
         // Stepping past the width wraps to column 0 of the next row, and enumeration ends once
         // that row would start at or below the height.
         int newTileDX = this.tileDX + this.tileEdge;
         int newTileDY;

         if (newTileDX >= this.width)
         {
            newTileDX = 0;
            newTileDY = this.tileDY + this.tileEdge;
         }
         else
         {
            newTileDY = this.tileDY;
         }

         if (newTileDY >= this.height)
         {
            return false;
         }

         this.tileDX = newTileDX;
         this.tileDY = newTileDY;
         return true;
      }

      readonly void IEnumerator.Reset ()
      {
         // Rewinding is unsupported, so a new pass needs a new enumerator from GetEnumerator.
         throw new NotSupportedException ();
      }
   }
}
