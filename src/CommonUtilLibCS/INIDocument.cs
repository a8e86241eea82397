using System;
using System.Collections.Generic;
using System.Drawing;

namespace CommonUtilLibCS
{
    /// <summary>
    /// INI text: "[Section]" lines, "Key=Value" lines, ';' comment lines and blank lines. Names
    /// and values are trimmed; section and key names match ignoring case.
    /// </summary>
    public class INIDocument
    {
        private List<string> m_lstSectionNames = new List<string>();
        protected Dictionary<string, Dictionary<string, string>> m_dicSections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Section names in file order.
        /// </summary>
        public string[] SectionNames
        {
            get { return m_lstSectionNames.ToArray(); }
        }

        public void ParseINIData(string strData)
        {
            Dictionary<string, string> dicSection = null;
            foreach (string strRawLine in strData.Split('\n'))
            {
                string strLine = strRawLine.Trim();
                if (strLine.Length == 0 || strLine.StartsWith(";")) continue;

                if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                {
                    string strSection = strLine.Substring(1, strLine.Length - 2).Trim();
                    if (!m_dicSections.TryGetValue(strSection, out dicSection))
                    {
                        dicSection = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        m_dicSections.Add(strSection, dicSection);
                        m_lstSectionNames.Add(strSection);
                    }
                    continue;
                }

                int nPos = strLine.IndexOf('=');
                // Lines before the first section and lines with no '=' are not key lines.
                if (dicSection == null || nPos < 0) continue;
                dicSection[strLine.Substring(0, nPos).Trim()] = strLine.Substring(nPos + 1).Trim();
            }
        }

        /// <summary>
        /// The value as string, Point ("x,y") or Size ("w,h"); defaultValue when the key is
        /// missing.
        /// </summary>
        public T GetValue<T>(string strSection, string strKey, T defaultValue)
        {
            Dictionary<string, string> dicSection;
            string strValue;
            if (!m_dicSections.TryGetValue(strSection, out dicSection) || !dicSection.TryGetValue(strKey, out strValue))
                return defaultValue;

            if (typeof(T) == typeof(Point))
                return (T)(object)CommonUtility.String2Point(strValue);
            if (typeof(T) == typeof(Size))
            {
                Point pt = CommonUtility.String2Point(strValue);
                return (T)(object)new Size(pt.X, pt.Y);
            }
            return (T)(object)strValue;
        }
    }
}
