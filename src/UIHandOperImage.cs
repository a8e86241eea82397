/*
 * Loads wait-animation images and hand images from folders under the settings path when
 * constructed. While DrawWaitImage is true, each Draw call paints the next wait image, centred on
 * WaitImagePosition and cycling through the list. The hand images are loaded, and DrawHandImage
 * and HandPosition are stored, but Draw paints only the wait images.
 */
using System.Collections.Generic;
using System.Drawing;

using CommonUtilLibCS;

namespace UIDrawingLibCS
{
    /// <summary>
    /// ユーザ操作に関連する画像を出力する
    /// 
    /// </summary>
    public class UIHandOperImage
    {
        // 手の平画像大きさ
        public static Size HandImageSize = new Size(40, 40);
        // 処理待ち画像の大きさ
        public static Size WaitImageSize = new Size(60, 60);

        // 処理中画像（画面上で処理中を明示させたいため）
        private int m_nCurrPos;
        /// <summary>
        /// Frames play in the order GetFileList returns the files.
        /// </summary>
        private List<ImageDraw> m_lstWaitImages;

        // 手の平位置画像（ぼやっとした青い丸を出力して、タッチされている部分を明示させたいため）
        private List<ImageDraw> m_lstHandImages;

        // 処理中画像を出力するかどうか
        private bool m_bDrawWaitImage;

        private bool m_bDrawHandImage = true;
        public bool DrawHandImage
        {
            get { return m_bDrawHandImage; }
            set { m_bDrawHandImage = value; }
        }

        // 処理中画像の出力先位置(指で操作する部分)
        private Point m_ptWaitImagePos;
        public Point WaitImagePosition
        {
            set { m_ptWaitImagePos = value; }
        }
        // 手の平画像の出力位置--意味なくなったが・・・
        private Point m_ptHandPos;
        public Point HandPosition
        {
            set { m_ptHandPos = value; }
        }

        /// <summary>
        /// 処理中画像を出力するか判断する
        /// </summary>
        public bool DrawWaitImage
        {
            // Clear also sets this false. m_nCurrPos is kept, so a restart resumes after the last
            // frame shown.
            set { m_bDrawWaitImage = value; } 
        }

        /// <summary>
        /// シーンをクリアさせる
        /// </summary>
        public void Clear()
        {
            m_bDrawWaitImage = false;
        }

        public UIHandOperImage()
        {
           // Resourcesをロードする
            string strPath = CommonUtility.GetSettingDataPath(); 
            // Plain concatenation, so the settings path must end with a separator.
            string strPathWait = strPath + "CommonUI\\Hand_Wait\\";
            // 処理中画像

            List<string> lstFileName = CommonUtility.GetFileList(strPathWait, "*.jpg|*.bmp|*.png");
            m_lstWaitImages = new List<ImageDraw>();
            foreach (string strFileName in lstFileName)
            {
                ImageDraw imgWait = new ImageDraw();
                // A file LoadImage cannot find leaves that entry with no image, so its frame draws
                // nothing.
                imgWait.LoadImage(strFileName);
                m_lstWaitImages.Add(imgWait);
            }
            // Starts at -1 so the first Draw moves to index 0.
            m_nCurrPos = -1;
            m_bDrawWaitImage = false;

            // 手の平画像
            string strPathHand = strPath + "CommonUI\\HandImage\\";
            List<string> lstFileNameHand = CommonUtility.GetFileList(strPathHand, "*.jpg|*.bmp|*.png");
            m_lstHandImages = new List<ImageDraw>();
            foreach (string strFileName in lstFileNameHand)
            {
                ImageDraw imgHand = new ImageDraw();
                imgHand.LoadImage(strFileName);
                m_lstHandImages.Add(imgHand);
            }
            m_bDrawHandImage = true;
        }

        public void Draw(Graphics g)
        {
            if (m_bDrawWaitImage)
            {
                int nCount = m_lstWaitImages.Count;
                // With no wait images nothing is drawn.
                if (nCount <= 0)
                    return;

                m_nCurrPos++;
                // Wraps to the start: with 8 images the index runs 0 to 7 and then back to 0.
                if (m_nCurrPos >= nCount)
                {
                    m_nCurrPos = 0;
                }
                // 描画矩形位置(中央に配置する)
                Point pt = m_ptWaitImagePos;
                // Shifts by half the size to centre it: position (400,300) gives a 60x60 rectangle
                // at (370,270).
                pt.Offset(WaitImageSize.Width / (-2), WaitImageSize.Height / (-2));
                Rectangle rcButton = new Rectangle(pt, WaitImageSize);

                // Sets the rectangle on the shared ImageDraw each time before drawing it.
                m_lstWaitImages[m_nCurrPos].DrawRectangle = rcButton;
                m_lstWaitImages[m_nCurrPos].Draw(g);

            }
        }
    }
}
