/*
 * Holds one image together with a draw rectangle, a visible flag and an optional border, and draws
 * the image stretched into that rectangle. The image comes from the constructor, which keeps the
 * caller's object, or from the Image setter, which clones. LoadImage copies it from a file. The
 * setter and LoadImage dispose the previous image first. ImageSize follows the image and drives
 * GetRightImage. Split and SplitH cut the image into tiles, GetRightImage copies a right-hand
 * strip, and GetPixelColor reads one pixel. Layout and Comment are only stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace UIDrawingLibCS
{
    public class ImageDraw
    {
        #region 列挙型
        /// <summary>
        /// Rotate casts these values straight to RotateFlipType, where 0 to 3 are the no-flip
        /// rotations by 0, 90, 180 and 270 degrees, so their order must stay.
        /// </summary>
        public enum RotateTypeEnum 
        { 
            RotateNone = 0, 
            Rotate90, 
            Rotate180, 
            Rotate270 
        }

        /// <summary>
        /// Stored only; neither Draw overload reads it.
        /// </summary>
        public enum LayoutEnum 
        {
            LefTop = 0, 
            Center, 
            Rect
        }

        #endregion

        #region プロパティ

        public LayoutEnum Layout
        { 
            get { return m_layout; }
            set { m_layout = value; }
        }

        /// <summary>
        /// Set by the image-taking constructor, the Image setter, LoadImage, Resize and Rotate.
        /// </summary>
        public Size ImageSize
        {
            get { return m_szImage; }
        }

        public string Comment
        {
            get { return m_strComment; }
            set { m_strComment = value; }
        }

        public bool DrawBorderFlag
        {
            get { return m_bDrawBorder; }
            set { m_bDrawBorder = value; }
        }

        public bool Visible
        {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        /// <summary>
        /// Used by Draw(Graphics) and by Contains.
        /// </summary>
        public Rectangle DrawRectangle
        {
            get { return m_rcDraw; }
            set {  m_rcDraw = value; }
        }

        public Image Image
        {
            set 
            {
                // The old image is disposed before the null check. Setting null therefore clears
                // the image, but ImageSize keeps its last value.
                if (m_img != null)
                {
                    m_img.Dispose();
                    m_img = null;
                }

                if (value == null) return;

                // Cloning lets the caller dispose its own image afterwards, as SplitH does.
                m_img = (Image)value.Clone();
                if (m_img != null)
                {
                    m_szImage = m_img.Size;
                }
            }
            get 
            { 
                return m_img; 
            }
        }

        #endregion

        #region 実装部
        #region クラス レイアウト
        public ImageDraw()
        {
            m_bVisible = true;
            m_clrBorder = Color.Green;
            m_bDrawBorder = false;
            m_layout = LayoutEnum.Rect;
        }
        /// <summary>
        /// Keeps the caller's object rather than a copy; this instance then disposes it in Dispose
        /// or in the finaliser.
        /// </summary>
        public ImageDraw(Image img)
        {
            m_img = img;
            if (img != null) m_szImage = img.Size;
            m_bVisible = true;
            m_clrBorder = Color.Green;
            m_bDrawBorder = false;
            m_layout = LayoutEnum.Rect;
        }

        /// <summary>
        /// Disposes the image if Dispose was never called.
        /// </summary>
        ~ImageDraw()
        {
            if (m_img != null)
            {
                m_img.Dispose();
            }
        }
        /// <summary>
        /// Nulls the field, so a later finaliser run finds nothing to dispose.
        /// </summary>
        public void Dispose()
        {
            if (m_img != null)
            {
                m_img.Dispose();
                m_img = null;
            }
        }
        #endregion

        #region 右側の部分の画像を出力する
        public Image GetRightImage(double dblPercent)
        {
            // The argument is a fraction of the width. For width 200 and 0.25, nR is 50 and the
            // strip copies source x 150 to 199 into a new 50-px-wide bitmap.
            int nR = (int)Math.Round(ImageSize.Width * dblPercent,0);
            if (nR <= 0)
                return null;

            // The caller owns the returned bitmap. A strip that rounds to zero or less width gives
            // null.
            Bitmap bmpRest = new Bitmap(nR, ImageSize.Height, PixelFormat.Format32bppArgb);

            Graphics g = Graphics.FromImage(bmpRest);
            g.Clear(Color.Transparent);

            Rectangle rcDest = new Rectangle(0, 0, nR, ImageSize.Height);
            Rectangle rcSrc = new Rectangle(ImageSize.Width - nR, 0, nR, ImageSize.Height);
            g.DrawImage(m_img, rcDest, rcSrc, GraphicsUnit.Pixel);
            g.Dispose();

            return bmpRest;
        }
        #endregion

        #region 描画矩形領域に点が含まれているか判定
        public bool Contains(Point pt)
        {
            // Rectangle.Contains counts the top and left edges, but not the right and bottom ones.
            if (DrawRectangle.Contains(pt))
                return true;

            return false;
        }
        #endregion

        #region 指　定した座標の色を取り出す
        public Color GetPixelColor(Point pt)
        {
            // Black is returned both when there is no image and when the point lies outside it.
            Color clrBase = Color.Black;
            if (m_img == null)
                return clrBase;

            Rectangle rcImg = new Rectangle(0, 0, m_img.Size.Width, m_img.Size.Height);
            if (!rcImg.Contains(pt))
                return clrBase;

            // Each call copies the whole image into a temporary Bitmap to read one pixel.
            Bitmap bmp = new Bitmap(m_img);
            clrBase = bmp.GetPixel(pt.X , pt.Y);
            bmp.Dispose();

            return clrBase;
        }

        #endregion


        #region イメージ読込み
        public void LoadImage(string strFileName)
        {
            // An empty name or a missing file leaves the current image untouched.
            if (string.IsNullOrEmpty(strFileName))
                return;

            if (!File.Exists(strFileName))
                return;
            
            if (m_img != null)
            {
                m_img.Dispose();
                m_img = null;
            }
            // Copying into a new Bitmap and disposing the loaded image releases the file, which
            // Image.FromFile keeps open while that image lives.
            Image img = Image.FromFile(strFileName);
            m_img = new Bitmap(img);
            m_szImage = img.Size;
            img.Dispose();
        }

        #endregion
        
        #region 描画

        public void Draw(Graphics g)
        {
            if (!m_bVisible)
                return;

            if (m_img != null)
            {
                // Stretches the image into DrawRectangle; any exception from drawing is swallowed
                // and the border is still drawn.
                Rectangle rcRawImg = DrawRectangle;

                try
                {

                    g.DrawImage(m_img, rcRawImg);
                }
                catch(Exception)
                {
                }
            }


            // 枠線
            if (m_bDrawBorder)
            {
                // The 3-px pen is always green, since only the constructors set the border colour.
                Pen p = new Pen(m_clrBorder, 3);
                g.DrawRectangle(p, m_rcDraw);
                p.Dispose();
            }
        }

        /// <summary>
        /// 指定した矩形に描画する
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rcDraw"></param>
        public void Draw(Graphics g, Rectangle rcDraw)
        {
            // Uses the given rectangle rather than DrawRectangle, and drawing errors are not
            // caught here.
            if (!m_bVisible)
                return;

            if (m_img != null)
            {
                g.DrawImage(m_img, rcDraw );
            }

            // 枠線
            if (m_bDrawBorder)
            {
                Pen p = new Pen(m_clrBorder, 3);
                g.DrawRectangle(p, rcDraw);
                p.Dispose();
            }
        }
        #endregion

        #region 分割表示
        /// <summary>
        /// 分割画像一覧を出力
        /// </summary>
        /// <param name="nSplitCount"></param>
        /// <returns></returns>
        public List<ImageDraw> SplitH(int nSplitCount)
        {
            // Without an image the list is empty.
            List<ImageDraw> lstImgDraw = new List<ImageDraw>();
            if (m_img == null)
                return lstImgDraw;

            // 水平分割した画像を作成する→ImageDrawを作成して、カレントは水平方向
            List<Image> lstImg = Split(nSplitCount, 1);

            int nCount = lstImg.Count;
            for (int i = 0; i < nCount; i++)
            {
                ImageDraw imgDraw1 = new ImageDraw();
                Image img1 = lstImg[i];
                // The setter clones the tile, so the tile itself can be disposed at once.
                imgDraw1.Image = img1;
                img1.Dispose();
                lstImgDraw.Add(imgDraw1);
            }


            return lstImgDraw;
        }
        /// <summary>
        /// 画像を分割して画像を出力
        /// </summary>
        /// <param name="xPieces"></param>
        /// <param name="yPieces"></param>
        /// <returns></returns>
        public List<Image> Split(int xPieces, int yPieces)
        {
            // Needs an image and piece counts above zero, since both are divisors.
            Bitmap OriginalImage = new Bitmap(m_img);

            // Integer division drops the remainder: width 103 in 4 pieces gives 25-px tiles, and
            // the rightmost 3 px are never copied.
            int PieceWidth = m_img.Width / xPieces;
            int PieceHeight = m_img.Height / yPieces;
            
            List<Image> Pieces = new List<Image>();
            
            Rectangle destRect;
            
            for (int yi = 0; yi < yPieces; yi++)
            {
                for (int xi = 0; xi < xPieces; xi++)
                {
                    destRect = new System.Drawing.Rectangle(xi * PieceWidth, yi * PieceHeight, PieceWidth, PieceHeight);

                    Bitmap nextImage = new Bitmap(destRect.Width, destRect.Height);
                    Graphics graphic = Graphics.FromImage(nextImage);
                    
                    // Copies the source rectangle to the tile's top-left at its pixel size.
                    graphic.DrawImage(OriginalImage, 0, 0, destRect, GraphicsUnit.Pixel);
                    graphic.Dispose();
                    // The tag is the row and then the column, two digits each: row 1, column 3
                    // gives "0103".
                    nextImage.Tag = yi.ToString("00") + xi.ToString("00");
                    Pieces.Add(nextImage);
                }
            }
            OriginalImage.Dispose();
            
            return Pieces;
        }
        #endregion

        #region 回転前の描画準備
        /// <summary>
        /// 回転後の情報を書き込んでおく
        /// </summary>
        /// <param name="rotateType"></param>
        public void Rotate(RotateTypeEnum rotateType)
        {
            // Rotates the stored image in place, so an image must be loaded. 90 and 270 also swap
            // the image size and the draw rectangle's width and height, keeping its top-left
            // corner.
            m_img.RotateFlip((RotateFlipType)rotateType);
            m_szImage = m_img.Size;

            switch (rotateType)
            {
                case RotateTypeEnum.Rotate90:
                case RotateTypeEnum.Rotate270:
                    m_rcDraw = new Rectangle(m_rcDraw.Location,
                        new Size(m_rcDraw.Height, m_rcDraw.Width));
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 拡大縮小
        public void Resize(Size szDes)
        {
            // 拡大縮小する
            Bitmap bmp2 = new Bitmap(m_img, szDes);
            // new Bitmap(image, size) has already stretched a copy to szDes, so the old image can
            // be disposed here. An image must be loaded.
            m_img.Dispose();
            m_img = bmp2;
            m_szImage = szDes;
        }
        #endregion
        #endregion

        #region 実装変数
        // メモリ単位で保存する
        private Image m_img;

        // 表示領域
        private Rectangle m_rcDraw;

        /// <summary>
        /// Zero until an image is set, and kept after the image is cleared through the setter.
        /// </summary>
        private Size m_szImage = new Size();

        // 表示フラグ
        private bool m_bVisible;

        // 枠線
        private bool m_bDrawBorder;
        /// <summary>
        /// Set only by the constructors.
        /// </summary>
        private Color m_clrBorder;

        // コメント
        private String m_strComment;

        private LayoutEnum m_layout;


        #endregion


    }
}
