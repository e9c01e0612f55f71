namespace PaintDotNet.Annotation.Enum
{
    /// <summary>
    /// 测量属性的枚举
    /// </summary>
    public enum MeasureAttributes
    {
        /// <summary> 所有属性</summary>
        ALL                         = 0,
        
        /// <summary> 测量方法</summary>
        MeasureMethod               = 1,        

        /// <summary> 象素到微米的转换单位(中文).Eg.像素</summary>
        MeasureUnitCN               = 2,
        
        /// <summary> 象素到微米的转换单位(英文).Eg.Pixel</summary>
        MeasureUnitEN               = 3,
        
        /// <summary> X方向上的像素</summary>
        PixelStartX                 = 4,
        
        /// <summary> Y方向上的像素</summary>
        PixelStartY                 = 5,

        /// <summary> X方向上的微米</summary>
        PhysicalStartX              = 6,

        /// <summary> Y方向上的微米</summary>
        PhysicalStartY              = 7,

        /// <summary> X方向上的像素</summary>
        PixelLength                 = 8,

        /// <summary> X方向上的微米</summary>
        PhysicalLength              = 9,

        /// <summary> 像素的加权平均值</summary>
        PixelAverageIntercept       = 10,

        /// <summary> 真实大小微米的加权平均值</summary>
        PhysicalAverage             = 11,

        /// <summary> 字段"NumberOfSegments"</summary>
        NumberOfSegments            = 12,

        /// <summary> 子段"PixelDistance"</summary>
        PixelDistance               = 13,
        
        /// <summary> 子段"PhysicalDistance"</summary>
        PhysicalDistance            = 14,

        /// <summary> 像素的平均值</summary>
        PixelAverageDistance        = 15,
        
        /// <summary> 真实大小微米的平均值"</summary>
        PhysicalAverageDistance     = 16,

        /// <summary> 字段"NumberOfEdges"</summary>
        NumberOfEdges               = 17,
        
        /// <summary> 像素积</summary>
        PixelArea                   = 18,
        
        /// <summary> 真实大小微米</summary>
        PhysicalArea                = 19,

        /// <summary> 像素</summary>
        PixelCircumference          = 20,

        /// <summary> 真实大小微米</summary>
        PhysicalCircumference       = 21,
        
        /// <summary> X方向上的像素</summary>
        PixelCenterX                = 22,

        /// <summary> Y方向上的像素</summary>
        PixelCenterY                = 23,

        /// <summary> X方向上的真实大小微米</summary>
        PhysicalCenterX             = 24,

        /// <summary> Y方向上的真实大小微米</summary>
        PhysicalCenterY             = 25,
        
        /// <summary> 像素</summary>
        PixelRadius                 = 26,

        /// <summary> 真实大小微米</summary>
        PhysicalRadius              = 27,
        
        /// <summary> 像素</summary>
        PixelDiameter               = 28,
        
        /// <summary> 真实大小微米</summary>
        PhysicalDiameter            = 29,
        
        /// <summary> 角度</summary>
        Angle                       = 30,
                      
        /// <summary> 平均周长长度</summary>
        PixelArcLength              = 31,
        /// <summary>
        /// No doc comment; by its name, the physical counterpart of PixelArcLength.
        /// </summary>
        PhysicalArcLength           = 32,
        
        /// <summary>
        /// Last member; any new attribute has to take a value above it so stored values keep their
        /// meaning.
        /// </summary>
        FollowLine                  = 33
    }
}
