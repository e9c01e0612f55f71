/*
 * Reads, edits and builds zip packages with SharpZipLib. A package holds images under images/ and
 * two XML descriptors: z-index.xml, which lists picture names, and labelandmeasure.xml, which
 * holds hardware fields. An instance opens the archive in its constructor and keeps the ZipFile,
 * using it to read the XML entries and to update entries in place through BeginUpdate, Add or
 * Delete, and CommitUpdate. GetPicFromZip instead scans the file again with its own stream. The
 * static methods build packages: CompressedZipPackage writes the images and then reopens the
 * archive to add both XML entries; createZip and zip compress a folder tree; decompressionZip
 * extracts entries, with IsInsideDirectory keeping the output inside the target folder.
 */
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using PaintDotNet.Base.Functionodel;
using PaintDotNet.Base.SettingModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PaintDotNet.Base.CommTool
{
    /// <summary>
    /// Each instance works on one archive, chosen when it is constructed.
    /// </summary>
    public class ZipHandleHelper
    {

        /// <summary>
        /// 压缩包路径
        /// </summary>
        public string zipName;
        /// <summary>
        /// This is null when the constructor got a null name, and the XML read and update methods
        /// then return null or false.
        /// </summary>
        private ZipFile zipFile;

        public ZipHandleHelper(string fileName)
        {
            zipName = fileName;
            // The true argument lets ZipFile own the opened file stream.
            if (zipName!=null)
                zipFile = new ZipFile(File.OpenRead(zipName), true);
        }


        /// <summary>
        /// 从zip压缩文件中获取工控机配置文件z-index.xml
        /// </summary>
        /// <returns></returns>
        public ZipXmlModel GetXmlFromZip()
        {
            if (zipFile != null)
            {
                // The name is matched as stored at the archive root, and a missing entry gives
                // null rather than an exception.
                var entry = zipFile.GetEntry("z-index.xml");
                if (entry == null) return null;
                using (var sm = zipFile.GetInputStream(entry))
                {
                    StreamReader r = new StreamReader(sm);
                    var xmlresult = r.ReadToEnd();
                    // A parse failure surfaces as the wrapped Exception from XmlSerializeHelper,
                    // not as null.
                    ZipXmlModel z = XmlSerializeHelper.DESerializer<ZipXmlModel>(xmlresult);
                    r.Dispose();
                    return z;
                }
            }
            else
                return null;
        }


        /// <summary>
        /// 从zip压缩文件中获取前端配置文件
        /// </summary>
        /// <returns></returns>
        public PicConfigModel GetImageXmlFromZip()
        {
            if (zipFile != null)
            {
                // This follows the same flow as GetXmlFromZip, but for the front-end descriptor.
                var entry = zipFile.GetEntry("labelandmeasure.xml");
                if (entry == null) return null;
                using (var sm = zipFile.GetInputStream(entry))
                {
                    StreamReader r = new StreamReader(sm);
                    var xmlresult = r.ReadToEnd();
                    PicConfigModel z = XmlSerializeHelper.DESerializer<PicConfigModel>(xmlresult);
                    r.Dispose();
                    return z;
                }
            }
            else
                return null;
        }

        public Image GetPicFromZip(string picName)
        {
            // Entries are scanned one after another from a fresh read stream, separate from the
            // held ZipFile; the first entry named images/picName is used.
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipName)))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    if (theEntry.Name == "images/" + picName)
                    {
                        long size = theEntry.Size;
                        // The buffer is sized from the uncompressed Size in the entry header.
                        byte[] data = new byte[size];
                        while (true)
                        {
                            size = s.Read(data, 0, data.Length);
                            if (size <= 0)
                            {
                                break;
                            }
                        }

                        MemoryStream memoryStream = new MemoryStream(data);
                        Image image;
                        // The image is copied into a new Bitmap so it no longer depends on
                        // memoryStream, which is disposed right after.
                        using (var sourceImage = Image.FromStream(memoryStream))
                        {
                            image = new Bitmap(sourceImage);
                        }
                        memoryStream.Dispose();
                        return image;
                    }

                }
            }
            // If no entry has the requested name, the result is null.
            return null;
        }

        /// <summary>
        ///  从压缩文件中删除某个图片
        /// </summary>
        /// <param name="picName"></param>
        /// <returns></returns>
        public bool DeletePicFromZip(string picName)
        {
            if (zipFile != null)
            {
                var entry = zipFile.GetEntry("images/" + picName);
                try
                {
                    // Nothing reaches the disk until CommitUpdate, and any exception during the
                    // update returns false instead of propagating.
                    zipFile.BeginUpdate();
                    zipFile.Delete(entry);
                    zipFile.CommitUpdate();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        ///  修改z-index.xml文件
        /// </summary>
        /// <param name="zipXmlModel"></param>
        /// <returns></returns>
        public bool ModifyXmlNodes(ZipXmlModel zipXmlModel)
        {
            if (zipFile != null)
            {
                // The model is serialized before the try block, so a serialization failure throws
                // out of the method instead of returning false.
                string xml = XmlSerializeHelper.XmlSerialize(zipXmlModel);
                try
                {
                    zipFile.BeginUpdate();
                    // Adding under an existing entry name replaces that entry when committed, so
                    // this rewrites z-index.xml.
                    zipFile.Add(new StateDataSource(xml), "z-index.xml");
                    zipFile.CommitUpdate();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// 修改前端xml
        /// </summary>
        /// <param name="picConfigModel"></param>
        /// <returns></returns>
        public bool ModifyLabelAndMeasureXml(PicConfigModel picConfigModel)
        {
            if (zipFile != null)
            {
                // As in ModifyXmlNodes, serialization happens outside the try block and so can
                // throw.
                string xml = XmlSerializeHelper.XmlSerialize(picConfigModel);
                try
                {
                    zipFile.BeginUpdate();
                    // This replaces labelandmeasure.xml in the same way that ModifyXmlNodes
                    // replaces z-index.xml.
                    zipFile.Add(new StateDataSource(xml), "labelandmeasure.xml");
                    zipFile.CommitUpdate();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
                return false;


        }

        /// <summary>
        ///指定目录下的所有图片文件和xml校准文件压缩
        /// </summary>
        /// <param name="imageDirectory">图像文件路径</param>
        /// <returns>压缩文件名</returns>
        public static string CompressedZipPackage(string imageDirectory)
        {
            #region 文件检查

            // A missing folder is treated the same as an empty one.
            string[] fileNames = Directory.Exists(imageDirectory) ? Directory.GetFiles(imageDirectory) : new string[0];

            if (fileNames.Count() == 0)
            {
                MessageBox.Show("拍摄文件夹不存在或没有内容,打包失败");
                return null;
            }

            List<string> picFileNames = new List<string>();
            foreach (var fileName in fileNames)
            {
                try
                {
                    // Every file that isn't .xml counts as a picture, and the comparison is
                    // case-sensitive, so a file ending in .XML is packaged as a picture.
                    if (!Path.GetExtension(fileName).Equals(".xml"))
                    {
                        picFileNames.Add(fileName);
                    }
                }
                catch (Exception)
                {
                }
            }
            // This catches a folder that holds only .xml files, which passed the first check.
            if (picFileNames.Count == 0)
            {
                MessageBox.Show("拍摄文件夹内没有图片文件,打包失败");
                return null;
            }
            #endregion
            ZipXmlModel zipXmlModel = new ZipXmlModel();
            // Picture names are added to this list in the same order their files are written into
            // the archive.
            zipXmlModel.picNameList = new List<ZipXmlModel.PicName>();

            PicConfigModel picConfigModel = new PicConfigModel();
            picConfigModel.hardware = new PicConfigModel.Hardware();
            // The hardware fields get fixed Chinese text labels.
            picConfigModel.hardware.microscope = "显微镜";
            picConfigModel.hardware.objective = "物镜";
            picConfigModel.hardware.magnificationChanger = "变倍器";
            picConfigModel.hardware.exposureTime = "曝光时间";
            if (!Directory.Exists(Application.StartupPath + "\\temp")) Directory.CreateDirectory(Application.StartupPath + "\\temp");
            // The file goes in temp under the startup folder and is named with the time to the
            // second; at 14:05:09 the name ends in -140509.tga, so two packages made in the same
            // second share a path and File.Create overwrites the first.
            string filePath = Application.StartupPath + "\\temp\\图像采集-Z轴扫描-" + DateTime.Now.ToString("HHmmss") + ".tga";

            //创建压缩包
            try
            {
                // The output has a .tga extension but its content is a zip archive.
                using (ZipOutputStream zipOutputStream = new ZipOutputStream(File.Create(filePath)))
                {
                    // This sets compression level 6 on SharpZipLib's scale of 0 to 9.
                    zipOutputStream.SetLevel(6);
                    foreach (var fileName in picFileNames)
                    {
                        ZipXmlModel.PicName item = new ZipXmlModel.PicName();
                        item.name = Path.GetFileName(fileName);
                        zipXmlModel.picNameList.Add(item);
                        using (FileStream streamToZip = File.OpenRead(fileName))
                        {
                            byte[] buffer = new byte[4096];
                            string dir = "";
                            // Images are stored under images/ so GetPicFromZip and
                            // DeletePicFromZip can find them by bare file name.
                            dir = "images/" + Path.GetFileName(fileName);

                            ZipEntry zipEntry = new ZipEntry(dir);
                            zipEntry.DateTime = DateTime.Now;
                            zipOutputStream.PutNextEntry(zipEntry);

                            int count = 0;

                            // Data is copied in 4096-byte blocks; the last Read returns 0, writes
                            // nothing and ends the loop.
                            do
                            {
                                count = streamToZip.Read(buffer, 0, buffer.Length);
                                zipOutputStream.Write(buffer, 0, count);
                            } while (count > 0);

                        }
                    }
                    zipOutputStream.CloseEntry();
                }

                // The finished archive is reopened so both XML entries can be added in one update
                // once the picture list is complete.
                using (ZipFile zipFile = new ZipFile(File.OpenRead(filePath), true))
                {
                    string zIndexXml = XmlSerializeHelper.XmlSerialize(zipXmlModel);
                    string labelAndMeasureXml = XmlSerializeHelper.XmlSerialize(picConfigModel);
                    zipFile.BeginUpdate();
                    zipFile.Add(new StateDataSource(zIndexXml), "z-index.xml");
                    zipFile.Add(new StateDataSource(labelAndMeasureXml), "labelandmeasure.xml");
                    zipFile.CommitUpdate();
                }
            }
            catch (Exception)
            {
                // This deletes the partial package; failure here returns an empty string while the
                // checks above return null, so callers must test for both.
                if (File.Exists(filePath)) File.Delete(filePath);
                MessageBox.Show("打包保存失败");
                return "";
            }

            return filePath;
        }

        /// <summary>
        /// 创建压缩文件
        /// </summary>
        /// <param name="fileName">目标文件</param>
        /// <param name="outFileName">保存路径</param>
        public static void createZip(string fileName, string outFileName)
        {
            // This adds a trailing separator if one is missing; an empty fileName throws
            // IndexOutOfRangeException when indexed.
            if (fileName[fileName.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                fileName = fileName + System.IO.Path.DirectorySeparatorChar;
            ZipOutputStream s = new ZipOutputStream(File.Create(outFileName));
            s.SetLevel(6);
            // The folder is passed as both the start point and staticFile, the base from which
            // every entry name is cut.
            zip(fileName, s, fileName);
            // Finish writes the zip central directory, which must happen before Close.
            s.Finish();
            s.Close();
        }

        /// <summary>
        /// 压缩该目录下面的文件包括目录
        /// </summary>
        /// <param name="strFile">指定目录</param>
        /// <param name="outstream">ZipOutputStream 对象</param>
        /// <param name="staticFile">静态文件路径</param>
        public static void zip(string strFile, ZipOutputStream outstream, string staticFile)
        {
            if (strFile[strFile.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                strFile = strFile + System.IO.Path.DirectorySeparatorChar;
            Crc32 crc = new Crc32();
            // Files and subfolders come back together, and subfolders recurse with the same
            // staticFile so all entry names stay relative to one base.
            string[] filenames = Directory.GetFileSystemEntries(strFile);
            foreach (string file in filenames)//遍历所有文件和目录
            {

                if (Directory.Exists(file))//先当作目录处理如果存在这个目录就递归Copy该目录下面的文件
                {
                    zip(file, outstream, staticFile);
                }

                else // 否则直接压缩文件
                {
                    //打开压缩文件
                    FileStream fs = File.OpenRead(file);
                    // Each file is read into memory in one buffer of its full length.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    // With staticFile C:\data\pics\, the last backslash is the trailing one, so
                    // C:\data\pics\a\b.png becomes the entry name a\b.png.
                    string tempfile = file.Substring(staticFile.LastIndexOf("\\") + 1);
                    ZipEntry entry = new ZipEntry(tempfile);
                    entry.DateTime = DateTime.Now;
                    // Size and Crc are set before PutNextEntry so the entry header already carries
                    // them.
                    entry.Size = fs.Length;
                    fs.Close();
                    crc.Reset();
                    crc.Update(buffer);
                    entry.Crc = crc.Value;
                    outstream.PutNextEntry(entry);

                    outstream.Write(buffer, 0, buffer.Length);
                }
            }
        }
        /// <summary>
        ///  解压缩
        /// </summary>
        /// <param name="TargetFile">目标文件</param>
        /// <param name="fileDir">解压到何处</param>
        /// <returns></returns>
        public static Boolean decompressionZip(string TargetFile, string fileDir)
        {
            String rootFile = "";

            Boolean flag = false;
            //创建文件目录
            try
            {
                ZipInputStream s = new ZipInputStream(File.OpenRead(TargetFile.Trim()));
                ZipEntry theEntry;
                string path = fileDir;
                string rootDir = "";
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // An entry whose name resolves outside fileDir, such as ..\x.txt, is skipped.
                    if (!IsInsideDirectory(fileDir, fileDir + "\\" + theEntry.Name))
                    {
                        continue;
                    }
                    // For an entry a/b/c.png, GetDirectoryName gives a\b and rootDir becomes a\,
                    // the first segment with its separator; for a/c.png both values are a.
                    rootDir = Path.GetDirectoryName(theEntry.Name);
                    if (rootDir.IndexOf("\\") >= 0)
                    {
                        rootDir = rootDir.Substring(0, rootDir.IndexOf("\\") + 1);
                    }
                    string dir = Path.GetDirectoryName(theEntry.Name);
                    string fileName = Path.GetFileName(theEntry.Name);
                    // Any entry with a folder part creates that folder, including folder-only
                    // entries whose fileName is empty.
                    if (dir != "")
                    {
                        path = fileDir + "\\" + dir;
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                    }
                    else if (dir == "" && fileName != "")
                    {
                        path = fileDir;
                        rootFile = fileName;
                    }
                    else if (dir != "" && fileName != "")
                    {
                        if (dir.IndexOf("\\") > 0)
                        {
                            path = fileDir + "\\" + dir;
                        }
                    }
                    // When the entry sits directly in a top-level folder, the path is rebuilt from
                    // fileDir plus that folder.
                    if (dir == rootDir)
                    {
                        path = fileDir + "\\" + rootDir;
                    }
                    //以上为创建文件目录

                    if (fileName != String.Empty)
                    {
                        // The final target path is checked again before anything is written.
                        if (!IsInsideDirectory(fileDir, path + "\\" + fileName))
                        {
                            continue;
                        }
                        // File.Create overwrites any existing file with the same name.
                        FileStream streamWriter = File.Create(path + "\\" + fileName);

                        int size = 2048;
                        byte[] data = new byte[2048];

                        // This copies the current entry in 2048-byte blocks; Read returns 0 at the
                        // end of the entry.
                        while (true)
                        {
                            size = s.Read(data, 0, data.Length);

                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
                s.Close();
                flag = true;
            }
            catch (Exception)
            {
                
            }
            // Any exception, including a damaged archive, gives false, and files already extracted
            // stay on disk.
            return flag;
        }

        private static bool IsInsideDirectory(string baseDir, string target)
        {
            // The base is normalized to exactly one trailing backslash so that C:\out does not
            // match C:\output\x.txt by prefix.
            string basePath = Path.GetFullPath((baseDir ?? "").TrimEnd('\\', '/') + "\\");
            if (!basePath.EndsWith("\\"))
                basePath += "\\";
            string targetPath = Path.GetFullPath(target);
            // The comparison ignores case, as Windows paths do.
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Wraps a string so ZipFile.Add can read it as a stream of UTF-8 bytes.
        /// </summary>
        private class StateDataSource : IStaticDataSource
        {
            private string source;
            public StateDataSource(string source)
            {
                this.source = source;
            }

            public Stream GetSource()
            {
                // A new stream is created on each call, so every read starts at the beginning of
                // the text.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(source);
                MemoryStream memoryStream = new MemoryStream(bytes);
                return memoryStream;
            }
        }

    }
}
