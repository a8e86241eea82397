/*
 * Looks up display strings by key in an ini file picked by a language suffix. Read must run before
 * GetText or GetKey, since they use the IniFile it creates. Both GetText overloads read section
 * "Text", while GetKey returns every value of a named section.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CommonUtilLibCS;

namespace UIDrawingLibCS
{
    /// <summary>
    /// データ言語用のファイル--ini対応
    /// 
    /// 
    /// </summary>
    public class TextLanguage
    {
        private IniFile m_iniConfig;

        /// <summary>
        /// Languageファイルを読み込む
        /// </summary>
        /// <param name="strLanguageExt"></param>
        public void Read(string strLanguageExt)
        {
            // iniに対応
            string strFileName = "Resources\\Config\\TextLang" + strLanguageExt + ".ini";
            // The suffix "_en" gives Resources\Config\TextLang_en.ini. The path is relative, so it
            // resolves against the process's current directory.
            m_iniConfig = new IniFile(strFileName);
        }

        /// <summary>
        /// 翻訳してTextを取得する
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public String GetText(string strKey)
        {
            // A missing key yields the empty string passed as the default.
            string str = m_iniConfig.GetString("Text",strKey, "");

            return str;
        }

        /// <summary>
        /// 翻訳してTextを取得する
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public String GetText(string strKey, params object[] args)
        {
            string strFormat = m_iniConfig.GetString("Text", strKey, "");
            // A missing key gives an empty format and so an empty result. Braces in the stored
            // text must match args, or string.Format throws FormatException.
            string str = string.Format(strFormat, args);
            return str;
        }


        public Dictionary<string,string> GetKey(string strSectionName)
        {
            return m_iniConfig.GetSectionValues(strSectionName);
        }


    }
}
