/*
 * A named parameter node that can nest. It carries a type tag, a key, a current value, a spare
 * initialValue slot, child entries in lists and choiseList, and an optional parentsArgs link
 * upward. When parentsArgs is set, code can walk the tree both down and up.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Base
{
    //201606131110【泛型传参通用枚举对象类型】
    [Serializable]
    public class Args
    {
        //参数类型
        private Dtryt type;
        public Dtryt Type { get { return type; } set { type = value; } }
        //字典【作为list集合的判断条件,例如【微晶自动识别-区域定位特征线检测-图层】key为：maskID】
        public string key;
        /// <summary>
        /// The public field and its property share one storage slot, so a write through either is
        /// seen by both.
        /// </summary>
        public string Key { get { return key; } set { key = value; } }
        //临时初始值备份
        public object initialValue;
        //当前初始值
        public object value;
        //参数名称
        public string name;
        public string Name { get { return name; } set { name = value; } }
        //参数值
        public object Value { get { return this.value; } set { this.value = value; } }
        //当前组合条件(从整体视角看,这个对象不但可以包含单个真值,还可以包含方法引用;当在方法引用的情况下时,参数集的参数值是方法执行所需要的传入参数值)
        public List<Args> lists = new List<Args>();
        public List<Args> Lists { get { return lists; } set { lists = value; } }
        //选择集合
        public List<Args> choiseList = new List<Args>();
        //该对象的父集引用(这个变量设计的巧妙之处在于能使得当前对象永远能得到参数所有的枚举变量)
        public Args parentsArgs;
    }
}
