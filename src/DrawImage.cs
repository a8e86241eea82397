/*
 * Draws img stretched into DrawRectangle, or nothing while img is null.
 */
using System.Drawing;

namespace UIDrawingLibCS {
	public class DrawImage {

		public DrawImage() {

		}
		public Image img { get; set; }
		public Rectangle DrawRectangle { get; set; }

		public void Draw(Graphics g) {
			if (img == null) return;
			g.DrawImage(img, DrawRectangle);
		}
	}
}
