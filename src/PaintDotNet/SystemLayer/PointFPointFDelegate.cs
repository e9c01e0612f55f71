/*
 * Delegate type for any function that maps one PointF to another PointF.
 */
using System.Drawing;

namespace PaintDotNet.SystemLayer
{
    public delegate PointF PointFPointFDelegate(PointF ptf);
}
