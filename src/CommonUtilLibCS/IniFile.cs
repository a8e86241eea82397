using System.Collections.Generic;
using System.IO;

namespace CommonUtilLibCS
{
    /// <summary>
    /// An INI file read into an INIDocument. A missing file, section or key gives the default or
    /// an empty dictionary.
    /// </summary>
    public class IniFile : INIDocument
    {
        public IniFile(string strFileName)
        {
            if (CommonUtility.CheckFileExist(strFileName))
            {
                ParseINIData(File.ReadAllText(CommonUtility.LocalPath(strFileName)));
            }
        }

        public string GetString(string strSection, string strKey, string strDefault)
        {
            return GetValue<string>(strSection, strKey, strDefault);
        }

        /// <summary>
        /// The keys and values of a section, in file order.
        /// </summary>
        public Dictionary<string, string> GetSectionValues(string strSection)
        {
            Dictionary<string, string> dicSection;
            if (!m_dicSections.TryGetValue(strSection, out dicSection))
                return new Dictionary<string, string>();
            return dicSection;
        }
    }
}
