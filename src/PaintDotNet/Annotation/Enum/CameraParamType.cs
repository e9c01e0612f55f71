/*
 * Enumerates camera parameter categories; every member except Pointer carries a Description
 * attribute whose text matches the member name.
 */
using PaintDotNet.Annotation.Util;
using System.ComponentModel;

namespace PaintDotNet.Annotation.Enum
{

    /// <summary>
    /// 相机参数类型的枚举
    /// </summary>
    public enum CameraParamType
    {
        Pointer,
        //调节
        [Description("Adjust")]
        Adjust,
        //取景框
        [Description("Frame")]
        Frame,
        //通用
        [Description("Common")]
        Common
    }
}
