/*
 * Implements the pointer tool for annotation surfaces. A mouse-down decides whether the press
 * grabs a resize handle of a selected object, hits an object to move, or starts a rubber-band
 * selection, and mouse-move and mouse-up then carry out that mode. All gesture state lives in
 * static fields, so one gesture is tracked at a time across every surface, and OnMouseDown must
 * run before OnMouseMove and OnMouseUp to set the mode, the start point and the undo snapshot. A
 * drag that changed something becomes an undo step on mouse-up. The Delete key removes selected
 * objects and renumbers number marks, and a left double-click opens an inline rich text box for
 * text objects or a modal distance dialog for DrawWorkType objects.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Label;
using PaintDotNet.Annotation.Command;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation
{
    /// <summary>
    /// 指针工具
    /// </summary>
    public class ToolPointer : Tool
    {
        private enum SelectionMode
        {
            None,         // 没有选中任何对象
            NetSelection, // 使用矩形框进行选中
            Move,         // 移动对象
            Size          // 通过控制点改变大小
        }

        /// <summary>
        /// Static, so the mode survives between the separate mouse-down, move and up calls; every
        /// mouse-down resets it to None before choosing a new one.
        /// </summary>
        static private SelectionMode selectMode = SelectionMode.None;   // 选中对象

        /// <summary>
        /// Stored in raw control coordinates (e.X, e.Y), not surface coordinates; move deltas are
        /// taken from it, and OnMouseUp converts it before the band selection.
        /// </summary>
        static private Point lastPoint = new Point(0, 0);               // 上一次的鼠标位置
        /// <summary>
        /// Press position in raw control coordinates, used as the fixed corner of the selection
        /// band.
        /// </summary>
        static private Point startPoint = new Point(0, 0);              // 记录起始位置
        /// <summary>
        /// Set only when a press lands on a handle; OnMouseUp normalizes this object and sets the
        /// field back to null.
        /// </summary>
        static private DrawObject resizedObject;                        // 要改变尺寸的对象
        /// <summary>
        /// Handle number from HitTest, always above 0 here, because 0 is treated as a hit on the
        /// object's body.
        /// </summary>
        static private int resizedObjectHandle;                         // 控制点
        /// <summary>
        /// Snapshot of the graphics list taken on mouse-down after the selection has been adjusted;
        /// mouse-up completes it and pushes it to history.
        /// </summary>
        static private CommandChangeState commandChangeState;           // 状态记录命令
        /// <summary>
        /// Set by every OnMouseMove call, hovering included, and cleared on mouse-down.
        /// </summary>
        static private bool wasMove;                                    // 是否改变了对象

        // 标签用富文本编辑
        static RichTextBox lab = null;
        /// <summary>
        /// A new dialog is created on each double-click that hits a DrawWorkType object; its OK
        /// handler reads this field.
        /// </summary>
        static LabelUsedDialog labelUsedDialog = null;

        /// <summary>
        /// True while the inline rich text box is on the surface; OnMouseDown and the lost-focus
        /// handler commit its text and clear the flag.
        /// </summary>
        static bool isModifyTextString = false;
        /// <summary>
        /// Surface last pressed or double-clicked, used by the event handlers, which receive no
        /// surface argument.
        /// </summary>
        static ISurfaceBox areaNow = null;
        /// <summary>
        /// Object whose textboxMessage is being edited by the text box or the distance dialog.
        /// </summary>
        static DrawObject dObject = null;

        // 鼠标点击的事件传递
        public static EventHandler GetMouseLeftClickPoint;

        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="drawArea">绘图面板</param>
        /// <param name="e">鼠标事件</param>
        static public void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            areaNow = drawArea;

            // A press anywhere while the text box is open first commits its text to the edited
            // object and removes the box, then the press is handled normally.
            if (isModifyTextString && dObject != null)
            {
                dObject.textboxMessage = lab.Text;
                drawArea.Controls.Remove(lab);
                drawArea.Refresh();
                isModifyTextString = false;
            }

            // Surface coordinates, used for every hit test in this method.
            Point orgPoint = Tool.GetEventPointInArea(drawArea, e.Location);

            // 按下左键
            if (e.Button == MouseButtons.Left)
            {
                // 通知每一个图形对象
                for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                {
                    // Every object gets the press point, whether or not it is selected.
                    drawArea.GraphicsList[i].MouseDownPoint(orgPoint);
                }
            }

            // Per-gesture state is reset so that a stale snapshot or move flag cannot reach the
            // next mouse-up.
            commandChangeState = null;
            wasMove = false;
            selectMode = SelectionMode.None;

            // Only selected objects are checked for handles; a HitTest result above 0 means a
            // handle is under the point.
            foreach (DrawObject obj in drawArea.GraphicsList.Selection)
            {
                int handle = obj.HitTest(orgPoint);

                // 选到对象的控制点
                if (handle > 0)
                {
                    // Resizing isolates the object: everything else is unselected, and the
                    // snapshot is taken after that, so the undo step covers this object's
                    // selection state.
                    selectMode = SelectionMode.Size;
                    resizedObject = obj;
                    resizedObjectHandle = handle;

                    drawArea.GraphicsList.UnselectAll();
                    obj.Selected = true;
                    commandChangeState = new CommandChangeState(drawArea.GraphicsList);
                    drawArea.GraphicsList.Dirty = true;
                }
            }

            // No handle was hit, so the first object in list order whose body contains the point
            // (HitTest result 0) is taken.
            if (selectMode == SelectionMode.None)
            {
                int count = drawArea.GraphicsList.Count;
                DrawObject obj = null;

                // 检测绘图区域的绘图对象
                for (int i = 0; i < count; i++)
                {
                    if (drawArea.GraphicsList[i].HitTest(orgPoint) == 0)
                    {
                        obj = drawArea.GraphicsList[i];
                        break;
                    }
                }

                // 选到对象
                if (obj != null)
                {
                    selectMode = SelectionMode.Move;
                    // Without Ctrl, pressing an unselected object replaces the selection, while
                    // pressing one that is already selected keeps the group so it all drags
                    // together; with Ctrl the object is added.
                    if ((Control.ModifierKeys & Keys.Control) == 0 && !obj.Selected)
                        drawArea.GraphicsList.UnselectAll();

                    obj.Selected = true;
                    commandChangeState = new CommandChangeState(drawArea.GraphicsList);
                    drawArea.Cursor = Cursors.SizeAll;
                    drawArea.GraphicsList.Dirty = true;
                }
            }

            // A press on empty space starts a rubber band, and the current selection is cleared
            // first unless Ctrl is held.
            if (selectMode == SelectionMode.None)
            {
                if ((Control.ModifierKeys & Keys.Control) == 0)
                    drawArea.GraphicsList.UnselectAll();
                selectMode = SelectionMode.NetSelection;
            }

            lastPoint.X = e.X;
            lastPoint.Y = e.Y;

            startPoint.X = e.X;
            startPoint.Y = e.Y;

            drawArea.Refresh();

            // The surface draws the band while DrawRectangleFlag is true; the rectangle stays
            // empty until the first move.
            if (selectMode == SelectionMode.NetSelection)
            {
                drawArea.DrawRectangleFlag = true;
                drawArea.DrawRectangle = new Rectangle(0, 0, 0, 0);
            }

            // 通知基类鼠标按下
            OnMouseDownOne(drawArea, e);

            // 右键同样有可能选中要修改的标注
            if (e.Button == MouseButtons.Right)
            {
                // 是否已经选取标注
                int selectcount = 0;
                // After the selection logic, a right-click sets the surface's ToolNumber to 1 if a
                // selected object is a Measure or 2 if it is a Label, with the last matching
                // object in list order deciding. It is set to 0 only when nothing is selected;
                // selected objects of other classes count but leave ToolNumber as it was.
                for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                {
                    if (drawArea.GraphicsList[i].Selected)
                    {
                        selectcount++;
                        // 再按一个对应的模式键
                        if (drawArea.GraphicsList[i].objectType == DrawClass.Measure)
                            areaNow.ToolNumber = 1;
                        else if (drawArea.GraphicsList[i].objectType == DrawClass.Label)
                            areaNow.ToolNumber = 2;
                    }
                }

                // 都不是 则要转换为控制指针
                if (selectcount == 0)
                    areaNow.ToolNumber = 0;
            }
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="drawArea">绘图界面</param>
        /// <param name="e">鼠标事件</param>
        static public void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Surface coordinates are used for hit tests and handle positions, while move deltas
            // below come from raw event coordinates.
            Point orgPoint = Tool.GetEventPointInArea(drawArea, e.Location);
            Point tempPoint = lastPoint;

            // Any move, hovering included, marks the gesture as moved.
            wasMove = true;

            // 无键按下移动
            if (e.Button == MouseButtons.None)
            {
                // While hovering, the pointer shows the cursor of the first handle under it in
                // list order, or the default cursor.
                Cursor c = null;

                for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                {
                    int handle = drawArea.GraphicsList[i].HitTest(orgPoint);
                    if (handle > 0)
                    {
                        c = drawArea.GraphicsList[i].GetHandleCursor(handle);
                        break;
                    }
                }

                // 默认鼠标状态
                if (c == null)
                    c = Cursors.Default;

                drawArea.Cursor = c;
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Delta from the previous event. For example, last (100,50) and now (104,47) moves
                // each selected object by (4,-3); lastPoint is updated at once so the next event
                // applies only its own step.
                int deltaX = e.X - lastPoint.X;
                int deltaY = e.Y - lastPoint.Y;

                lastPoint.X = e.X;
                lastPoint.Y = e.Y;

                if (selectMode == SelectionMode.Size)
                {
                    if (resizedObject != null)
                    {
                        // The handle follows the absolute pointer position, not a delta.
                        resizedObject.MoveHandleTo(orgPoint, resizedObjectHandle);
                        drawArea.SetDirty();
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }

                if (selectMode == SelectionMode.Move)
                {
                    foreach (DrawObject obj in drawArea.GraphicsList.Selection)
                    {
                        obj.Move(deltaX, deltaY);
                    }

                    drawArea.Cursor = Cursors.SizeAll;
                    drawArea.SetDirty();
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }

                // 使用矩形框进行选中
                if (selectMode == SelectionMode.NetSelection)
                {
                    // The band spans from the press point to the current pointer, both in raw
                    // coordinates, and is redrawn on every move.
                    drawArea.DrawRectangle = DrawObject.GetNormalizedRectangle(startPoint, new Point(e.X, e.Y));
                    drawArea.Refresh();
                }
                else
                {
                    // The base move handling runs in every mode except the band selection.
                    OnMouseMoveOne(drawArea, e); // 基类的鼠标移动方法
                }
            }
        }

        /// <summary>
        /// 鼠标抬起
        /// </summary>
        /// <param name="drawArea">绘图界面</param>
        /// <param name="e">鼠标事件</param>
        static public void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // 通知每一个绘图对象
                for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                {
                    // Every object is told the button was released.
                    drawArea.GraphicsList[i].MouseUp(false);
                }
            }

            if (selectMode == SelectionMode.NetSelection)
            {
                drawArea.DrawRectangleFlag = false;
                // The stored raw corners are converted to surface coordinates here, then the
                // objects inside the band are selected and the mode returns to None.
                drawArea.GraphicsList.SelectInRectangle(DrawObject.GetNormalizedRectangle(Tool.GetEventPointInArea(drawArea, startPoint), Tool.GetEventPointInArea(drawArea, lastPoint)));
                selectMode = SelectionMode.None;
            }

            // 如果有对象缩放
            if (resizedObject != null)
            {
                // Ends the resize and drops the reference, so a later mouse-up does not normalize
                // it again.
                resizedObject.Normalize();
                resizedObject = null;
            }

            drawArea.Capture = false; // 鼠标不再获取控件
            drawArea.Refresh();
            drawArea.GraphicsList.Dirty = true;

            // 记录状态作为命令
            if (commandChangeState != null && wasMove)
            {
                // Only a gesture that both grabbed an object, so that a snapshot exists, and saw
                // at least one move becomes an undo step; NewState records the after-state in the
                // same command. A plain click adds nothing to history.
                commandChangeState.NewState(drawArea.GraphicsList);
                drawArea.AddCommandToHistory(commandChangeState);
                commandChangeState = null;
            }

            // 鼠标抬起的时候
            OnMouseUpOne(drawArea, e);
        }

        /// <summary>
        /// 删除键按下
        /// </summary>
        /// <param name="drawArea">绘图界面</param>
        /// <param name="e">鼠标事件</param>
        static public void OnDelKeyDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (drawArea != null && drawArea.GraphicsList != null && drawArea.GraphicsList.Count > 0)
            {
                // Walks backwards so that removing index i does not shift objects that are still
                // to be visited.
                for (int i = drawArea.GraphicsList.Count - 1; i >= 0; i--)
                {
                    if (drawArea.GraphicsList[i].Selected)
                    {
                        // 按下删除数组元素时候要判断一下 删除对象是否是数字序列 是否要编辑序列
                        if (drawArea.GraphicsList[i].drawToolType == DrawToolType.DrawNumberMark)
                        {
                            // Deleting a number mark closes the gap in the sequence. Every number
                            // mark with a higher nowNum drops by one, so deleting 2 from marks
                            // 1,2,3,4 leaves 1,2,3; when several marks are removed, this is
                            // applied once for each removed mark.
                            DrawNumberMark dnm = (DrawNumberMark)drawArea.GraphicsList[i];

                            // 拿到列表 把dnm.nowNum之后的序号依次减一
                            List<DrawObject> num = drawArea.GraphicsList.GetDrawToolTypeList(DrawToolType.DrawNumberMark);

                            if (num != null && num.Count > 0)
                            {
                                for (int k = 0; k < num.Count; k++)
                                {
                                    DrawNumberMark dnmtemp = (DrawNumberMark)num[k];
                                    if (dnmtemp.nowNum > dnm.nowNum)
                                    {
                                        dnmtemp.nowNum--;
                                    }
                                }
                            }
                        }

                        drawArea.GraphicsList.RemoveObj(drawArea.GraphicsList[i]);
                    }
                }
                // A single repaint after all removals.
                drawArea.Refresh();
            }
        }

        /// <summary>
        /// 鼠标左键双击事件
        /// </summary>
        /// <param name="drawArea">绘图界面</param>
        /// <param name="e">鼠标事件</param>
        static public void OnMouseLeftDoubleClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // 双击左键 并且是鼠标文字工具的时候 可以弹出富文本控件修改字符串
            if (drawArea != null && drawArea.GraphicsList != null && drawArea.GraphicsList.Count > 0)
            {
                // Recorded for the lost-focus and dialog handlers, which have no surface argument.
                areaNow = drawArea;

                // 是否包含文本工具
                if (drawArea.GraphicsList.IsExsitSpecificObject(DrawToolType.DrawTextString))
                {
                    Point mousePonit = Tool.GetEventPointInArea(drawArea, e.Location);

                    // 拿到对应鼠标文字工具 判断是哪一个
                    List<DrawObject> list = drawArea.GraphicsList.GetDrawToolTypeList(DrawToolType.DrawTextString);

                    Point calcOrigin = drawArea.GetCalcOriginPoint();

                    for (int i = 0; i < list.Count; i++)
                    {
                        // The first text object in list order whose rectangle holds the point gets
                        // the editor.
                        if (list[i].Rectangle.Contains(mousePonit))
                        {
                            dObject = list[i];
                            // 弹出富文本选框
                            lab = new RichTextBox();
                            // The box is sized and placed in screen terms: the surface rectangle
                            // times ScaleRatio, plus the GetCalcOriginPoint origin and a fixed
                            // 16-pixel offset. For example, X 40 at ratio 0.5 with origin X 100
                            // gives 20 + 100 + 16 = 136, and the +1 keeps a tiny rectangle from
                            // producing a zero size.
                            lab.Width = (int)(list[i].Rectangle.Width * drawArea.ScaleRatio) + 1;
                            lab.Height = (int)(list[i].Rectangle.Height * drawArea.ScaleRatio) + 1;

                            lab.BackColor = Color.White;
                            lab.Cursor = Cursors.Default;

                            // Losing focus commits the text and removes the box, as does the next
                            // mouse-down on the surface.
                            lab.LostFocus += new EventHandler(OnTextBoxLostFocus);

                            // 设置定位
                            lab.Location = new Point((int)(list[i].Rectangle.X * drawArea.ScaleRatio) + calcOrigin.X + 16, (int)(list[i].Rectangle.Y * drawArea.ScaleRatio) + calcOrigin.Y + 16);
                            lab.Text = list[i].textboxMessage;
                            lab.ScrollBars = RichTextBoxScrollBars.None;

                            drawArea.Controls.Add(lab);
                            lab.Focus();
                            lab.BringToFront();

                            // Stops the DrawWorkType check below and tells OnMouseDown that a box
                            // is open.
                            isModifyTextString = true;
                            break;
                        }

                    }
                }

                // 是否包含工字弦
                if (!isModifyTextString && drawArea.GraphicsList.IsExsitSpecificObject(DrawToolType.DrawWorkType))
                {
                    Point mousePoint = Tool.GetEventPointInArea(drawArea, e.Location);

                    // 拿到对应工字弦 判断是哪一个
                    List<DrawObject> list = drawArea.GraphicsList.GetDrawToolTypeList(DrawToolType.DrawWorkType);

                    Point calcOrigin = drawArea.GetCalcOriginPoint();

                    // This distance check is skipped if a text box was opened above.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].Rectangle.Contains(mousePoint))
                        {
                            // Set before the dialog opens so the OK handler knows which object to
                            // update.
                            dObject = list[i];

                            // 弹出距离输入对话框
                            labelUsedDialog = new LabelUsedDialog();
                            labelUsedDialog.Text = "工字线距离";
                            labelUsedDialog.textBox1.Text = list[i].textboxMessage;
                            labelUsedDialog.button1.Click += new EventHandler(LabelUsedDialogButton1_Click);
                            // The KeyPress filter limits the field to a decimal number.
                            labelUsedDialog.textBox1.KeyPress += TextBox1_KeyPress;
                            labelUsedDialog.StartPosition = FormStartPosition.CenterParent;
                            // Blocks until the dialog closes; the OK handler closes it only when
                            // the field is not empty.
                            labelUsedDialog.ShowDialog();
                            break;
                        }
                    }
                }
            }

            // 鼠标左键的单击抛出 (为了实现那个点击显示选中的点坐标并改变文字的)
            if (GetMouseLeftClickPoint != null)
            {
                // After any double-click, subscribers receive the point in ruler terms as the
                // sender argument and null as the event args.
                var po = drawArea.GetRulerPointInPanel(e.Location);
                GetMouseLeftClickPoint(po, null);
            }
        }

        /// <summary>
        /// 弹出对话框之后确定完成修改内容
        /// </summary>
        static void LabelUsedDialogButton1_Click(object sender, EventArgs e)
        {
            // Empty input shows a localized message and keeps the dialog open; otherwise the text
            // is stored as the object's textboxMessage and the surface repaints.
            if (string.IsNullOrEmpty(labelUsedDialog.textBox1.Text))
            {
                MessageBox.Show(PdnResources.GetString("Menu.Thedistancevalue.text"));
            }
            else
            {
                dObject.textboxMessage = labelUsedDialog.textBox1.Text;
                areaNow.Refresh();
                labelUsedDialog.Close();
            }
        }

        /// <summary>
        /// Allows digits, backspace (char 8) and a decimal point, and swallows any other key by
        /// setting Handled. A point is refused as the first character, and also when the current
        /// text parses as a float but would not parse with the point added, so "1.5" rejects a
        /// second point.
        /// </summary>
        static void TextBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // 如果不是数字键、删除键或小数点，则取消输入
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8 && !(e.KeyChar == '.'))
                e.Handled = true;

            if (e.KeyChar == '.')
            {
                if (!(textBox.Text.Length > 0))
                    e.Handled = true;
                else
                {
                    float ftempNew;
                    bool bfirst = false, bnew = false;
                    bfirst = float.TryParse(textBox.Text, out ftempNew);
                    bnew = float.TryParse(textBox.Text + e.KeyChar.ToString(), out ftempNew);
                    if (!bnew)
                    {
                        if (bfirst)
                            e.Handled = true;
                        else
                            e.Handled = false;
                    }
                }
            }
        }

        // 富文本失去焦点
        static void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            // Commits the box text to dObject, removes the box from the surface, repaints and
            // clears the edit flag, like the commit at the start of OnMouseDown.
            if (areaNow != null && lab != null)
            {
                dObject.textboxMessage = lab.Text;
                areaNow.Controls.Remove(lab);
                areaNow.Refresh();
                isModifyTextString = false;
            }
        }

        /// <summary>
        /// 鼠标单击事件
        /// </summary>
        static public void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        /// <summary>
        /// 绘制最新对象
        /// </summary>
        static public void beginWithNewObject()
        {

        }
    }
}
