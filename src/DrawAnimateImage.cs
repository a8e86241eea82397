/*
 * Wraps an Image that may hold several frames, such as an animated GIF, and draws its active frame
 * into a rectangle. When the image can animate, it is registered with ImageAnimator.
 * ImageAnimator's callback, FrameChanged, advances the frame index cyclically, selects that frame
 * and raises OnFrameChanged, and the host repaints by calling Draw. The image object serves as the
 * lock shared by that callback and Draw. IsPlaying is only stored, and is set to false whenever a
 * new image is taken.
 */
namespace UIDrawingLibCS
{
    using System;
    using System.Drawing;
    using CommonUtilLibCS;
   public class DrawAnimateImage
    {
        private Image m_image;
        /// <summary>
        /// Stays 1 for still images, since only animatable images count their frames.
        /// </summary>
        private int m_nFrameCount = 1;
        private int m_nCurrentFrame = 0;
        /// <summary>
        /// Set from the first frame dimension listed by the image; SelectActiveFrame uses it in
        /// FrameChanged.
        /// </summary>
        private System.Drawing.Imaging.FrameDimension frameDimension;
        private bool m_bCanAnimate;
        private bool m_bIsPlaying;

        private Rectangle m_rcDraw;

        public bool IsPlaying { get { return m_bIsPlaying; } set { m_bIsPlaying = value; } }
        public Rectangle DrawRectangle { get { return m_rcDraw; } set { m_rcDraw = value; } }
        public Image DrawImage
        {
            set
            {
                // The image before stops its frames, and null just clears.
                if (m_image != null) ImageAnimator.StopAnimate(m_image, FrameChanged);
                m_image = value;
                if (m_image == null) return;
                lock (m_image)
                {
                    m_bCanAnimate = ImageAnimator.CanAnimate(m_image);
                    if (m_bCanAnimate)
                    {
                        Guid[] guids = m_image.FrameDimensionsList;
                        frameDimension = new System.Drawing.Imaging.FrameDimension(guids[0]);
                        m_nFrameCount = m_image.GetFrameCount(frameDimension);
                        ImageAnimator.Animate(m_image, new EventHandler(FrameChanged));
                    }
                }
                m_bIsPlaying = false;

            }
        }

        /// <summary>
        /// Raised from ImageAnimator's callback with the image as sender, so handlers can run on
        /// the animator's thread rather than the UI thread.
        /// </summary>
        public event EventHandler<EventArgs> OnFrameChanged;
        public DrawAnimateImage()
        {
        }
        public void Draw(Graphics g)
        {
            if (m_image == null) return;
            // Locked, so the animator thread does not change the active frame while it is drawn.
            lock (m_image) g.DrawImage(m_image, m_rcDraw);
        }
        public DrawAnimateImage(Image img)
        {
            this.DrawImage = img;
        }
        
        public void LoadImage(string strFileName)
        {
            // A missing file keeps the image there is; else the old image stops its frames and
            // is disposed.
            if (!CommonUtility.CheckFileExist(strFileName)) return;           
            if (m_image != null) Dispose();
            // Image.FromFile keeps the file open for as long as the image is alive.
            m_image = Image.FromFile(strFileName);
            lock (m_image)
            {
                m_bCanAnimate = ImageAnimator.CanAnimate(m_image);
                if (m_bCanAnimate)
                {
                    Guid[] guids = m_image.FrameDimensionsList;
                    frameDimension = new System.Drawing.Imaging.FrameDimension(guids[0]);
                    m_nFrameCount = m_image.GetFrameCount(frameDimension);
                    ImageAnimator.Animate(m_image, new EventHandler(FrameChanged));
                }
            }
            m_bIsPlaying = false;
        }
        
        /// <summary>
        /// Animation is stopped before disposal so the callback no longer selects frames on this
        /// image.
        /// </summary>
        public void Dispose()
        {         
            ImageAnimator.StopAnimate(m_image, FrameChanged);
            m_image.Dispose();            
        }

        public Image Image { get { return m_image; } }
        public bool CanAnimate { get { return m_bCanAnimate; } }
        public int FrameCount { get { return m_nFrameCount; } }
        public int CurrentFrame { get { return m_nCurrentFrame; } }
        private void FrameChanged(object sender, EventArgs e)
        {
            // The index wraps before the frame is selected, so it stays in range; for example,
            // with 4 frames it runs 0, 1, 2, 3, 0.
            m_nCurrentFrame = (m_nCurrentFrame + 1 >= m_nFrameCount) ? 0 : m_nCurrentFrame + 1;
            lock (m_image)
            {
                m_image.SelectActiveFrame(frameDimension, m_nCurrentFrame);
            }
            if (OnFrameChanged != null)
            {
                OnFrameChanged(m_image, e);
            }
        }
    }
}
