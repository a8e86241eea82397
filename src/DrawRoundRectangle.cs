/*
 * Builds a GraphicsPath for a rectangle with rounded corners, then fills or outlines it on a
 * stored Graphics. The overloads that take a Graphics store it in the Graphics property first. The
 * other overloads draw on whatever an earlier call or the caller stored, so the Graphics must be
 * set before them. The integer overloads convert their values to float and forward. GetRoundedRect
 * chooses a plain rectangle, a capsule or four corner arcs from the radius. Only Draw applies
 * RotateAngle; Fill ignores it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace UIDrawingLibCS
{
    /// <summary>
    /// 角丸長方形を描画する
    /// </summary>
    public class DrawRoundRectangle
    {
        /// <summary>
        /// Read by the float overloads; either the overloads taking a Rectangle or the caller must
        /// set it first.
        /// </summary>
        private Graphics mGraphics;
        public Graphics Graphics
        {
            get { return mGraphics; }
            set { mGraphics = value; }
        }
        /// <summary>
        /// Angle in degrees, applied by Draw only, about the rectangle's centre. Values at or below
        /// 0.000001, negatives included, leave the outline unrotated.
        /// </summary>
        public double RotateAngle { get; set; }


        public void Fill(Graphics g, Brush brush, Rectangle rcDraw, int radius)
        {
            Graphics = g;
            Fill(brush, rcDraw.X, rcDraw.Y, rcDraw.Width, rcDraw.Height, radius);
        }

        private void Fill(Brush brush, int x, int y, int width, int height, int radius)
        {
            float fx = Convert.ToSingle(x), fy = Convert.ToSingle(y);
            float fw = Convert.ToSingle(width), fh = Convert.ToSingle(height);
            float fr = Convert.ToSingle(radius);

            Fill(brush, fx, fy, fw, fh, fr);
        }

        // 角丸長方形を描く関数
        public void Fill(Brush brush, float x, float y, float width, float height, float radius)
        {
            RectangleF baseRect = new RectangleF(x, y, width, height);
            GraphicsPath path = GetRoundedRect(baseRect, radius);

            Graphics.FillPath(brush, path);
            path.Dispose();
        }


        public void Draw(Graphics g, Pen pen, Rectangle rcDraw, int radius)
        {
            Graphics = g;
            Draw(pen, rcDraw.X, rcDraw.Y, rcDraw.Width, rcDraw.Height, radius);
        }

        public void Draw(Pen pen, int x, int y, int width, int height, int radius)
        {
            float fx = Convert.ToSingle(x), fy = Convert.ToSingle(y);
            float fw = Convert.ToSingle(width), fh = Convert.ToSingle(height);
            float fr = Convert.ToSingle(radius);

            Draw(pen, fx, fy, fw, fh, fr);
        }

        // 角丸長方形を描く関数
        public void Draw(Pen pen, float x, float y, float width, float height, float radius)
        {
            RectangleF baseRect = new RectangleF(x, y, width, height);
            GraphicsPath path = GetRoundedRect(baseRect, radius);

            if (RotateAngle > 0.000001)
            {
                // 回転が必要な場合
                Matrix mtx = new Matrix();
                // The pivot is the rectangle's centre: for x 10 and width 100 the pivot x is 60,
                // so the outline turns in place.
                mtx.RotateAt((float)RotateAngle, new PointF(x + width / 2, y + height / 2));
                path.Transform(mtx);        // 回転を指定する
                mtx.Dispose();
            }

            Graphics.DrawPath(pen, path);
            path.Dispose();
        }

        /// <summary>
        /// 丸四角形の図形
        /// </summary>
        /// <param name="baseRect"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        private GraphicsPath GetRoundedRect(RectangleF baseRect, float radius)
        {
            // A zero or negative radius gives square corners.
            if (radius <= 0.0)
            {
                GraphicsPath mPath1 = new GraphicsPath();
                mPath1.AddRectangle(baseRect);
                mPath1.CloseFigure();
                return mPath1;
            }
            else if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
                return GetCapsule(baseRect);

            // Each corner arc sits in a box 2 × radius square. For rect (0,0,100,50) and radius
            // 10, the boxes sit at x 0 and 80 and at y 0 and 30. Successive arcs in one figure are
            // joined by straight edges, and CloseFigure adds the last left edge. Any radius of at
            // least half the shorter side, such as 25 for that rect, goes to GetCapsule instead.
            float diameter = radius * 2F;
            SizeF sizeF = new SizeF(diameter, diameter);
            RectangleF arc = new RectangleF(baseRect.Location, sizeF);
            GraphicsPath path = new GraphicsPath();

            // top left arc  
            path.AddArc(arc, 180, 90);

            // top right arc  
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);

            // bottom right arc  
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);

            // bottom left arc 
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);

            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// 丸角の四角
        /// </summary>
        /// <param name="baseRect"></param>
        /// <returns></returns>
        private GraphicsPath GetCapsule(RectangleF baseRect)
        {
            // For a wide rect it puts half circles of diameter equal to the height at the left and
            // right ends. A tall rect gets half circles at the top and bottom, and a square gets a
            // circle. If building the path throws, it falls back to an ellipse, and the finally
            // block closes the figure either way.
            float diameter;
            RectangleF arc;
            GraphicsPath path = new GraphicsPath();
            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    // 横長
                    diameter = baseRect.Height;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // The left cap sweeps 180 degrees from the bottom (90) round to the top (270).
                    // The right cap then sweeps from the top (270) through 0 to the bottom.
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // 縦長
                    diameter = baseRect.Width;
                    SizeF sizeF = new SizeF(diameter, diameter);
                    arc = new RectangleF(baseRect.Location, sizeF);
                    // The top cap sweeps from the left (180) over the top to the right. The bottom
                    // cap sweeps from the right (0) under the bottom to the left.
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // 円の場合
                    path.AddEllipse(baseRect);
                }
            }
            catch (Exception)
            {
                // 円の場合
                path.AddEllipse(baseRect);
            }
            finally
            {
                path.CloseFigure();
            }

            return path;
        }

    }
}
