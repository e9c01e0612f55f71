/*
 * Renders a watermark across the whole document from a WatermarkModel: watermarkType 1 draws
 * content as text, watermarkType 2 loads content as an image file path, and any other type draws
 * nothing. When spread is 1 the text or image is tiled over the document; otherwise a single copy
 * is placed at one of nine spots derived from position and margin, and Draw writes that spot into
 * startPoint. The model alone controls placement: there are no handles, and Move and MoveHandleTo
 * do nothing. No code here assigns rectangle, so hit testing and the bounding box use whatever
 * value the base class holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;

namespace PaintDotNet.Annotation.Label
{
    public class DrawWaterMark : DrawObject
    {
        private static System.Windows.Forms.Cursor handleCursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPolyHandle.cur"));

        /// <summary>
        /// Supplies every setting Draw reads; the surfaceBox-only constructor fills it from the
        /// surface's current watermark model.
        /// </summary>
        public WatermarkModel waterMarkModel;

        public DrawWaterMark(ISurfaceBox surfaceBox)
        {
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawWaterMark;
            this.waterMarkModel = surfaceBox.GetWatermarkModel();
            // Starts at the origin; Draw overwrites it whenever a positioning switch matches one
            // of its cases.
            startPoint = new PointF(0f , 0f);
            Initialize();
        }

        //特殊建構子
        public DrawWaterMark(ISurfaceBox surfaceBox, List<PointF> points, ParentStyleModel parentStyleModel, object content)
        {
            // Restores a watermark from stored data: the style model is cast to WatermarkModel and
            // points[0] becomes startPoint, so an empty list throws; Initialize is not called
            // here.
            this.objectType = DrawClass.Label;
            this.drawToolType = DrawToolType.DrawWaterMark;
            this.ISurfaceBox = surfaceBox;
            this.waterMarkModel = (WatermarkModel)parentStyleModel;
            startPoint = points[0];
        }

        //功能
        public override DrawObject Clone()
        {
            // The copy's waterMarkModel is the one the constructor reads from this.ISurfaceBox;
            // only startPoint and the base fields are taken from this object.
            DrawWaterMark drawWaterMark = new DrawWaterMark(this.ISurfaceBox);
            drawWaterMark.objectType = DrawClass.Label;
            drawWaterMark.drawToolType = DrawToolType.DrawWaterMark;
            drawWaterMark.ISurfaceBox = this.ISurfaceBox;
            drawWaterMark.startPoint = this.startPoint;
            FillDrawObjectFields(drawWaterMark);
            return drawWaterMark;
        }

        public override DrawObject Clone(ISurfaceBox surfaceBox)
        {
            // Builds on the given surface, then replaces the model read from that surface with
            // this object's model.
            DrawWaterMark drawWaterMark = new DrawWaterMark(surfaceBox);
            drawWaterMark.objectType = DrawClass.Label;
            drawWaterMark.drawToolType = DrawToolType.DrawWaterMark;
            drawWaterMark.ISurfaceBox = surfaceBox;
            drawWaterMark.startPoint = this.startPoint;
            drawWaterMark.waterMarkModel = this.waterMarkModel;
            FillDrawObjectFields(drawWaterMark);
            return drawWaterMark;
        }

        public override void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The document size bounds every fill and anchors the nine placement positions.
            SizeF documentSize = this.ISurfaceBox.GetDocumentSize();
            int watermarkType = waterMarkModel.watermarkType;

            string content = waterMarkModel.content;
            int margin = waterMarkModel.margin;
            int spread = waterMarkModel.spread;
            // transparency serves as the alpha level: for text it becomes the colour's alpha,
            // where Color.FromArgb throws outside 0-255, and for images it is divided by 255.
            int transparency = waterMarkModel.transparency;
            int position = waterMarkModel.position;

            //文字
            if (watermarkType == 1)
            {
                int direction = waterMarkModel.direction;

                //型態
                FontStyle fontStyle = FontStyle.Regular;
                int bold = waterMarkModel.bold;
                int italic = waterMarkModel.italic;

                // Each flag counts only when it equals exactly 1; both set gives bold italic, and
                // any other combination stays regular.
                if (bold == 1 && italic != 1)
                {
                    fontStyle = FontStyle.Bold;
                }
                if (italic == 1 && bold != 1)
                {
                    fontStyle = FontStyle.Italic;
                }
                if (bold == 1 && italic == 1)
                {
                    fontStyle = FontStyle.Bold | FontStyle.Italic;
                }

                //字體
                Font font = new Font(waterMarkModel.typeface, waterMarkModel.fontSize, fontStyle);

                //字體前景色(混色器)
                Color color = Color.FromArgb(waterMarkModel.color);
                // Keeps the model colour's RGB but takes alpha from transparency; e.g.
                // transparency 128 gives a half-transparent text colour.
                Color fontBrushColor = Color.FromArgb(transparency, color.R, color.G, color.B);
                Brush fontBrush = new SolidBrush(fontBrushColor);

                //純文字大小
                Size MPsize = g.MeasureString(content, font).ToSize();

                //位置
                switch (position)
                {
                    //由左至右，由上至下
                    case 1:  //左上
                        // Positions run left to right, top to bottom over a three-by-three grid,
                        // with integer halves of the text size; e.g. a 1000-wide document,
                        // 201-wide text and position 2 give X = 500 - 100 = 400. A position
                        // outside 1-9 leaves startPoint unchanged, and this runs even when the
                        // tiled mode later ignores it.
                        startPoint.X = margin;
                        startPoint.Y = margin;
                        break;
                    case 2:  //中上
                        startPoint.X = documentSize.Width / 2 - MPsize.Width / 2;
                        startPoint.Y = margin;
                        break;
                    case 3:  //右上
                        startPoint.X = documentSize.Width - MPsize.Width - margin;
                        startPoint.Y = margin;
                        break;
                    case 4:  //左中
                        startPoint.X = margin;
                        startPoint.Y = documentSize.Height / 2 - MPsize.Height / 2;
                        break;
                    case 5:  //中中
                        startPoint.X = documentSize.Width / 2 - MPsize.Width / 2;
                        startPoint.Y = documentSize.Height / 2 - MPsize.Height / 2;
                        break;
                    case 6:  //右中
                        startPoint.X = documentSize.Width - MPsize.Width - margin;
                        startPoint.Y = documentSize.Height / 2 - MPsize.Height / 2;
                        break;
                    case 7: //左下
                        startPoint.X = margin;
                        startPoint.Y = documentSize.Height - MPsize.Height - margin;
                        break;
                    case 8:  //中下
                        startPoint.X = documentSize.Width / 2 - MPsize.Width / 2;
                        startPoint.Y = documentSize.Height - MPsize.Height - margin;
                        break;
                    case 9:  //右下
                        startPoint.X = documentSize.Width - MPsize.Width - margin;
                        startPoint.Y = documentSize.Height - MPsize.Height - margin;
                        break;
                }

                //當字串為null時不出現浮水印(我所謂的文字浮水印是連著圖象和大小都給一起了)
                if (content != null && content != "")
                {
                    // Null or empty content skips all drawing, but fontBrush is still disposed
                    // below.
                    Rectangle rect;

                    //字串行高(陰字)
                    if (spread == 1)
                    {
                        // Both branches pad the measured text by 15 across and 30 down, which sets
                        // the gap between tiles and the size of the single copy.
                        rect = new Rectangle(0, 0, MPsize.Width + 15, MPsize.Height + 30);
                    }
                    //字串行距(間格)

                    else
                    {
                        rect = new Rectangle(0, 0, MPsize.Width + 15, MPsize.Height + 30);
                    }

                    //建立一張新的圖(底圖)
                    Bitmap bitmap = new Bitmap(rect.Width, rect.Height);
                    // The text is rendered once into this off-screen bitmap, which then serves as
                    // the brush texture.
                    Graphics graphics = Graphics.FromImage(bitmap);

                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                    //底色
                    graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, Color.Green)), rect);
                    // The fill just before uses alpha 0, so the tile background stays transparent
                    // and only the glyphs show; DrawString wraps the text inside rect.
                    graphics.DrawString(content, font, fontBrush, rect);

                    //被剪裁區域
                    Rectangle NRect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                    // The texture covers the whole padded bitmap. Tile mode repeats it from the
                    // origin of g, while Clamp paints it once at the brush origin, which the
                    // translation moves to startPoint, leaving the rest of the fill empty.
                    Brush texturebrush = new TextureBrush(bitmap, NRect);

                    //陰字堆疊方式
                    if (spread == 1)
                    {
                        ((TextureBrush)texturebrush).WrapMode = WrapMode.Tile;
                    }

                    //間格堆疊方式
                    else
                    {
                        ((TextureBrush)texturebrush).TranslateTransform(startPoint.X, startPoint.Y);
                        ((TextureBrush)texturebrush).WrapMode = WrapMode.Clamp;
                    }

                    //方向
                    switch (direction)
                    {
                        // TextureBrush.RotateTransform prepends by default, so in the clamped case
                        // the tile turns about its own top-left corner before landing at
                        // startPoint, and in the tiled case the pattern turns about the document
                        // origin; direction 1 and values outside 1-4 leave it unrotated.
                        case 1:  //向左

                            break;
                        case 2:  //向右
                            ((TextureBrush)texturebrush).RotateTransform(90);
                            break;
                        case 3:  //向左偏移45度
                            ((TextureBrush)texturebrush).RotateTransform(-45);
                            break;
                        case 4:  //向右偏移45度
                            ((TextureBrush)texturebrush).RotateTransform(45);
                            break;
                    }

                    //填充
                    g.FillRectangle(texturebrush, new RectangleF(0, 0, documentSize.Width - 1, documentSize.Height - 1));

                    //釋放資源
                    bitmap.Dispose();
                    // The bitmap, its Graphics and the brush are released after each fill, so the
                    // text tile is rebuilt on every Draw.
                    graphics.Dispose();
                    ((TextureBrush)texturebrush).Dispose();

                }

                //釋放資源
                fontBrush.Dispose();

            }

            //圖象
            if (watermarkType == 2)
            {
                // In this branch content holds the image file path.
                if (content != null && content != "")
                {
                    // Both start as null so the finally block can tell which of them were created
                    // before any failure.
                    ImageAttributes imageAttributes = null;
                    Image image = null;
                    try
                    {
                        //透明度
                        float temp = float.Parse(transparency.ToString()) / 255.0F;
                        // temp scales every pixel's alpha through the fourth diagonal entry while
                        // RGB pass through unchanged; e.g. transparency 128 gives about 0.502,
                        // roughly halving opacity.
                        float[][] matrixItems = {
                                               new float[] {1, 0, 0, 0, 0},
                                               new float[] {0, 1, 0, 0, 0},
                                               new float[] {0, 0, 1, 0, 0},
                                               new float[] {0, 0, 0, temp, 0},
                                               new float[] {0, 0, 0, 0, 1}
                        };

                        ColorMatrix colorMatrix = new ColorMatrix(matrixItems);

                        imageAttributes = new ImageAttributes();
                        // ColorAdjustType.Bitmap applies the matrix when bitmaps are drawn, which
                        // covers both the texture brush and DrawImage below.
                        imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                        //被剪裁區域
                        image = Image.FromFile(content);

                        //陰筆堆疊方式
                        if (spread == 1)
                        {
                            // The tiled branch repeats the whole image from the document origin
                            // and skips positioning, so startPoint keeps its previous value.
                            Rectangle NRect = new Rectangle(0, 0, image.Width, image.Height);
                            TextureBrush textureBrush = new TextureBrush(image, NRect, imageAttributes);
                            textureBrush.WrapMode = WrapMode.Tile;
                            // The tiled branch disposes the brush here; the image and the
                            // attributes are disposed in the finally block.
                            g.FillRectangle(textureBrush, new RectangleF(0, 0, documentSize.Width - 1, documentSize.Height - 1));
                            textureBrush.Dispose();

                        }
                        //間格堆疊方式
                        else
                        {
                            //位置
                            switch (position)
                            {
                                ////由左至右，由上至下
                                case 1:  //左上位置
                                    // Uses the same nine-spot grid as the text branch, with the
                                    // image's pixel size; e.g. a 1000x800 document, a 200x100
                                    // image, position 9 and margin 10 give (790, 690). DrawImage
                                    // then copies the full image at its own size to startPoint
                                    // rounded to whole pixels.
                                    startPoint.X = margin;
                                    startPoint.Y = margin;
                                    break;
                                case 2:  //中上位置
                                    startPoint.X = documentSize.Width / 2 - image.Width / 2;
                                    startPoint.Y = margin;
                                    break;
                                case 3:  //右上位置
                                    startPoint.X = documentSize.Width - image.Width - margin;
                                    startPoint.Y = margin;
                                    break;
                                case 4:  //左中位置
                                    startPoint.X = margin;
                                    startPoint.Y = documentSize.Height / 2 - image.Height / 2;
                                    break;
                                case 5:  //中中位置
                                    startPoint.X = documentSize.Width / 2 - image.Width / 2;
                                    startPoint.Y = documentSize.Height / 2 - image.Height / 2;
                                    break;
                                case 6:  //右中位置
                                    startPoint.X = documentSize.Width - image.Width - margin;
                                    startPoint.Y = documentSize.Height / 2 - image.Height / 2;
                                    break;
                                case 7: //左下位置
                                    startPoint.X = margin;
                                    startPoint.Y = documentSize.Height - image.Height - margin;
                                    break;
                                case 8:  //中下位置
                                    startPoint.X = documentSize.Width / 2 - image.Width / 2;
                                    startPoint.Y = documentSize.Height - image.Height - margin;
                                    break;
                                case 9:  //右下位置
                                    startPoint.X = documentSize.Width - image.Width - margin;
                                    startPoint.Y = documentSize.Height - image.Height - margin;
                                    break;
                            }

                            //填充
                            g.DrawImage(
                                image,
                                new Rectangle(Convert.ToInt32(startPoint.X), Convert.ToInt32(startPoint.Y), image.Width, image.Height),
                                0,
                                0,
                                image.Width,
                                image.Height,
                                GraphicsUnit.Pixel,
                                imageAttributes
                             );
                            //釋放資源
                            imageAttributes.Dispose();
                            // The image is loaded from disk again on every draw.
                            image.Dispose();
                        }

                    }
                    catch (Exception)
                    {

                    }
                    finally
                    {
                        // Exceptions from loading or drawing are caught and ignored, and the
                        // finally block then releases whichever of the two objects was created.
                        if (imageAttributes != null) imageAttributes.Dispose();
                        if (image != null) image.Dispose();
                    }
                }
            }
            
        }

        public override int HandleCount
        {
            get
            {
                // With zero handles the HitTest loop never runs, so HitTest can only return 0 or
                // -1.
                return 0;
            }
        }

        public override PointF GetHandle(int handleNumber)
        {
            // Returns startPoint as last set by a constructor or by Draw.
            return startPoint;
        }

        public override int HitTest(Point point)
        {
            if (Selected)
            {
                for (int n = 1; n <= HandleCount; n++)
                {
                    if (GetHandleRectangle(n).Contains(point))
                        return n;
                }
            }

            if (PointInObject(point))
                return 0;

            return -1;
            
        }

        protected override bool PointInObject(Point point)
        {
            // Tests the base rectangle, which no code in this class updates.
            return rectangle.Contains(point);
        }

        public override bool IntersectsWith(Rectangle rectangle)
        {
            return this.Rectangle.IntersectsWith(rectangle);
        }

        public override Cursor GetHandleCursor(int handleNumber)
        {
            return Cursors.Default;
        }

        /// <summary>
        /// Dragging a handle leaves the watermark where its model places it.
        /// </summary>
        public override void MoveHandleTo(Point point, int handleNumber)
        {
            

        }
        /// <summary>
        /// Key moves likewise change nothing; only the model settings move the watermark.
        /// </summary>
        public override void Move(int deltaX, int deltaY)
        {
            
        }
        

        public override RectangleF GetBoundingBox()
        {
            return rectangle;
        }

        public override List<PointF> GetPoints()
        {
            // One entry, the position last computed by Draw, which the points-taking constructor
            // reads back as points[0].
            List<PointF> points = new List<PointF>();
            points.Add(startPoint);
            return points;
        }

        public override ParentStyleModel GetStyle()
        {
            return waterMarkModel;
        }

    }
}
