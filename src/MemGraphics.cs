/*
 * Keeps an off-screen bitmap and a Graphics bound to it. Callers draw through g, then copy the
 * result out with DrawTo, with Draw or as a clone through MemeryImage. Dispose releases both, and
 * the instance cannot be used after it.
 */
using System.Drawing;


namespace UIDrawingLibCS
{
    /// <summary>
    /// メモリ上に表示画像を出力する
    /// 
    /// </summary>
    public class MemGraphics
    {
        // 多重描画防止
        private Bitmap m_bmpMemory;
        private Graphics m_bufferGraphics;


        public MemGraphics(Size szDraw)
        {
            m_bmpMemory = new Bitmap(szDraw.Width, szDraw.Height);
            m_bufferGraphics = Graphics.FromImage(m_bmpMemory);
            m_bufferGraphics.Clear(Color.Transparent);
        }
        public void Dispose()
        {
            m_bufferGraphics.Dispose();
            m_bmpMemory.Dispose();
        }
        /// <summary>
        /// Returns the same Graphics every time; disposing it is left to Dispose.
        /// </summary>
        public Graphics g
        {
            get { return m_bufferGraphics; }
        }

        /// <summary>
        /// Each read returns a new clone, which the caller owns.
        /// </summary>
        public Image MemeryImage
        {
            get { return (Image)m_bmpMemory.Clone(); }
        }

        public Color BackColor
        {
            // Clears the whole bitmap to the colour, erasing anything drawn so far.
            set { m_bufferGraphics.Clear(value); }
        }



        // 現在の描画内容を回転させる
        public void RotateImage(float fAngle)
        {
            // Changes the transform only for later drawing, turning about the origin; pixels
            // already drawn stay as they are.
            m_bufferGraphics.RotateTransform(fAngle);
        }

        // 現在のイメージをGraphics上に描画する
        public void DrawTo(Graphics g)
        {
            // Copies the bitmap unscaled with its top-left at (0,0).
            g.DrawImage(m_bmpMemory, 0, 0);
        }

        public void Draw(Graphics g, Rectangle rcDraw)
        {
            // Scales the whole bitmap into rcDraw.
            g.DrawImage(m_bmpMemory, rcDraw, new Rectangle(0, 0, m_bmpMemory.Size.Width, m_bmpMemory.Size.Height), GraphicsUnit.Pixel);
        }

    }
}
