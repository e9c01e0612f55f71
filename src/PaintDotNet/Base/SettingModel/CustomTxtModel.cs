/*
 * Three separate lists of single-string entries. Each list stays null until assigned, since no
 * constructor creates them.
 */
using System.Collections.Generic;

namespace PaintDotNet.Base.SettingModel
{
    public class CustomTxtModel
    {
        public List<CustomTxt> customTxts1 { get; set; }

        public List<CustomTxt> customTxts2 { get; set; }

        public List<CustomTxt> customTxts3 { get; set; }

        public class CustomTxt
        {
            public string customT { get; set; }
        }
    }
}
