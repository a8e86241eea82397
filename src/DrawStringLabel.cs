/*
 * Holds a text, a layout rectangle, font settings and a StringFormat. Draw puts the text straight
 * into the rectangle, and DrawRotate fills it as an outline path turned about the rectangle's
 * centre. Both do nothing while Visible is false or the text is null or empty. Both build their
 * Font and brush on each call and dispose them before returning, so settings can change between
 * frames.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace UIDrawingLibCS{
	public class DrawStringLabel
	{
		string m_strDraw;
		Rectangle m_rcDraw;
		string m_strFontName;
		float m_fFontSize;
		bool m_bVisible = true;
		Color m_clrForeColor;
		Color m_clrBackColor;
		StringFormat m_sf;

		bool m_bBold = false;
		public bool Visible{
			get{return m_bVisible;}
			set{m_bVisible=value;}
		}
		public bool DrawBackFlag { get; set; }
		public Color BackColor { get; set; }

		public bool FontBold{
			get{return m_bBold; }
			set{ m_bBold= value;}
		}
		public bool Underline{ get; set;}
		public double RotateAngle { get; set; }

		/// <summary>
		/// By default, text is left-aligned, vertically centred in the rectangle, white, size 9 and
		/// not bold.
		/// </summary>
		public DrawStringLabel() {
			m_strDraw ="";
			m_rcDraw = new Rectangle();
			m_strFontName = "方正卡通简体";
			m_fFontSize =9;
			m_clrBackColor = Color.Black;
			m_clrForeColor = Color.White;
			m_sf = new StringFormat();
			m_sf.Alignment = StringAlignment.Near;
			m_sf.LineAlignment = StringAlignment.Center; 
		}

		public StringAlignment AlignmentHor {
			get{ return m_sf.Alignment ;}
			set{ m_sf.Alignment = value ;}
		}
		public StringAlignment AlignmentVer{
			set{m_sf.LineAlignment = value ;}
		}
		public string DrawString{
			get{return m_strDraw;}
			set{m_strDraw = value;}
		}
		public StringFormatFlags StringFormatFlag {
			set {m_sf.FormatFlags = value; }
		}
		public Point DrawLocation{
			get{return m_rcDraw.Location;}
			set{m_rcDraw.Location =value;}
		}
		public Rectangle DrawRectangle{
			get{return m_rcDraw;}
			set{m_rcDraw = value;}
		}
		
		public Color ForeColor{
			set{m_clrForeColor = value;}
		}
		public string FontName{
			set{m_strFontName = value ;}
		}
		/// <summary>
		/// The getter truncates, so a FontSizeF of 12.7 reads back as 12.
		/// </summary>
		public int FontSize{
			get{return (int)m_fFontSize;}
			set{m_fFontSize =value;}
		}
		public float FontSizeF {
			get { return m_fFontSize; }
			set { m_fFontSize = value; }
		}
		public void Draw(Graphics g) {
			if (!m_bVisible)return;
			if (string.IsNullOrEmpty(m_strDraw))
			{
				return;
			}
			FontStyle fs = FontStyle.Regular;
			if (m_bBold) {
				fs |= FontStyle.Bold;
			}
			if(this.Underline){
				fs |= FontStyle.Underline;
			}
			// Bold and Underline are combined as flags, so both can apply at once.
			Font objFont = new Font(m_strFontName,m_fFontSize, fs);
			SolidBrush sb = new SolidBrush(m_clrForeColor);

			g.DrawString(this.m_strDraw, objFont,sb, this.m_rcDraw, this.m_sf);
			objFont.Dispose();
			sb.Dispose();
		}
		public void DrawRotate(Graphics g) {
			if (!m_bVisible) return;
			if (string.IsNullOrEmpty(m_strDraw)) {
				return;
			}
			FontStyle fs = FontStyle.Regular;
			if (m_bBold) {
				fs |= FontStyle.Bold;
			}
			Font objFont = new Font(m_strFontName, m_fFontSize, fs);
			SolidBrush sb = new SolidBrush(m_clrForeColor);
			Point ptCenter = new Point(m_rcDraw.X + m_rcDraw.Width / 2, m_rcDraw.Y + m_rcDraw.Height / 2);
			GraphicsPath gPath = new GraphicsPath();
			// The font's own family, so a font name that is not installed falls back as in Draw.
			FontFamily fontFamily = objFont.FontFamily;
			gPath.AddString(m_strDraw, fontFamily, (int)fs, m_fFontSize, m_rcDraw, m_sf);
			Matrix mtx = new Matrix();
			// The path is turned by 360 minus RotateAngle, so a RotateAngle of 30 becomes 330,
			// which on screen is a 30-degree turn anticlockwise.
			float fAngle = 360.0f-(float)RotateAngle;
			mtx.RotateAt(fAngle, new PointF(ptCenter.X, ptCenter.Y));
			gPath.Transform(mtx);
			// The previous smoothing mode is restored so that later drawing on the same Graphics
			// is unaffected.
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.HighQuality;
			g.FillPath(sb, gPath);
			g.SmoothingMode = oldSmoothingMode;
			gPath.Dispose();
			mtx.Dispose();
			objFont.Dispose();
			sb.Dispose();
		}
	}
}
