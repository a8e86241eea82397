/*
 * Shows an image in three phases, driven by one Draw call per frame. First the DrawAppear animator
 * draws it until its Appeared event fires. Then the plain image is drawn at MaxSize for
 * DispDuringTime milliseconds, timed from the first frame of that phase. Then the DrawDisappear
 * animator draws it until Disappeared fires. That handler clears Visible, the phase flag and the
 * hold timer and raises DisplayOver, so once Visible is set again Draw goes back to the appear
 * animator.
 */
using System;
using System.Drawing;
namespace UIDrawingLibCS {

	public class DrawDispImage {
		private DrawAppear m_drawAppear;
		private DrawDisappear m_drawDisappear;
		private Size m_szMax;
		private bool m_bMaxSize;
		private Image m_aniImage;
		private string m_strImageFileName;
		private Size m_szParentView;
		private bool m_bVisible;
		private Point m_ptCenter;
		public event EventHandler DisplayOver;
		protected void OnDisplayOver() {
			if (DisplayOver != null) {
				this.DisplayOver(this, new EventArgs());
			}
		}

		public Size MaxSize{
			get { return m_szMax; }
			set{m_szMax = value;}
		}
		public string ImageFileName{
			get { return m_strImageFileName; }
			set{ m_strImageFileName = value;}
		}
		public Size ParentView{
			get { return m_szParentView; }
			set{ m_szParentView = value;}
		}
		private long m_nMaxFirstTicks = 0;
		private long m_nDispDuringTime = 10 ;
		public long DispDuringTime {
			set { m_nDispDuringTime = value; }
		}
		public DrawDispImage() {
			m_drawAppear = new DrawAppear();
			m_drawAppear.Appeared += new EventHandler(DrawAppear_Appeared);
			m_drawAppear.DuringMilliSecond = 500;
			
			m_drawDisappear = new DrawDisappear();
			m_drawDisappear.Disappeared += new EventHandler(DrawDisappear_Disappeared);
			
			m_bMaxSize = false;
		}

		void DrawDisappear_Disappeared(object sender, EventArgs e)
		{
			m_bVisible = false;
			m_bMaxSize = false;
			m_nMaxFirstTicks = 0;
			OnDisplayOver();
		}

		void DrawAppear_Appeared(object sender, EventArgs e)
		{
			m_bMaxSize = true;
		}

		public bool Visible {
			get { return m_bVisible; }
			set { m_bVisible = value; }
		}

		public Point CenterPoint 
			{			set { m_ptCenter = value; }
		}
	
		/// <summary>
		/// Any previous image is disposed first. If CheckFileExist rejects the name, the image
		/// stays null and Draw shows nothing; otherwise MaxSize is reset to the loaded image's
		/// size.
		/// </summary>
		public void LoadImage(string strFileName) {
			if (m_aniImage != null) {
				m_aniImage.Dispose();
			}
			m_aniImage = null;
			if (!CommonUtilLibCS.CommonUtility.CheckFileExist( strFileName)) {
				return;
			}
			Image img = Image.FromFile(strFileName);
			m_szMax = img.Size;
			m_aniImage = img;
		}

		public Image DrawImage{
			get{return m_aniImage;}
			set{m_aniImage = value;}
		}
		public void Draw(Graphics g) {
			if (!m_bVisible)return;
			if (m_aniImage == null) {
				return;
			}
			// While DrawAppear's MaxSize is empty, the rectangle built from m_ptCenter and m_szMax
			// is given to both animators on every frame, as the end of the appear phase and the
			// start of the disappear phase.
			if (m_drawAppear.MaxSize.IsEmpty) {
				Rectangle rcOver = CommonUtilLibCS.CommonUtility.Convert2Rectangle(m_ptCenter, m_szMax);
				m_drawAppear.RectangleOver = rcOver ;
				m_drawDisappear.RectangleInit= rcOver ; 
			}
			Image img = m_aniImage; 
			if (img == null) return;
			lock (img) {
				if (!m_bMaxSize) {
					m_drawAppear.Draw(g, img);
				}else {
					long nCurrTicks = DateTime.Now.Ticks;
					if (m_nMaxFirstTicks == 0) {
						m_nMaxFirstTicks = nCurrTicks;
					}
					long nDur2Ms = CommonUtilLibCS.CommonUtility.Ticks2MilliSecond(m_nMaxFirstTicks, nCurrTicks);
					// With the default DispDuringTime of 10, a first full-size frame stamped at
					// time T shows the plain image until T + 10 ms, and the disappear animator
					// draws from then on.
					if (nDur2Ms >= m_nDispDuringTime) {
						m_drawDisappear.Draw(g, img);
					} else {
						Rectangle rcMax = CommonUtilLibCS.CommonUtility.Convert2Rectangle(m_ptCenter, m_szMax);
						g.DrawImage(img, rcMax);
					}
				}
			}
		}
		public void Dispose() {
			if (m_aniImage != null) {
				m_aniImage.Dispose();
			}
		}
	}
}
