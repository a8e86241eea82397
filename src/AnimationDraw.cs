/*
 * Plays a frame-by-frame animation of ImageDraw frames, each of which may have a sound file.
 * Frames come from a config file with one frame per line, from a folder of images, or from a list
 * the caller supplies. Draw is meant to be called over and over. Once the gap in milliseconds has
 * passed since the last change, it moves to the next frame. After the last frame it wraps to the
 * first and calls DoExit, which raises AnimateOver. Subclasses can add drawing in DrawOthers and
 * change what happens at the end in DoExit.
 */
namespace UIDrawingLibCS
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using CommonUtilLibCS;
    using System.IO;
    using System.Text;


    public class AnimationDraw
    {
        /// <summary>
        /// One frame: the image with its own draw rectangle, and a sound path that stays null when
        /// the config gives none.
        /// </summary>
        public struct AnimationInfoStruct
        {
            public ImageDraw image;
            public string soundFile;
        };

        protected List<AnimationInfoStruct> m_lstAnimaItems;
        protected int m_nCurrItem;
        protected bool m_bVisible;
        /// <summary>
        /// Ticks of the last frame change; zero means the next Draw call starts the clock without
        /// advancing.
        /// </summary>
        protected long m_nImageChangeFirstTicks = 0L;
        /// <summary>
        /// Milliseconds a frame stays on screen before Draw moves on.
        /// </summary>
        protected long m_nImageChangeGap = 100; //ms
        /// <summary>
        /// Overwritten for every config line, so after Load it holds the size of the last image
        /// listed.
        /// </summary>
        protected Size m_szImage;

        public event EventHandler AnimateOver;
        protected void OnAnimateOver(EventArgs e)
        {
            if (AnimateOver != null) AnimateOver(this, e);
        }

        public long ImageChangeGap { get { return m_nImageChangeGap; } set { m_nImageChangeGap = value; } }
        public Size ImageSize { get { return m_szImage; } set { m_szImage = value; } }
        
        #region
        public AnimationDraw()
        {
            m_lstAnimaItems = new List<AnimationInfoStruct>();
            m_bVisible = true;
        }
        /// <summary>
        /// Going from hidden to visible rewinds to the first frame through Reset; setting true
        /// while already visible keeps the current frame.
        /// </summary>
        public bool Visible { get { return m_bVisible; } set { if (value && !m_bVisible) { Reset(); } m_bVisible = value; } }
        public int ImageCount { get { return m_lstAnimaItems.Count; } }
        #endregion        

        #region
        //load config
        public void Load(string strDir, Point ptOffset)
        {
            // strDir is concatenated as is, so it must end with a path separator for the config
            // and image paths to resolve.
            string strConfigFile = strDir + "AnimationConfig.txt";
            // A missing config returns before Clear, so the frames already loaded are kept.
            if (!CommonUtility.CheckFileExist(strConfigFile)) return;
            m_lstAnimaItems.Clear();
            string sLine = "";
            // Closed also when a line or an image throws.
            using (StreamReader reader = new StreamReader(strConfigFile, Encoding.GetEncoding("GB2312")))
            while (!reader.EndOfStream)
            {
                sLine = reader.ReadLine();
                // Each line is split on '|' into file name, position and sound name; strs[1] and
                // strs[2] are always indexed, so every line needs at least three fields, and an
                // empty third field leaves soundFile null.
                string[] strs = sLine.Split(new char[] { '|' });
                string strFileName = strs[0];
                strFileName = strDir + strFileName;
                AnimationInfoStruct item = new AnimationInfoStruct();
                item.image = new ImageDraw();
                item.image.LoadImage(strFileName);

                m_szImage = item.image.ImageSize;
                Point ptCurr = CommonUtility.String2Point(strs[1]);
                // The position from the config is shifted by ptOffset, and the rectangle takes the
                // image's own size.
                ptCurr.Offset(ptOffset);
                item.image.DrawRectangle = new Rectangle(ptCurr, item.image.ImageSize);
                if (!string.IsNullOrEmpty(strs[2]))
                {
                    string strSoundFile = strDir + strs[2];
                    item.soundFile = strSoundFile;
                }
                m_lstAnimaItems.Add(item);
            }
            m_nCurrItem = 0;

        }
        public void Load(string strDir)
        {
            // An empty Point adds no offset, so positions are used as written.
            Load(strDir, new Point());
        }

        /// <summary>
        /// Every image in the folder gets the same display rectangle and no sound; frames play in
        /// the order GetFileList returns.
        /// </summary>
        public void Load_Direct(string strDir, Rectangle rcDisp)
        {
            m_lstAnimaItems.Clear();
            List<string> lstFiles = CommonUtility.GetFileList(strDir, "*.png|*.jpg");
            foreach (string strfile in lstFiles)
            {

                string strFileName = strDir + strfile;
                AnimationInfoStruct item = new AnimationInfoStruct();
                item.image = new ImageDraw();
                item.image.LoadImage(strfile); 
                item.image.DrawRectangle = rcDisp; 
                m_lstAnimaItems.Add(item);
            }
            m_nCurrItem = 0;
        }
        /// <summary>
        /// Setter only: puts every loaded frame on the same rectangle, replacing positions taken
        /// from the config.
        /// </summary>
        public Rectangle DrawRectangle{
            set { 
                int nCount = m_lstAnimaItems.Count;
                for (int i = 0; i < nCount; i++)
                {
                    m_lstAnimaItems[i].image.DrawRectangle  = value;
                }
            }
        }
        /// <summary>
        /// Appends to the current frames without clearing them or resetting the current index; the
        /// added frames have no sound.
        /// </summary>
        public void SetImages(List<ImageDraw> lstImage)
        {
            foreach (ImageDraw imgD in lstImage)
            {
                AnimationInfoStruct item = new AnimationInfoStruct();
                item.image = imgD; m_lstAnimaItems.Add(item);
            }
        }
        #endregion
        #region
        // draw functions'
        public virtual void Draw(Graphics g)
        {
            if (!m_bVisible) return;
            int nImageCount = m_lstAnimaItems.Count;
            if (nImageCount <= 0) return;
            long nCurrTicks = DateTime.Now.Ticks;
            if (m_nImageChangeFirstTicks == 0L)
            {
                m_nImageChangeFirstTicks = nCurrTicks;
            }
            long nPassed = CommonUtility.Ticks2MilliSecond(m_nImageChangeFirstTicks, nCurrTicks);         
            // Only one frame is advanced per call, however long has passed. For example, with a
            // 100 ms gap and 3 frames the index goes 0, 1, 2, then wraps to 0 and DoExit fires, so
            // a cycle takes at least about 300 ms.
            if (nPassed > m_nImageChangeGap)
            {
                m_nCurrItem++;
                if (m_nCurrItem > nImageCount - 1)
                {
                    m_nCurrItem = 0;
                    DoExit();
                }
                m_nImageChangeFirstTicks = nCurrTicks;
            }         
                     
            AnimationInfoStruct item = m_lstAnimaItems[m_nCurrItem];
            item.image.Draw(g);
            DrawOthers(g);
            // The sound is requested on every Draw call while this frame is shown, not only when
            // the frame changes.
            if (!string.IsNullOrEmpty(item.soundFile))
            {
                CommonUtility.PlaySound(item.soundFile);
            }
        }
        protected virtual void DrawOthers(Graphics g)
        {

        }
        /// <summary>
        /// The default end hook only raises AnimateOver, and the animation keeps looping.
        /// </summary>
        protected virtual void DoExit()
        {
            OnAnimateOver(new EventArgs());
        }
        /// <summary>
        /// Only the index is rewound; the change tick is kept, so the next change is still timed
        /// from the last one.
        /// </summary>
        public virtual void Reset()
        {
            m_nCurrItem = 0;
        }
        
        // draw functions
        #endregion


        // dispose function
        #region
        public virtual void Dispose()
        {
            // Disposes every frame image but keeps the list entries.
            foreach (AnimationInfoStruct item in m_lstAnimaItems)
            { item.image.Dispose(); }
        }
        #endregion
    }
}
