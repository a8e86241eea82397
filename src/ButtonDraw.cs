/*
 * Draws an image button with a normal image and an optional hover image, and tracks hover state
 * from mouse positions. The host passes mouse moves and presses to OnMouseMove and OnMouseDown.
 * These hit-test against the button rectangle grown by 20 pixels on each side, play a sound when
 * hovering starts or a press lands, and report whether the point was inside. Draw then uses the
 * hover image while hovering, if one is loaded. Images come from files, Image objects, a folder
 * holding two files, or one image split into left and right halves.
 */
namespace UIDrawingLibCS
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using CommonUtilLibCS;
    public class ButtonDraw
    {
        // fields
        #region
        protected ImageDraw m_imgNomal;
        /// <summary>
        /// May stay without an image; Draw then uses the normal image even while hovering.
        /// </summary>
        protected ImageDraw m_imgHover;        
        protected Rectangle m_rcButtonRectangle;
        protected bool m_bVisible;
        protected bool m_bIsHovering = false;
        protected string m_strLocationColor;
        protected string m_strExeProcName;
       
        public bool Visible { get { return m_bVisible; } set { m_bVisible = value; } }
        public string ExeProcName { get { return m_strExeProcName; } set { m_strExeProcName = value; } }
        public string LocationColor { get { return m_strLocationColor; } set { m_strLocationColor = value; } }
        public bool IsHovering { get { return m_bIsHovering; } set { m_bIsHovering = value; } }
        public Rectangle ButtonRectangle { get { return m_rcButtonRectangle; } set { m_rcButtonRectangle = value; } }
        /// <summary>
        /// Disposes the current normal image and stores a clone of value's image, so the button
        /// keeps its own copy.
        /// </summary>
        public ImageDraw Image { set { m_imgNomal.Dispose(); m_imgNomal.Image = (Image)(value.Image.Clone()); } }
        public Size ImageSize { get { return m_imgNomal.ImageSize; } }
        /// <summary>
        /// Unlike Image, this stores value's Image object itself instead of a clone, so the two
        /// share it.
        /// </summary>
        public ImageDraw HoverImage { set { m_imgHover.Dispose(); m_imgHover.Image = value.Image; } }
        #endregion fields

        // Constructor
        #region
        // Constructor
        public ButtonDraw()
        {
            m_imgNomal = new ImageDraw();
            m_imgHover = new ImageDraw();            
            m_bVisible = true;
            m_bIsHovering = false;
        }        
        #endregion

        // Render functions
        #region
        
        public void LoadImages(string strDir)
        {
            // Needs at least two matching files: the first becomes the normal image and the second
            // the hover image, in the order GetFileList returns. With fewer files, both images
            // stay as they were.
            List<string> lstFiles = CommonUtility.GetFileList(strDir, ".jpg|.bmp|.png");
            int nCount = lstFiles.Count;
            if (nCount < 2)
            {
                return;
            }
            m_imgNomal.LoadImage(lstFiles[0]);
            m_imgHover.LoadImage(lstFiles[1]);
        }
        public void LoadImage(string strFileName)
        {
            m_imgNomal.LoadImage(strFileName);
        }
        public void LoadHoverImage(string strFileName)
        {
            m_imgHover.LoadImage(strFileName);
        }
        public void LoadImage(Image img)
        {
            // A null argument is ignored; otherwise a clone is stored, so the caller's image is
            // not held by the button.
            if (img == null) return;
            m_imgNomal.Image = (Image)img.Clone();
        }
        public void LoadHoverImage(Image img)
        {
            if (img == null) return;
            m_imgHover.Image = (Image)img.Clone();
        }

        /// <summary>
        /// Empty hook that subclasses can override to take hover frames.
        /// </summary>
        public virtual void SetHoverAnima(List<ImageDraw> lstImage)
        {

        }
        public void LoadImageSplit(string strFileName)
        {
            ImageDraw img = new ImageDraw();
            img.LoadImage(strFileName);
            // The source image is split horizontally into two halves: left for normal, right for
            // hover. The existing images and the source are disposed.
            List<ImageDraw> lstImgs = img.SplitH(2);
            img.Dispose();
            Dispose();
            // Index 0 is the left half and index 1 the right half from SplitH(2).
            m_imgNomal = lstImgs[0];
            m_imgHover = lstImgs[1];
        }
        /// <summary>
        /// Same split as the file overload, but starting from an Image already in memory.
        /// </summary>
        public void LoadImageSplit(Image img)
        {
            ImageDraw imgD = new ImageDraw();
            imgD.Image = img;
            List<ImageDraw> lstImgs = imgD.SplitH(2);
            imgD.Dispose();
            Dispose();
            m_imgNomal = lstImgs[0];
            m_imgHover = lstImgs[1];
        }
        /// <summary>
        /// Disposes both images but keeps the ImageDraw objects in the fields.
        /// </summary>
        public void Dispose()
        {
            m_imgNomal.Dispose();
            m_imgHover.Dispose();
        }

        public virtual void Draw(Graphics g)
        {
            if (!m_bVisible) return;
            
            ImageDraw img = null;
            if (m_bIsHovering)
            {
                if (m_imgHover.Image == null)
                    img = m_imgNomal;
                else
                    img = m_imgHover;
            }
            else
            {
                img = m_imgNomal;
            }
            // The rectangle comes from GetImageRectangle, which subclasses can override; the base
            // version returns ButtonRectangle.
            Rectangle rcImage = GetImageRectangle(img);
            img.Draw(g, rcImage);
        }

        #endregion
        
        // responds for mouse functions
        #region

        public virtual bool OnMouseMove(Point pt)
        {
            if (!m_bVisible) return false; 
            // The earlier state is kept so the move sound plays only on entering hover, not on
            // every move inside the button.
            bool bCache = m_bIsHovering;

            m_bIsHovering = PointIn(pt);            
            if (m_bIsHovering && !bCache)
            {
                PlayMoveSound();
            }
            return m_bIsHovering;
        }
        /// <summary>
        /// Uses a relative path. A missing file is skipped, and SoundPlayer.Play returns without
        /// waiting for the sound to finish.
        /// </summary>
        public static void PlayMoveSound()
        {
            string strPath = @"Resources\Sound\";
            string strMoveSound = strPath + "MouseMove.wav";
            if (CommonUtility.CheckFileExist(strMoveSound))
            {
                System.Media.SoundPlayer player = new System.Media.SoundPlayer();
                player.SoundLocation = CommonUtility.LocalPath(strMoveSound);
                player.Play();
            }
        }
        public static void PlayExeSound()
        {
            string strPath = @"Resources\Sound\";
            string strExeSound = strPath + "MouseDown.wav";
            if (CommonUtility.CheckFileExist(strExeSound))
            {
                System.Media.SoundPlayer player = new System.Media.SoundPlayer();
                player.SoundLocation = CommonUtility.LocalPath(strExeSound);
                player.Play();
            }
        }
        /// <summary>
        /// Virtual so subclasses can use other hit shapes; the base version uses PtInImage.
        /// </summary>
        protected virtual bool PointIn(Point pt)
        {
            bool bIn = false;
            if (PtInImage(pt))
            {
                bIn = true;
            }
            return bIn;
        }
        protected virtual Rectangle GetImageRectangle(ImageDraw img)
        {
            if (img == null) return new Rectangle();
            Rectangle rcDisplay = m_rcButtonRectangle;
            return rcDisplay;
        }
        /// <summary>
        /// For example, a button at (100,100) sized 80x40 grows to (80,80) sized 120x80, so it
        /// accepts X from 80 to 199 and Y from 80 to 159, since Contains excludes the right and
        /// bottom edges.
        /// </summary>
        protected bool PtInImage(Point pt)
        {
            Rectangle rcDisplay = GetImageRectangle(m_imgNomal);
            rcDisplay.Inflate(20, 20);
            return rcDisplay.Contains(pt); 
        }
        /// <summary>
        /// A hit clears hover so the button draws its normal image afterwards, plays the press
        /// sound and returns true; a miss changes nothing.
        /// </summary>
        public virtual bool OnMouseDown(Point pt)
        {
            if (!m_bVisible) return false;
            bool bCache = PointIn(pt);
            if (bCache)
            {
                m_bIsHovering = false;
                PlayExeSound();
            }
            return bCache;
        }
        #endregion
    }
}
