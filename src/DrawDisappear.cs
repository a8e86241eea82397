/*
 * Animates an image shrinking towards the centre of a starting rectangle over a duration of 1000
 * ms. RectangleInit must be set first. Draw is called on each paint and shrinks the drawn size
 * linearly with elapsed time. Once the duration has passed, it draws nothing, resets its clock and
 * raises Disappeared.
 */
namespace UIDrawingLibCS
{
    using System;

    using System.Drawing;
    using CommonUtilLibCS;

    public class DrawDisappear
    {
        private long m_nDuringMilliSecond = 1000;
        private long m_nDrawFirstTicks = 0L;
        private Point m_ptCenter = new Point();
        private Size m_szInit = new Size();

        public event EventHandler Disappeared;
        protected void OnDisappeared()
        {
            if (Disappeared != null)
            {
                Disappeared(this, new EventArgs());
            }
        }
        public Rectangle RectangleInit
        {
            set
            {
                Rectangle rcInit = value;
                // Integer division rounds the centre down; for example, a width of 101 from X 0
                // gives a centre X of 50.
                m_ptCenter.X = rcInit.Left + (rcInit.Width /2);
                m_ptCenter.Y = rcInit.Top + (rcInit.Height/2);
                m_szInit = rcInit.Size;             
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
            if (nPassed >= m_nDuringMilliSecond)
            {
                // The clock is reset, so a later Draw call starts again from full size.
                m_nDrawFirstTicks = 0L;
                OnDisappeared();
                return;
            }
            else
            {
                // For example, 200x100 at 250 ms of 1000 shrinks by 50x25 to 150x75, still centred
                // on the same point.
                double dblWidth = m_szInit.Width * nPassed * 1d / m_nDuringMilliSecond;
                double dblHeight = m_szInit.Height * nPassed * 1d / m_nDuringMilliSecond;
                Size sz = new Size();
                sz.Width = m_szInit.Width - (int)Math.Round(dblWidth, 0);
                sz.Height = m_szInit.Height - (int)Math.Round(dblHeight, 0);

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
