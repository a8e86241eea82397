/*
 * Base class for a screen area drawn over the table image. Load reads a resource archive into a
 * background image and into buttons laid out by an INI config. Layout positions are given for a
 * 1270x635 design size and scaled to the current table size. Hand positions come in as point
 * strings through ProcessHand; they move the cue-head animation and hover the buttons, and once
 * the hand check accepts a button, that button's ExeProcName is returned as the chosen action.
 * Draw paints the background, the subclass extras, the buttons, the cue-head animation and the
 * debug points in that order, so later layers sit on top. Subclasses hook in through LoadOthers,
 * DrawOther and the virtual input handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UIResourceLibCS;
using System.IO;
using CommonUtilLibCS;

namespace UIDrawingLibCS
{
    public class UITableAreaBase
    {
        //----------------------------------------------------------------------
        // For sub area display
        //----------------------------------------------------------------------
        protected UITableAreaBase m_uiSubDisp = null;

        //----------------------------------------------------------------------
        // Close event
        //----------------------------------------------------------------------
        public event EventHandler CloseEvent;
        /// <summary>
        /// Invoke a CloseEvent
        /// </summary>
        public void OnCloseEvent()
        {
            // With no subscribers the event field is null, and invoking it would throw a
            // NullReferenceException.
            if (CloseEvent != null)
                CloseEvent(this, new EventArgs());
        }

        /// <summary>
        /// This is the design-time size. Every Change* helper scales by the ratio of m_szTableSize
        /// to this size. For example, on a 2540x1270 table both ratios are 2.
        /// </summary>
        protected Size m_szTableSizeOrign = new Size(1270, 635);     //  Table origine size
        /// <summary>
        /// Scaled rectangles are computed once, during Load, so the size must be set before Load is
        /// called.
        /// </summary>
        protected Size m_szTableSize = new Size(1270, 635);			    //  Table size

        /// <summary>
        /// Stays null unless the resource file holds a "background" image. Draw skips it while it
        /// is null.
        /// </summary>
        protected ImageDraw m_imgMain = null;							//  Main image ( Table area image)
        /// <summary>
        /// LoadButtons replaces this list only when the resource file has a config stream;
        /// otherwise the existing list is kept.
        /// </summary>
        protected List<ButtonDraw> m_lstButtons = new List<ButtonDraw>();
        protected ImageDraw m_imgLocation = null;						//  A physical location image corresponding to the information given by the camera
        protected DrawPocketLight m_drawPocketLight = null;
        /// <summary>
        /// Decides when a hovered button counts as chosen. HandCaptureProc passes it an empty
        /// rectangle when the hand is on no button.
        /// </summary>
        protected HandOperCheck m_handCheck = new HandOperCheck();
        /// <summary>
        /// Ticks of the last hand update that landed on a button. Zero means no button has been hit
        /// yet.
        /// </summary>
        protected long m_nCueOnButtonPrevTicks = 0;						//  Cue is on button start time
        protected bool m_bButtonExcuted = false;
        protected bool m_bVisible = true;							    //  Visible flag
        /// <summary>
        /// Path of the .urs resource archive. Subclasses set it before Load. If the file does not
        /// exist, LoadUIImage loads neither the background, the buttons, the cue-head animation nor
        /// the LoadOthers content.
        /// </summary>
        protected string m_strRescFileName = null;
        /// <summary>
        /// Resource file name
        /// </summary>
        public string RescFileName
        {
            get { return m_strRescFileName; }
            set { m_strRescFileName = value; }
        }

        /// <summary>
        /// Table area visible flag
        /// </summary>
        public bool Visible
        {
            set { m_bVisible = value; }
            get { return m_bVisible; }
        }

        /// <summary>
        /// Table area size
        /// </summary>
        public Size TableSize
        {
            // Only stores the size. Anything already loaded keeps its old scaled rectangles.
            set { m_szTableSize = value; }
        }

        /// <summary>
        /// Point string read by PointList in DrawTestBallPoint. An empty string draws nothing.
        /// </summary>
        protected string m_strTestPoint = "";

        /// <summary>
        /// Test point disp flag
        /// </summary>
        public static bool DispTestPoint = false;

        /// <summary>
        /// Ticks of the first HandCaptureProc call made while capture is paused. Zero means the
        /// pause timer has not started.
        /// </summary>
        protected long m_nHandCaptureFirstTicks = 0;
        protected DrawCueHeadAnima m_drawCueHeadAnim = new DrawCueHeadAnima();
        protected bool m_bHandCapture = true;								//  Hand capture flag

        /// <summary>
        /// Hand cpature flag
        /// </summary>
        public bool HandCaptureFlag
        {
            get
            {
                return m_bHandCapture;
            }
            set
            {
                m_bHandCapture = value;
                // Turning capture off restarts the resume timer. It also moves the cue-head
                // animation to (-100,-100), above and left of the visible area.
                if (!m_bHandCapture)
                {
                    m_nHandCaptureFirstTicks = 0;
                    m_drawCueHeadAnim.DrawLocation = new Point(-100, -100);
                }
            }
        }



        /// <summary>
        /// Create
        /// </summary>
        public UITableAreaBase()
        {
            m_szTableSize = m_szTableSizeOrign;
        }

        /// <summary>
        /// Create
        /// </summary>
        /// <param name="szTable"></param>
        public UITableAreaBase(Size szTable)
        {
            // The origin size keeps its 1270x635 initializer, so the scaling ratios become szTable
            // divided by 1270x635.
            m_szTableSize = szTable;
        }


        /// <summary>
        /// Load
        /// </summary>
        public void Load()
        {
            // RescFileName must be set before this call, because loading reads from that path.
            LoadUIImage();
        }

        /// <summary>
        /// Load UI image
        /// </summary>
        protected void LoadUIImage()
        {
            // Created before the file check, so the pocket-light overloads work even when the
            // resource file is missing.
            m_drawPocketLight = new DrawPocketLight(m_szTableSize);

            if (!CommonUtility.CheckFileExist(m_strRescFileName)) return;

            //----------------------------------------------------------------------
            // Load resource file
            //----------------------------------------------------------------------
            ResourcesRW rw = new ResourcesRW();
            ResourceData data = rw.LoadFromFile(m_strRescFileName);

            //----------------------------------------------------------------------
            // Background
            //----------------------------------------------------------------------
            Image image = data.GetImage("background");
            if (image != null)
            {
                m_imgMain = new ImageDraw();
                // A clone is stored so the background keeps its own copy, independent of data,
                // which is disposed below.
                m_imgMain.Image = (Image)image.Clone();
                // The background fills the whole table size directly instead of being scaled
                // through ChangeRectangle.
                m_imgMain.DrawRectangle = new Rectangle(new Point(0, 0), m_szTableSize);
            }

            //----------------------------------------------------------------------
            // Button
            //----------------------------------------------------------------------
            LoadButtons(data);
            // Disposed only after LoadButtons, because the buttons read their images from data.
            data.Dispose();

            //----------------------------------------------------------------------
            // Cue head animation
            //----------------------------------------------------------------------
            string strDir = Path.GetDirectoryName(m_strRescFileName);
            // The animation file is looked up in the same folder as the resource file. For
            // example, "Resources\\UICommon\\Table.urs" becomes
            // "Resources\\UICommon\\CueHeadAnima.urs".
            strDir += "\\CueHeadAnima.urs";
            if (CommonUtility.CheckFileExist(strDir))
            {
                m_drawCueHeadAnim.Load(strDir);
            }

            //----------------------------------------------------------------------
            // Other
            //----------------------------------------------------------------------
            LoadOthers();
        }

        /// <summary>
        /// Load buttons
        /// </summary>
        /// <param name="rescData"></param>
        private void LoadButtons(ResourceData rescData)
        {
            RescConfig config = rescData.GetConfigFileStream();
            // Without a config stream, the button list is left as it was.
            if (config == null) return;

            // A fresh list keeps a second Load from adding the buttons twice.
            m_lstButtons = new List<ButtonDraw>();

            INIDocument ini = new INIDocument();
            ini.ParseINIData(config.ConfigData);
            string[] strSections = ini.SectionNames;
            // Each non-empty section becomes one button. Section order sets the draw order, and
            // OnMouseDown gives the first matching button priority.
            foreach (string section in strSections)
            {
                if (string.IsNullOrEmpty(section)) continue;

                ButtonDraw draw = new ButtonDraw();

                // Position is in design coordinates and defaults to (0,0).
                Point pt = ini.GetValue<Point>(section, "Position", new Point());
                string strText = ini.GetValue<string>(section, "Text", "");
                if (!string.IsNullOrEmpty(strText))
                {
                    //----------------------------------------------------------------------
                    // Text button
                    //----------------------------------------------------------------------
                    DrawTextButton draw2 = new DrawTextButton();
                    draw2.Text = strText;
                    // A text button has no image to measure, so its size comes from the config.
                    Size sz = ini.GetValue<Size>(section, "Size", new Size());
                    draw2.ButtonRectangle = ChangeRectangle(new Rectangle(pt, sz));
                    draw = draw2;
                }
                else
                {
                    //----------------------------------------------------------------------
                    // Image button
                    //----------------------------------------------------------------------
                    string strNormal = ini.GetValue<string>(section, "NormalImage", "");
                    string strHover = ini.GetValue<string>(section, "HoverImage", "");
                    // When both keys name the same image, that single image goes to LoadImageSplit
                    // instead of separate normal and hover loads.
                    if (strNormal.Equals(strHover))
                    {
                        //--- Normal, Hover image are same ---
                        Image image = rescData.GetImage(strNormal);
                        draw.LoadImageSplit(image);
                    }
                    else
                    {
                        //--- Normal, Hover image are different ---
                        Image image = rescData.GetImage(strNormal);
                        draw.LoadImage(image);

                        // With no hover key, only the normal image is loaded.
                        if (!string.IsNullOrEmpty(strHover))
                        {
                            Image imageHover = rescData.GetImage(strHover);
                            draw.LoadHoverImage(imageHover);
                        }
                    }

                    // The button size comes from the loaded image in design pixels and is then
                    // scaled. For example, a 200x80 image at (100,50) on a 1905x635 table (ratios
                    // 1.5 and 1.0) becomes (150,50,300,80).
                    Rectangle rc = new Rectangle(pt, draw.ImageSize);
                    draw.ButtonRectangle = ChangeRectangle(rc);
                }
                // This name is what OnMouseDown and HandCaptureProc return when the button is
                // chosen. It defaults to an empty string.
                draw.ExeProcName = ini.GetValue<string>(section, "ExeProcName", "");
                m_lstButtons.Add(draw);
            }
        }

        #region "Change parameter"
        /// <summary>
        /// Scales uniformly by the smaller of the two ratios, so the value never grows beyond
        /// either axis. For example, on a 2540x635 table the ratios are 2 and 1, so 10 stays 10.
        /// </summary>
        protected float Changefloat(float fVal)
        {
            float val = fVal;
            float rate0 = m_szTableSize.Width * 1f / m_szTableSizeOrign.Width;
            float rate1 = m_szTableSize.Height * 1f / m_szTableSizeOrign.Height;
            if (rate0 < rate1)
            {
                val *= rate0;
            }
            else
            {
                val *= rate1;
            }

            return val;
        }

        /// <summary>
        /// Scales each axis on its own: X and Width use the width ratio, Y and Height use the
        /// height ratio, so the aspect can change. Rounding is to even. For example, X=485 at ratio
        /// 1.5 gives 727.5, which becomes 728.
        /// </summary>
        protected Rectangle ChangeRectangle(Rectangle rcDraw)
        {
            Rectangle rc = rcDraw;
            double dRate0 = m_szTableSize.Width * 1.0 / m_szTableSizeOrign.Width;
            double dRate1 = m_szTableSize.Height * 1.0 / m_szTableSizeOrign.Height;

            rc.X = (int)Math.Round(rc.X * dRate0, MidpointRounding.ToEven);
            rc.Y = (int)Math.Round(rc.Y * dRate1, MidpointRounding.ToEven);
            rc.Width = (int)Math.Round(rc.Width * dRate0, MidpointRounding.ToEven);
            rc.Height = (int)Math.Round(rc.Height * dRate1, MidpointRounding.ToEven);

            return rc;
        }

        /// <summary>
        /// Change size
        /// </summary>
        /// <param name="szDraw"></param>
        /// <returns></returns>
        protected Size ChangeSize(Size szDraw)
        {
            // Per-axis scaling with rounding to even, the same as ChangeRectangle.
            Size sz = szDraw;
            double dRate0 = m_szTableSize.Width * 1.0 / m_szTableSizeOrign.Width;
            double dRate1 = m_szTableSize.Height * 1.0 / m_szTableSizeOrign.Height;
            sz.Width = (int)Math.Round(sz.Width * dRate0, MidpointRounding.ToEven);
            sz.Height = (int)Math.Round(sz.Height * dRate1, MidpointRounding.ToEven);
            return sz;
        }

        /// <summary>
        /// Change length
        /// </summary>
        /// <param name="nLen"></param>
        /// <returns></returns>
        protected int ChangeLength(int nLen)
        {
            // Rounds each axis result first and returns the smaller one. For example, 300 on a
            // 1905x635 table gives 450 and 300, so the result is 300.
            double dRate0 = m_szTableSize.Width * 1.0 / m_szTableSizeOrign.Width;
            double dRate1 = m_szTableSize.Height * 1.0 / m_szTableSizeOrign.Height;
            int nLen0 = (int)Math.Round(nLen * dRate0, MidpointRounding.ToEven);
            int nLen1 = (int)Math.Round(nLen * dRate1, MidpointRounding.ToEven);
            return nLen0 < nLen1 ? nLen0 : nLen1;
        }

        protected Point ChangePoint(Point pt)
        {
            // Per-axis scaling with rounding to even, the same as ChangeRectangle.
            Point point = pt;
            double dRate0 = m_szTableSize.Width * 1.0 / m_szTableSizeOrign.Width;
            double dRate1 = m_szTableSize.Height * 1.0 / m_szTableSizeOrign.Height;
            point.X = (int)Math.Round(point.X * dRate0, MidpointRounding.ToEven);
            point.Y = (int)Math.Round(point.Y * dRate1, MidpointRounding.ToEven);
            return point;
        }
        #endregion


        /// <summary>
        /// Load BG Image
        /// </summary>
        /// <param name="strDir"></param>
        protected virtual void LoadBGImage(string strDir)
        {
            // The file name is appended directly, so strDir must end with a path separator.
            // m_imgMain must already exist when this runs.
            string strFile = strDir + "background.jpg";
            m_imgMain.LoadImage(strFile);
            m_imgMain.DrawRectangle = new Rectangle(new Point(0, 0), m_szTableSize);
        }

        /// <summary>
		/// Load other
		/// </summary>
        protected virtual void LoadOthers()
        {
        }


        /// <summary>
		/// On key down
		/// </summary>
		/// <param name="e"></param>
        public virtual string OnKeyDown(KeyEventArgs e)
        {
            // An empty string means the key caused no action.
            return "";
        }

        /// <summary>
		/// On key press
		/// </summary>
		/// <param name="e"></param>
        public virtual string OnKeyPress(KeyPressEventArgs e)
        {
            return "";
        }

        /// <summary>
        /// On mouse move
        /// </summary>
        /// <param name="pt"></param>
        public virtual ButtonDraw OnMouseMove(Point pt)
        {
            // Every button receives the point, so each one updates its own hover state. The result
            // is the last button that reported true, or null if none did.
            ButtonDraw bDraw = null;
            if (m_lstButtons == null) return bDraw;
            foreach (ButtonDraw draw in m_lstButtons)
            {
                bool bRtn = draw.OnMouseMove(pt);
                if (bRtn)
                {
                    bDraw = draw;
                }
            }

            return bDraw;
        }

        /// <summary>
		/// On mouse down
		/// </summary>
		/// <param name="pt"></param>
        public virtual string OnMouseDown(Point pt)
        {
            // The first button whose OnMouseDown returns true wins, and later buttons are not
            // called. Its action name is returned after the cue-head animation is cleared.
            foreach (ButtonDraw draw in m_lstButtons)
            {
                if (draw.OnMouseDown(pt))
                {
                    m_drawCueHeadAnim.Clear();
                    return draw.ExeProcName;
                }
            }

            // An empty string means no button was hit.
            return "";
        }

        /// <summary>
        /// Close
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Draw
        /// </summary>
        /// <param name="g"></param>
        public virtual void Draw(Graphics g)
        {
            // An invisible area draws nothing at all, buttons included.
            if (!m_bVisible) return;

            // An exception in any layer is swallowed, so the remaining layers are skipped for that
            // frame and the paint call does not fail.
            try
            {
                //----------------------------------------------------------------------
                // Main 
                //----------------------------------------------------------------------
                if (m_imgMain != null)
                {
                    m_imgMain.Draw(g);
                }

                //------------------------------------------------------------
                // Other
                //------------------------------------------------------------
                DrawOther(g);

                //------------------------------------------------------------
                // Buttons
                //------------------------------------------------------------
                DrawButtons(g);

                //------------------------------------------------------------
                // Hand wait image
                //------------------------------------------------------------
                DrawHandWaitImage(g);

                //------------------------------------------------------------
                // Test ball point
                //------------------------------------------------------------
                DrawTestBallPoint(g);
            }
            catch (Exception)
            {
            }
        }

        public virtual void DrawButtons(Graphics g)
        {
            if (m_lstButtons == null) return;
            // Buttons are drawn in list order, so later buttons cover earlier ones where they
            // overlap.
            foreach (var obj in m_lstButtons)
            {
                obj.Draw(g);
            }
        }

        /// <summary>
        /// Draw other
        /// </summary>
        /// <param name="g"></param>
        protected virtual void DrawOther(Graphics g)
        {
        }


        /// <summary>
        /// Draw hand wait image
        /// </summary>
        /// <param name="g"></param>
        protected void DrawHandWaitImage(Graphics g)
        {
            m_drawCueHeadAnim.Draw(g);
        }

        /// <summary>
		/// Hand capture process
		/// </summary>
		/// <param name="pt"></param>
        public virtual string HandCaptureProc(Point pt)
        {

            // DateTime ticks are 100-nanosecond units; Ticks2MilliSecond converts the differences
            // used below.
            long nNowTicks = System.DateTime.Now.Ticks;
            // While paused, the point is ignored. Once more than 1000 ms have passed since the
            // first paused call, capture turns back on, and the next call is processed normally.
            if (!m_bHandCapture)
            {
                if (m_nHandCaptureFirstTicks == 0)
                {
                    m_nHandCaptureFirstTicks = nNowTicks;
                }
                long nDiffMillSecond = CommonUtility.Ticks2MilliSecond(m_nHandCaptureFirstTicks, nNowTicks);
                if (nDiffMillSecond > 1000)
                {
                    m_bHandCapture = true;
                }
                return "";
            }

            string strRtn = "";

            Point point = pt;
            // The cue-head animation follows the hand even when it is on no button.
            m_drawCueHeadAnim.DrawLocation = point;

            ButtonDraw bDraw = OnMouseMove(point);
            if (bDraw == null)
            {
                // Before any button has been hit, the hand check is fed an empty rectangle at
                // once. After that, it is only fed one when more than 100 ms have passed since the
                // last button hit, so short gaps do not interrupt it.
                if (m_nCueOnButtonPrevTicks == 0)
                {
                    m_handCheck.Check(new Rectangle());
                }
                else
                {
                    long nDiffMilli = CommonUtility.Ticks2MilliSecond(m_nCueOnButtonPrevTicks, nNowTicks);
                    if (nDiffMilli > 100)
                    {
                        m_handCheck.Check(new Rectangle());
                    }
                }
                return strRtn;
            }

            // Stores the hit time used by the 100 ms rule above.
            m_nCueOnButtonPrevTicks = nNowTicks;
            bool bHandChecked = m_handCheck.Check(bDraw);
            if (bHandChecked)
            {
                // An accepted button is pressed through OnMouseDown at the same point. That
                // returns its action name and clears the cue-head animation.
                strRtn = OnMouseDown(point);
            }

            return strRtn;
        }


        /// <summary>
        /// Camera process
        /// </summary>
        /// <param name="pCurrImage"></param>
        /// <param name="pPrevImage"></param>
        public virtual void CameraProcess(IntPtr pCurrImage, IntPtr pPrevImage)
        {
        }

        #region "Pocket light"
        /// <summary>
        /// Draw pocket light
        /// </summary>
        /// <param name="g"></param>
        /// <param name="imgLight"></param>
        /// <param name="rcTableArea"></param>
        public void DrawPocketLight(Graphics g, Image imgLight, Rectangle rcTableArea)
        {
            // Pocket points go clockwise from top-left: corners plus the middle of the long sides.
            List<Point> lstDrawPoint = new List<Point>();
            Point pt = rcTableArea.Location;
            lstDrawPoint.Add(pt);

            pt = rcTableArea.Location;
            pt.Offset(rcTableArea.Width / 2, 0);
            lstDrawPoint.Add(pt);

            pt = rcTableArea.Location;
            pt.Offset(rcTableArea.Width, 0);
            lstDrawPoint.Add(pt);

            pt = rcTableArea.Location;
            pt.Offset(rcTableArea.Width, rcTableArea.Height);
            lstDrawPoint.Add(pt);

            pt = rcTableArea.Location;
            pt.Offset(rcTableArea.Width / 2, rcTableArea.Height);
            lstDrawPoint.Add(pt);

            pt = rcTableArea.Location;
            pt.Offset(0, rcTableArea.Height);
            lstDrawPoint.Add(pt);

            // Each light is drawn 256x256, centred on its pocket and not scaled. For example, a
            // pocket at (0,0) gets the rectangle (-128,-128,256,256).
            int nLight = 128;
            // A null light image draws nothing.
            if (imgLight != null)
            {
                foreach (Point pocket in lstDrawPoint)
                {
                    Rectangle rc = new Rectangle(pocket.X - nLight, pocket.Y - nLight, 2 * nLight, 2 * nLight);
                    g.DrawImage(imgLight, rc);
                }
            }
        }
        #endregion

        #region "Draw info for debug"
        protected void DrawTestBallPoint(Graphics g)
        {
            // The overlay needs both the static flag and a non-empty m_strTestPoint.
            if (!DispTestPoint) return;

            string strPoints = m_strTestPoint;
            if (string.IsNullOrEmpty(strPoints)) return;

            PointList points = new PointList(strPoints);
            int nPointCount = points.PointCount;
            for (int i = 0; i < nPointCount; ++i)
            {
                Point pt = points.Get(i);
                // Each point gets a 4x4 circle centred on it, drawn with a 3-pixel white pen.
                Rectangle rc = new Rectangle(pt.X - 2, pt.Y - 2, 4, 4);
                Pen pen = new Pen(Color.White, 3f);
                g.DrawEllipse(pen, rc);
                pen.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// 手動判定
        /// </summary>
        /// <param name="strData"></param>
        public virtual void ProcessHand(string strData)
        {

            // Only the first point is used. An empty list is ignored, and the action string from
            // HandCaptureProc is dropped.
            PointList ptList = new PointList(strData);
            if (ptList.PointCount <= 0) return;

            Point ptHand = ptList.Get(0);
            HandCaptureProc(ptHand);
        }

        /// <summary>
        /// Draw pocket light
        /// </summary>
        /// <param name="g"></param>
        protected void DrawPocketLight(Graphics g)
        {
            // Pockets are numbered 1 through 6.
            for (int nPKIndex = 1; nPKIndex <= 6; nPKIndex++)
            {
                m_drawPocketLight.Draw(g, nPKIndex);
            }
        }

        /// <summary>
        /// Draw pocket light
        /// </summary>
        /// <param name="g"></param>
        /// <param name="PocketNumber"></param>
        protected void DrawPocketLight(Graphics g, int PocketNumber)
        {
            // m_drawPocketLight is created in LoadUIImage, so Load must run before either
            // pocket-light overload.
            m_drawPocketLight.Draw(g, PocketNumber);
        }
    }

}
