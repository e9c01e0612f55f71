/*
 * Abstract base for stitching objects that lay out a grid of views. tiles holds the column and row
 * counts, and zscan holds one Z-scan setting per tile in row-major order. rectangleMax drives the
 * area calculation. The view size, the offsets and the lock type are static, so every instance
 * shares them.
 */
using PaintDotNet.Annotation;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PaintDotNet.Annotation.ImageCollect
{
    public abstract class DrawStithchingBase : DrawObject
    {
        public static int ViewWidth = 2048;
        public static int ViewHeight = 2048;
        public static float Interval = 0.1F;
        /// <summary>
        /// Index 0 is the column count and index 1 the row count, as read by ColumnNum and RowNum.
        /// </summary>
        protected int[] tiles = new int[2];
        protected List<ZScanParameter> zscan = new List<ZScanParameter>();

        protected RectangleF rectangleMax = new RectangleF();
         //每个视野在中心子窗口缩放后的偏移
         private static int _OffsetX;
        private static int _OffsetY;
        private const int SystemOffset = 21;
        /// <summary>
        /// The getter adds SystemOffset to the stored value, so after OffsetX = 10 the getter
        /// returns 31.
        /// </summary>
        public static int OffsetX { get => _OffsetX+ SystemOffset
                ;
            set => _OffsetX = value;
        }
        public static int OffsetY { get => _OffsetY+SystemOffset; set => _OffsetY = value; }

        protected List<Dictionary<int, object>> _points = new List<Dictionary<int, object>>();


        /// <summary>
        /// Reads OffsetX and OffsetY when it is called, so it picks up the latest static offsets,
        /// each already including SystemOffset.
        /// </summary>
        protected Func<float,float, PointF> OffsetPointF = (x, y) => new PointF(x + OffsetX, y + OffsetY);

        /// <summary>
        /// Returns a copy, so callers cannot change the tile counts through it.
        /// </summary>
        public virtual int[] GetTiles()
        {
            int[] tile = new int[2];
            tile[0] = tiles[0];
            tile[1] = tiles[1];
            return tile;
        }

        public virtual int ColumnNum => tiles[0];

        public virtual int RowNum => tiles[1];

        public virtual double GetArea()
        {
            double zoom;
            ISurfaceBox.getMeasureInfo().TryGetValue(MeasurementUnit.Micron, out zoom);
            // Returns width times zoom times height times zoom, divided by 1,000,000 and rounded
            // to 3 decimals. For a 2000x1000 rectangle at zoom 0.5, that is 1000 x 500 / 1e6 =
            // 0.5. If no Micron entry exists, zoom stays 0 and the area is 0.
            return Math.Round((rectangleMax.Width * zoom * rectangleMax.Height * zoom) / 1000000,3);
        }

        /// <summary>
        /// Static, so Lock called on any instance changes the lock type for all of them.
        /// </summary>
        public static LockType lockType = LockType.NULL;

        public virtual void Lock(LockType type)
        {
            lockType = type;
        }

        public virtual List<Dictionary<int, object>> GetViewPoints()
        {
            return _points;

        }

        public List<int> deletedPointId = new List<int>();


        public virtual void DeletePoint(int index)
        {
            // Only records the index; _points is left untouched.
            deletedPointId.Add(index);
        }

        public virtual void SetZAxisScan(ZScanParameter zScanParameter,int pIndex=999999)
        {
            // The default 999999 means the whole grid: the list is rebuilt with rows times columns
            // entries, each from its own Clone() call.
            if (pIndex == 999999)
            {
                zscan.Clear();
                for (int i = 0; i < tiles[1]; i++)
                {
                    for (int j = 0; j < tiles[0]; j++)
                    {
                        zscan.Add(zScanParameter.Clone());
                    }
                }
            }
            else {
                // A single index replaces an existing entry, so the list must already be filled; a
                // missing index throws ArgumentOutOfRangeException.
                zscan[pIndex] = zScanParameter.Clone();
            }
        }


        public virtual ZScanParameter GetZAxisScan(int index)
        {
            // The index is row-major, row times ColumnNum plus column, matching the nested loops
            // in SetZAxisScan.
            return zscan[index];
        }

    }
}
