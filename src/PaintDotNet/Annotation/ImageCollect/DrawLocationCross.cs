/*
 * Defines a stitching object that draws a thick cross centred in a box of fixed width and height,
 * with arms 30% of the shorter side. Each Draw also stores the cross centre, converted to ruler
 * coordinates, under key 0 of the points dictionary. The first Draw also stores the slice position
 * m_z under key 1. GetViewPoints hands out that live dictionary and SetZPostion replaces it. When
 * the object is selected, HitTest checks eight large 201x201 handle boxes first, then the
 * interior. Move unscales mouse deltas before shifting the origin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.ImageCollect
{
    public class DrawLocationCross : DrawObject
    {
    /// <summary>
    /// m_width and m_height are set only in the constructor, and Draw sizes and centres the cross
    /// from them rather than from rectangle.Width and rectangle.Height.
    /// </summary>
    private int m_width;
    private int m_height;
    private int m_z;//切片位置




    /// <summary>
    /// Holds key 0, a PointF centre in ruler coordinates, and key 1, the int slice position; values
    /// are typed object, so readers must cast.
    /// </summary>
    private Dictionary<int, object> points;


    #region ---Constructors---

    /// <summary>
    /// Stores the size twice, in m_width/m_height and in the rectangle, and calls Initialize last
    /// so it runs after these fields are set.
    /// </summary>
    public DrawLocationCross(ISurfaceBox surfaceBox,int x,int y,int width,int height,int z)
    {
            objectType = DrawClass.Stitch;
            drawToolType = DrawToolType.DrawLocationCross;

        points = new Dictionary<int, object>();
        m_z = z;
        m_width = width;
        m_height = height;
        rectangle.X = x;
        rectangle.Y = y;
        rectangle.Width = width;
        rectangle.Height = height;

        Initialize();
    }

    #endregion ---Constructors---

    #region ---Methods---

    /// <summary>
    /// 克隆
    /// </summary>
    public override DrawObject Clone()
    {
        // The copy is built at origin (0,0) and then gets this object's rectangle, so its position
        // comes from the rectangle and its size fields from m_width and m_height. The copy's
        // points dictionary starts empty and is filled on its first Draw.
        DrawLocationCross newdrawRect =
            new DrawLocationCross(ISurfaceBox, 0, 0, m_width, m_height, m_z);
            newdrawRect.objectType = DrawClass.Stitch;
            newdrawRect.drawToolType = DrawToolType.DrawLocationCross;
            newdrawRect.ISurfaceBox = ISurfaceBox;
            newdrawRect.rectangle = rectangle;
        FillDrawObjectFields(newdrawRect);

        return newdrawRect;
    }

    public override RectangleF GetBoundingBox()
    {
        return rectangle;
    }

    /// <summary>
    /// 绘画
    /// </summary>
    /// <param name="g"></param>
    public override void Draw(Graphics g)
    {
            // Uses a fixed pen: dash style 0 cast to DashStyle (Solid), width 5, and a fixed ARGB
            // colour; unchecked is needed because the literal exceeds int.MaxValue.
            int style = 0;
            int width = 5;
            int color = unchecked((int)0xffff1919);
            Pen pen = new Pen(new SolidBrush(Color.FromArgb(color)), width);
            pen.DashStyle = (DashStyle)style;
            // Arm length is 30% of the shorter side. With m_width=200 and m_height=100, size is 30
            // and x is X+85, so the horizontal arm runs from X+85 to X+115 at Y+50. The vertical
            // arm runs from Y+35 to Y+65 at X+100.
            float size = m_width < m_height ? m_width * 0.3f : m_height * 0.3f;
            float x = rectangle.X + ((m_width - size) / 2);
            float y = rectangle.Y + ((m_height - size) / 2);
        // m_height / 2 is integer division, so an odd height such as 101 centres the arm at Y+50.
        g.DrawLine(pen, x, rectangle.Y + m_height / 2, x+size, rectangle.Y + m_height / 2);
        g.DrawLine(pen, rectangle.X + m_width / 2, y, rectangle.X+ m_width / 2, y + size);
        // Once the dictionary holds any entry, only key 0 is rewritten, so key 1 keeps the z value
        // from the first Draw or whatever SetZPostion supplied.
        if (points.Count>0)
        {
            points[0] = ISurfaceBox.ScalePointToRulerPoint(new PointF(
              rectangle.X+ m_width / 2,
              rectangle.Y + m_height / 2));
        }
        else
        {
            // Add would throw on an existing key, but this branch runs only while the dictionary
            // is empty.
            points.Add(0, ISurfaceBox.ScalePointToRulerPoint(new PointF(
             rectangle.X + m_width / 2,
             rectangle.Y + m_height / 2)));
            points.Add(1, m_z);
        }




    }

    /// <summary>
    /// 设置矩形
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    protected void SetRectangle(float x, float y, float width,
        float height)
    {
        rectangle.X = x;
        rectangle.Y = y;
        rectangle.Width = width;
        rectangle.Height = height;
    }

    public override int HandleCount
    {
        get
        {
            return 8;
        }
    }

    /// <summary>
    /// 获取句柄
    /// </summary>
    /// <param name="handleNumber"></param>
    /// <returns></returns>
    public override PointF GetHandle(int handleNumber)
    {
        float x, y;
        // Unlike the handles of the rectangle label, these divide by 2f and sit exactly on the
        // corners and edge midpoints, because GetHandleRectangle centres the box on them.
        float xCenter = rectangle.X + rectangle.Width / 2f;
        float yCenter = rectangle.Y + rectangle.Height / 2f;

        // Handle numbers outside 1 to 8 yield the top-left corner.
        x = rectangle.X;
        y = rectangle.Y;

        switch (handleNumber)
        {
            case 1:
                x = rectangle.X;
                y = rectangle.Y;
                break;

            case 2:
                x = xCenter;
                y = rectangle.Y;
                break;

            case 3:
                x = rectangle.Right;
                y = rectangle.Y;
                break;

            case 4:
                x = rectangle.Right;
                y = yCenter;
                break;

            case 5:
                x = rectangle.Right;
                y = rectangle.Bottom;
                break;

            case 6:
                x = xCenter;
                y = rectangle.Bottom;
                break;

            case 7:
                x = rectangle.X;
                y = rectangle.Bottom;
                break;

            case 8:
                x = rectangle.X;
                y = yCenter;
                break;
        }

        return new PointF(x, y);
    }
    public override Rectangle GetHandleRectangle(int handleNumber)
    {
        PointF point = GetHandle(handleNumber);
        // A 201x201 box centred on the handle, reaching 100 pixels each way. Handle (300,200)
        // gives the box (200,100,201,201), which covers x from 200 to 400.
        return new Rectangle((int)(point.X - 100), (int)(point.Y - 100), 201, 201);
    }
    /// <summary>
    /// 命中检测
    /// </summary>
    public override int HitTest(Point point)
    {
        // Handles are tested only when the object is selected, in order 1 to 8. Where the large
        // boxes overlap, the lowest number wins. Otherwise the interior returns 0, and anything
        // else returns -1.
        if (Selected)
        {

            for (int i = 1; i <= HandleCount; i++)
            {
                if (GetHandleRectangle(i).Contains(point))
                    return i;
            }
        }

        if (PointInObject(point))
            return 0;

        return -1;
    }

    /// <summary>
    /// 点检测在对象中
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    protected override bool PointInObject(Point point)
        {
        
            // Right and bottom edges are excluded by RectangleF.Contains.
            return rectangle.Contains(point);
    }

    /// <summary>
    /// 获取要显示的句柄
    /// </summary>
    /// <param name="handleNumber"></param>
    /// <returns></returns>
    public override Cursor GetHandleCursor(int handleNumber)
    {
        return null;
    }

    /// <summary>
    /// 移动句柄到点
    /// </summary>
    /// <param name="point"></param>
    /// <param name="handleNumber"></param>
    public override void MoveHandleTo(Point point,
        int handleNumber)
    {
    }

    /// <summary>
    /// 矩形相交
    /// </summary>
    /// <param name="rectangle"></param>
    /// <returns></returns>
    public override bool IntersectsWith(Rectangle rectangle)
    {
        // Tests the base Rectangle property, because the parameter hides the rectangle field.
        return Rectangle.IntersectsWith(rectangle);
    }
    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="deltaX"></param>
    /// <param name="deltaY"></param>
    public override void Move(int deltaX, int deltaY)
    {
        // Mouse deltas are converted from screen scale to image units first; only the origin
        // moves.
        deltaX = this.ISurfaceBox.UnscaleScalar(deltaX);
        deltaY = this.ISurfaceBox.UnscaleScalar(deltaY);
        rectangle.X += deltaX;
        rectangle.Y += deltaY;
    }

    /// <summary>
    /// 获取点集
    /// </summary>
    /// <returns></returns>
    public override List<PointF> GetPoints()
    {
        // Returns the top-left and bottom-right corners in the object's own coordinates.
        List<PointF> list = new List<PointF>();
        list.Add(new PointF(rectangle.X, rectangle.Y));
        list.Add(new PointF(rectangle.Right, rectangle.Bottom));
        return list;
    }

    /// <summary>
    /// Returns the same two corners as GetPoints, each converted through ScalePointToRulerPoint.
    /// </summary>
    public List<PointF> GetRulerPoints()
    {
        List<PointF> list = new List<PointF>();
        list.Add(ISurfaceBox.ScalePointToRulerPoint(new PointF(rectangle.X, rectangle.Y)));
        list.Add(ISurfaceBox.ScalePointToRulerPoint(new PointF(rectangle.Right, rectangle.Bottom)));
        return list;
    }

    public Dictionary<int, object> GetViewPoints()
    {
        // Returns the live dictionary, not a copy, so later Draw calls update what the caller
        // holds.
        return points;

    }

    /// <summary>
    /// Replaces the dictionary reference, and Draw then writes key 0 into the new one; a null
    /// argument makes the next Draw throw at points.Count.
    /// </summary>
    public  void SetZPostion(Dictionary<int, object> point)
    {
        points = point;
    }
    #endregion ---Methods---
}
}
