/*
 * A looping DrawAnimation whose rectangle is centred on a given point and sized to the first
 * loaded image; it never hides at the end and draws nothing while the location's X is zero or
 * less, which Clear uses to hide it.
 */
namespace UIDrawingLibCS
{
    using System.Drawing;

    public class DrawCueHeadAnima : DrawAnimation
    {     
        private Size m_szDraw = new Size(250, 206);
        private Point m_ptLocation;        
        
        
        public Point DrawLocation 
        {
            set 
            { 
                m_ptLocation = value;
                // ImageSize is set by Load, so DrawLocation must be set afterwards; for example, a
                // 100x80 image at (300,200) gives the rectangle (250,160,100,80).
                m_rcDraw = new Rectangle(-ImageSize.Width/2, -ImageSize.Height/2, ImageSize.Width, ImageSize.Height);
                m_rcDraw.Offset(m_ptLocation);
            }
        }   
        protected override void DoExit()
        {
            // Rewinds without hiding and without raising AnimateOver.
            m_nDrawIndex = 0;
        }
        public override void Draw(Graphics g)
        {
            if (m_ptLocation.X <= 0) return;
            base.Draw(g);
        }
        public void Clear()
        {
            DrawLocation = new Point(0, 0);
        }
    }
}
