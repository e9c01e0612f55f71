/*
 * Drives Excel and Word through COM interop to open or create Office files, fill workbooks with
 * string tables, DataTables and pictures, read computed cells back, and fill Word templates by
 * bookmark. A report run copies the formula workbook that sits beside the Word template into a new
 * .xlsx holding the caller's rows (SaveAsExcelWithModule). It then reads tagged cells from that
 * file (GetContentFromExcel) and writes them, with fields and pasted images, into a copy of the
 * Word template (CreateNewWordWithContent). Most methods keep their Office objects in the shared
 * static fields, so calls must not overlap.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using PaintDotNet.Base.Functionodel;
using System.Diagnostics;

using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace PaintDotNet.Base.CommTool
{
    /// <summary>
    /// All members are static. The Office handles below are shared by every method that uses them,
    /// so only one such call may be in progress at a time.
    /// </summary>
    public static class OfficeFileHandleHelper {

        /// <summary>
        /// Word整体变量
        /// </summary>
        static Word.Application m_word;//提供Word 应用程序
        /// <summary>
        /// The Word handles are set while a method works on a document and cleared afterwards.
        /// OpenOfficeFile drops its reference but leaves the Word window open for the user.
        /// </summary>
        static Word.Document m_doc;//提供word文档
        //Excel整体变量
        static Excel.Application m_excel;
        /// <summary>
        /// m_workbook and m_worksheet hold the workbook and sheet currently being written.
        /// m2_worksheet and m3_worksheet hold sheet 3 in SaveAsExcelWithModule, for the second
        /// table and for the caliper data.
        /// </summary>
        static Excel.Workbook m_workbook; //工作薄
        static Excel.Worksheet m_worksheet; //一个sheet
        static Excel.Worksheet m3_worksheet;
        static Excel.Worksheet m2_worksheet;
        /// <summary>
        /// Passed, by reference where the interop signature needs it, for every optional COM
        /// parameter that should keep its Office default.
        /// </summary>
        static object missing = System.Type.Missing;

        /// <summary>
        /// Set by other code before a report is made. SaveAsExcelWithModule writes it to sheet 3
        /// and then resets it to null, so it affects only the next call.
        /// </summary>
        public static DataTable calipersTable = null;//测径报告的数据集

        #region 通过句柄杀死进程
        /// <summary>
        /// The return value is the window's thread ID. The owning process ID comes back through ID,
        /// which Kill uses.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowThreadProcessId(IntPtr hwnd, out int ID);
        #endregion

        #region 打开Office文件
        /// <summary>
        /// 打开Office文件
        /// </summary>
        /// <param name="filePath">文件绝对路径</param>
        /// <returns></returns>
        public static bool OpenOfficeFile(string filePath)
        {
            // Stays false for any type code other than 1 (the Word branch) or 2 (the Excel
            // branch), so such files are not opened.
            bool isSuccess = false;

            //判断文件类型：============================
            int fileType = FileOperationHelper.IsFileWordOrExcel(filePath);
            if (fileType == 1)
            {
                try
                {
                    // A new Word instance is started for each file opened this way.
                    m_word = new Word.Application();
                    object filePathName = filePath;
                    m_word.Documents.Open(ref filePathName,
                                           ref missing, ref missing, ref missing,
                                           ref missing, ref missing, ref missing,
                                           ref missing, ref missing, ref missing,
                                           ref missing, ref missing, ref missing,
                                           ref missing, ref missing, ref missing);
                    // Word is made visible before the reference is dropped, so the document stays
                    // open under the user's control after this returns.
                    m_word.Visible = true;
                    isSuccess = true;

                    // Only the static reference is cleared; the Word process keeps running with
                    // the document open.
                    m_word = null;
                }
                catch (Exception ex)
                {
                    // If starting Word or opening the file fails, the partly started instance is
                    // hidden and quit without saving, and false is returned.
                    if (m_word != null)
                    {
                        m_word.Visible = false;
                        m_word.Quit(false, ref missing, ref missing);
                        m_word = null;
                    }
                    isSuccess = false;
                }
            }
            else if (fileType == 2)
            {
                try
                {
                    m_excel = new Excel.Application();//创建Excel进程

                    m_excel.Workbooks.Open(filePath, Type.Missing,//打开能创建的所有类型
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing);
                    // The Excel window is left open for the user; the static reference is cleared
                    // below in both outcomes.
                    m_excel.Visible = true;//可见打开
                    isSuccess = true;
                }
                catch (Exception ex)
                {
                    // On failure the instance is hidden with alerts switched off and false is
                    // returned.
                    if (m_excel != null)
                    {
                        m_excel.DisplayAlerts = false;//不显示删除提示
                        m_excel.Visible = false;
                    }
                    isSuccess = false;
                }
                m_excel = null;
            }
            return isSuccess;
        }
        #endregion

        #region 创建新Word文件
        /// <summary>
        /// 创建新Word文件
        /// </summary>
        /// <param name="filePath">文件绝对路径</param>
        /// <returns></returns>
        public static bool CreateNewWordFile(string dictPath,string filePath,bool isOpened)
        {
            // The directory is created first so SaveAs2 has a folder to write into.
            if (!Directory.Exists(dictPath))
            {
                Directory.CreateDirectory(dictPath);
            }

            try
            {
                m_word = new Word.Application();

                object filePathName = filePath;
                // A blank document is added and saved to filePath straight away, so the file
                // exists even when it is not left open.
                m_doc = m_word.Documents.Add(
                                                ref missing,
                                                ref missing,
                                                ref missing,
                                                ref missing);
                m_doc.SaveAs2(ref filePathName,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing,
                                          ref missing);
                // With isOpened the new file stays open in a visible Word. Otherwise document and
                // Word are closed without saving again, because the save already happened.
                if (isOpened) m_word.Visible = true;//可见创建
                else
                {
                    m_doc.Close(false, ref missing, ref missing);
                    m_word.Quit(false, ref missing, ref missing);
                }
                    

                m_word = null;
                m_doc = null;

                return true;
            }
            catch (Exception ex)
            {
                // Cleanup closes whatever was created, document before application, and reports
                // failure as false instead of throwing.
                if (m_word != null)
                {
                    if (m_doc != null)
                    {
                        m_doc.Close(false, ref missing, ref missing);//关闭当前窗口
                        m_doc = null;
                    }
                    m_word.Visible = false;
                    m_word.Quit(false, ref missing, ref missing);
                    m_word = null;
                }
                return false;
            }
        }
        #endregion

        #region 创建新Excel文件
        /// <summary>
        /// 创建新Excel文件
        /// </summary>
        /// <param name="filePath">文件绝对路径</param>
        /// <returns></returns>
        public static bool CreateNewExcelFile(string dictPath, string filePath, bool isOpened)
        {
            if (!Directory.Exists(dictPath))
            {
                Directory.CreateDirectory(dictPath);
            }

            try
            {
                m_excel = new Excel.Application();

                m_workbook = m_excel.Workbooks.Add(true);//新建一个工作簿
                // Two sheets are appended after the current last one, so the file has two more
                // sheets than a fresh workbook starts with.
                for (int i = 0; i < 2; i++)
                {
                    m_workbook.Worksheets.Add(After: m_workbook.Sheets[m_workbook.Sheets.Count]);//Sheets的Count属性可以获取当前表中sheet数量
                }
                // Saved in exclusive access mode. The finally block then closes the workbook
                // without saving a second time.
                m_workbook.SaveAs(filePath, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Excel.XlSaveAsAccessMode.xlExclusive, Missing.Value, Missing.Value, Missing.Value, System.Type.Missing, System.Type.Missing);
            }
            catch (Exception ex)
            {
                // Errors go to the caller, so true is returned only after a successful save. The
                // finally block shuts Excel down either way.
                throw ex;
            }
            finally
            {
                // After closing the workbook and quitting, Kill also ends the Excel process found
                // from its window handle.
                if (m_excel != null)
                {
                    #region 关闭Excel文件=================
                    if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                    //退出Excel
                    m_excel.Application.Quit();
                    Kill(m_excel);
                    #endregion
                }
                m_worksheet = null;
                m_workbook = null;
                m_excel = null;
            }
            return true;
        }
        #endregion

        #region 生成检测报告
        /// <summary>
        /// Makes a timestamped data workbook from the formula template beside the Word template and
        /// reads values from it by cell address. It then fills a timestamped Word report; nothing
        /// happens when that template workbook is missing.
        /// </summary>
        public static void CreateAnalysisReport(AnalyzeSettingModel analyzeSettingModel, List<List<string>> contentList, List<Bitmap> bitmapList, Dictionary<string, string> tagPositionDic, bool isNeedZoom, double pointPitch, double unitLength, decimal gainMultiple, string dictPath = null, Dictionary<string, string> pNames = null, List<List<string>> content2List = null)
        {
            string saveAsPath = "";

            // 第一步，创建检测表
            string moduleExcelPath = Path.GetDirectoryName(analyzeSettingModel.modulePath) + "\\公式.xlsx";
            if (File.Exists(moduleExcelPath))
            {
                // The file name is analyzeClassify followed by the current time as yyyyMMddHHmmss.
                // A doubled backslash, such as one from a savePath that ends in a backslash, is
                // collapsed to one.
                saveAsPath = analyzeSettingModel.savePath + "\\" + analyzeSettingModel.analyzeClassify + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
                if (saveAsPath.IndexOf("\\\\") != -1)
                {
                    saveAsPath = saveAsPath.Replace("\\\\", "\\");
                }
                // With no contentList no workbook is written, so GetContentFromExcel finds no file
                // and returns null, and the Word report gets no tag values.
                if (contentList != null)
                {
                    SaveAsExcelWithModule(moduleExcelPath, saveAsPath, contentList, dictPath, pNames,content2List);
                }
                // Maps each tag to the text of the cell that tagPositionDic names for it. It is
                // null when reading fails.
                Dictionary<string, string> needContentDic = GetContentFromExcel(saveAsPath, tagPositionDic);

                //第二步，创建检测报告
                CreateNewWordWithContent(analyzeSettingModel, needContentDic, bitmapList, pointPitch, unitLength, gainMultiple);
            }
        }

        /// <summary>
        /// Same flow under caller-chosen names in newPath: newCode.xlsx for the data,
        /// newCode_1.xlsx for per-image data, newCode.docx for the report, plus the image files.
        /// The later steps run only when the data workbook was saved.
        /// </summary>
        public static void CreateAnalysisReport(AnalyzeSettingModel analyzeSettingModel, List<List<string>> contentList, List<ExportProjectModel> dataList, List<Bitmap> bitmapList, Dictionary<string, string> tagPositionDic, string newPath, string newCode, bool isNeedZoom, double pointPitch, double unitLength, decimal gainMultiple, string dictPath, Dictionary<string, string> pNames, List<List<string>> content2List)
        {
            // 第一步，创建检测表
            string saveAsPath = "";

            string moduleExcelPath = Path.GetDirectoryName(analyzeSettingModel.modulePath) + "\\公式.xlsx";
            if (File.Exists(moduleExcelPath))
            {
                saveAsPath = newPath + "\\" + newCode + ".xlsx";
                if (saveAsPath.IndexOf("\\\\") != -1)
                {
                    saveAsPath = saveAsPath.Replace("\\\\", "\\");
                }
                if (SaveAsExcelWithModule(moduleExcelPath, saveAsPath, contentList, dictPath, pNames,content2List))
                {
                    string tempDataPath = newPath + "\\" + newCode + "_1.xlsx";
                    if (tempDataPath.IndexOf("\\\\") != -1)
                    {
                        tempDataPath = tempDataPath.Replace("\\\\", "\\");
                    }
                    // SaveTempDataToExcel reverses dataList in place, so the caller sees it in
                    // reverse order afterwards.
                    SaveTempDataToExcel(tempDataPath, dataList);
                    Dictionary<string, string> needContentDic = GetContentFromExcel(saveAsPath, tagPositionDic);

                    //第二步，创建检测报告
                    CreateNewWordWithContent(analyzeSettingModel, needContentDic, bitmapList, newPath, newCode);

                    // The Word step reverses only a copy, so bitmapList is still in the caller's
                    // order for the even/odd file naming here.
                    SaveAllImage(bitmapList, newPath, newCode);
                }
            }
        }
        #endregion

        #region 按照放大倍数修改单播
        /// <summary>
        /// 按照放大倍数修改单播
        /// </summary>
        /// <param name="oldBit"></param>
        /// <returns></returns>
        private static Bitmap GetFixedMultipleBitmap(Bitmap oldBit, double pointPitch, double unitLength, decimal gainMultiple)
        {
            // A zero pointPitch returns the input bitmap itself. Otherwise, when both sides exceed
            // 1 pixel, a new bitmap of the same size is drawn as a pixel-for-pixel copy.
            if (pointPitch == 0) return oldBit;

            int picW = oldBit.Width;
            int picH = oldBit.Height;

            int newPicW = 0;
            int newPicH = 0;

            // Images with a side of 1 pixel or less are also returned unchanged.
            if (picW <= 1 || picH <= 1) return oldBit;

            Bitmap newBit = new Bitmap(picW, picH);

            Graphics graphic = Graphics.FromImage(newBit);
            graphic.DrawImage(oldBit, new Rectangle(0, 0, picW, picH), new Rectangle(0, 0, picW, picH), GraphicsUnit.Pixel);
            return newBit;
        }
        #endregion

        #region 数字转字母
        //数字转字母
        private static string NunToChar(int number)
        {
            int numVal = number;
            // Maps 65–90 to the single ASCII character with that code, so 65 gives "A" and 90
            // gives "Z". Any other number yields a fixed message string instead of a letter.
            if (numVal >= 65 && numVal <= 90) //数字在65~90范围内
            {
                ASCIIEncoding asciiEncoding = new ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)number };
                return asciiEncoding.GetString(byteArray); //按照ASC码的对应关系，返回该数值对应的字母
            }
            else
            {
                return "数字不在转换范围内"; //当数字不在65~90时返回
            }
        }
        #endregion

        #region 插入图片到excel
        public static void InsertPicture(RectangleF rng, Excel._Worksheet sheet, string PicturePath, string dictPath, Dictionary<string, string> pNames)
        {
            try
            {
                // The picture is placed at, and sized to, rng, which SaveAsExcelWithModule takes
                // from the bounds of a template picture.
                float rngLeft = rng.Left;//a1单元格x坐标
                float rngTop = rng.Top;//a1单元格y坐标
                float rngHeight = rng.Height;//a1单元格高度
                float rngWeight = rng.Width;//a1单元格宽度

                sheet.Shapes.AddPicture(PicturePath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue, rngLeft, rngTop, rngWeight, rngHeight);

                // The last item in the sheet's Pictures is taken as the one just added. It is
                // renamed to the pNames entry for the file name without folder and ".jpg", so a
                // file p1.jpg in dictPath looks up "p1".
                Excel.Pictures pictures = sheet.Pictures(Missing.Value);

                string fileName = PicturePath.Replace(dictPath + "\\", string.Empty);

                string name = fileName.Replace(".jpg", string.Empty);
                if (pictures.Count > 0)
                {
                    Excel.Picture pic = pictures.Item(pictures.Count) as Excel.Picture;
                    string picName;
                    pNames.TryGetValue(name, out picName);
                    pic.Name = picName;
                }
            }
            catch (Exception EX)
            {
                // Any failure, including a null pNames, is shown in a message box and not passed
                // on, so the caller goes on with the next file.
                System.Windows.Forms.MessageBox.Show(string.Concat("错误：", EX.Message));
            }
        }
        #endregion

        #region 保留公式再次保存
        /// <summary>
        /// 保留公式再次保存
        /// </summary>
        /// <param name="excelModulePath"></param>
        /// <param name="saveAsPath"></param>
        /// <returns></returns>
        public static bool SaveAsExcelWithModule(string excelModulePath, string saveAsPath, List<List<string>> contentList, string dictPath = null, Dictionary<string, string> pNames = null, List<List<string>> content2List = null)
        {
            try
            {
                // Workbooks.Add with a path creates a new workbook based on the template file, so
                // the template itself is not modified.
                m_excel = new Excel.Application(); //ApplicationClass
                m_workbook = m_excel.Workbooks.Add(excelModulePath); //新建一个工作簿
                // Sheet 2 receives contentList and sheet 1 holds the pictures, so the template
                // needs at least these two sheets.
                m_worksheet = m_workbook.Sheets[2];
                Excel.Worksheet sheet = m_workbook.Sheets[1];

                if (content2List != null)
                {
                    // A third sheet is added after sheet 2 when missing. content2List and
                    // calipersTable both go to sheet 3, each starting at cell A1.
                    if (m_workbook.Sheets.Count < 3)
                    {
                        m_workbook.Sheets.Add(System.Reflection.Missing.Value, m_worksheet, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                    }
                    m2_worksheet = m_workbook.Sheets[3];
                    AddTableToExcelSheet(m2_worksheet, 1, 1, content2List);
                }

                if (dictPath != null)
                {
                    // The name and bounds of each picture on sheet 1 are recorded, then all of
                    // those pictures are deleted.
                    Excel.Pictures pictures = sheet.Pictures(Missing.Value);
                    Dictionary<string, RectangleF> pDic = new Dictionary<string, RectangleF>();
                    for (int i = 1; i <= pictures.Count; i++)
                    {
                        Excel.Picture pic = pictures.Item(i) as Excel.Picture;
                        // A repeated picture name makes Dictionary.Add throw, which ends the
                        // method with false.
                        pDic.Add(pic.Name, new RectangleF((float)pic.Left, (float)pic.Top, (float)pic.Width, (float)pic.Height));
                    }
                    pictures.Delete();
                    // Every entry in dictPath is inserted, whatever its extension, at the bounds
                    // stored under its name without ".jpg". An entry with no matching picture gets
                    // an empty RectangleF, that is zero position and size.
                    foreach (string path in Directory.GetFileSystemEntries(dictPath))
                    {
                        string fileName = path.Replace(dictPath+"\\", string.Empty);

                        string name = fileName.Replace(".jpg", string.Empty);
                        RectangleF newRect;
                        pDic.TryGetValue(name, out newRect);
                        InsertPicture(newRect, sheet, path, dictPath, pNames);
                    }
                }
                if (calipersTable != null)
                {
                    if (m_workbook.Sheets.Count < 3)
                    {
                        m_workbook.Sheets.Add(System.Reflection.Missing.Value, m_worksheet, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                    }
                    m3_worksheet = m_workbook.Sheets[3];
                    m3_worksheet.Name = "feret all";
                    AddExportCalipersSheet(m3_worksheet, calipersTable);
                    // Reset so the table is written only once.
                    calipersTable = null;
                }
                // An empty contentList writes nothing. A null one throws, and the method returns
                // false.
                AddTableToExcelSheet(m_worksheet, 1, 1, contentList);

                // Saving through the worksheet writes the whole workbook; the Close(false) that
                // follows does not save again.
                m_worksheet.SaveAs(saveAsPath,missing, missing, missing, missing, missing, missing, missing, missing, missing);


                #region 关闭Excel文件=================
                if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                //退出Excel
                m_excel.Application.Quit();
                Kill(m_excel);
                #endregion
                m_worksheet = null;
                m2_worksheet = null;
                m_workbook = null;
                m_excel = null;
            }
            catch (Exception ex)
            {
                // Any failure shuts Excel down the same way and reports false instead of throwing.
                if (m_excel != null)
                {
                    #region 关闭Excel文件=================
                    if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                    //退出Excel
                    m_excel.Application.Quit();
                    Kill(m_excel);
                    #endregion
                }
                m_worksheet = null;
                m2_worksheet = null;
                m_workbook = null;
                m_excel = null;
                return false;
            }

            return true;
        }
        #endregion

        #region 暂存数据保存到excel
        public static bool SaveTempDataToExcel(string savePath, List<ExportProjectModel> dataList)
        {
            // A null or empty list writes nothing and returns false.
            if (dataList != null && dataList.Count > 0)
            {
                // The reversal is in place and visible to the caller. Each new sheet is added
                // before the active sheet and then taken as Sheets[1], so items A, B, C are
                // processed as C, B, A and end up as sheets A, B, C from left to right.
                dataList.Reverse();
                try
                {
                    m_excel = new Excel.Application();
                    // The first item reuses the workbook's existing first sheet; every later item
                    // adds one.
                    m_workbook = m_excel.Workbooks.Add(true);//新建一个工作簿
                    int num = 0;
                    foreach (ExportProjectModel epm in dataList)
                    {
                        if (num != 0)
                        {
                            m_workbook.Sheets.Add(Type.Missing, Type.Missing, Missing.Value, Missing.Value);
                        }
                        m_worksheet = m_workbook.Sheets[1]; //Worksheet 
                        string picName = epm.picName;
                        // The sheet is named after the picture name without its last extension, so
                        // "a.b.jpg" gives "a.b".
                        if (picName.LastIndexOf(".") != -1) picName = picName.Remove(picName.LastIndexOf("."));
                        Exception e = null;
                        // If Excel rejects the name, for example because it is too long or already
                        // used, the last character is dropped and the name is retried. Once
                        // nothing is left the last error is rethrown, and the outer catch returns
                        // false.
                        do
                        {
                            try
                            {
                                e = null;
                                m_worksheet.Name = picName;
                            }
                            catch (Exception ex)
                            {
                                e = ex;
                                picName = picName.Remove(picName.Length - 1);
                            }
                            if (picName.Length <= 0) throw e;
                        } while (e != null);

                        AddTableToExcelSheet(m_worksheet, 1, 1, epm.dataList);
                        num++;
                    }
                    // All sheets are saved together as one workbook at savePath.
                    m_worksheet.SaveAs(savePath, missing, missing, missing, missing, missing, missing, missing, missing, missing);


                    #region 关闭Excel文件=================
                    if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                    //退出Excel
                    m_excel.Application.Quit();
                    Kill(m_excel);
                    #endregion

                    m_worksheet = null;

                    m_workbook = null;
                    m_excel = null;
                }
                catch (Exception ex)
                {
                    if (m_excel != null)
                    {
                        #region 关闭Excel文件=================
                        if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                        //退出Excel
                        m_excel.Application.Quit();
                        Kill(m_excel);
                        #endregion
                    }
                    m_worksheet = null;

                    m_workbook = null;
                    m_excel = null;
                    return false;
                }
                return true;
            }
            return false;
        }
        #endregion

        #region ExcelSheet添加一个元素
        public static void AddContentToExcelSheet(Excel.Worksheet worksheet, int x, int y, string content)
        {
            // x is the row and y the column, both 1-based as in Excel.
            worksheet.Cells[x, y] = content; //添加一个单元格
        }
        #endregion

        #region ExcelSheet添加一个表
        public static void AddTableToExcelSheet(Excel.Worksheet worksheet, int x, int y, List<List<string>> contentList)
        {
            // List row i goes to Excel row i and item j to column j, starting from index x and y;
            // every caller in this class passes 1, 1. An empty row leaves its Excel row blank, and
            // rows may differ in length. Example: [["a","b"],["c"]] fills A1, B1 and A2.
            if (contentList.Count > 0)
            {
                for (int i = x; i <= contentList.Count; i++)
                {
                    List<string> rowList = contentList[i-1];
                    if (rowList.Count > 0)
                    {
                        for (int j = y; j <= rowList.Count; j++)
                        {
                            worksheet.Cells[i, j] = rowList[j - 1];
                        }
                    }
                }
            }
        }
        #endregion

        #region 测径添加报告或者导出
        public static void AddExportCalipersSheet(Excel.Worksheet worksheet, DataTable calipersTable)
        {
            // Column names form row 1 and the data start in row 2, written as ToString text. A
            // table with no rows writes nothing, not even the header.
            if (calipersTable.Rows.Count > 0)
            {
                for (int i = 0; i < calipersTable.Columns.Count; i++)
                {
                    worksheet.Cells[1, i + 1] = calipersTable.Columns[i].ColumnName;
                }
                for (int i = 0; i < calipersTable.Rows.Count; i++)
                {
                    for (int j = 0; j < calipersTable.Columns.Count; j++)
                    {
                        worksheet.Cells[i + 2, j + 1] = calipersTable.Rows[i][j].ToString();
                    }
                }
            }
        }
        #endregion

        #region 获取Excel公式中的数
        public static Dictionary<string, string> GetContentFromExcel(string savePath, Dictionary<string, string> tagPositionDic)
        {
            // Returns null when the file is missing, no tag map is given, or Excel fails.
            if (!File.Exists(savePath) || tagPositionDic == null) return null;

            try
            {
                Dictionary<string, string> needContentDic = new Dictionary<string, string>();

                m_excel = new Excel.Application(); //ApplicationClass
                // The saved file is opened as a template copy, so it is read without being
                // changed. Only its first sheet is used.
                m_workbook = m_excel.Workbooks.Add(savePath); //新建一个工作簿
                m_worksheet = m_workbook.Sheets[1];

                foreach (KeyValuePair<string, string> kv in tagPositionDic)
                {
                    // Each map value is a cell address such as "B3". The value read is the cell's
                    // computed result; an empty cell yields "" and any other value its
                    // Convert.ToString text.
                    dynamic value = m_worksheet.get_Range(kv.Value).get_Value(Excel.XlRangeValueDataType.xlRangeValueDefault);
                    string newV = value == null ? "" : Convert.ToString(value);
                    needContentDic.Add(kv.Key, newV);
                }

                #region 关闭Excel文件=================
                if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                //退出Excel
                m_excel.Application.Quit();
                Kill(m_excel);
                #endregion
                m_worksheet = null;
                m_workbook = null;
                m_excel = null;

                return needContentDic;
            }
            catch (Exception ex)
            {
                if (m_excel != null)
                {
                    #region 关闭Excel文件=================
                    if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                    //退出Excel
                    m_excel.Application.Quit();
                    Kill(m_excel);
                    #endregion
                }
                m_worksheet = null;
                m_workbook = null;
                m_excel = null;

                return null;
            }
        }
        #endregion

        #region CreateNewWordWithContent
        /// <summary>
        /// Copies the Word template to a timestamped .docx in savePath and fills it by bookmark.
        /// Named fields come from analyzeSettingModel, "other" becomes a table, "picture" receives
        /// the bitmaps, and any other bookmark takes the tagValueDic value under its name. Nothing
        /// is made if the template or savePath is missing.
        /// </summary>
        public static void CreateNewWordWithContent(AnalyzeSettingModel analyzeSettingModel, Dictionary<string, string> tagValueDic, List<Bitmap> bitmapList, Double pointPitch, Double unitLength, decimal gainMultiple)
        {
            if (File.Exists(analyzeSettingModel.modulePath) && Directory.Exists(analyzeSettingModel.savePath))
            {
                string path = analyzeSettingModel.savePath + "\\" + analyzeSettingModel.analyzeClassify + DateTime.Now.ToString("yyyyMMddHHmmss") + ".docx";
                if (path.IndexOf("\\\\") != -1)
                {
                    path = path.Replace("\\\\", "\\");
                }
                try
                {
                    // An existing file of the same name is overwritten. A failed copy ends the
                    // method silently.
                    File.Copy(analyzeSettingModel.modulePath, path, true);
                }
                catch (Exception ex)
                {
                    return;
                }
                object filePath = path;
                try
                {
                    m_word = new Word.Application();
                    // Failures from here on close the document unsaved and quit Word, without
                    // reporting anything to the caller.
                    m_doc = m_word.Documents.Open(ref filePath,//文件名referoffice的对象 
                        ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                    foreach (Word.Bookmark bm in m_doc.Bookmarks)
                    {
                        #region
                        if (bm.Name == "itemNumber")
                        {
                            bm.Range.Text = analyzeSettingModel.itemNumber;
                        }
                        else if (bm.Name == "ratingDate")
                        {
                            // In this format string "/" stands for the current culture's date
                            // separator.
                            bm.Range.Text = analyzeSettingModel.ratingDate.ToString("yyyy/MM/dd");
                        }
                        else if (bm.Name == "inspectionPerson")
                        {
                            bm.Range.Text = analyzeSettingModel.inspectionPerson;
                        }
                        else if (bm.Name == "contact")
                        {
                            bm.Range.Text = analyzeSettingModel.contact;
                        }
                        else if (bm.Name == "inspectionDepartment")
                        {
                            bm.Range.Text = analyzeSettingModel.inspectionDepartment;
                        }
                        else if (bm.Name == "inspectionDate")
                        {
                            bm.Range.Text = analyzeSettingModel.inspectionDate.ToString("yyyy/MM/dd");
                        }
                        else if (bm.Name == "other")
                        {
                            if (analyzeSettingModel.otherList != null && analyzeSettingModel.otherList.Count > 0)
                            {
                                // The table sits at the bookmark, with a header row plus one row
                                // per otherList entry, in 2 columns; 3 entries give 4 rows.
                                Word.Table newTable = m_doc.Tables.Add(bm.Range, analyzeSettingModel.otherList.Count + 1, 2, ref missing, ref missing);
                                newTable.Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleThickThinLargeGap;
                                newTable.Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
                                newTable.Cell(1, 1).Range.Text = "名称";
                                newTable.Cell(1, 2).Range.Text = "内容";
                                for (int i = 0; i < analyzeSettingModel.otherList.Count; i++)
                                {
                                    newTable.Cell(2 + i, 1).Range.Text = analyzeSettingModel.otherList[i].name;
                                    newTable.Cell(2 + i, 2).Range.Text = analyzeSettingModel.otherList[i].content;
                                }
                            }

                        }
                        else if (bm.Name == "picture")
                        {
                            if (bitmapList != null && bitmapList.Count > 0)
                            {
                                // Unlike the newPath overload, this reverses the caller's list in
                                // place.
                                bitmapList.Reverse();
                                for (int i = 0; i < bitmapList.Count; i++)
                                {
                                    Bitmap bg = bitmapList[i];
                                    Bitmap bn = GetFixedMultipleBitmap(bg, pointPitch, unitLength, gainMultiple);

                                    int picW = bn.Width;
                                    int picH = bn.Height;

                                    float disW = 0;
                                    float disH = 0;
                                    double magnification = 0; //放大倍数

                                    if (bitmapList[i].Tag != null)
                                    {
                                        // A Tag must hold a boxed double, or the cast throws and
                                        // the document is closed unsaved. Without a Tag, the
                                        // product of unitLength and gainMultiple is used.
                                        magnification = (double)bitmapList[i].Tag;
                                    }
                                    else
                                    {
                                        magnification = (double)unitLength * (double)gainMultiple;
                                    }

                                    double ratio = picW / (picH * 1.0d); // "宽/高的比";

                                    // The shorter side is set from the magnification and the
                                    // longer one from the width/height ratio, which keeps the
                                    // aspect. Example: 400×300 pixels at magnification 2 give disH
                                    // = 28.35·300·2/10000 = 1.701 and disW = 1.701·1.3333 ≈ 2.268.
                                    if (picW <= picH)
                                    {
                                        disW = (float)(28.35 * picW * magnification) / 10000;
                                        disH = (float)(disW / ratio);
                                    }
                                    else
                                    {
                                        disH = (float)(28.35 * picH * magnification) / 10000;
                                        disW = (float)(disH * ratio);
                                    }
                                    // The image passes through the clipboard, replacing what it
                                    // held, so the calling thread must be STA for Clipboard to
                                    // work.
                                    System.Windows.Forms.Clipboard.SetDataObject(bn); //将图片保存到剪切板中
                                    bm.Range.Paste();//从剪切板中粘贴到文档中
                                    // The size is set on the document's first inline shape, which
                                    // is taken to be the image just pasted.
                                    m_doc.InlineShapes[1].Width = disW;
                                    m_doc.InlineShapes[1].Height = disH;
                                }
                            }

                        }
                        else
                        {
                            // Bookmarks with no matching key keep their template text.
                            if (tagValueDic != null && tagValueDic.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> kv in tagValueDic)
                                {
                                    if (bm.Name == kv.Key)
                                    {
                                        bm.Range.Text = kv.Value;
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    // Saved in place before closing, so the copy at path holds the filled report.
                    m_doc.Save();
                    m_doc.Close(true, System.Type.Missing, System.Type.Missing);//关闭当前窗口
                    m_word.Quit(System.Type.Missing, System.Type.Missing, System.Type.Missing);
                }
                catch (Exception ex)
                {
                    if (m_word != null)
                    {
                        if (m_doc != null)
                        {
                            m_doc.Close(false, System.Type.Missing, System.Type.Missing);//关闭当前窗口
                        }
                        m_word.Quit(System.Type.Missing, System.Type.Missing, System.Type.Missing);
                    }
                }
                // Cleared on both success and failure.
                m_doc = null;
                m_word = null;

            }
        }

        /// <summary>
        /// Same as the overload above, but it writes newPath\newCode.docx, needs newPath to exist
        /// and reverses a copy of bitmapList.
        /// </summary>
        public static void CreateNewWordWithContent(AnalyzeSettingModel analyzeSettingModel, Dictionary<string, string> tagValueDic, List<Bitmap> bitmapList, string newPath, string newCode)
        {
            if (File.Exists(analyzeSettingModel.modulePath) && Directory.Exists(newPath))
            {
                string path = newPath + "\\" + newCode + ".docx";
                if (path.IndexOf("\\\\") != -1)
                {
                    path = path.Replace("\\\\", "\\");
                }
                try
                {
                    File.Copy(analyzeSettingModel.modulePath, path, true);
                }
                catch (Exception ex)
                {
                    return;
                }
                object filePath = path;
                try
                {
                    m_word = new Word.Application();
                    m_doc = m_word.Documents.Open(ref filePath,//文件名referoffice的对象 
                        ref missing, ref missing, ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
                    foreach (Word.Bookmark bm in m_doc.Bookmarks)
                    {
                        #region
                        if (bm.Name == "itemNumber")
                        {
                            bm.Range.Text = analyzeSettingModel.itemNumber;
                        }
                        else if (bm.Name == "ratingDate")
                        {
                            bm.Range.Text = analyzeSettingModel.ratingDate.ToString("yyyy/MM/dd");
                        }
                        else if (bm.Name == "inspectionPerson")
                        {
                            bm.Range.Text = analyzeSettingModel.inspectionPerson;
                        }
                        else if (bm.Name == "contact")
                        {
                            bm.Range.Text = analyzeSettingModel.contact;
                        }
                        else if (bm.Name == "inspectionDepartment")
                        {
                            bm.Range.Text = analyzeSettingModel.inspectionDepartment;
                        }
                        else if (bm.Name == "inspectionDate")
                        {
                            bm.Range.Text = analyzeSettingModel.inspectionDate.ToString("yyyy/MM/dd");
                        }
                        else if (bm.Name == "other")
                        {
                            if (analyzeSettingModel.otherList != null && analyzeSettingModel.otherList.Count > 0)
                            {
                                Word.Table newTable = m_doc.Tables.Add(bm.Range, analyzeSettingModel.otherList.Count + 1, 2, ref missing, ref missing);
                                newTable.Borders.OutsideLineStyle = Word.WdLineStyle.wdLineStyleThickThinLargeGap;
                                newTable.Borders.InsideLineStyle = Word.WdLineStyle.wdLineStyleSingle;
                                newTable.Cell(1, 1).Range.Text = "名称";
                                newTable.Cell(1, 2).Range.Text = "内容";
                                for (int i = 0; i < analyzeSettingModel.otherList.Count; i++)
                                {
                                    newTable.Cell(2 + i, 1).Range.Text = analyzeSettingModel.otherList[i].name;
                                    newTable.Cell(2 + i, 2).Range.Text = analyzeSettingModel.otherList[i].content;
                                }
                            }
                        }
                        else if (bm.Name == "picture")
                        {
                            if (bitmapList != null && bitmapList.Count > 0)
                            {
                                // A reversed copy is used here, so the caller's list keeps the
                                // alternating order that SaveAllImage relies on.
                                bitmapList = new List<Bitmap>(bitmapList);
                                bitmapList.Reverse();
                                for (int i = 0; i < bitmapList.Count; i++)
                                {
                                    Bitmap bg = bitmapList[i];
                                    double x1 = 0;
                                    double x2 = 0;
                                    decimal x3 = 0;
                                    // A pointPitch of 0 makes GetFixedMultipleBitmap return bg
                                    // itself, so the images are pasted unchanged.
                                    Bitmap bn = GetFixedMultipleBitmap(bg, x1, x2, x3);

                                    int picW = bn.Width;
                                    int picH = bn.Height;

                                    float disW = 0;
                                    float disH = 0;
                                    double magnification = 0;//放大倍数

                                    // The size comes from the Tag magnification, as in the other
                                    // overload.
                                    if (bitmapList[i].Tag != null)
                                    {
                                        magnification = (double)bitmapList[i].Tag;
                                    }
                                    else
                                    {
                                        magnification = x2 * (double)x3;
                                    }

                                    double ratio = picW / (picH * 1.0d);// "宽/高的比";

                                    if (picW <= picH)
                                    {
                                        disW = (float)(28.35 * picW * magnification) / 10000;
                                        disH = (float)(disW / ratio);
                                    }
                                    else
                                    {
                                        disH = (float)(28.35 * picH * magnification) / 10000;
                                        disW = (float)(disH * ratio);
                                    }
                                    System.Windows.Forms.Clipboard.SetDataObject(bn);//将图片保存到剪切板中
                                    bm.Range.Paste();//从剪切板中粘贴到文档中
                                    m_doc.InlineShapes[1].Width = disW;
                                    m_doc.InlineShapes[1].Height = disH;
                                }
                            }
                        }
                        else
                        {
                            if (tagValueDic != null && tagValueDic.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> kv in tagValueDic)
                                {
                                    if (bm.Name == kv.Key)
                                    {
                                        bm.Range.Text = kv.Value;
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    m_doc.Save();
                    m_doc.Close(true, System.Type.Missing, System.Type.Missing);//关闭当前窗口
                    m_word.Quit(System.Type.Missing, System.Type.Missing, System.Type.Missing);
                }
                catch (Exception ex)
                {
                    if (m_word != null)
                    {
                        if (m_doc != null)
                        {
                            m_doc.Close(false, System.Type.Missing, System.Type.Missing);//关闭当前窗口
                        }
                        m_word.Quit(System.Type.Missing, System.Type.Missing, System.Type.Missing);
                    }
                }
                m_doc = null;
                m_word = null;

            }
        }
        #endregion

        #region 完全关闭Excel
        /// <summary>
        /// 完全关闭Excel
        /// </summary>
        /// <param name="excel"></param>
        public static void Kill(Excel.Application excel)
        {
            // Hwnd is Excel's main window handle, and the process that owns that window is looked
            // up and killed. If that process has already ended, GetProcessById throws
            // ArgumentException.
            IntPtr t = new IntPtr(excel.Hwnd);   //得到这个句柄，具体作用是得到这块内存入口

            int k = 0;

            GetWindowThreadProcessId(t, out k);   //得到本进程唯一标志k

            System.Diagnostics.Process p = System.Diagnostics.Process.GetProcessById(k);   //得到对进程k的引用

            p.Kill();     //关闭进程k
        }
        #endregion

        #region Excel位转坐标
        //Excel位置转坐标
        public static System.Drawing.Point ExcelRangeToCell(string cell_positon)
        {
            // Digits are stripped to get the column letters and letters are stripped to get the
            // row. The letters are then read in base 26 with A=1. Example: "B12" gives Point(2,
            // 12), and "AA3" gives 1·26+1 = 27, so Point(27, 3), with X the column and Y the row.
            string cell_X = System.Text.RegularExpressions.Regex.Replace(cell_positon, "[0-9]", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase).ToUpper();
            string cell_Y = System.Text.RegularExpressions.Regex.Replace(cell_positon, "[A-Z]", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase).ToUpper();


            // Input with no letters returns (0, 0). Letters with no digits make
            // Convert.ToInt32("") throw FormatException.
            if (!System.Text.RegularExpressions.Regex.IsMatch(cell_X.ToUpper(), "[A-Z]+"))
                return new Point(0, 0);
            else
            {
                int result = 0;
                char[] chars = cell_X.ToUpper().ToCharArray();
                for (int i = 0; i < chars.Length; i++)
                    result += (chars[i] - 'A' + 1) * (int)Math.Pow(26, chars.Length - i - 1);
                return new Point(result, Convert.ToInt32(cell_Y));
            }
        }
        #endregion

        #region 保存数据到excel
        /// <summary>
        /// Template may be anything Workbooks.Add accepts, such as a file path or an XlWBATemplate
        /// value.
        /// </summary>
        public static bool SaveDataToExcel(object Template, string saveAsPath, List<List<List<string>>> sheets)
        {
            try
            {
                m_excel = new Excel.Application();
                m_workbook = m_excel.Workbooks.Add(Template);
                for (int i = 0; i < sheets.Count; i++)
                {
                    List<List<string>> contentsList = sheets[i];
                    // When the workbook has too few sheets, one is appended at the end, so
                    // sheets[i] always lands on sheet i+1. Example: a one-sheet template and three
                    // lists reuse sheet 1 and add sheets 2 and 3.
                    if (m_workbook.Sheets.Count <= i)
                    {
                        m_workbook.Worksheets.Add(After: m_workbook.Sheets[m_workbook.Sheets.Count]);//Sheets的Count属性可以获取当前表中sheet数量   
                    }
                    m_worksheet = m_workbook.Sheets[i + 1];

                    AddTableToExcelSheet(m_worksheet, 1, 1, contentsList);
                }
                m_workbook.SaveAs(saveAsPath, missing, missing, missing, missing, missing, Excel.XlSaveAsAccessMode.xlExclusive, missing, missing, missing, System.Type.Missing, System.Type.Missing);
            }
            catch (Exception ex)
            {
                // Errors go to the caller after the finally block shuts Excel down, so true is
                // returned only after a successful save.
                throw ex;
            }
            finally
            {
                if (m_excel != null)
                {
                    #region 关闭Excel文件=================
                    if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                    //退出Excel
                    m_excel.Application.Quit();
                    Kill(m_excel);
                    #endregion
                }
                m_worksheet = null;
                m_workbook = null;
                m_excel = null;
            }
            return true;
        }

        /// <summary>
        /// Starts from a new workbook that has a single worksheet.
        /// </summary>
        public static bool SaveDataToExcel(string saveAsPath, List<List<List<string>>> sheets)
        {
            return SaveDataToExcel(Excel.XlWBATemplate.xlWBATWorksheet, saveAsPath, sheets);
        }

        //生成内含分析表的完整分析报告
        public static void CreateAnalysisReportInclusion(AnalyzeSettingModel analyzeSettingModel, List<List<List<string>>> sheets, List<Bitmap> bitmapList, Dictionary<string, string> tagPositionDic, Double pointPitch, Double unitLength, decimal gainMultiple)
        {
            // Writes sheets into a copy of the formula template beside the Word template, reads
            // tagged cells from its first sheet (which holds sheets[0]) and fills a timestamped
            // Word report. The workbook name puts a fixed suffix between analyzeClassify and the
            // timestamp.
            string saveAsPath = "";

            string moduleExcelPath = Path.GetDirectoryName(analyzeSettingModel.modulePath) + "\\公式.xlsx";
            if (File.Exists(moduleExcelPath))
            {
                saveAsPath = analyzeSettingModel.savePath + "\\" + analyzeSettingModel.analyzeClassify + "分析" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
                if (saveAsPath.IndexOf("\\\\") != -1)
                {
                    saveAsPath = saveAsPath.Replace("\\\\", "\\");
                }
                // SaveDataToExcel throws rather than return false, so a failure ends this method
                // with that exception and no Word report.
                if (SaveDataToExcel(moduleExcelPath, saveAsPath, sheets))
                {
                    Dictionary<string, string> needContentDic = GetContentFromExcel(saveAsPath, tagPositionDic);
                    CreateNewWordWithContent(analyzeSettingModel, needContentDic, bitmapList, pointPitch, unitLength, gainMultiple);
                }
            }
        }
        #endregion

        #region 导出Excel
        /// <summary>
        /// Writes DataTables through an Excel instance held in locals rather than the shared
        /// fields, and saves the result to path. Errors are rethrown after Excel is closed and its
        /// process killed.
        /// </summary>
        public static void ExportDataToExcel(string path, List<DataTable> datas, bool multiSheet = false)
        {
            Excel.Worksheet worksheet = null;
            Excel.Workbook workbook = null;
            Excel.Workbooks workbooks = null;
            Excel.Application app = null;
            try
            {
                app = new Excel.Application();
                workbooks = app.Workbooks;
                workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                // With multiSheet each table fills its own sheet: the first uses sheet 1 and later
                // ones use newly added sheets.
                if (multiSheet)
                {
                    if (datas != null && datas.Count > 0)
                    {
                        int i = 1;
                        foreach (DataTable dt in datas)
                        {
                            if (i > 1)
                            {
                                worksheet = (Excel.Worksheet)workbook.Worksheets.Add(Missing.Value, Missing.Value,
                                    Missing.Value, Missing.Value);
                            }
                            else
                            {
                                worksheet = (Excel.Worksheet)workbook.Worksheets[1];
                            }
                            i++;
                            // All cells are set to text format before writing, so values such as
                            // numbers with leading zeros keep their typed form.
                            worksheet.Cells.NumberFormat = "@";
                            for (int j = 0; j < dt.Columns.Count; j++)
                            {
                                worksheet.Cells[1, j + 1] = dt.Columns[j].ColumnName;
                            }
                            for (int j = 0; j < dt.Rows.Count; j++)
                            {
                                for (int k = 0; k < dt.Columns.Count; k++)
                                {
                                    worksheet.Cells[j + 2, k + 1] = dt.Rows[j][k].ToString();
                                }
                            }
                        }
                    }
                }
                else
                {
                    workbook = workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                    worksheet = (Excel.Worksheet)workbook.Worksheets[1];
                    // All tables go to one sheet, headers from the first table only and rows
                    // stacked, with m counting the rows written. Example: tables of 3 and 2 rows
                    // fill rows 2–4 and 5–6, and later tables' columns fall under the first
                    // table's headers by position.
                    if (datas != null && datas.Count > 0)
                    {
                        int num = 0;
                        int m = 0;
                        foreach (DataTable dt in datas)
                        {
                            if (num == 0)
                            {
                                for (int j = 0; j < dt.Columns.Count; j++)
                                {
                                    worksheet.Cells[1, j + 1] = dt.Columns[j].ColumnName;
                                }
                                num++;
                            }
                            for (int j = 0; j < dt.Rows.Count; j++)
                            {
                                for (int k = 0; k < dt.Columns.Count; k++)
                                {
                                    worksheet.Cells[m + 2, k + 1] = dt.Rows[j][k].ToString();
                                }
                                m++;
                            }
                        }
                    }
                }
                object missing = Type.Missing;
                // Saved in exclusive access mode; the finally block closes the workbook without
                // saving again.
                workbook.SaveAs(path, missing, missing, missing, missing, missing,
                    Excel.XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, missing);
            }
            catch (Exception e)
            {
                throw;
            }
            finally
            {
                if (app != null)
                {
                    #region 关闭Excel文件=================
                    if (app != null && workbook != null)
                        workbook.Close(false, Type.Missing, Type.Missing);
                    //退出Excel
                    app.Quit();
                    Kill(app);
                    #endregion
                }
            }
        }
        #endregion

        #region 保存所有图片
        /// <summary>
        /// Even indexes are saved as origin-N.jpg and odd ones as newCode-N.jpg, each series
        /// numbered from 1. Example: four bitmaps give origin-1, newCode-1, origin-2 and newCode-2.
        /// </summary>
        public static void SaveAllImage(List<Bitmap> bitList, string newPath, string newCode)
        {
            if (bitList != null && bitList.Count > 0)
            {
                int num = 0;
                int num2 = 0;
                for (int index = 0; index < bitList.Count; index++)
                {
                    string savePath = "";
                    if (index % 2 == 0)
                    {
                        num++;
                        savePath = newPath + "//origin-" + num.ToString() + ".jpg";
                    }
                    else
                    {
                        num2++;
                        savePath = newPath + "/" + newCode + "-" + num2.ToString() + ".jpg";
                    }
                    bitList[index].Save(savePath);
                }
            }
        }
        #endregion

        #region 转换Excel格式
        /// <summary>
        /// Opens path in a hidden Excel and saves it as an Open XML workbook named name in the same
        /// folder. A file that fails to open is skipped silently and false is returned.
        /// </summary>
        public static bool ConvertWorkbook(string path, string name)
        {
            bool isSuccess = false;
            Excel.Application app = new Excel.Application { Visible = false };
            Excel.Workbook workbook = null;
            try
            {
                workbook = app.Workbooks.Open(path, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing);
            }
            catch (Exception ex)
            {
            }
            if (workbook != null)
            {
                workbook.SaveAs(Path.GetDirectoryName(path) + "\\" + name, Excel.XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                workbook.Close(Type.Missing, Type.Missing, Type.Missing);
                isSuccess = true;
            }
            // Excel is quit and its process killed whether or not the conversion happened.
            app.Quit();
            Kill(app);
            return isSuccess;
        }
        #endregion

        #region 替换Excel中的图片
        /// <summary>
        /// Opens one fixed workbook and, for each picture on its first sheet, calls Insert with a
        /// fixed image file. It then saves over the same file, shuts Excel down and returns false
        /// on any error.
        /// </summary>
        public static bool aaaaa()
        {
            try
            {
                m_excel = new Excel.Application();
                m_workbook = m_excel.Workbooks.Open("C:\\Users\\demo\\Desktop\\111.xlsx", Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing);
                m_worksheet = m_workbook.Sheets[2];
                Excel.Worksheet sheet = m_workbook.Sheets[1];
                Excel.Pictures pictures = sheet.Pictures(Type.Missing);
                for (int i = 1; i <= pictures.Count; i++)
                {
                    Excel.Picture pic = pictures.Item(i) as Excel.Picture;
                    Excel.Range topRange = pic.TopLeftCell;
                    Excel.Range bottomRange = pic.BottomRightCell;
                    pictures.Select(pic).Insert("C:\\Users\\demo\\Desktop\\d\\imgbox1.jpg", Type.Missing);
                }
                m_worksheet.SaveAs("C:\\Users\\demo\\Desktop\\111.xlsx", missing, missing, missing, missing, missing, missing, missing, missing, missing);

                #region 关闭Excel文件=================
                if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                //退出Excel
                m_excel.Application.Quit();
                Kill(m_excel);
                #endregion
                m_worksheet = null;
                m_workbook = null;
                m_excel = null;
            }
            catch (Exception ex)
            {
                if (m_excel != null)
                {
                    #region 关闭Excel文件=================
                    if (m_workbook != null) m_workbook.Close(false, Type.Missing, Type.Missing);
                    //退出Excel
                    m_excel.Application.Quit();
                    Kill(m_excel);
                    #endregion
                }
                m_worksheet = null;
                m_workbook = null;
                m_excel = null;
                return false;
            }
            return true;
        }
        #endregion
    }
}
