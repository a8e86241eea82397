/*
 * Blinks a DrawImage across Draw calls: it is drawn for 1000 ms, hidden for 500 ms, and so on,
 * timed from the first call.
 */
using System;
using System.Drawing;
using CommonUtilLibCS;
namespace UIDrawingLibCS {
	public class DrawFlashImage {
		private long m_nChangePrevTicks = 0;
		private bool m_bVisible = true;

		public DrawFlashImage() {

		}

		public DrawImage DrawImage { get; set; }

		public void Draw(Graphics g) {
			if (DrawImage == null) return ;
			long nCurrTicks = DateTime.Now.Ticks;
			// A zero timestamp marks the first call, so the first visible span starts then rather
			// than at construction.
			if(m_nChangePrevTicks ==0 )m_nChangePrevTicks=nCurrTicks;
			long nMsDuring = CommonUtility.Ticks2MilliSecond(m_nChangePrevTicks, nCurrTicks);
			if (m_bVisible) {
				if (nMsDuring >= 1000) {
					m_bVisible= false;
					this.m_nChangePrevTicks = nCurrTicks;
				}
			}else {
				if (nMsDuring >= 500) {
					m_bVisible = true;
					m_nChangePrevTicks = nCurrTicks;
				}
			}
			if (m_bVisible) {
				DrawImage.Draw(g);
			}
		}
	}
}
