/*
 * Static GDI+ helpers that draw measurement overlays and process images. drawRuler paints a scale
 * bar with end ticks, a label, a filled background and a border onto a caller's Graphics, and
 * returns the border rectangle. The grid methods draw a centered grid, a grid filling the whole
 * area, a centered square, a centered circle or a crosshair, each driven by a GridModel. The other
 * members convert bitmaps to and from Base64 JPEG, resize or crop images by ThumbnailMode,
 * deep-copy objects by reflection, deserialize XML and cut a region out of a bitmap. The methods
 * share no state and can be called in any order; the caller supplies and owns each Graphics.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using OpenCvSharp.Extensions;
using PaintDotNet.Base.Enum;
using PaintDotNet.Base.SettingModel;
using Image = System.Drawing.Image;

namespace PaintDotNet.Base.CommTool
{
    public class DrawRulerHelper
    {
        #region 绘制物理标尺
        /// <summary>
        /// 绘制物理标尺
        /// </summary>
        /// <param name="rulerModel">标尺配置模型</param>
        /// <param name="graphics">绘图对象</param>
        /// <param name="center">绘制中心</param>
        /// <param name="length">标尺长度</param>
        /// <param name="text">标尺物理值(如：100微米)</param>
        /// <param name="borderPenRectangle">返回边框绘制参数，利用此参数可以绘制标尺间的连线</param>
        public static void drawRuler(RulerModel rulerModel, Graphics graphics, PointF center, int lineLength, string text, out RectangleF borderPenRectangle)
        {
            // Colors in the ruler model are stored as packed ARGB integers and turned into pens
            // and brushes with Color.FromArgb.
            Pen rulerPen = new Pen(Color.FromArgb(rulerModel.lineColor));
            Pen borderPen = new Pen(Color.FromArgb(rulerModel.borderColor));
            // lineLength / 2 is integer division, so an odd length loses a pixel: lineLength 101
            // at center.X 200 gives a bar from 150 to 250.
            PointF startLine = new PointF(center.X - lineLength / 2, center.Y);
            PointF endLine = new PointF(center.X + lineLength / 2, center.Y);
            rulerPen.Width = (int)rulerModel.lineWidth;
            // The cast binds before the division, so the offset is integer: lineWidth 6 gives 2,
            // and lineWidth 1 gives -1, which moves the text down by one pixel.
            int offset = (int)rulerModel.lineWidth / 2 - 1;
            // The tick height is a percentage of the bar length: 200 * 10 / 100 = 20, so each end
            // tick reaches 10 above and 10 below the line.
            decimal vertialLineLength = lineLength * rulerModel.verticalLineLength / 100;
            PointF startVline = new PointF(startLine.X, startLine.Y - (int)(vertialLineLength / 2));
            PointF endVline = new PointF(startLine.X, startLine.Y + (int)(vertialLineLength / 2));
            PointF startVline2 = new PointF(endLine.X, endLine.Y - (int)(vertialLineLength / 2));
            PointF endVline2 = new PointF(endLine.X, endLine.Y + (int)(vertialLineLength / 2));
            Font font;
            // textHeight is also a percentage of the bar length and is used as the gap between the
            // line and the text.
            decimal textHeight = lineLength * rulerModel.textHeight / 100;
            // Zero selects a regular font; any other value selects bold.
            if (rulerModel.textBold == 0)
            {
                font = new Font(rulerModel.textFont, (float)rulerModel.textFontSize, FontStyle.Regular);
            }
            else
            {
                font = new Font(rulerModel.textFont, (float)rulerModel.textFontSize, FontStyle.Bold);
            }


            // The text width is estimated as point size times character count, not measured: a 12
            // pt font and a 5-character label give 60.
            float textWidth = font.SizeInPoints * text.Length;

            float startLineX = startLine.X;
            // textPosition 1 centers the label, 2 right-aligns it to the bar end, and any other
            // value keeps it left-aligned at the bar start. For example, with a bar from 150 to
            // 250 and textWidth 60, centering gives 50 - 30 + 150 = 170.
            if (rulerModel.textPosition == 1)
            {
                startLineX = (endLine.X - startLine.X) / 2 - (int)(textWidth / 2) + startLine.X;
            }
            else if (rulerModel.textPosition == 2)
            {
                startLineX = endLine.X - (int)textWidth;
            }

            // The label is placed above the line by the text gap plus the font height, corrected
            // by the line-width offset.
            PointF textLocation = new PointF(startLineX, startLine.Y - offset - (int)(textHeight + font.Height));
            // Takes the higher of the text top and the tick top less 2, so the background box
            // encloses whichever reaches further up.
            float verticalTextLocationY = textLocation.Y < startVline.Y - 2 ? textLocation.Y : startVline.Y - 2;
            // The background padding is a percentage of the bar length, added on every side of the
            // ticks and the text.
            decimal backgroundSize = lineLength * rulerModel.backgroundSize / 100;
            // The box starts left of the left tick by the padding plus the pen width, so a thick
            // tick is not cut off.
            float borderPenX = startVline.X - (int)backgroundSize - (int)rulerPen.Width;
            //起始Y值在正文和垂直线条间选择小值
            float borderPenY = verticalTextLocationY - (int)backgroundSize;
            // The width spans tick to tick, plus padding and pen width on both sides.
            float borderPenWidth = startVline2.X - startVline.X + (int)(backgroundSize * 2) + (int)(rulerPen.Width * 2);
            // The height runs from the chosen top down to the lower tick end, plus padding on both
            // sides, the line offset and 2 pixels.
            float borderPenHeight = endVline.Y - verticalTextLocationY + (int)(backgroundSize * 2) + offset + 2;
            RectangleF borderPenRect = new RectangleF(borderPenX, borderPenY, borderPenWidth, borderPenHeight);
            borderPen.Width = (int)rulerModel.borderWidth;
            // The border rectangle is grown by half the border width less 2: width 10 gives 3,
            // width 2 gives -1 (it shrinks), and width 0 gives 0.
            int borderOffset = borderPen.Width > 0 ? (int)(borderPen.Width / 2) - 2 : 0;
            // The out rectangle is the one the border is drawn on, so callers that join rulers
            // with lines line up with the visible frame.
            borderPenRectangle = new RectangleF(borderPenRect.X - borderOffset, borderPenRect.Y - borderOffset, borderPenRect.Width + borderOffset * 2, borderPenRect.Height + borderOffset * 2);
            // The background is filled with the rectangle before it is grown, then the border,
            // lines and text are drawn over it in that order so nothing is hidden by the fill.
            graphics.FillRectangle(new SolidBrush(Color.FromArgb(rulerModel.backColor)), borderPenRect);
            graphics.DrawRectangle(borderPen, borderPenRectangle.X, borderPenRectangle.Y, borderPenRectangle.Width, borderPenRectangle.Height);
            graphics.DrawLine(rulerPen, startLine, endLine);
            graphics.DrawLine(rulerPen, startVline, endVline);
            graphics.DrawLine(rulerPen, startVline2, endVline2);
            graphics.DrawString(text, font, new SolidBrush(Color.FromArgb(rulerModel.textColor)), textLocation.X, textLocation.Y);
        }
        #endregion

        #region 绘制物理网格
        /// <summary>
        /// 绘制网格
        /// </summary>
        /// <param name="gridModel">标尺配置模型</param>
        /// <param name="graphics">绘图对象</param>
        /// <param name="width">网格绘制宽度</param>
        /// <param name="height">网格绘制高度</param>
        public static void drawGrid(GridModel gridModel, Graphics graphics, int width, int height)
        {
            // SideLength and SideHeight are cell sizes in drawing units, while HorizontalNum and
            // VerticalNum are cell counts across and down.
            int sideLength = gridModel.grid.SideLength;
            int sideHeight = gridModel.grid.SideHeight;
            int horizontalNum = gridModel.grid.HorizontalNum;
            int verticalNum = gridModel.grid.VerticalNum;
            int dashStype = gridModel.grid.DashStyle;
            int thickness = gridModel.grid.Thickness;
            int color = gridModel.grid.Color;
            //根据宽高数量计算绘制行列数量（横线数量和纵线数量）
            int horizontalLineNum = verticalNum + 1;
            int verticalLineNum = horizontalNum + 1;
            Pen p = new Pen(new SolidBrush(Color.FromArgb(color)), thickness);
            // The stored integer is cast to the GDI+ DashStyle enum, where 0 is Solid, 1 Dash, 2
            // Dot, 3 DashDot and 4 DashDotDot.
            p.DashStyle = (DashStyle)dashStype;
            //计算物理上的横线起始点
            int lineStartY = (height - verticalNum * sideHeight) / 2;
            int lineStartX = (width - horizontalNum * sideLength) / 2;
            for (int i = 0; i < horizontalLineNum; i++)
            {
                // Each horizontal line spans exactly the grid width, not the full area.
                graphics.DrawLine(p, lineStartX, lineStartY + i * sideHeight, lineStartX + sideLength * horizontalNum, lineStartY + i * sideHeight);
            }
            for (int i = 0; i < verticalLineNum; i++)
            {
                // Each vertical line spans exactly the grid height, from the grid top to its
                // bottom.
                graphics.DrawLine(p, lineStartX + i * sideLength, lineStartY, lineStartX + i * sideLength, lineStartY + sideHeight * verticalNum);
            }
        }
        #endregion

        #region 绘制物理网格全显示
        /// <summary>
        /// Unlike drawGrid, it ignores the cell sizes and divides the whole area into equal cells,
        /// using only the counts and pen settings.
        /// </summary>
        public static void drawGridFull(GridModel gridModel, Graphics graphics, int width, int height)
        {
            int horizontalNum = gridModel.grid.HorizontalNum;
            int verticalNum = gridModel.grid.VerticalNum;
            int dashStype = gridModel.grid.DashStyle;
            int thickness = gridModel.grid.Thickness;
            int color = gridModel.grid.Color;
            //根据宽高数量计算绘制行列数量（横线数量和纵线数量）
            int horizontalLineNum = verticalNum + 1;
            int verticalLineNum = horizontalNum + 1;
            Pen p = new Pen(new SolidBrush(Color.FromArgb(color)), thickness);
            p.DashStyle = (DashStyle)dashStype;
            //计算物理上的横线起始点
            float lineStartY = height * 1.0f / verticalNum;
            float lineStartX = width * 1.0f / horizontalNum;
            for (int i = 0; i < horizontalLineNum; i++)
            {
                // Horizontal lines run the full width of the area.
                graphics.DrawLine(p, 0, lineStartY * i, width, lineStartY * i);
            }
            for (int i = 0; i < verticalLineNum; i++)
            {
                // Vertical lines run the full height of the area.
                graphics.DrawLine(p, lineStartX * i, 0, lineStartX * i, height);
            }
        }
        #endregion

        #region 绘制物理方框
        /// <summary>
        /// 绘制网格
        /// </summary>
        /// <param name="gridModel">标尺配置模型</param>
        /// <param name="graphics">绘图对象</param>
        /// <param name="width">网格绘制宽度</param>
        /// <param name="height">网格绘制高度</param>
        public static void drawGridRectangle(GridModel gridModel, Graphics graphics, int width, int height,double micronRatio)
        {
            // The square's side comes from the model's rectangle settings and is used directly in
            // drawing units.
            int sideLength = gridModel.rectangle.sideLength;
            int dashStype = gridModel.rectangle.DashStyle;
            int thickness = gridModel.rectangle.Thickness;
            int color = gridModel.rectangle.Color;
            Pen p = new Pen(new SolidBrush(Color.FromArgb(color)), thickness);
            p.DashStyle = (DashStyle)dashStype;
            // The subtraction and halving are done in integers before the float conversion: width
            // 801 and side 100 give 350, not 350.5.
            float startX = (width - sideLength) / 2;
            float startY = (height - sideLength) / 2;
            graphics.DrawRectangle(p, startX, startY, sideLength, sideLength);
        }
        #endregion

        #region 绘制物理圆形
        /// <summary>
        /// 绘制网格
        /// </summary>
        /// <param name="gridModel">标尺配置模型</param>
        /// <param name="graphics">绘图对象</param>
        /// <param name="width">网格绘制宽度</param>
        /// <param name="height">网格绘制高度</param>
        public static void drawGridRound(GridModel gridModel, Graphics graphics, int width, int height, double micronRatio)
        {
            // The circle is drawn inscribed in a centered square whose side is this diameter.
            int diameter = gridModel.round.diameter;
            int dashStype = gridModel.round.DashStyle;
            int thickness = gridModel.round.Thickness;
            int color = gridModel.round.Color;
            Pen p = new Pen(new SolidBrush(Color.FromArgb(color)), thickness);
            p.DashStyle = (DashStyle)dashStype;
            // As with the square, the centering is computed with integer division before the float
            // conversion.
            float startX = (width - diameter) / 2;
            float startY = (height - diameter) / 2;
            graphics.DrawEllipse(p, new RectangleF(startX, startY, diameter, diameter));
        }
        #endregion

        #region 绘制物理交错曲线
        /// <summary>
        /// 绘制物理交错曲线
        /// </summary>
        /// <param name="gridModel">标尺配置模型</param>
        /// <param name="graphics">绘图对象</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        public static void drawGridCrossCurve(GridModel gridModel, Graphics graphics, int width, int height)
        {
            // The crosshair is drawn only when no model is passed; a non-null model draws nothing.
            if (gridModel == null)
            {
                int dashStype = 0;
                int thickness = 5;
                int color = -59111;
                Pen p = new Pen(new SolidBrush(Color.FromArgb(color)), thickness);
                p.DashStyle = (DashStyle)dashStype;
                // Each arm is 30% of the smaller dimension: an 800 by 600 area gives 180.
                float sideLength = width < height ? width * 0.3f : height * 0.3f;
                float startX = (width - sideLength) / 2;
                float startY = (height - sideLength) / 2;
                // With 800 by 600, the horizontal arm runs from 310 to 490 at y 300, and the
                // vertical arm from 210 to 390 at x 400; height / 2 and width / 2 are integer
                // divisions.
                graphics.DrawLine(p, startX, height / 2, startX + sideLength, height / 2);
                graphics.DrawLine(p, width / 2, startY, width / 2, startY + sideLength);
            }
        }
        #endregion

        #region 图像/字符串格式化

        /// <summary>
        /// 将图像转成Base64字符串
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string ImgToBase64String(Bitmap source)
        {
            // The bitmap is round-tripped through an OpenCvSharp Mat and back to a new Bitmap
            // before encoding.
            var img2 = source.ToMat();
            var img3 = img2.ToBitmap();
            string strbaser64 = "";
            using (MemoryStream ms = new MemoryStream())
            {
                // Saving as JPEG makes the encoding lossy, so decoding the string will not give
                // back identical pixels.
                img3.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                strbaser64 = Convert.ToBase64String(ms.ToArray());
                ms.Close();
                // The intermediate bitmap is disposed here; the source bitmap stays owned by the
                // caller.
                img3.Dispose();
            }
            return strbaser64;
        }

        /// <summary>
        /// 将Base64字符串转换为图片
        /// </summary>
        /// <param name="strbase64"></param>
        /// <returns></returns>
        public static Bitmap Base64StringToImage(string strbase64)
        {
            try
            {
                // Invalid Base64 throws a FormatException here, which the catch below turns into
                // null.
                byte[] arr = Convert.FromBase64String(strbase64);
                MemoryStream ms = new MemoryStream(arr);
                Bitmap src = new Bitmap(ms);
                // A GDI+ Bitmap made from a stream needs that stream open for its lifetime, so the
                // pixels are copied into an independent bitmap before the stream and source are
                // released.
                Bitmap bmp = new Bitmap(src);
                src.Dispose();
                ms.Close();
                return bmp;
            }
            catch (Exception ex)
            {
                // Any decoding failure returns null instead of throwing, so callers must check the
                // result.
                return null;
            }
        }

        /// <summary>
        /// 自定义按比例裁剪图片
        /// </summary>
        /// <param name="originalImage">需要快捷键的图片</param>
        /// <param name="width">第一模式:生成图片宽度,第二模式:边界宽度</param>
        /// <param name="height">第一模式:生成图片高度,第二模式:边界高度</param>
        /// <param name="mode">比例模式</param>
        /// <returns>快捷键之后的图片</returns>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image originalImage, int width, int height, ThumbnailMode mode)
        {
            // towidth and toheight are the output size; x, y, ow and oh are the source rectangle,
            // which defaults to the whole image.
            int towidth = width;
            int toheight = height;
            int x = 0;
            int y = 0;
            int ow = originalImage.Width;
            int oh = originalImage.Height;
            switch (mode)
            {

                // Stretches to exactly width by height, so the aspect ratio can change.
                case ThumbnailMode.UsrHeightWidth: // 指定高宽缩放（可能变形）

                    break;
                case ThumbnailMode.UsrHeightWidthBound:  // 指定高宽裁减（不变形）
                    // When the image already fits, the same instance is returned rather than a
                    // copy, so the caller must not dispose it as if it were new.
                    if (originalImage.Width <= width && originalImage.Height <= height)
                    {
                        return originalImage;
                    }
                    // Each dimension is clamped on its own, so the image can still be distorted:
                    // 1000 by 300 into 500 by 400 gives 500 by 300.
                    if (originalImage.Width < width)
                    {
                        towidth = originalImage.Width;
                    }
                    if (originalImage.Height < height)
                    {
                        toheight = originalImage.Height;
                    }
                    break;
                case ThumbnailMode.UsrWidth: // 指定宽，高按比例
                    // Integer arithmetic: a 1000 by 750 image at width 400 gives height 750 * 400
                    // / 1000 = 300.
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case ThumbnailMode.UsrWidthBound: // 指定宽，高按比例（大于宽则以宽生成图片,小于宽就按本身大小生成）
                    // An image no wider than the limit is returned as the same instance.
                    if (originalImage.Width <= width)
                    {
                        return originalImage;
                    }
                    toheight = originalImage.Height * width / originalImage.Width;
                    break;
                case ThumbnailMode.UsrHeight:  // 指定高，宽按比例
                    towidth = originalImage.Width * height / originalImage.Height;
                    break;
                case ThumbnailMode.UsrHeightBound:  // 指定高，宽按比例（大于高则以高生成图片,小于高就按本身大小生成）
                    // An image no taller than the limit is returned as the same instance.
                    if (originalImage.Height <= height)
                    {
                        return originalImage;
                    }
                    towidth = originalImage.Width * height / originalImage.Height;
                    break;
                case ThumbnailMode.Cut: // 指定高宽裁减（不变形）
                    // Cut compares aspect ratios and takes the largest centered source region with
                    // the target ratio, so the image is cropped rather than stretched.
                    double pictureRatio = originalImage.Width / (double)originalImage.Height;
                    double setRatio = towidth / (double)toheight;
                    // The tolerance applies only when the picture ratio is equal to or just above
                    // the target ratio; a picture ratio slightly below it falls to the vertical
                    // crop.
                    if ((pictureRatio - setRatio) >= 0 && (pictureRatio - setRatio) <= 0.001)
                    {
                        x = 0;
                        y = 0;
                        ow = originalImage.Width;
                        oh = originalImage.Height;
                    }
                    else if (pictureRatio > setRatio)  // 图片宽比预期宽，这是截取图片中心部分
                    {
                        // A 1600 by 900 image cut to 400 by 400 gives ow = 900 * 400 / 400 = 900
                        // and x = (1600 - 900) / 2 = 350.
                        ow = originalImage.Height * towidth / toheight;
                        oh = originalImage.Height;
                        x = (originalImage.Width - ow) / 2;
                        y = 0;
                    }
                    else
                    {
                        ow = originalImage.Width;
                        // In Cut mode toheight still equals height, so a 900 by 1600 image cut to
                        // 400 by 400 gives oh = 900 and y = 350.
                        oh = originalImage.Width * height / towidth;
                        x = 0;
                        y = (originalImage.Height - oh) / 2;
                    }
                    break;
                default:
                    break;
            }
            //新建一个bmp图片
            System.Drawing.Image bitmap = new System.Drawing.Bitmap(towidth, toheight);
            //新建一个画板
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
            {
                //设置高质量插值法
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                //设置高质量，低速度呈现平滑程度  
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                //在指定位置并且按指定大小绘制原图片的指定部分
                g.DrawImage(originalImage, new System.Drawing.Rectangle(0, 0, towidth, toheight),
                    new System.Drawing.Rectangle(x, y, ow, oh),
                    System.Drawing.GraphicsUnit.Pixel);
            }
            // The returned image is always a new bitmap of towidth by toheight, except in the
            // early returns above.
            return bitmap;
        }
        #endregion

        #region 深拷贝
        /// <summary>
        /// 反射深拷贝
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T DeepCopyByReflect<T>(T obj)
        {
            //如果是空、字符串或值类型则直接返回
            if (obj == null || obj is string || obj.GetType().IsValueType) return obj;

            //数组逐个元素拷贝
            if (obj is Array)
            {
                // Array.Clone is shallow, so each element of a one-dimensional array is then
                // replaced by its own deep copy; arrays of higher rank keep the shared element
                // references.
                Array arr = (Array)((Array)(object)obj).Clone();
                if (arr.Rank == 1)
                {
                    int lower = arr.GetLowerBound(0);
                    // The loop starts from the lower bound, so arrays that do not start at index 0
                    // are handled too.
                    for (int i = lower; i < lower + arr.Length; i++)
                        arr.SetValue(DeepCopyByReflect(arr.GetValue(i)), i);
                }
                return (T)(object)arr;
            }

            // The type needs a parameterless constructor; otherwise this call throws, and that
            // error is not caught.
            object retval = Activator.CreateInstance(obj.GetType());
            // Only instance fields are copied; static fields shared by every instance are left alone.
            FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // GetFields on the runtime type does not return private fields declared in base
            // classes, so those keep their constructor values in the copy.
            foreach (FieldInfo field in fields)
            {
                // A field that fails to copy or set is silently skipped and keeps whatever the
                // constructor assigned.
                try { field.SetValue(retval, DeepCopyByReflect(field.GetValue(obj))); }
                catch { }
            }
            return (T)retval;
        }

        /// <summary>
        /// 深拷贝
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objs"></param>
        /// <returns></returns>
        public static List<T> DeepCopyListByReflect<T>(List<T> objs)
        {
            // A new list is always returned: a null or empty input gives an empty list, never
            // null.
            List<T>objs2= new List<T>();
            if (objs!=null && objs.Count>0)
            {
                foreach (T item in objs)
                {
                    objs2.Add(DeepCopyByReflect(item));
                }
            }
            return objs2;
        }
        #endregion

        #region xml反序列化

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        public static T DeserializeXML<T>(string xmlData) where T : new()
        {
            // Null or empty input returns default(T), which is null for reference types, without
            // creating a serializer.
            if (string.IsNullOrEmpty(xmlData))
                return default(T);
            TextReader tr = new StringReader(xmlData);

            // The instance is created only to get the runtime type for the serializer and is then
            // replaced by the deserialized object.
            T t = new T();
            XmlSerializer serializer = new XmlSerializer(t.GetType());
            // Malformed XML throws an InvalidOperationException from the serializer, which is not
            // caught here.
            t = (T)serializer.Deserialize(tr);
            return t == null ? default(T) : t;
        }

        #endregion

        //-- 裁切图像--//
        public static System.Drawing.Bitmap KiCut(System.Drawing.Bitmap b, int StartX, int StartY, int iWidth, int iHeight)
        {
            if (b == null)
            {
                return null;
            }
            try
            {
                // The output is always iWidth by iHeight and is cleared to black first, so any
                // part of the requested region outside the source stays black. For example, a 100
                // by 100 image cut at (80, 80) with size 50 gives a 20 by 20 copied corner, with
                // the rest black.
                Bitmap bmpOut = new Bitmap(iWidth, iHeight);
                Graphics g = Graphics.FromImage(bmpOut);
                g.Clear(Color.Black);
                g.DrawImage(b, new Rectangle(0, 0, iWidth, iHeight), new Rectangle(StartX, StartY, iWidth, iHeight), GraphicsUnit.Pixel);
                g.Dispose();
                return bmpOut;
            }
            catch
            {
                // Any failure, such as a zero or negative size rejected by the Bitmap constructor,
                // returns null.
                return null;
            }
        }
    }
}
