/*
 * Draws a countdown badge. Start records the time and shows the badge. Each visible Draw renders a
 * black 80 by 80 circle with the remaining whole seconds centred into a bitmap, applies
 * RotateType, and draws it with its top-left at Location. When no seconds remain, Over is raised
 * and the badge hides itself, so the event fires once per Start.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using CommonUtilLibCS;
namespace UIDrawingLibCS {
	public class DrawTimeOut {

		private long m_nStartTicks = 0;
		private bool m_bVisible = false;
		public DrawTimeOut() {
		}

		public Point Location { get; set; }
		/// <summary>
		/// The setter ignores its value, so the size is always 80 by 80.
		/// </summary>
		public Size DrawSize { get { return new Size(80, 80); } set { } }
		public int TotalSecond { get; set; }
		public RotateFlipType RotateType { get; set; }
		public event EventHandler Over ;
		protected void OnOver() {
			if (Over != null) Over(this, new EventArgs());
		}

		public void Start() {
			m_nStartTicks = DateTime.Now.Ticks;
			m_bVisible = true;
		}
		public void Stop() {
			m_bVisible = false;
		}
		public void Draw(Graphics g) {
			if(!m_bVisible) return;
			Bitmap bmp = new Bitmap(DrawSize.Width, DrawSize.Height);
			Graphics gBmp = Graphics.FromImage(bmp);
			gBmp.SmoothingMode = SmoothingMode.HighQuality;
			Rectangle rc = new Rectangle(new Point(0, 0), DrawSize);
			gBmp.FillEllipse(Brushes.Black, rc);
			long nCurrTicks = DateTime.Now.Ticks;
			long nDurSec = CommonUtility.Ticks2Second(m_nStartTicks, nCurrTicks);
			// With TotalSecond at 10 and Ticks2Second giving 3, the badge shows 7.
			long nShowSec = TotalSecond - nDurSec;
			if (nShowSec <= 0) {
				this.OnOver();
				m_bVisible = false;
				gBmp.Dispose();
				bmp.Dispose();
				return;
			}

			DrawStringLabel lbl = new DrawStringLabel();
			lbl.DrawRectangle = rc;
			lbl.AlignmentHor = StringAlignment.Center;
			lbl.AlignmentVer = StringAlignment.Center;
			lbl.FontName = "Arial";
			lbl.FontSize = 30;
			lbl.DrawString = nShowSec.ToString();
			lbl.Draw(gBmp);
			bmp.RotateFlip(this.RotateType);
			g.DrawImage(bmp, Location);
			gBmp.Dispose();
			bmp.Dispose();

		}
	}
}
