/*
 * Converts objects to and from XML with XmlSerializer, either through strings or through files.
 * Serializing uses the object's runtime type, while deserializing uses the requested type T and
 * casts the result with as. Every method catches any failure and throws a new Exception with an
 * empty message, keeping the original as InnerException.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace PaintDotNet.Base.CommTool
{
    /// <summary>
    /// XML序列化和反序列化
    /// </summary>
    public static class XmlSerializeHelper
    {

        /// <summary>
        /// XML序列化
        /// </summary>
        /// <param name="obj">对象</param>
        /// <returns>序列化后的XML串</returns>
        public static string XmlSerialize<T>(T obj)
        {
            try
            {
                using (StringWriter sw = new StringWriter())
                {
                    Type xmlTeyp = obj.GetType();
                    // This uses the runtime type rather than T, so a derived instance is written
                    // with its own members; a null obj fails at GetType and is rethrown wrapped.
                    XmlSerializer xz = new XmlSerializer(obj.GetType());
                    xz.Serialize(sw, obj);
                    sw.Close();
                    // A closed StringWriter still keeps its buffer, so ToString returns the full
                    // XML text.
                    return sw.ToString();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("", ex);
            }
        }

        /// <summary>
        /// XML反序列化
        /// </summary>
        /// <param name="strXML">XML文檔</param>
        /// <returns></returns>
        public static T DESerializer<T>(string strXML) where T : class
        {
            try
            {
                using (StringReader sr = new StringReader(strXML))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    // A root element that doesn't match T makes XmlSerializer throw, and that
                    // error reaches the caller wrapped.
                    return serializer.Deserialize(sr) as T;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("", ex);
            }
        }

        /// <summary>
        /// XML保存到文件
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="path">文件路径</param>
        public static void Save<T>(T obj, string path)
        {
            try
            {
                // FileMode.Create truncates any existing file first, so a failure during writing
                // leaves a partial file at path.
                using (FileStream fs = new FileStream(path, FileMode.Create))
                {
                    Type xmlTeyp = obj.GetType();
                    XmlSerializer xz = new XmlSerializer(obj.GetType());
                    xz.Serialize(fs, obj);
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("", ex);
            }
        }

        /// <summary>
        /// 从XML文件反序列化
        /// </summary>
        /// <param name="path">文件路径</param>
        public static T Load<T>(string path) where T : class
        {
            try
            {
                // The file is opened read-only, and a missing file raises FileNotFoundException,
                // which is wrapped below.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    var str = serializer.Deserialize(fs);
                    fs.Close();
                    return str as T;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("", ex);
            }
        }



    }
}
