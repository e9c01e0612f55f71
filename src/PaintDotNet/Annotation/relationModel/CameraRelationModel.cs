using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.relationModel
{
    /// <summary>
    /// 相机绑定的对象关系模型
    /// </summary>
    public class CameraRelationModel
    {
        // 对应数据库绑定表的id
        public int id;                 

        // 参数名称中文
        public string name;

        // 枚举预定义参数类型
        public CameraParamType cameraParamType;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CameraRelationModel()
        {

        }

        /// <summary>
        /// 带参数的构造函数 new对象的时候就填好3个属性
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="cpt"></param>
        public CameraRelationModel(int id, string name, CameraParamType cpt)
        {
            // Fills all three fields at once. The parameterless constructor leaves id 0, name null
            // and cameraParamType at the enum default.
            this.id = id;
            this.name = name;
            this.cameraParamType = cpt;
        }
    }
}
