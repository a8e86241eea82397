/*
 * Animates an image growing from a centre point to a target size over a set duration.
 * RectangleOver must be set first; it gives the centre and a final size 10% larger than the
 * rectangle. Draw is called on each paint and scales the image linearly with elapsed time. Once
 * the duration has passed, it draws the image at full size, resets its clock and raises Appeared.
 */
namespace UIDrawingLibCS
{
    using System;
    using System.Drawing;
    using CommonUtilLibCS;
    public class DrawAppear
    {
        private long m_nDuringMilliSecond = 1000;               
        /// <summary>
        /// Zero means the next Draw call starts the clock.
        /// </summary>
        private long m_nDrawFirstTicks = 0L;
        private Point m_ptCenter = new Point();
        private Size m_szOver = new Size();

        public event EventHandler Appeared;
        protected void OnAppeared()
        {
            if (Appeared != null)
            {
                Appeared(this, new EventArgs());
            }            
        }

    
        public Size MaxSize { get { return m_szOver; } }
        public long DuringMilliSecond { set { m_nDuringMilliSecond = value; } }
        public Rectangle RectangleOver
        {
            set
            {

                Rectangle rcOver = value;
                // For example, (0,0,200,100) gives the centre (100,50) and a final size of
                // 220x110.
                m_ptCenter.X = rcOver.Left + ((int)Math.Round(rcOver.Width / 2d, 0));
                m_ptCenter.Y = rcOver.Top + ((int)Math.Round(rcOver.Height / 2d, 0));
                m_szOver = rcOver.Size;

                m_szOver.Width = m_szOver.Width + (int)Math.Round(m_szOver.Width*0.1,0);
                m_szOver.Height = m_szOver.Height + (int)Math.Round(m_szOver.Height * 0.1, 0);
                 
            }
        }
        public void Draw(Graphics g, Image img)
        {
            long nTicks = DateTime.Now.Ticks;
            if (m_nDrawFirstTicks == 0L)
            {
                m_nDrawFirstTicks = nTicks;
            }
            long nPassed = CommonUtility.Ticks2MilliSecond(m_nDrawFirstTicks, nTicks);
            if (nPassed > m_nDuringMilliSecond)
            {
                Rectangle rcOver = new Rectangle();
                rcOver.X = m_ptCenter.X - (int)Math.Round(m_szOver.Width / 2d, 0);
                rcOver.Y = m_ptCenter.Y - (int)Math.Round(m_szOver.Height / 2d, 0);
                rcOver.Width = m_szOver.Width;
                rcOver.Height = m_szOver.Height; 
                g.DrawImage(img, rcOver);
                // The clock is reset, so a further Draw call starts the growth again from nothing.
                m_nDrawFirstTicks = 0L;
                OnAppeared();
            }
            else
            {
                // For example, at 500 ms of 1000 with a final size of 220x110, the image is drawn
                // at 110x55 from (45,22): 27.5 rounds to 28 under Math.Round's default
                // round-half-to-even.
                double dblWidth = m_szOver.Width * nPassed * 1d / m_nDuringMilliSecond;
                double dblHeight = m_szOver.Height * nPassed * 1d / m_nDuringMilliSecond;
                Size sz = new Size();
                sz.Width = (int)Math.Round(dblWidth, 0);
                sz.Height = (int)Math.Round(dblHeight, 0);

                // Right at the start the size rounds to zero and nothing is drawn.
                if (sz.Width <= 0 || sz.Height <= 0) return;

                Rectangle rcDraw = new Rectangle();
                rcDraw.X = m_ptCenter.X - (int)Math.Round(sz.Width / 2d, 0);
                rcDraw.Y = m_ptCenter.Y - (int)Math.Round(sz.Height / 2d, 0);
                rcDraw.Width = sz.Width;
                rcDraw.Height = sz.Height;

                g.DrawImage(img, rcDraw);
            }

        }
    }
}
