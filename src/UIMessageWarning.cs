using System.Drawing;
using System.Windows.Forms;
using UIResourceLibCS;
using CommonUtilLibCS;

namespace UIDrawingLibCS
{
    /// <summary>
    /// Warning message screen; the language extension chooses the resource folder.
    /// </summary>
    public class UIMessageWarning : UIMessageBase
    {
        public UIMessageWarning(Size szTable) : base(szTable)
        {
            LanguageExt = m_strLanguageExt;
        }

        /// <summary>
        /// Setting the language extension also points the screen at that language's folder.
        /// </summary>
        public override string LanguageExt
        {
            set
            {
                base.LanguageExt = value;
                m_strRescFileName = "Resources\\UIResource" + m_strLanguageExt + "\\WarningMsg.urs";
            }
        }
    }
}
