/*
 * A single process-wide static width, zero until some code assigns it.
 */
namespace PaintDotNet.Base
{
    public class MarkPointRect
    {
        /// <summary>
        /// 校正点矩形大小
        /// </summary>
        public static int markPointRectWidth;
    }
}
