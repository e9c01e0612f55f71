/*
 * Builds a file name from the naming pattern in a ConfigModel. GetNameFromXml stores the model,
 * name and gain in static fields, then the pattern is cut into %-tokens and each token is replaced
 * by a value, or the name falls back to "pic" plus the padded running number. The other methods
 * read those static fields, so the fields must be set by GetNameFromXml before any of them runs.
 */
using PaintDotNet.Base.SettingModel;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Base.CommTool
{
    /// <summary>
    /// 命名规则
    /// </summary>
    public static class NamingRuleHelper
    {
        /// <summary>
        /// Every token starts with this character, and the pattern is cut at each occurrence of it.
        /// </summary>
        private const char _rule_key = '%';
        private const string namePre = "pic";

        /// <summary>
        /// A token matches only when its whole segment equals one of these strings exactly, so "%T"
        /// with no digit, or "%Pabc", matches none of them and adds nothing to the name.
        /// </summary>
        private const string _rule_prefix = "%P";
        private const string _rule_number = "%I";
        private const string _rule_hour = "%h";
        private const string _rule_minute = "%m";
        private const string _rule_second = "%s";
        private const string _rule_year = "%Y";
        private const string _rule_month = "%M";
        private const string _rule_day = "%D";
        private const string _rule_guid = "%G";
        private const string _rule_computer = "%U";
        private const string _rule_name = "%N";
        private const string _rule_gain = "%E";
        private const string _rule_txt_1 = "%T1";
        private const string _rule_txt_2 = "%T2";
        private const string _rule_txt_3 = "%T3";
        private const string _rule_z_1 = "%Z1";
        private const string _rule_z_2 = "%Z2";

        /// <summary>
        /// Replaced on each call that has a non-null model; when the model is null, it keeps
        /// whatever an earlier call stored.
        /// </summary>
        private static ConfigModel configModel;

        //名称
        private static string ruleName;

        //增益
        private static string ruleGain;

        /// <summary>
        /// 获取名称
        /// </summary>
        /// <param name="ruleName">名称</param>
        /// <param name="ruleGain">增益</param>
        /// <returns></returns>
        public static string GetNameFromXml(ConfigModel model,
            string ruleName, string ruleGain)
        {
            string name = "";

            // These are stored in the static fields, not passed along, because JointToName reads
            // them when it reaches %N and %E.
            NamingRuleHelper.ruleName = ruleName;
            NamingRuleHelper.ruleGain = ruleGain;

            if (model != null)
            {
                configModel = model;
                // Without any '%' there are no tokens to replace, so the fallback "pic" plus the
                // padded number is used instead.
                if (!string.IsNullOrEmpty(configModel.NameFormat)
                    && configModel.NameFormat.IndexOf(_rule_key) != -1)
                {
                    name = SplitStringToRuleList();
                }
                else
                {
                    name = namePre + GetContinueNum();
                }
            }
            else
            {
                // A null model gives plain "pic" with no number, since GetContinueNum needs the
                // model.
                name = namePre;
            }

            return name;
        }

        /// <summary>
        /// 将命名规则以%做分割
        /// t%Zy2023-01-22-12_59_44
        /// </summary>
        /// <returns></returns>
        private static string SplitStringToRuleList()
        {
            //每个%的位置
            List<int> rulePosition = new List<int>();

            int index = 0;

            // Records the index of every '%'; for "%P%I%Y" the list is 0, 2, 4.
            foreach (var item in configModel.NameFormat)
            {
                if (item.Equals(_rule_key))
                {
                    rulePosition.Add(index);
                }
                index++;
            }

            //分割成字符串类表
            if (rulePosition.Count > 0)
            {
                List<string> ruleList = new List<string>();

                // Each segment runs from one '%' up to the next, so "%P%I%Y" becomes "%P", "%I"
                // and "%Y", and any text before the first '%' is dropped.
                for (int i = 0; i < rulePosition.Count; i++)
                {
                    if (i == rulePosition.Count - 1)
                    {
                        // The last segment takes the rest of the string, including any literal
                        // text after the token, which then stops it from matching.
                        ruleList.Add(configModel.NameFormat.Substring(rulePosition[i]));
                    }
                    else
                    {
                        ruleList.Add(
                            configModel.NameFormat.Substring(
                            rulePosition[i],//起始索引
                            rulePosition[i + 1] - rulePosition[i])//长度
                            );
                    }
                }

                return JointToName(ruleList);
            }
            else
            {
                // Not reached from GetNameFromXml, which only calls this method when the pattern
                // holds a '%'.
                return namePre + GetContinueNum();
            }
        }

        /// <summary>
        /// 用规则拼接名称
        /// </summary>
        /// <param name="ruleList">规则列表</param>
        /// <returns></returns>
        private static string JointToName(List<string> ruleList)
        {
            if (ruleList.Count > 0)
            {
                string value = "";

                //拼接名称
                foreach (var item in ruleList)
                {
                    // Segments that match no token are skipped silently, so the result can be
                    // empty.
                    switch (item)
                    {
                        case _rule_prefix:
                            // The prefix is only added when it is set; the text and character
                            // fields below are appended as they are, and a null adds nothing.
                            if (!string.IsNullOrEmpty(configModel.NamePrefix))
                                value += configModel.NamePrefix;
                            break;

                        case _rule_number:
                            value += GetContinueNum();
                            break;
                        //时：分：秒
                        case _rule_hour:
                            // DateTime.Now is read again for each time token, so the hour, minute
                            // and second can come from slightly different moments.
                            value += DateTime.Now.ToString("HH");
                            break;

                        case _rule_minute:
                            value += DateTime.Now.ToString("mm");
                            break;

                        case _rule_second:
                            value += DateTime.Now.ToString("ss");
                            break;
                        //年：月：日
                        case _rule_year:
                            value += DateTime.Now.ToString("yyyy");
                            break;

                        case _rule_month:
                            value += DateTime.Now.ToString("MM");
                            break;

                        case _rule_day:
                            value += DateTime.Now.ToString("dd");
                            break;
                        //GUID
                        case _rule_guid:
                            // A new GUID is made each time, so "%G" gives a different name on
                            // every call.
                            value += Guid.NewGuid().ToString();
                            break;
                        //用户名
                        case _rule_computer:
                            value += Environment.UserName;
                            break;
                        //名称
                        case _rule_name:
                            value += ruleName;
                            break;
                        //增益
                        case _rule_gain:
                            value += ruleGain;
                            break;
                        //文本1-3
                        case _rule_txt_1:
                            value += configModel.Txt1;
                            break;

                        case _rule_txt_2:
                            value += configModel.Txt2;
                            break;

                        case _rule_txt_3:
                            value += configModel.Txt3;
                            break;
                        //字符1-2
                        case _rule_z_1:
                            value += configModel.CharZ1;
                            break;

                        case _rule_z_2:
                            value += configModel.CharZ2;
                            break;
                    }
                }

                return value;
            }
            else
            {
                // Not reached from SplitStringToRuleList, which adds one segment for each '%' it
                // found.
                return namePre + GetContinueNum();
            }
        }

        /// <summary>
        /// 计算连续数字最终返回值
        /// </summary>
        /// <returns></returns>
        private static string GetContinueNum()
        {
            // The running number is only formatted here and is not increased.
            string cNum = configModel.ContinueNum.ToString();
            // Pads with leading zeros up to NumberNum digits. ContinueNum 7 with NumberNum 3 gives
            // "007", and 1234 with NumberNum 3 stays "1234" because the number is never cut short.
            if (configModel.NumberNum > cNum.Length)
            {
                return cNum.PadLeft(configModel.NumberNum, '0');
            }
            else { return cNum; }
        }
    }
}
