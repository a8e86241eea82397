/*
 * Shows a countdown as a sequence of images loaded from a fixed resource file under the settings
 * path, with the remaining seconds written over the image. Load must be called before Start. Start
 * records the start time. Draw, called over and over, maps elapsed whole seconds onto an image
 * index spread across TotalSecond; when the index passes the last image, it stops and raises Over.
 * Pause and Continue keep a paused interval that is subtracted from the elapsed time, and while
 * paused Draw repeats the last image and number.
 */
namespace UIDrawingLibCS
{
    using System;
    using System.Linq;
    using System.Drawing;
    using UIResourceLibCS;
    using CommonUtilLibCS;
    public class DrawCountdown
    {
        private string m_strSettingPath = CommonUtility.GetSettingDataPath();

        protected int m_nTotalSecond;
        protected int m_nImageIndex = 0;
        protected int m_nPassedSecond;
        /// <summary>
        /// Remaining seconds shown in the label; only Draw updates it, and only while playing.
        /// </summary>
        protected long m_nRemainder = 0;
        protected long m_nFirstTicks;
        protected int m_nCurrImage;
        /// <summary>
        /// Together with m_nPauseEndTicks, the difference between them is the total paused time of
        /// the current run.
        /// </summary>
        protected long m_nPauseBeginTicks = 0L;
        protected long m_nPauseEndTicks = 0L;
        protected ResourceData m_rescData;
        protected StatusEnum m_playStatus = StatusEnum.Stop;
        /// <summary>
        /// Fixed draw size; only Location moves it.
        /// </summary>
        protected Size m_szDraw = new Size(156, 150);
        protected Point m_ptLoc;
        protected DrawStringLabel m_lblReminder = new DrawStringLabel();

        public int TotalSecond { get { return m_nTotalSecond; } set { m_nTotalSecond = value; } }
        
        public StatusEnum PlayStatus { get { return m_playStatus; } }

        public event EventHandler Over;
        protected void OnOver()
        {
            if (Over != null) Over(this, new EventArgs());
        }
        
        public enum StatusEnum
        {
            Play,
            Pause,
            Stop
        }     
        
        public Size DrawSize { get { return m_szDraw; } }
        public Point Location { get { return m_ptLoc; } set { m_ptLoc = value; } }
       
        public void Load()
        {
            LoadAniImage();
            // Loading leaves the countdown stopped, so nothing is drawn until Start.
            m_playStatus = StatusEnum.Stop;
            m_nCurrImage = 0;

            m_lblReminder.FontName = "方正卡通简体";
            m_lblReminder.FontSize = 30;
            m_lblReminder.AlignmentHor = StringAlignment.Center;
            m_lblReminder.AlignmentVer = StringAlignment.Center;
        }
        protected void LoadAniImage()
        {
            ResourcesRW rw = new ResourcesRW();
            string strFileName = m_strSettingPath + @"CommonUI\CountDown\CountDown.urs";
            m_rescData = rw.LoadFromFile(strFileName);
        }
        public void Start()
        {
            m_nFirstTicks = DateTime.Now.Ticks;
            m_playStatus = StatusEnum.Play;
            m_nCurrImage = 0;
            // Zeroing both ticks drops paused time left from an earlier run.
            m_nPauseBeginTicks = 0L;
            m_nPauseEndTicks = 0L;
        }
        public void Stop()
        {
            if (m_playStatus == StatusEnum.Stop)
            {
                return;
            }
            // Only the status changes; the times are reset by the next Start.
            m_playStatus = StatusEnum.Stop;
        }
        public void Pause()
        {
            if (m_playStatus != StatusEnum.Play)
            {
                return;
            }
            m_playStatus = StatusEnum.Pause;
            // Backdating the begin tick by the pause time already counted keeps End minus Begin
            // equal to all pauses together. For example, after a 2 s pause, a second pause
            // starting at T sets Begin to T minus 2 s. Continue 3 s later sets End to T plus 3 s,
            // giving 5 s.
            m_nPauseBeginTicks = DateTime.Now.Ticks - (m_nPauseEndTicks - m_nPauseBeginTicks);
        }
        public void Continue()
        {
            if (m_playStatus != StatusEnum.Pause)
            {
                return;
            }
            m_playStatus = StatusEnum.Play;
            m_nPauseEndTicks = DateTime.Now.Ticks;
        }
        public void Draw(Graphics g)
        {
            if (m_playStatus == StatusEnum.Stop)
            {
                return;
            }
            else if (m_playStatus == StatusEnum.Pause) // pause 
            {
                // Repeats the image index and remaining seconds from the last playing Draw.
                DrawCurrent(g);
            }
            else
            {
                long nCurrTicks = DateTime.Now.Ticks;
                // While playing, End minus Begin holds only finished pauses, so all paused time is
                // excluded.
                long nPassTicks = nCurrTicks - m_nFirstTicks - (m_nPauseEndTicks - m_nPauseBeginTicks);
                // Truncates to whole seconds.
                nPassTicks = nPassTicks / TimeSpan.TicksPerSecond;
                // For example, 10 images over 60 s: at 27 s, 4.5 rounds to even as 4. At 57 s, 9.5
                // rounds to 10, which equals the count, so the countdown stops and Over is raised.
                double dblIndex = (1.0 * nPassTicks * m_rescData.Count / m_nTotalSecond);
                m_nImageIndex = (int)Math.Round(dblIndex, 0);
                if (m_nImageIndex >= m_rescData.Count)
                {
                    m_playStatus = StatusEnum.Stop;
                    OnOver();
                    return;
                }
                // For example, TotalSecond 60 at 27 elapsed seconds shows 33.
                m_nRemainder = m_nTotalSecond - nPassTicks;
                DrawCurrent(g);

            }
        }
        protected void DrawCurrent(Graphics g)
        {
            // The index comes from the last playing Draw; if paused before any Draw, it is still
            // 0.
            RescBase rb = m_rescData[m_nImageIndex];
            if (!(rb is RescImage)) return;
            RescImage ri = (RescImage)(rb);
            Image img = ri.Img;
            
            Rectangle rcDraw = new Rectangle(m_ptLoc, m_szDraw);
            g.DrawImage(img, rcDraw);

            m_lblReminder.DrawRectangle = rcDraw;
            m_lblReminder.DrawString = m_nRemainder.ToString() + "秒";
            m_lblReminder.Draw(g);
        }
    }
}
