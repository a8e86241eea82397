/*
 * Draws a ButtonDraw as a rounded white frame with its Text centred inside. While hovering, the
 * frame is inset by 2 pixels on each side and the font drops from 20 to 19.
 */
using System.Drawing;

namespace UIDrawingLibCS {
	class DrawTextButton:ButtonDraw
	{
		public string Text { get; set; }
		public override void  Draw(Graphics g)
		{
			if (!m_bVisible)return;
			Rectangle rc = this.ButtonRectangle;
			DrawRoundRectangle drrBtn = new DrawRoundRectangle();
			DrawStringLabel textLabel = new DrawStringLabel();
			textLabel.AlignmentHor = StringAlignment.Center;
			textLabel.AlignmentVer = StringAlignment.Center;
			textLabel.DrawRectangle = rc;
			textLabel.FontName = "微软雅黑";
			textLabel.FontSize = 20;
			textLabel.DrawString = Text;
			Pen penFrm = new Pen(Color.White, 3);
			if (m_bIsHovering) {
				rc.Inflate(-2, -2);
				drrBtn.Draw(g, penFrm, rc, 9);
				textLabel.FontSize = textLabel.FontSize - 1;
				textLabel.Draw(g);
			}
			else {
				drrBtn.Draw(g, penFrm, rc, 9);
				textLabel.Draw(g);
			}
			penFrm.Dispose();
		}
	}
}
