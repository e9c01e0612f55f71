using Microsoft.Office.Interop.Word;

namespace PaintDotNet.Base
{
    /// <summary>
    /// Value type of a parameter. Values are explicit, so a stored integer keeps its meaning if
    /// members are reordered. An unset field of this type reads as Array (0).
    /// </summary>
    public enum Dtryt
    {
        // 类型-数组、整数、小数、数范围、单数、Input、output、选择项、Bool、颜色、选项
        /// <summary>
        /// 数组
        /// </summary>
        Array = 0,
        /// <summary>
        /// 整数
        /// </summary>
        Interger = 1,
        /// <summary>
        /// 小数
        /// </summary>
        Decimal = 2,
        /// <summary>
        /// 数范围
        /// </summary>
        DecimalScope = 3,
        /// <summary>
        /// 单数
        /// </summary>
        Odd = 4,
        /// <summary>
        /// Input
        /// </summary>
        Input = 5,
        /// <summary>
        /// output
        /// </summary>
        Output = 6,
        /// <summary>
        /// 选择项
        /// </summary>
        Choise = 7,
        /// <summary>
        /// Bool
        /// </summary>
        Boolean = 8,
        /// <summary>
        /// 颜色
        /// </summary>
        Color = 9,
        /// <summary>
        /// 字符串选项
        /// </summary>
        ItemString = 10
    }
}
