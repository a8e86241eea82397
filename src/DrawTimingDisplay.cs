/*
 * Shows every image of a resource file at one point for a set number of seconds. Load reads the
 * resource data and hides the display. Setting Visible clears the start tick, so the next Draw
 * starts the countdown. Each visible Draw compares the time now with that first tick and hides
 * itself once the limit has passed. A limit of zero or less keeps the images shown until Visible
 * is cleared. Load must run before a visible Draw, as the loop reads the loaded data.
 */
using System;
using System.Drawing;

using CommonUtilLibCS;
using UIResourceLibCS;


namespace UIDrawingLibCS
{
    /// <summary>
    /// 指定した時間だけ表示を行う。
    /// 
    /// </summary>
    public class DrawTimingDisplay
    {
        // リソースファイル名
        protected ResourceData m_rescImage;
        // 表示イメージがあるフォルダ
        protected string m_strImageDir;
        // セクション名
        protected string m_strSectionName;
        // 最初の表示時間
        protected long m_nFirstTicks = 0;

        // 表示期間(秒)
        protected long m_nDisplayTime;

        // 表示するかどうか
        protected bool m_bVisible = false;

        // 表示位置
        protected Point m_ptLocation;


        /// <summary>
        /// 表示する秒
        /// </summary>
        public int DisplaySencond
        {
            // Seconds; zero or less means no time limit.
            set { m_nDisplayTime = value; }
            get { return (int)m_nDisplayTime; }
        }
        /// <summary>
        /// 表示フラグ
        /// </summary>
        public bool Visible
        {
            // A zero start tick makes the next Draw begin timing afresh.
            set { m_bVisible = value; m_nFirstTicks = 0; }
            get { return m_bVisible; }
        }

        /// <summary>
        /// 表示位置
        /// </summary>
        public Point DrawLocation
        {
            set { m_ptLocation = value; }
        }

        /// <summary>
        /// リソースファイルを読み込む
        /// </summary>
        /// <param name="strRescFileName"></param>
        public void Load(string strRescFileName)
        {
            ResourcesRW rr = new ResourcesRW();
            m_rescImage = rr.LoadFromFile(strRescFileName);
            m_bVisible = false;
        }
        public void Draw(Graphics g)
        {
            if (!m_bVisible) return;
            
            // 現在時刻
            long nCurrTicks = DateTime.Now.Ticks;
            // Zero marks that timing has not started.
            if (m_nFirstTicks == 0)
            {
                m_nFirstTicks = nCurrTicks;
            }  

            // 差分
            long nGap = CommonUtility.Ticks2MilliSecond(m_nFirstTicks, nCurrTicks);

            // 表示判定
            if ((m_nDisplayTime > 0) && (nGap >= (m_nDisplayTime * 1000)))
            {
                // With DisplaySencond 3, this branch runs once the gap reaches 3000 ms. That call
                // draws nothing, and later calls return at the Visible check.
                m_bVisible = false;
                return;
            }

            // 表示
            foreach (RescBase res in m_rescImage)
            {
                // Non-image resources are skipped. Each image is drawn at its own size from the
                // same point, so later images paint over earlier ones.
                if (!(res is RescImage)) continue;

                RescImage rescImage = (RescImage)res;
                Image img = rescImage.Img;
                Rectangle rect = new Rectangle(m_ptLocation, img.Size);
                g.DrawImage(img, rect);
            }

        }
    
    }
}
