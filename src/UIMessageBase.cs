/*
 * Message screen that draws a background image, the base class's buttons and a text label. The
 * base class calls LoadOthers, which takes a copy of the "MessageBG" image from the resource file
 * and lays out the image and label. Their positions pass through the base's ChangePoint and
 * ChangeRectangle. DrawOther paints the background, then the buttons, then the label, so the text
 * sits on top.
 */
using System;
using System.Drawing;

using UIResourceLibCS;
using CommonUtilLibCS;

namespace UIDrawingLibCS
{
    /// <summary>
    /// メッセージ表示画面
    /// </summary>
    public class UIMessageBase : UITableAreaBase
    {
        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        public virtual string LanguageExt
        {
            get { return m_strLanguageExt; }
            set { m_strLanguageExt = value; }
        }
        protected string m_strLanguageExt;

        public UIMessageBase(Size szTable)
        {
            m_szTableSize = szTable;
        }

        // 表示メッセージ番号
        protected int m_nMessageNo;
        public int MessageNo
        {
            get { return m_nMessageNo; }
            set { m_nMessageNo = value; }
        }

        /// <summary>
        /// メッセージ内容
        /// </summary>
        public String MessageText
        {
            // Writes straight into the label, so it works before or after LoadOthers.
            set { m_lblMessage.DrawString = value; }
        }

        /// <summary>
        /// 縦方向の配置を指定する
        /// </summary>
        public StringAlignment TextAlignmentVer
        {
            set { m_lblMessage.AlignmentVer = value; }
        }
        // 背景画像
        protected ImageDraw m_imgMsgBG = new ImageDraw();
        // 表示メッセージ
        protected DrawStringLabel m_lblMessage = new DrawStringLabel();

        protected override void LoadOthers()
        {
            ResourcesRW rr = new ResourcesRW();
            // No empty-name check is made here before loading.
            ResourceData rsdata = rr.LoadFromFile(m_strRescFileName);

            // 画像表示
            Image img = rsdata.GetImage("MessageBG");
            if (img != null)
            {
                // Cloned because rsdata is disposed below; the Image setter clones again. The
                // image is placed at design point (258,52) at its own size.
                m_imgMsgBG.Image = (Image)img.Clone();
                m_imgMsgBG.DrawRectangle = ChangeRectangle(new Rectangle(ChangePoint(new Point(258, 52)), m_imgMsgBG.ImageSize));
            }

            rsdata.Dispose();

            // メッセージを表示する
            m_lblMessage.DrawRectangle = ChangeRectangle(new Rectangle(367, 242, 563, 131));
            m_lblMessage.AlignmentHor = StringAlignment.Near;
            m_lblMessage.AlignmentVer = StringAlignment.Near;
            m_lblMessage.FontSize = 28;
        }

        protected override void DrawOther(Graphics g)
        {
            m_imgMsgBG.Draw(g);

            // Buttons are drawn over the background and under the message text.
            foreach (ButtonDraw btn in m_lstButtons)
            {
                btn.Draw(g);
            }
            m_lblMessage.Draw(g);
        }

    }
}
