/*
 * Plays a frame sequence loaded from a resource file, drawing its image entries into
 * DrawRectangle. Draw is called over and over and advances at most one frame per call, once
 * 1000/FPS milliseconds have passed. After the last frame, DoExit hides the animation or rewinds
 * it, depending on DisapearFlag, and raises AnimateOver. Setting Visible back to true, or calling
 * Reset, starts again from the first frame. DrawStatic draws a chosen frame with no timing.
 */
using System.Drawing;
namespace UIDrawingLibCS
{
    using System;
    using CommonUtilLibCS;
    using UIResourceLibCS;
    public class DrawAnimation
    {
        protected ResourceData m_rescData;
        protected int m_nDrawIndex;
        protected bool m_bVisible;
        protected Rectangle m_rcDraw;
        /// <summary>
        /// Ticks of the last frame change; zero means the next Draw call starts the clock.
        /// </summary>
        protected long m_nChangePrevTicks = 0L;

        private Size m_szImage;

        public Rectangle DrawRectangle { get { return m_rcDraw; } set { m_rcDraw = value; } }
        public long FPS { get; set; }
        /// <summary>
        /// True hides the animation when it ends; false loops it from the first frame.
        /// </summary>
        public bool DisapearFlag { get; set; }
        public Size ImageSize { get { return m_szImage; } set { m_szImage = value; } }

        public event EventHandler AnimateOver;
        protected void OnAnimateOver(EventArgs e)
        {
            if (AnimateOver != null) AnimateOver(this, e);
        }

        public DrawAnimation()
        {            
            m_bVisible = true;                        
            FPS = 10;
            DisapearFlag = true;
        }
        public bool Visible { get { return m_bVisible; } set { if (value && !m_bVisible) { Reset(); } m_bVisible = value; } }
        public void Load(string strRescFileName)
        {
            // 1. load from resource file
            ResourcesRW rw = new ResourcesRW();
            m_rescData = rw.LoadFromFile(strRescFileName);
            m_nDrawIndex = 0;
            // The first entry is cast to RescImage for the size, so it must be an image. Later
            // entries of other kinds are only skipped when drawn.
            RescImage rescImgFirst = (RescImage)(m_rescData[0]);
            Image img = rescImgFirst.Img;
            m_szImage = img.Size;           
        }
        public virtual void Draw(Graphics g)
        {
            if (!m_bVisible) return;
            if (m_rescData == null)
            {
                return;
            }
            int nCount = m_rescData.Count;
            if (nCount <= 0) return;
            long nCurrTicks = DateTime.Now.Ticks;
            if (m_nChangePrevTicks == 0L)
            {
                m_nChangePrevTicks = nCurrTicks;
            }
            long nPassedMs = CommonUtility.Ticks2MilliSecond(m_nChangePrevTicks, nCurrTicks);
            // With FPS 10 the gap is 100 ms; integer division makes FPS 3 give 333 ms; zero or
            // negative FPS falls back to 10 ms.
            long nFrameGap = 10;
            if (FPS > 0)
            {
                nFrameGap = 1000 / FPS;
            }
            if (nPassedMs > nFrameGap)
            {
                m_nChangePrevTicks = nCurrTicks;
                m_nDrawIndex++;
            }
            // For example, with 5 entries the index reaches 5. DoExit then hides the animation and
            // Draw returns, or it rewinds the index to 0 so the first frame is drawn in this same
            // call.
            if (m_nDrawIndex >= nCount)
            {
                DoExit();
                if (!m_bVisible) return;
            }
            RescBase rb = m_rescData[m_nDrawIndex];

            // An entry that is not an image leaves that frame blank while timing goes on.
            if (!(rb is RescImage)) return;
            RescImage ri = (RescImage)(rb);
            Image img = ri.Img;           
            g.DrawImage(img, m_rcDraw);
        }
        /// <summary>
        /// Ignores the timer and the current index; an index out of range draws nothing.
        /// </summary>
        public void DrawStatic(Graphics g, int nIdx)
        {
            if (!m_bVisible) return;
            if (m_rescData == null)
            {
                return;
            }
            int nCount = m_rescData.Count;
            if (nCount <= 0) return;
            if (nIdx < 0 || nIdx >= nCount) return;
            RescBase rb = m_rescData[nIdx];
            if (!(rb is RescImage)) return;
            RescImage ri = (RescImage)(rb);
            Image img = ri.Img;
            g.DrawImage(img, m_rcDraw);
        }
        protected virtual void DoExit()
        {
            if (DisapearFlag)
            {
                m_bVisible = false;
            }
            else
            {
                m_nDrawIndex = 0;
            }
            
            OnAnimateOver(new EventArgs());
        }
        /// <summary>
        /// The change tick is not reset, so the first frame can be replaced at once if a gap has
        /// already passed.
        /// </summary>
        public virtual void Reset()
        {
            m_bVisible = true;
            m_nDrawIndex = 0;
        }
        public void Dispose()
        {
            m_rescData.Dispose();
        }
        /// <summary>
        /// Makes the last entry current, so the next advance goes past the end and triggers DoExit.
        /// </summary>
        public void MoveLast()
        {
            int nCount = m_rescData.Count;
            m_nDrawIndex = nCount - 1;
        }
    }
}
