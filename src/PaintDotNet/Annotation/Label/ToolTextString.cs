/*
 * Places a free text label in two steps. A left press opens a RichTextBox on the surface at the
 * clicked spot. A right press then reads its text, removes the box and adds a DrawTextString at
 * the image point of the earlier left press. If the box loses focus instead, it is removed without
 * creating a label. All state lives in static fields shared by both steps and by the LostFocus
 * handler, so only one box is open at a time.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using PaintDotNet.Resources;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// Summary description for ToolTextString.
    /// </summary>
    public class ToolTextString : ToolObject
    {
        static DrawTextString newTextString = null;
        /// <summary>
        /// True while the edit box is on the surface. It blocks a second box on a left press and
        /// gates the commit on a right press.
        /// </summary>
        static bool isTextBoxAlive = false;
        /// <summary>
        /// Surface of the latest press, used by the LostFocus handler because that handler has no
        /// surface argument.
        /// </summary>
        static ISurfaceBox areaNow = null;
        static RichTextBox lab = null;
        /// <summary>
        /// Image-space point of the left press. The right press reuses it, so the label lands where
        /// the box was opened, not where the right click happened.
        /// </summary>
        static Point p;
        
        private static System.Windows.Forms.Cursor cursor = 
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRectangle.cur"));

        
        /// <summary>
        /// 左击创建RichTextbox控件并在当前surfaceBox中获取焦点、右击将输入信息并创建DrawTextString对象
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e"></param>
        public static new void OnMouseDown(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
            
            areaNow = drawArea;
            if( e.Button == System.Windows.Forms.MouseButtons.Left ) {
                //手动Add文本框
               
                if( newTextString == null && !isTextBoxAlive) {
                    Point startPoint = drawArea.GetCalcOriginPoint();
                    p = Tool.GetEventPointInArea(drawArea, e.Location);
                    lab = new RichTextBox();
                    lab.LostFocus += new EventHandler(OnTextBoxLostFocus);
                    lab.Width = 100;
                    lab.Height = 40;
                    lab.BackColor = Color.White;
                    lab.Cursor = Cursors.Default;
                    // Converts the image point to control coordinates by scaling it and adding the
                    // origin, then shifts 16 pixels right and down. Example: origin (10,20), p
                    // (50,30) and ScaleRatio 2 give (126,96).
                    lab.Location = new Point(startPoint.X + (int)(p.X * drawArea.ScaleRatio) + 16, startPoint.Y + (int)(p.Y * drawArea.ScaleRatio) + 16);
                    drawArea.Controls.Add(lab);
                    lab.Focus();
                    lab.BringToFront();
                    isTextBoxAlive = true;
                    drawArea.Refresh();
                }
            }
            if( e.Button == System.Windows.Forms.MouseButtons.Right ) {
                // newTextString is always null between presses, so in practice this requires an
                // open box; without one, a right press does nothing.
                if( newTextString == null &&isTextBoxAlive) {
                    string str = lab.Text;
                    drawArea.Controls.Remove(lab);
                    newTextString = new DrawTextString(drawArea, p.X, p.Y, str);
                    newTextString.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newTextString);
                    drawArea.Refresh();
                    newTextString = null;
                    isTextBoxAlive = false;
                    // As with the drag tools, continuous labelling keeps this tool active;
                    // otherwise control passes to the pointer.
                    if(!drawArea.ContinuousDrawingLabel()){
                        drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                    }
                    OnMouseUpTwo(drawArea, e);
                }
            }
        }


        /// <summary>
        /// 当RichTextBox失去焦点时，删除该boxText控件，并设定isTextBoxAlive标志位false
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void OnTextBoxLostFocus(object sender, EventArgs e) {
            if( areaNow!=null && lab != null ) {
                areaNow.Controls.Remove(lab);
                newTextString = null;
                isTextBoxAlive = false;
				// OnMouseUpTwo is called with a null event here, and only when continuous
				// labelling is off. In continuous mode the box is dropped and the tool stays ready
				// for another left press.
				if(!areaNow.ContinuousDrawingLabel()){
				    OnMouseUpTwo(areaNow,null);
				}
            }
        }
       
        /// <summary>
        /// All function is null
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e"></param>
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
           
        }
      
        /// <summary>
        /// All function is null
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e"></param>
        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
        }
       
        /// <summary>
        /// All function is null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnMouseClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// All function is null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// All function is null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnDelKeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// All function is null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// All function is null
        /// </summary>
        public static new void beginWithNewObject() {
        }
    }
}
