/*
 * Draws a label that grows and then shrinks away. The first visible Draw starts a clock. Frames
 * within 5000 ms step the font up through 10, 15 and 20 and hold at 20; later frames step it down
 * one size per frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CommonUtilLibCS;

namespace UIDrawingLibCS {
	public class DrawPopMessage {
		private DrawStringLabel m_lblDisp;
		protected bool m_bVisible;
		protected Rectangle m_rcScore;
		protected List<int> m_lstScoreFontSize;
		protected int m_nFontSizeIndex;

		public bool Visible{
			get{return m_bVisible;}
			set{ m_bVisible = value;}
		}
		public Rectangle DispRectangle {
			set { m_lblDisp.DrawRectangle = value; }
		}
		public string Text {
			set { m_lblDisp.DrawString = value; }
		}
		protected long m_nScoreFirstTicks = 0;
		public DrawPopMessage() {
			m_lblDisp = new DrawStringLabel();
			m_lblDisp.ForeColor = Color.White;
			m_lblDisp.Visible = true;
			m_lblDisp.FontName = "Arial";
			m_lstScoreFontSize = new List<int>();
			m_lstScoreFontSize.Add(10);
			m_lstScoreFontSize.Add(15);
			m_lstScoreFontSize.Add(20);
			// Set to -1 so that the first frame's increment lands on index 0, size 10.
			m_nFontSizeIndex = -1 ;
		}
		public void Draw(Graphics g) {
			if (!m_bVisible ) return ;
			if (m_nScoreFirstTicks == 0) {
				m_nScoreFirstTicks = DateTime.Now.Ticks;
			}
			long nDurMilliSecond = CommonUtility.Ticks2MilliSecond(m_nScoreFirstTicks, DateTime.Now.Ticks);
			if (nDurMilliSecond > 5000) {
				// After 5 s with the index at 2, one frame draws at 15 and the next at 10; from
				// then on nothing is drawn, because the index has reached 0.
				if (m_nFontSizeIndex <= 0) {
					return;
				}
				m_nFontSizeIndex--;
				this.m_lblDisp.FontSize = m_lstScoreFontSize[m_nFontSizeIndex];

				m_lblDisp.Draw(g);
			} else {
				if (m_nFontSizeIndex < m_lstScoreFontSize.Count-1) {
					m_nFontSizeIndex++;
					this.m_lblDisp.FontSize = m_lstScoreFontSize[m_nFontSizeIndex];
				}
				m_lblDisp.Draw(g);
			}
		}

	}
}
