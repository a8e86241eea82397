/*
 * Moves an image along a straight line at constant speed. Start stores the end points, the line's
 * length and angle from UtilLine, and the start time. Each visible Draw then places the image at
 * the point reached so far. When that point equals the end, the image is hidden and MoveOver is
 * raised once per Start.
 */
using System;
using System.Drawing;
using CommonUtilLibCS;

namespace UIDrawingLibCS {
	public class DrawMoving {

		public DrawMoving() {

		}
		private bool m_bVisible ;
		private Point m_ptStart, m_ptEnd;
		protected int m_nDuringTime;
		protected long m_nFirstTicks;
		protected int m_nMoveTotalLen;
		protected double m_dblMoveAngle;
		public bool Visible {
			get { return m_bVisible; }
			set { m_bVisible = value; }
		}
		public int DuringTime{
			get{return m_nDuringTime;}
			set{m_nDuringTime = value;}
		}
		public void Start(Point ptStart, Point ptEnd) {

			m_ptStart =ptStart ;
			m_ptEnd = ptEnd;
			UtilLine ul = new UtilLine(m_ptStart, m_ptEnd);
			m_nMoveTotalLen = ul.Length;
			m_dblMoveAngle = ul.GetXAxisAngle();
			this.m_nFirstTicks = DateTime.Now.Ticks;
			this.m_bVisible = true;
		}

		public event EventHandler MoveOver;
		protected void OnMoveOver() {
			if (MoveOver != null) {
				MoveOver(this, new EventArgs());
			}
		}
		public void Draw(Graphics g,Image imgDraw) {
			if (!m_bVisible) return;
			Point ptCurr = GetNewPosition();
			// The current point is the image's top-left corner and the image keeps its own size;
			// the other overload stretches it to szDraw.
			Rectangle rcImg = new Rectangle(ptCurr, imgDraw.Size);
			g.DrawImage(imgDraw,rcImg);
			if(ptCurr.Equals( m_ptEnd)){
				m_bVisible= false;
				OnMoveOver();
			}
		}
		public void Draw(Graphics g,Image imgDraw,Size szDraw){
			if (!m_bVisible) return;
			Point ptCurr = GetNewPosition();
			Rectangle rcImg = new Rectangle(ptCurr, szDraw);
			g.DrawImage(imgDraw, rcImg);
			if (ptCurr.Equals(m_ptEnd)) {
				m_bVisible = false;
				OnMoveOver();
			}
		}
		protected Point GetNewPosition() {
			long nCurrTicks = DateTime.Now.Ticks;
			long nDurTicks = nCurrTicks - m_nFirstTicks;
			long nDur2Ms = nDurTicks / TimeSpan.TicksPerMillisecond;
			// Distance grows linearly with time; for example, 250 ms into a 1000 ms move of length
			// 200 gives 50.
			long nCurrLen = nDur2Ms*this.m_nMoveTotalLen / m_nDuringTime;
			UtilLine ulCurr = new UtilLine(m_ptStart, this.m_dblMoveAngle, nCurrLen);
			Point ptCurr = ulCurr.P2;
			UtilLine ulAtStart = new UtilLine(m_ptStart, ptCurr);
			// Once the point passes the line's end it is snapped to m_ptEnd, which lets the
			// equality test in Draw finish the move.
			if (ulAtStart.Length > m_nMoveTotalLen) {
				ptCurr = m_ptEnd;
			}
			return ptCurr;
		}
	}
}
