/*
 * Checks the drawing classes by their pixels. Each test sets an object up, draws it with Render
 * onto a bitmap, and checks colours, bright-pixel counts or bright bounds. Timed classes get
 * sleeps between draws, each a little past the step it waits for, so the change has happened
 * before the next draw. Packs and files are written with WriteUrs, WriteFile and Entry before the
 * object loads them, and black is what the tests expect wherever nothing is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using Xunit;

namespace UIDrawingLibCS.Tests
{
    /// <summary>
    /// The drawing parts of jobs 9 to 12 that the job tests do not reach.
    /// </summary>
    public class DrawingTests : TempDirTest
    {
        /// <summary>
        /// Counts pixels whose green channel is above 200, so white, lime, yellow and cyan count
        /// but pure red and blue do not; the tests use it to measure white text and outlines.
        /// </summary>
        private static int CountBright(Bitmap bmp)
        {
            int nCount = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).G > 200) nCount++;
            return nCount;
        }

        /// <summary>The bounds of the bright pixels.</summary>
        private static Rectangle BrightBounds(Bitmap bmp)
        {
            // Bounds start inverted so the first bright pixel sets all four; with no bright pixel
            // the result has negative width and height.
            int nLeft = bmp.Width, nTop = bmp.Height, nRight = -1, nBottom = -1;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).G > 200)
                    {
                        nLeft = Math.Min(nLeft, x); nTop = Math.Min(nTop, y);
                        nRight = Math.Max(nRight, x); nBottom = Math.Max(nBottom, y);
                    }
            // Right and bottom are one past the last bright pixel, so bright columns 40 to 80 and
            // rows 10 to 110 give (40,10,41,101).
            return Rectangle.FromLTRB(nLeft, nTop, nRight + 1, nBottom + 1);
        }

        [Fact]
        public void DrawAnimation_PlaysPackAtFpsThenHidesOrLoops()
        {
            // The text entry sits between the two images and takes a frame slot of its own without
            // drawing anything.
            string strPack = WriteUrs("Anima.urs",
                Entry("1.png", Png(10, 10, Color.Red)), Entry("note.txt", "no image"), Entry("2.png", Png(10, 10, Color.Blue)));
            DrawAnimation ani = new DrawAnimation();
            ani.Load(strPack);
            ani.DrawRectangle = new Rectangle(0, 0, 10, 10);
            // At 50 frames a second each frame lasts 20 ms, so each 30 ms sleep moves the
            // animation one slot on.
            ani.FPS = 50;
            int nOver = 0;
            ani.AnimateOver += (s, e) => nOver++;

            Assert.Equal(new Size(10, 10), ani.ImageSize);
            AssertColor(Color.Red, Render(10, 10, ani.Draw), 5, 5);
            Thread.Sleep(30);
            AssertColor(Color.Black, Render(10, 10, ani.Draw), 5, 5);   // the text entry's slot
            Thread.Sleep(30);
            AssertColor(Color.Blue, Render(10, 10, ani.Draw), 5, 5);
            Thread.Sleep(30);
            AssertColor(Color.Black, Render(10, 10, ani.Draw), 5, 5);   // hidden after one pass
            Assert.Equal(1, nOver);
            Assert.False(ani.Visible);

            // After Reset with DisapearFlag off, MoveLast puts it on the last slot, so the next
            // step wraps to the first frame, raises AnimateOver again and keeps it visible.
            ani.Reset();
            ani.DisapearFlag = false;
            ani.MoveLast();
            Thread.Sleep(30);
            AssertColor(Color.Red, Render(10, 10, ani.Draw), 5, 5);     // looped to the first frame
            Assert.Equal(2, nOver);
            Assert.True(ani.Visible);
            // DrawStatic counts slots from zero across every entry: slot 2 is the blue image, the
            // third entry, and slot 3 lies past the end and draws nothing.
            AssertColor(Color.Blue, Render(10, 10, g => ani.DrawStatic(g, 2)), 5, 5);
            AssertColor(Color.Black, Render(10, 10, g => ani.DrawStatic(g, 3)), 5, 5);
        }

        [Fact]
        public void DrawAnimateImage_AdvancesGifFramesThroughImageAnimator()
        {
            DrawAnimateImage ani = new DrawAnimateImage();
            ani.LoadImage(WriteFile("anim.gif", Gif(Color.Red, Color.Blue)));
            ani.DrawRectangle = new Rectangle(0, 0, 2, 2);
            ManualResetEvent frameChanged = new ManualResetEvent(false);
            ani.OnFrameChanged += (s, e) => frameChanged.Set();

            // The two-frame GIF can animate, and the first draw shows frame 0, red.
            Assert.True(ani.CanAnimate);
            Assert.Equal(2, ani.FrameCount);
            AssertColor(Color.Red, Render(2, 2, ani.Draw), 1, 1);
            // Waits up to three seconds for the animator to change frame at least once.
            Assert.True(frameChanged.WaitOne(3000));
            // CurrentFrame and the draw are both taken inside one lock on Image, and the expected
            // colour follows that frame: blue for frame 1, red otherwise.
            lock (ani.Image)
            {
                AssertColor(ani.CurrentFrame == 1 ? Color.Blue : Color.Red, Render(2, 2, ani.Draw), 1, 1);
            }

            ani.LoadImage("missing.gif");                                 // keeps the image it has
            lock (ani.Image) Render(2, 2, ani.Draw);
            ani.LoadImage(WriteFile("anim2.gif", Gif(Color.Lime, Color.Blue)));
            int nFrames = 0;
            // Counting starts only after the second GIF is loaded; a second of 100 ms frames gives
            // about ten changes, so the bound of 13 fails if the first image also kept raising
            // frame changes.
            ani.OnFrameChanged += (s, e) => Interlocked.Increment(ref nFrames);
            Thread.Sleep(1000);
            Assert.InRange(nFrames, 1, 13);                               // 100 ms frames of one image
            ani.Dispose();
            AssertProgramRuns("gif");                                     // stops its frames on Dispose
        }

        [Fact]
        public void DrawFlashImage_ShowsForASecondAndHidesForHalfASecond()
        {
            // The cycle is a second shown then half a second hidden, so draws at about 0, 1020,
            // 1270 and 1540 ms fall on shown, hidden, hidden and shown again.
            DrawFlashImage flash = new DrawFlashImage();
            flash.DrawImage = new DrawImage { img = Solid(10, 10, Color.Red), DrawRectangle = new Rectangle(0, 0, 10, 10) };

            AssertColor(Color.Red, Render(10, 10, flash.Draw), 5, 5);
            Thread.Sleep(1020);
            AssertColor(Color.Black, Render(10, 10, flash.Draw), 5, 5);
            Thread.Sleep(250);
            AssertColor(Color.Black, Render(10, 10, flash.Draw), 5, 5);
            Thread.Sleep(270);
            AssertColor(Color.Red, Render(10, 10, flash.Draw), 5, 5);
        }

        [Fact]
        public void DrawMoving_ArrivesExactlyOnItsEndPointAndRaisesMoveOver()
        {
            DrawMoving moving = new DrawMoving();
            moving.DuringTime = 200;
            int nOver = 0;
            moving.MoveOver += (s, e) => nOver++;
            Bitmap img = Solid(3, 3, Color.Red);
            // Moves from (10,10) to (73,47) over 200 ms; the first draw shows the image at the
            // start point.
            moving.Start(new Point(10, 10), new Point(73, 47));

            AssertColor(Color.Red, Render(100, 100, g => moving.Draw(g, img)), 10, 10);
            Thread.Sleep(100);
            Bitmap bmp = Render(100, 100, g => moving.Draw(g, img));
            Point ptAt = new Point(-1, -1);
            // Scanning from the bottom-right and keeping the last red pixel found leaves the
            // topmost, then leftmost, red pixel, which is the image's top-left corner.
            for (int y = 99; y >= 0; y--)
                for (int x = 99; x >= 0; x--)
                    if (bmp.GetPixel(x, y).R > 200) ptAt = new Point(x, y);
            Assert.InRange(ptAt.X, 20, 65);                                     // part of the way
            // The corner must lie within a pixel of the line from (10,10) with slope 37/63.
            Assert.InRange(ptAt.Y - 10 - (ptAt.X - 10) * 37.0 / 63, -1, 1);      // on the line
            Assert.Equal(0, nOver);
            Thread.Sleep(150);
            // By 250 ms the move is over, and a 3x3 draw covers exactly 73..75 by 47..49, which
            // the four pixels around its corners bound.
            bmp = Render(100, 100, g => moving.Draw(g, img, new Size(3, 3)));
            AssertColor(Color.Red, bmp, 73, 47);
            AssertColor(Color.Red, bmp, 75, 49);
            AssertColor(Color.Black, bmp, 76, 50);
            AssertColor(Color.Black, bmp, 72, 46);
            Assert.Equal(1, nOver);
            Assert.False(moving.Visible);
        }

        [Fact]
        public void DrawPopMessage_GrowsItsFontOverTheFirstFrames()
        {
            DrawPopMessage pop = new DrawPopMessage();
            pop.DispRectangle = new Rectangle(0, 0, 200, 60);
            pop.Text = "Pocket";
            pop.Visible = true;

            // Each draw grows the text, so the bright count rises over the first three frames and
            // the fourth equals the third.
            int nFirst = CountBright(Render(200, 60, pop.Draw));
            int nSecond = CountBright(Render(200, 60, pop.Draw));
            int nThird = CountBright(Render(200, 60, pop.Draw));
            Assert.True(0 < nFirst && nFirst < nSecond && nSecond < nThird);
            Assert.Equal(nThird, CountBright(Render(200, 60, pop.Draw)));
        }

        [Fact]
        public void DrawPocketLight_GlowsOnTheNumberedPocket()
        {
            // For a 1000x500 area, pocket 3 lights the top-right corner and pocket 5 the middle of
            // the bottom edge, each leaving the other's spot black.
            DrawPocketLight light = new DrawPocketLight(new Size(1000, 500));
            Bitmap bmp = Render(1000, 500, g => light.Draw(g, 3));
            Assert.True(bmp.GetPixel(998, 2).R > 200);
            AssertColor(Color.Black, bmp, 5, 495);
            bmp = Render(1000, 500, g => light.Draw(g, 5));
            Assert.True(bmp.GetPixel(500, 498).R > 200);
            AssertColor(Color.Black, bmp, 998, 2);
        }

        [Fact]
        public void TablePocketLight_DrawsEachOfTheSixPocketsOnce()
        {
            // Half-transparent white over black gives a red channel near 128 for one layer and
            // near 192 for two. So R above 100 shows a pocket is drawn, and one colour at all six
            // shows each gets the same number of layers.
            Bitmap imgLight = Solid(256, 256, Color.FromArgb(128, Color.White));
            Rectangle rcTable = new Rectangle(200, 200, 600, 300);
            UITableAreaBase table = new UITableAreaBase(new Size(1000, 700));
            Bitmap bmp = Render(1000, 700, g => table.DrawPocketLight(g, imgLight, rcTable));

            // Pockets are sampled just inside the table: its four corners and the middles of the
            // top and bottom edges.
            Color clrTopLeft = bmp.GetPixel(201, 201);
            Assert.True(clrTopLeft.R > 100);
            Assert.Equal(clrTopLeft, bmp.GetPixel(799, 201));
            Assert.Equal(clrTopLeft, bmp.GetPixel(500, 201));
            Assert.Equal(clrTopLeft, bmp.GetPixel(799, 499));
            Assert.Equal(clrTopLeft, bmp.GetPixel(500, 499));
            Assert.Equal(clrTopLeft, bmp.GetPixel(201, 499));
        }

        [Fact]
        public void DrawTimeOut_ShowsSecondsLeftInACircleThenOver()
        {
            DrawTimeOut timeOut = new DrawTimeOut();
            timeOut.Location = new Point(10, 10);
            timeOut.TotalSecond = 1;
            timeOut.RotateType = RotateFlipType.Rotate180FlipNone;
            int nOver = 0;
            timeOut.Over += (s, e) => nOver++;
            // Clearing to gray first makes both the black and the bright parts of the time-out
            // stand out.
            Action<Graphics> draw = g => { g.Clear(Color.Gray); timeOut.Draw(g); };

            // Before Start nothing is drawn.
            AssertColor(Color.Gray, Render(100, 100, draw), 50, 50);
            timeOut.Start();
            Bitmap bmp = Render(100, 100, draw);
            // At Location (10,10) the corner pixel stays gray, a point near the top is black and
            // the seconds left are drawn bright.
            AssertColor(Color.Gray, bmp, 12, 12);
            AssertColor(Color.Black, bmp, 50, 13);
            Assert.True(CountBright(bmp) > 20);
            // One second is the whole time, so after it nothing is drawn and Over has been raised
            // once.
            Thread.Sleep(1000);
            AssertColor(Color.Gray, Render(100, 100, draw), 50, 13);
            Assert.Equal(1, nOver);
        }

        [Fact]
        public void DrawTimingDisplay_ShowsPackImagesForDisplaySecond()
        {
            DrawTimingDisplay display = new DrawTimingDisplay();
            // The config entry is skipped. Both images draw at DrawLocation, the 10x10 blue over
            // the 20x20 red, so (10,10) is blue and (20,20) red.
            display.Load(WriteUrs("Timing.urs",
                Entry("big.png", Png(20, 20, Color.Red)), Entry("config.ini", "[A]\n"), Entry("small.png", Png(10, 10, Color.Blue))));
            display.DrawLocation = new Point(5, 5);
            display.DisplaySencond = 1;

            // Nothing is drawn until Visible is set.
            AssertColor(Color.Black, Render(40, 40, display.Draw), 10, 10);
            display.Visible = true;
            Bitmap bmp = Render(40, 40, display.Draw);
            AssertColor(Color.Blue, bmp, 10, 10);
            AssertColor(Color.Red, bmp, 20, 20);
            // After DisplaySencond, one second, the display hides itself.
            Thread.Sleep(1000);
            AssertColor(Color.Black, Render(40, 40, display.Draw), 20, 20);
            Assert.False(display.Visible);
        }

        [Fact]
        public void DrawRoundRectangle_DrawsAndFillsRoundedCapsuleAndPlainShapes()
        {
            DrawRoundRectangle shape = new DrawRoundRectangle();
            Rectangle rc = new Rectangle(10, 10, 100, 40);
            // With corner radius 10 the middle of the top edge is on the outline, the corner pixel
            // is cut off and the inside stays empty.
            Bitmap bmp = Render(120, 60, g => shape.Draw(g, Pens.Lime, rc, 10));
            AssertColor(Color.Lime, bmp, 60, 10);
            AssertColor(Color.Black, bmp, 10, 10);
            AssertColor(Color.Black, bmp, 60, 30);

            // Radius 0 fills a plain rectangle, corner included. Radius 30 cuts a larger corner
            // off but still fills up to the top edge.
            bmp = Render(120, 60, g => shape.Fill(g, Brushes.Lime, rc, 0));
            AssertColor(Color.Lime, bmp, 10, 10);
            bmp = Render(120, 60, g => shape.Fill(g, Brushes.Lime, rc, 30));
            AssertColor(Color.Black, bmp, 14, 14);
            AssertColor(Color.Lime, bmp, 30, 30);
            AssertColor(Color.Lime, bmp, 60, 11);

            // Turned 90 degrees about its centre (60,60), the 100x40 rectangle at (10,40) stands
            // as 40x100 at (40,10). The outline covers both edge columns and rows, hence 41x101.
            shape.RotateAngle = 90;
            bmp = Render(120, 120, g => shape.Draw(g, Pens.Lime, new Rectangle(10, 40, 100, 40), 0));
            Assert.Equal(new Rectangle(40, 10, 41, 101), BrightBounds(bmp));
        }

        [Fact]
        public void DrawStringLabel_DrawsTextFlatAndRotated()
        {
            DrawStringLabel label = new DrawStringLabel();
            label.FontName = "DejaVu Sans";
            label.FontSize = 20;
            label.DrawRectangle = new Rectangle(0, 0, 200, 200);
            label.AlignmentHor = StringAlignment.Center;
            label.AlignmentVer = StringAlignment.Center;

            // With no text set, nothing bright is drawn.
            Assert.Equal(0, CountBright(Render(200, 200, label.Draw)));
            label.DrawString = "WWWWW";
            Rectangle rcFlat = BrightBounds(Render(200, 200, label.Draw));
            // The five wide letters lie flat more than twice as wide as high; turned 90 degrees by
            // DrawRotate they stand more than twice as high as wide.
            Assert.True(rcFlat.Width > 2 * rcFlat.Height);
            label.RotateAngle = 90;
            Rectangle rcTurned = BrightBounds(Render(200, 200, label.DrawRotate));
            Assert.True(rcTurned.Height > 2 * rcTurned.Width);
            // Visible false stops DrawRotate from drawing.
            label.Visible = false;
            Assert.Equal(0, CountBright(Render(200, 200, label.DrawRotate)));
        }
    }
}
