/*
 * Plain public fields with no XML attributes, holding ids, a name, a type code, a path, display
 * strings and an in-memory Bitmap for one entry.
 */
namespace PaintDotNet.Base.Functionodel
{
    /// <summary>
    /// 相册栏中的model
    /// </summary>
    public class AtlasModel
    {
        public string id;
        public string parentId;
        public string name;
        public int type;
        public string path;
        public System.Drawing.Bitmap bitmap;
        public string Value;
        public string Zoom;
        public string Dpi;
        public bool dirtyFlag = false;
    }
}
