/*
 * Paints a white glow that fades to transparent around one of six pocket points on a table of the
 * size given to the constructor. Pockets 1 to 3 run along y = 0 at x = 0, half width and full
 * width; pockets 4 to 6 run back along y = table height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using CommonUtilLibCS;
namespace UIDrawingLibCS {
	public class DrawPocketLight {
		protected Size m_szTable;

		public bool Visible { get; set; }

		public DrawPocketLight(Size szTable) {
			this.Visible = true;
			m_szTable = szTable;
		}
		public void Draw(Graphics g, int nPocketNumber) {
			if (!Visible) return;
			Point ptOffset = new Point();
			// Any number other than 2 to 6 keeps the offset at the origin, the same point as
			// pocket 1.
			switch (nPocketNumber) {
				case 1 :
					break ;
				case 2:
					ptOffset.Offset(m_szTable.Width/2, 0);
					break;
				case 3:
					ptOffset.Offset(m_szTable.Width , 0);
					break;
				case 4:
					ptOffset.Offset(m_szTable.Width , m_szTable.Height);
					break;
				case 5:
					ptOffset.Offset(m_szTable.Width /2, m_szTable.Height);
					break;
				case 6:
					ptOffset.Offset(0, m_szTable.Height);
					break;

			}
		    GraphicsPath MyGraphicsPath = new GraphicsPath(); 
			int nRadius = 300;
			Rectangle rcEllipse = CommonUtility.Convert2Rectangle(ptOffset, nRadius) ;
            MyGraphicsPath.AddEllipse(rcEllipse); 
			PathGradientBrush myPathGradientBrush = new PathGradientBrush( MyGraphicsPath); 
            myPathGradientBrush.CenterColor = Color.White; 
			myPathGradientBrush.CenterPoint = ptOffset; 
            // One transparent surround colour, with the centre set to the pocket point, makes the
            // fill fade from white at the point to clear at the ellipse edge.
            myPathGradientBrush.SurroundColors = new Color[] { Color.Transparent }; 
            g.FillEllipse(myPathGradientBrush, rcEllipse); 
			MyGraphicsPath.Dispose();
			myPathGradientBrush.Dispose();
		}
	}
}
