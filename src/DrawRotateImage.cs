/*
 * Draws an image turned about CenterPoint, advancing the angle each frame while started, and
 * offers several routines that each return a rotated copy of an image. Draw takes a new bitmap
 * from GetRotateImage on every frame, sized by GetRotateRectangle to hold the turned image, and
 * disposes it after drawing. The running angle in m_fCurrAngle is the only state kept between
 * calls. The other routines build and return a new bitmap that the caller owns, and none of them
 * disposes its source.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using CommonUtilLibCS;

namespace UIDrawingLibCS {
	public class DrawRotateImage {
		private bool m_bRotating = false;
		private float m_fCurrAngle = 0;

		public DrawRotateImage() {
			
		}
		public Point CenterPoint { get; set; }
		public float RotateAngle { get; set; }
		public void Start() {
			this.m_bRotating = true;
		}
		public void Stop() {
			this.m_bRotating = false;
		}

		public void Draw(System.Drawing.Graphics g, System.Drawing.Image img) {
			// Between Start and Stop the angle advances by RotateAngle each frame and stays below
			// 360 in size, for example 350 plus 20 gives 10; the image is drawn turned by the
			// current angle and centred on CenterPoint, also after Stop.
			if (m_bRotating) {
				m_fCurrAngle += RotateAngle;
				m_fCurrAngle %=360;
			}
			Point ptCenter = CenterPoint;
			using (Image imgRotate = GetRotateImage(img, m_fCurrAngle)) {
				g.DrawImage(imgRotate, ptCenter.X - imgRotate.Width / 2, ptCenter.Y - imgRotate.Height / 2, imgRotate.Width, imgRotate.Height);
			}
		}
		/// <summary>
		/// Builds the copy by mapping the source's upper-left, upper-right and lower-left corners
		/// onto points on the edges of a bitmap just large enough for the turned image; a positive
		/// angle turns it clockwise on screen.
		/// </summary>
		public Bitmap RotateImageS(Image image, float angle) {
            if (image == null)
                throw new ArgumentNullException("image");
            double width = image.Width;
            double height = image.Height;
            //将旋转角度度数转换为弧度数
            double radian = angle * Math.PI / 180;
            // The remainder keeps the sign of the angle, so a negative angle is lifted by whole
            // turns; for example, -30 degrees becomes the 330-degree value and takes the last
            // branch.
            double radian2 = radian % (2 * Math.PI); 

            //将弧度数转化到[0,2*Pi]区间内
            while (radian2 < 0)
                radian2 += (2*Math.PI);
            
            double targetWidth, targetHeight;
            int targetWidthI, targetHeightI;
            double rect1_Width, rect1_Height, rect2_Width, rect2_Height;
            //如果弧度数位于第一与第三象限，目标图片的宽w和高h为
            //w:|width * Cos(radian)| + |height*Sin(radian)|
            //h:|width * Sin(radian)| + |height*Cos(radian)|
            if(((radian2 >= 0 && radian2 < Math.PI/2) || ( radian2>= Math.PI && radian2 < Math.PI*3/2)))
            {
                rect1_Width = (Math.Abs(Math.Cos(radian2)) * width);
                rect1_Height = (Math.Abs(Math.Sin(radian2)) * width);
                rect2_Width = (Math.Abs(Math.Cos(radian2)) * height);
                rect2_Height = (Math.Abs(Math.Sin(radian2)) * height);
                targetWidth = rect1_Width + rect2_Height;
                targetHeight= rect2_Width + rect1_Height; 
			}else {
				rect1_Width = (Math.Abs( Math.Sin(radian2)) * height);
                rect1_Height = (Math.Abs(Math.Cos(radian2)) * height);
                rect2_Width = (Math.Abs(Math.Sin(radian2)) * width);
				rect2_Height = (Math.Abs(Math.Cos(radian2)) * width);
				targetWidth = rect1_Width + rect2_Height;
				targetHeight = rect2_Width + rect1_Height;
			}
			// Sizes are rounded up so the turned corners fit; 30 degrees on a 100 by 50 image
			// gives 111.6 by 93.3, so the bitmap is 112 by 94.
			targetWidthI = (int)Math.Ceiling(targetWidth);
			targetHeightI = (int)Math.Ceiling(targetHeight);
			
            //创建目标位图(由于原图片可能是包含透明色的索引位图，所以这里要使目标图片也是包含透明色的RGB32位图)
            Bitmap targetImage = new Bitmap(targetWidthI,targetHeightI);
            using (Graphics targetGraphics = Graphics.FromImage(targetImage))
            {
                Point[] dPoints;
				//如果角度位于0度至90度之间，目标图片的右顶点与原图片的左顶点重合于X轴，
                //左顶点与原图片的下顶点重合于Y轴
                if(radian2 >=0 && radian2 < Math.PI/2)
                {
					// Each branch lists the destinations of the upper-left, upper-right and
					// lower-left corners in that order, truncated to whole pixels; at 0 degrees
					// they are (0,0), (width,0) and (0,height), a plain copy.
					dPoints = new Point[]{ new Point((int)rect2_Height, 0),
										   new Point(targetWidthI, (int)rect1_Height),
										   new Point(0,(int)rect2_Width),
					};
				}
                //如果角度位于90度至180度，则目标图片的右顶点与原图片的右下顶点重合于X轴，
                //左顶点与原图片的右上顶点重合于Y轴
                else if (radian2 >= Math.PI/2 && radian2< Math.PI) {
					dPoints = new Point[]{ new Point(targetWidthI, (int)rect1_Height),
										   new Point((int)rect1_Width, targetHeightI),
										   new Point((int)rect2_Height, 0)
					};
				}
				else if (radian2 >=Math.PI && radian2 < Math.PI*3/2) {
					dPoints = new Point[]{ new Point((int)rect1_Width, targetHeightI),
										   new Point(0, (int)rect2_Width),
										   new Point(targetWidthI, (int)rect1_Height)
					};
				}
				else
				{
					dPoints = new Point[]{ new Point(0, (int)rect2_Width),
										   new Point((int)rect2_Height,0),
										   new Point((int)rect1_Width, targetHeightI)
					};
				}
                //将目标图片中的图像映射为平行四边形
                targetGraphics.DrawImage(image, dPoints);
            }
            return targetImage;
        }
        /// <summary>
        /// 获取指定宽度和高度的图像旋转指定角度后的图像边界矩形大小(图像中心为坐标原点)
        /// </summary>
        /// <param name="width">图像宽度</param>
        /// <param name="height">图像高度</param>
        /// <param name="angle">旋转角度[0,360)</param>
        /// <returns></returns>
        public Rectangle GetRotateRectangle(int width, int height, double angle)
        {
            double radian = angle * Math.PI / 180;
            double cos = Math.Cos(radian);
            double sin = Math.Sin(radian);
            //只需要获取到四个顶点中的第一象限内的两个顶点(因为图像是中心对称的)

            //获取宽度和高度在旋转后的投影长度(考虑到初始的宽和高可能是负值，因此需要取绝对值以方便统一计算)
            int newWidth = (int)Math.Max(Math.Abs(width * cos - height * sin), Math.Abs(width * cos + height * sin));
            int newHeight = (int)Math.Max(Math.Abs(width * sin - height * cos), Math.Abs(width * sin + height * cos));

            return new Rectangle(0, 0, newWidth, newHeight);
        }


        /// <summary>
        /// 获取旋转角度后的图像
        /// </summary>
        /// <param name="srcImage">源坐标</param>
        /// <param name="angle">旋转角度</param>
        /// <returns></returns>
        public Image GetRotateImage(Image srcImage, double angle)
        {
            // The source is placed centred in the bounding bitmap, and the canvas is turned about
            // the bitmap's centre before drawing, so a positive angle turns the picture clockwise
            // on screen.
            angle = angle % 360;

            //原图的宽和高  
            int srcWidth = srcImage.Width;
            int srcHeight = srcImage.Height;

            //图像旋转之后所占区域宽和高
            Rectangle rotateRec = GetRotateRectangle(srcWidth, srcHeight, angle);
            int rotateWidth = rotateRec.Width;
            int rotateHeight = rotateRec.Height;

            //目标位图
            Bitmap destImage = null;
            Graphics g = null;
            try
            {
                destImage = new Bitmap(rotateWidth, rotateHeight);
                g = Graphics.FromImage(destImage);

                //计算偏移量
                Point Offset = new Point((rotateWidth - srcWidth) / 2, (rotateHeight - srcHeight) / 2);


                // The offset can be negative: a 100 by 50 image at 90 degrees gets a 50 by 100 box
                // and is drawn from (-25, 25), and the turn about (25, 50) brings it inside.
                Point center = new Point(rotateWidth / 2, rotateHeight / 2);
                //设置画布的旋转中心
                g.TranslateTransform(center.X, center.Y);


                //旋转画布
                g.RotateTransform((float)angle);
                //还原画布的旋转中心
                g.TranslateTransform(-center.X, -center.Y);

                //在质指定位置,且保持图像不变形
                g.DrawImage(srcImage, new Rectangle(Offset.X, Offset.Y, srcWidth, srcHeight));

                //重置绘图
                g.ResetTransform();
                g.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (g != null) g.Dispose();
            }
            // The caller owns the returned bitmap; Draw disposes it after each frame.
            return destImage;

        }
		/// <summary>
		/// 旋转图片
		/// </summary>
		/// <param name="bmp"></param>
		/// <param name="angle"></param>
		/// <param name="bkColor"></param>
		/// <returns></returns>
		public static Bitmap KiRotate(Bitmap bmp, float angle, Color bkColor)
		{
			// A one-pixel border of bkColor is added around the source on a temporary bitmap, and
			// that bitmap is what gets rotated.
			int w = bmp.Width + 2;
			int h = bmp.Height + 2;

			PixelFormat pf;

			// A transparent background needs an alpha channel, and a palette (indexed) format
			// takes no Graphics, so 32-bit ARGB is used for them.
			if (bkColor == Color.Transparent || (bmp.PixelFormat & PixelFormat.Indexed) != 0)
			{
				pf = PixelFormat.Format32bppArgb;
			}
			else
			{
				pf = bmp.PixelFormat;
			}

			Bitmap tmp = new Bitmap(w, h, pf);
			Graphics g = Graphics.FromImage(tmp);
			g.Clear(bkColor);
			g.DrawImageUnscaled(bmp, 1, 1);
			g.Dispose();

			GraphicsPath path = new GraphicsPath();

			path.AddRectangle(new RectangleF(0f, 0f, w, h));
			Matrix mtrx = new Matrix();
			mtrx.Rotate(angle);
			// The padded rectangle's bounds under the rotation give the output size, rounded down
			// by the int cast, and the corner to shift by.
			RectangleF rct = path.GetBounds(mtrx);

			Bitmap dst = new Bitmap((int)rct.Width, (int)rct.Height, pf);
            dst.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
			g = Graphics.FromImage(dst);
			g.Clear(bkColor);
			// GDI+ prepends each new transform, so points are rotated first and then shifted by
			// minus the bounds' corner, which brings the rotated picture's top-left to the origin.
			g.TranslateTransform(-rct.X, -rct.Y);
			g.RotateTransform(angle);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
			g.DrawImageUnscaled(tmp, 1, 1);
			g.Dispose();
			tmp.Dispose();
			path.Dispose();
			mtrx.Dispose();

			// Only tmp, path and mtrx are released here; bmp stays with the caller and dst is
			// returned.
			return dst;
		}
		/// <summary>
		/// Turns the bitmap about its centre on a canvas of the same size, so corners that leave
		/// the canvas are cut off.
		/// </summary>
		private Bitmap RotateImage(Bitmap b, float angle) {
			Bitmap returnBitmap = new Bitmap(b.Width, b.Height);
			Graphics g = Graphics.FromImage(returnBitmap);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
			// Math.Round sends halves to the even number, so a width of 5 gives centre 2 and a
			// width of 7 gives 4.
			int centerX = (int)Math.Round((b.Width / 2.0), 0);
			int centerY = (int)Math.Round((b.Height / 2.0), 0);
			g.TranslateTransform(centerX, centerY);
			//基于起点后的度数旋转
			g.RotateTransform( angle);
			g.DrawImage(b, new Point(-centerX, -centerY));
			return returnBitmap;
		}
		private Image RotateImg(Image b, int angle) {
			angle = angle % 360;

			//弧度转换
			double radian = angle * Math.PI / 180.0;
			double cos = Math.Cos(radian);
			double sin = Math.Sin(radian);

			//原图的宽和高
			int w = b.Width;
			int h = b.Height;
			int W = (int)(Math.Max(Math.Abs(w * cos - h * sin), Math.Abs(w * cos + h * sin)));
			int H = (int)(Math.Max(Math.Abs(w * sin - h * cos), Math.Abs(w * sin + h * cos)));

			//目标位图
			Bitmap destImage = new Bitmap(W, H);
			Graphics g = Graphics.FromImage(destImage);
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			//计算偏移量
			Point Offset = new Point((W - w) / 2, (H - h) / 2);

			//构造图像显示区域：让图像的中心与窗口的中心点一致
			Rectangle rect = new Rectangle(Offset.X, Offset.Y, w, h);
			Point center = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);

			g.TranslateTransform(center.X, center.Y);
			// Uses the same box and centring as GetRotateImage, but turns the canvas by 360 minus
			// the angle, so 90 becomes 270 and the picture turns anticlockwise on screen.
			g.RotateTransform(360 - angle);
            
			//恢复图像在水平和垂直方向的平移
			g.TranslateTransform( -center.X,-center.Y);

			g.DrawImage(b, rect);
			//重至绘图的所有变换
			g.ResetTransform();

			g.Save();
			g.Dispose();
			return destImage;
		}
        /// <summary>
        ///     Rotates an image.
        /// </summary>
        /// <param name="image">Image that will be rotateImaged.</param>
        /// <param name="rotateAtX">The x position of the point that the image will be rotated about.</param>
        /// <param name="rotateAtY">The y position of the point that the image will be rotated about.</param>
        /// <param name="angle">The angle that the image will be rotateImaged.</param>
        /// <param name="bNoClip">Flag that determines if the rotateImaged image will be clipped to the original size.</param>
        /// <returns>The rotated image.</returns>
        public Bitmap RotateImage(Bitmap image, float rotateAtX, float rotateAtY, float angle, bool bNoClip)
		{
            int width, height, offsetX, offsetY;
            if (bNoClip)
            {
                double w = image.Width;
                double h = image.Height;
                // The size uses the absolute angle less whole half turns, which give the same
                // size; the branch for over 90 degrees measures from 90 so the formulas stay in
                // the first quadrant.
                double ang = Math.Abs(angle) % 180.0;
                if (ang <= 90.0)
                {
                    double ra = 0.0174532925 * ang;
                    double sina = Math.Sin(ra);
                    double cosa = Math.Cos(ra);
                    // For 30 degrees on a 100 by 50 image this gives 111 by 93 with offsets 5 and
                    // 21; 120 degrees reaches the other branch as 30 and gives 93 by 111.
                    width = (int)(h * sina + w * cosa);
                    height = (int)(w * sina + h * cosa);
                    offsetX = (width - image.Width) / 2;
                    offsetY = (height - image.Height) / 2;
                }
                else
                {
                    ang -= 90.0;
                    double ra = 0.0174532925 * ang;
                    double sina = Math.Sin(ra);
                    double cosa = Math.Cos(ra);
                    width = (int)(w * sina + h * cosa);
                    height = (int)(h * sina + w * cosa);
                    offsetX = (width - image.Width) / 2;
                    offsetY = (height - image.Height) / 2;
                }
            }
            else
            {
                width = image.Width;
                height = image.Height;
                offsetX = 0;
                offsetY = 0;
            }

            Bitmap rotatedImage = new Bitmap(width, height);
            rotatedImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            Graphics g = Graphics.FromImage(rotatedImage);
            // The turn is about the given pivot shifted by the same offset as the image, so the
            // pivot is in source coordinates. Without bNoClip the canvas keeps the source size and
            // the offset is 0, so turned corners are cut off.
            g.TranslateTransform(rotateAtX + offsetX, rotateAtY + offsetY);
            g.RotateTransform(angle);
            g.TranslateTransform(-rotateAtX - offsetX, -rotateAtY - offsetY);
            g.DrawImage(image, new PointF(offsetX, offsetY));
            g.Dispose();
            return rotatedImage;
        }
    }
}
