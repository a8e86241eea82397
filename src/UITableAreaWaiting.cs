/*
 * Shows a waiting animation on the table area. LoadOthers loads its frames from a fixed folder
 * into a 300x300 design box scaled to the table size, and DrawOther paints it between the
 * background and the buttons.
 */
using System.Drawing;
using System.Windows.Forms;
using UIResourceLibCS;
using CommonUtilLibCS;

namespace UIDrawingLibCS
{
    public class UITableAreaWaiting : UITableAreaBase
    {
        AnimationDraw m_aniWait = new AnimationDraw();

        public UITableAreaWaiting(Size szTable)
        {
            m_szTableSize = szTable;
        }

        #region Override functions
        protected override void LoadOthers()
        {
            string strDir = "Resources\\UICommon\\SubWaiting\\WaitingAnimation";
            // The box is centred horizontally in the design size: 485 + 150 = 635, half of 1270.
            Rectangle rc = new Rectangle(485, 167, 300, 300);

            rc = ChangeRectangle(rc);

            m_aniWait.Load_Direct(strDir, rc);
        }

        protected override void DrawOther(Graphics g)
        {
            m_aniWait.Draw(g);
        }

        #endregion


    }
}
