/*
 * Runs each job of the drawing library the way a calling program would. Packs, images and config
 * files are written first, then the object under test loads them. It is driven by mouse, hand or
 * timed calls and drawn with Render so its pixels can be checked. Several classes find their files
 * by fixed relative paths under Resources or SettingData, so the tests write files there. The
 * private Main is the entry run by AssertProgramRuns, so the button and gif cases run as a program
 * of their own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace UIDrawingLibCS.Tests
{
    /// <summary>
    /// One test for each job of the library, run as a calling program uses it.
    /// </summary>
    public class JobTests : TempDirTest
    {
        /// <summary>A screen of the program, which sets the test points it is given.</summary>
        private class TestPointTable : UITableAreaBase
        {
            /// <summary>
            /// Exposes the base screen's protected test-point text so Job01 can set it.
            /// </summary>
            public TestPointTable(Size szTable) : base(szTable) { }
            public string TestPoints { set { m_strTestPoint = value; } }
        }

        /// <summary>
        /// Screens\Main.urs: a blue background, an image button "Start" (red, green when hovered)
        /// at (100,100), a split image button at (400,100) and a text button at (600,400); and
        /// Screens\CueHeadAnima.urs with one cyan frame.
        /// </summary>
        private static string WriteMainScreen()
        {
            // Split uses one image for both normal and hover. Ok has Size and Text but no image,
            // so it is drawn as a text button.
            string strConfig = "[Start]\r\nPosition=100,100\r\nNormalImage=btn\r\nHoverImage=btnh\r\nExeProcName=Start\r\n" +
                "[Split]\r\nPosition=400,100\r\nNormalImage=split\r\nHoverImage=split\r\nExeProcName=Split\r\n" +
                "[Ok]\r\nPosition=600,400\r\nSize=200,60\r\nText=OK\r\nExeProcName=Ok\r\n";
            // The cue head pack is written beside Main.urs, and its cyan frame is what the screen
            // draws at the hand position.
            WriteUrs("Screens/CueHeadAnima.urs", Entry("cue.png", Png(20, 20, Color.Cyan)));
            return WriteUrs("Screens/Main.urs",
                Entry("background.png", Png(635, 635, Color.Blue)),
                Entry("btn.png", Png(100, 40, Color.Red)),
                Entry("btnh.png", Png(100, 40, Color.Lime)),
                Entry("split.png", Png(100, 20, Color.Yellow, Color.Magenta)),
                Entry("config.ini", strConfig));
        }

        [Fact]
        public void Job01_TableScreenLoadsPackScaledToTableAndDrawsEveryLayer()
        {
            // The file name is set before the pack is written; only Load reads it.
            TestPointTable table = new TestPointTable(new Size(635, 635));
            table.RescFileName = "Screens\\Main.urs";
            WriteMainScreen();
            table.Load();
            // Sets the hand position to (500,300), where the cue head is then drawn.
            table.HandCaptureProc(new Point(500, 300));
            table.TestPoints = "550,550";
            // DispTestPoint is static, so the finally turns it off again to keep it out of other
            // tests.
            UITableAreaBase.DispTestPoint = true;
            Bitmap bmp;
            try { bmp = Render(635, 635, table.Draw); }
            finally { UITableAreaBase.DispTestPoint = false; }

            AssertColor(Color.Blue, bmp, 5, 5);             // background stretched to the table
            AssertColor(Color.Red, bmp, 60, 110);           // (100,100,100,40) scaled to (50,100,50,40)
            AssertColor(Color.Blue, bmp, 110, 110);
            AssertColor(Color.Yellow, bmp, 210, 110);       // left half of the split image
            AssertColor(Color.White, bmp, 300, 430);        // text button frame at (300,400,100,60)
            AssertColor(Color.Cyan, bmp, 500, 300);         // cue head on the hand position
            AssertColor(Color.White, bmp, 552, 550);        // test point circle
        }

        [Fact]
        public void Job02_TableInputHoversPressesAndDwellsOnButtons()
        {
            UITableAreaBase table = new UITableAreaBase(new Size(635, 635));
            table.RescFileName = WriteMainScreen();
            table.Load();

            // OnMouseMove returns the button under the point, or null off every button; a hovered
            // image button then draws its hover image.
            Assert.Equal("Start", table.OnMouseMove(new Point(60, 110)).ExeProcName);
            AssertColor(Color.Lime, Render(635, 635, table.Draw), 60, 110);
            Assert.Null(table.OnMouseMove(new Point(5, 300)));
            // OnMouseDown returns the pressed button's ExeProcName, or an empty string off every
            // button. (210,110) is on Split because its x of 400 is halved to 200.
            Assert.Equal("Split", table.OnMouseDown(new Point(210, 110)));
            Assert.Equal("", table.OnMouseDown(new Point(5, 300)));

            // Hand points are given as "x,y;x,y". A hand held on a button gives an empty string at
            // first and the button's ExeProcName once it has stayed about a second.
            table.ProcessHand("60,110;5,300");
            Assert.Equal("", table.HandCaptureProc(new Point(60, 110)));
            Thread.Sleep(1050);
            Assert.Equal("Start", table.HandCaptureProc(new Point(60, 110)));

            // With HandCaptureFlag off, a dwell gives nothing, and by the end the flag is on
            // again.
            table.HandCaptureFlag = false;
            Assert.Equal("", table.HandCaptureProc(new Point(60, 110)));
            Thread.Sleep(1050);
            Assert.Equal("", table.HandCaptureProc(new Point(60, 110)));
            Assert.True(table.HandCaptureFlag);
        }

        [Fact]
        public void Job03_MessageScreenDrawsBackgroundButtonsAndText()
        {
            // The message screen reads WarningMsg.urs from Resources/UIResource, or from the
            // folder with the language extension appended when one is set.
            WriteUrs("Resources/UIResource/WarningMsg.urs",
                Entry("MessageBG.png", Png(100, 100, Color.Blue)),
                Entry("config.ini", "[Close]\nPosition=700,450\nSize=200,60\nText=Close\nExeProcName=Close\n"));
            UIMessageWarning msg = new UIMessageWarning(new Size(1270, 635));
            msg.MessageText = "Warning";
            msg.Load();
            // On the 1270x635 screen the button's Position (700,450) and Size (200,60) are used as
            // given. So (701,480), just inside its left edge, is white, and (750,470) presses it.
            Bitmap bmp = Render(1270, 635, msg.Draw);

            AssertColor(Color.Blue, bmp, 300, 100);
            AssertColor(Color.White, bmp, 701, 480);
            int nWhite = 0;
            // Counts red-bright pixels in the middle of the screen, where the message text is
            // drawn.
            for (int x = 367; x < 930; x++)
                for (int y = 242; y < 373; y++)
                    if (bmp.GetPixel(x, y).R > 200) nWhite++;
            Assert.True(nWhite > 20);
            Assert.Equal("Close", msg.OnMouseDown(new Point(750, 470)));

            // A language extension set after construction picks that language's folder.
            WriteUrs("Resources/UIResource_en/WarningMsg.urs", Entry("MessageBG.png", Png(100, 100, Color.Lime)));
            UIMessageWarning msgEn = new UIMessageWarning(new Size(1270, 635));
            msgEn.LanguageExt = "_en";
            msgEn.Load();
            AssertColor(Color.Lime, Render(1270, 635, msgEn.Draw), 300, 100);
        }

        [Fact]
        public void Job04_AnimationScreenPlaysFramesThenCloses()
        {
            // Frames play in turn and the screen closes itself after the last: red at the first
            // draw, blue by 100 ms, and CloseEvent raised once by a draw at about 200 ms, not
            // before.
            UIAnimation ani = new UIAnimation(new Size(100, 50));
            ani.RescFileName = WriteUrs("Intro.urs", Entry("1.png", Png(4, 4, Color.Red)), Entry("2.png", Png(4, 4, Color.Blue)));
            int nClosed = 0;
            ani.CloseEvent += (s, e) => nClosed++;
            ani.Load();

            AssertColor(Color.Red, Render(100, 50, ani.Draw), 50, 25);
            Thread.Sleep(100);
            AssertColor(Color.Blue, Render(100, 50, ani.Draw), 50, 25);
            Assert.Equal(0, nClosed);
            Thread.Sleep(100);
            Render(100, 50, ani.Draw);
            Assert.Equal(1, nClosed);
        }

        [Fact]
        public void Job05_WaitingScreenLoopsItsImagesInTheCentre()
        {
            // The waiting images come from a fixed folder under Resources, so the pack itself is
            // written empty.
            WriteFile("Resources/UICommon/SubWaiting/WaitingAnimation/1.png", Png(10, 10, Color.Red));
            WriteFile("Resources/UICommon/SubWaiting/WaitingAnimation/2.png", Png(10, 10, Color.Blue));
            UITableAreaWaiting waiting = new UITableAreaWaiting(new Size(1270, 635));
            waiting.RescFileName = WriteUrs("Waiting.urs");
            waiting.Load();

            Bitmap bmp = Render(1270, 635, waiting.Draw);
            // The 10x10 image is centred on (635,317), the middle of 1270x635. The images change
            // about every 120 ms and loop back to the first.
            AssertColor(Color.Red, bmp, 635, 317);
            AssertColor(Color.Black, bmp, 400, 317);
            Thread.Sleep(120);
            AssertColor(Color.Blue, Render(1270, 635, waiting.Draw), 635, 317);
            Thread.Sleep(120);
            AssertColor(Color.Red, Render(1270, 635, waiting.Draw), 635, 317);
        }

        [Fact]
        public void Job06_DrawingLoopRendersHandlersMovedByDrawLocation()
        {
            Bitmap bmpScreen = new Bitmap(200, 100);
            Graphics gScreen = Graphics.FromImage(bmpScreen);
            ThreadDrawing drawing = new ThreadDrawing();
            // Handlers draw into BufferGraphics, and each frame is copied to RealGraphics moved by
            // DrawLocation. So the red square at (0,0) lands at (50,20) and covers (55,25).
            drawing.RealGraphics = gScreen;
            drawing.DrawLocation = new Point(50, 20);
            int nFrames = 0;
            drawing.DrawProcess += (s, e) => { nFrames++; drawing.BufferGraphics.FillRectangle(Brushes.Red, 0, 0, 10, 10); };
            drawing.Start();
            Thread.Sleep(300);
            drawing.Stop();
            gScreen.Dispose();
            // Several frames run in 300 ms once started.
            Assert.True(nFrames > 1);
            AssertColor(Color.Red, bmpScreen, 55, 25);
            AssertColor(Color.Black, bmpScreen, 5, 5);

            Bitmap bmpOne = new Bitmap(200, 100);
            Graphics gOne = Graphics.FromImage(bmpOne);
            drawing.RealGraphics = gOne;
            int nBefore = nFrames;
            // StartOneFrame draws exactly one more frame.
            drawing.StartOneFrame();
            Thread.Sleep(300);
            gOne.Dispose();
            Assert.Equal(nBefore + 1, nFrames);
            AssertColor(Color.Red, bmpOne, 55, 25);

            // One-frame starts close together, and a Start after a Stop that returns in the middle
            // of a slow frame, draw one thread at a time, and the new loop takes the new location.
            Bitmap bmpSlow = new Bitmap(200, 100);
            drawing.RealGraphics = Graphics.FromImage(bmpSlow);
            int nActive = 0, nMostActive = 0;
            // This second handler runs along with the red one and takes 250 ms; nMostActive
            // records the most handlers running at once, which must stay 1.
            drawing.DrawProcess += (s, e) =>
            {
                nMostActive = Math.Max(nMostActive, Interlocked.Increment(ref nActive));
                Thread.Sleep(250);
                Interlocked.Decrement(ref nActive);
            };
            drawing.StartOneFrame();
            drawing.StartOneFrame();
            Thread.Sleep(600);
            drawing.Start();
            Thread.Sleep(50);
            drawing.Stop();
            drawing.DrawLocation = Point.Empty;
            drawing.Start();
            Thread.Sleep(400);
            drawing.Stop();
            Thread.Sleep(300);
            Assert.Equal(1, nMostActive);
            AssertColor(Color.Red, bmpSlow, 5, 5);

            // MemGraphics is a 20x20 off-screen surface. DrawTo copies it at the origin, blue
            // where filled and black elsewhere.
            MemGraphics mem = new MemGraphics(new Size(20, 20));
            mem.g.FillRectangle(Brushes.Blue, 0, 0, 10, 10);
            Bitmap bmp = Render(40, 40, g => mem.DrawTo(g));
            AssertColor(Color.Blue, bmp, 5, 5);
            AssertColor(Color.Black, bmp, 15, 15);
            mem.Dispose();
        }

        [Fact]
        public void Job07_ButtonsShowHoverAndPressStates()
        {
            // Hover and press sounds are looked for in Resources/Sound, and the button program
            // below runs with them present.
            WriteFile("Resources/Sound/MouseMove.wav", Wav());
            WriteFile("Resources/Sound/MouseDown.wav", Wav());
            WriteFile("Btn/b_hover.png", Png(20, 20, Color.Lime));
            WriteFile("Btn/a_normal.png", Png(20, 20, Color.Red));
            ButtonDraw button = new ButtonDraw();
            // Images are chosen by the _normal and _hover endings of the file names, from a folder
            // given with a backslash.
            button.LoadImages("Btn\\");
            button.ButtonRectangle = new Rectangle(10, 10, 20, 20);

            AssertColor(Color.Red, Render(40, 40, button.Draw), 20, 20);
            Assert.True(button.OnMouseMove(new Point(5, 5)));          // 20 px beyond the button still hits
            AssertColor(Color.Lime, Render(40, 40, button.Draw), 20, 20);
            // Pressing returns true and clears the hover state.
            Assert.True(button.OnMouseDown(new Point(20, 20)));
            Assert.False(button.IsHovering);
            // (60,60) is 30 px past the button's far corner, outside the 20 px margin.
            Assert.False(button.OnMouseMove(new Point(60, 60)));
            // A program of its own, Main below, hovers and presses a button with the sounds present.
            AssertProgramRuns("button");

            ButtonDraw split = new ButtonDraw();
            // A split image is halved across: the left half is the normal image and the right
            // half, lime, the hover image.
            split.LoadImageSplit(WriteFile("split.png", Png(40, 20, Color.Red, Color.Lime)));
            split.ButtonRectangle = new Rectangle(0, 0, 20, 20);
            split.OnMouseMove(new Point(10, 10));
            AssertColor(Color.Lime, Render(40, 40, split.Draw), 10, 10);
        }

        /// <summary>
        /// Run by AssertProgramRuns in the current directory: "button" hovers and presses a button,
        /// then waits for its sounds (Job07); "gif" plays anim.gif, disposes it, then waits for the
        /// animator's next frames (DrawingTests).
        /// </summary>
        private static void Main(string[] args)
        {
            if (args[0] == "gif")
            {
                // Disposing straight after loading is the case run here.
                DrawAnimateImage ani = new DrawAnimateImage();
                ani.LoadImage("anim.gif");
                ani.Dispose();
            }
            else
            {
                // No images are loaded; the button is only hovered and pressed.
                ButtonDraw button = new ButtonDraw();
                button.ButtonRectangle = new Rectangle(10, 10, 20, 20);
                button.OnMouseMove(new Point(20, 20));
                button.OnMouseDown(new Point(20, 20));
            }
            Thread.Sleep(500);
        }

        [Fact]
        public void Job08_ImageDrawLoadsDrawsSplitsAndTransforms()
        {
            ImageDraw img = new ImageDraw();
            img.LoadImage(WriteFile("img.png", Png(40, 20, Color.Red, Color.Blue)));
            // The draw rectangle matches the 40x20 image, so red shows at (20,20) in the left half
            // and blue at (40,20) in the right. The border is green at the left edge.
            img.DrawRectangle = new Rectangle(10, 10, 40, 20);
            img.DrawBorderFlag = true;
            Bitmap bmp = Render(60, 40, img.Draw);
            AssertColor(Color.Red, bmp, 20, 20);
            AssertColor(Color.Blue, bmp, 40, 20);
            AssertColor(Color.Green, bmp, 10, 25);

            // SplitH(2) gives two 20x20 images side by side, each sampled in its own coordinates.
            List<ImageDraw> lstHalves = img.SplitH(2);
            Assert.Equal(Color.Red.ToArgb(), lstHalves[0].GetPixelColor(new Point(5, 5)).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), lstHalves[1].GetPixelColor(new Point(5, 5)).ToArgb());
            // GetRightImage(0.25) takes the right quarter: 10 of the 40 columns, all blue.
            Image imgRight = img.GetRightImage(0.25);
            Assert.Equal(new Size(10, 20), imgRight.Size);
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)imgRight).GetPixel(0, 0).ToArgb());
            // GetPixelColor takes image coordinates. Contains takes screen coordinates and leaves
            // out the right and bottom edges, at 50 and 30.
            Assert.Equal(Color.Blue.ToArgb(), img.GetPixelColor(new Point(30, 5)).ToArgb());
            Assert.True(img.Contains(new Point(49, 29)));
            Assert.False(img.Contains(new Point(50, 30)));

            // Rotate90 keeps the top-left corner and swaps the size, and the red left half ends up
            // on top.
            img.Rotate(ImageDraw.RotateTypeEnum.Rotate90);
            Assert.Equal(new Rectangle(10, 10, 20, 40), img.DrawRectangle);
            Assert.Equal(Color.Red.ToArgb(), img.GetPixelColor(new Point(5, 5)).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), img.GetPixelColor(new Point(5, 35)).ToArgb());
            // Resize sets ImageSize to the size given.
            img.Resize(new Size(10, 20));
            Assert.Equal(new Size(10, 20), img.ImageSize);
        }

        [Fact]
        public void Job09_FrameAnimationFromAnimationConfigLoopsWithOffset()
        {
            // The animation config is GB2312 text. Each line is "image|x,y|sound", and the sound
            // may be left empty.
            Encoding gb2312 = Encoding.GetEncoding("GB2312");
            WriteFile("Anima/帧一.png", Png(4, 4, Color.Red));
            WriteFile("Anima/帧二.png", Png(4, 4, Color.Blue));
            WriteFile("Anima/响.wav", Wav());
            WriteFile("Anima/AnimationConfig.txt", gb2312.GetBytes("帧一.png|10,10|\r\n帧二.png|20,10|响.wav\r\n"));
            AnimationDraw ani = new AnimationDraw();
            int nOver = 0;
            ani.AnimateOver += (s, e) => nOver++;
            ani.ImageChangeGap = 30;
            // Load adds the offset (5,0) to each frame's position: frame one at (15,10) covers
            // (16,11), frame two at (25,10) covers (26,11).
            ani.Load(Path.Combine(m_strDir, "Anima") + Path.DirectorySeparatorChar, new Point(5, 0));

            Assert.Equal(2, ani.ImageCount);
            AssertColor(Color.Red, Render(40, 20, ani.Draw), 16, 11);
            // With a 30 ms gap, 50 ms moves one frame on and only the current frame is drawn.
            // After the second frame it wraps to the first and raises AnimateOver once.
            Thread.Sleep(50);
            Bitmap bmp = Render(40, 20, ani.Draw);
            AssertColor(Color.Blue, bmp, 26, 11);
            AssertColor(Color.Black, bmp, 16, 11);
            Thread.Sleep(50);
            AssertColor(Color.Red, Render(40, 20, ani.Draw), 16, 11);
            Assert.Equal(1, nOver);
        }

        [Fact]
        public void Job10_DispImageGrowsHoldsAndShrinks()
        {
            DrawDispImage disp = new DrawDispImage();
            disp.LoadImage(WriteFile("star.png", Png(100, 100, Color.Yellow)));
            disp.CenterPoint = new Point(100, 100);
            // The image grows, is held, then shrinks, over a DispDuringTime of 200 ms.
            disp.DispDuringTime = 200;
            disp.Visible = true;
            int nOver = 0;
            disp.DisplayOver += (s, e) => nOver++;

            Render(200, 200, disp.Draw);
            // At 110% the image is 110 wide centred on x 100, so its left edge is at 45 and
            // (47,100) is yellow. Held at 100% the edge is at 50, leaving 47 black and 52 yellow.
            Thread.Sleep(550);
            AssertColor(Color.Yellow, Render(200, 200, disp.Draw), 47, 100);    // 110% at the end of growing
            Bitmap bmp = Render(200, 200, disp.Draw);                           // held at 100x100
            AssertColor(Color.Black, bmp, 47, 100);
            AssertColor(Color.Yellow, bmp, 52, 100);
            Thread.Sleep(250);
            Render(200, 200, disp.Draw);
            // After the hold and the shrink the image is gone, DisplayOver has been raised once
            // and Visible is false.
            Thread.Sleep(1050);
            AssertColor(Color.Black, Render(200, 200, disp.Draw), 100, 100);
            Assert.Equal(1, nOver);
            Assert.False(disp.Visible);
        }

        [Fact]
        public void Job11_CountdownShowsFramesAndSecondsLeftThenOver()
        {
            // DrawCountdown loads its frames from this fixed SettingData path; Load takes no
            // argument.
            WriteUrs("SettingData/CommonUI/CountDown/CountDown.urs",
                Entry("1.png", Png(156, 150, Color.Red)), Entry("2.png", Png(156, 150, Color.Blue)));
            DrawCountdown countdown = new DrawCountdown();
            countdown.Load();
            countdown.TotalSecond = 2;
            countdown.Location = new Point(10, 10);
            int nOver = 0;
            countdown.Over += (s, e) => nOver++;

            Assert.Equal(Color.Black.ToArgb(), Render(200, 200, countdown.Draw).GetPixel(20, 20).ToArgb());
            countdown.Start();
            // Started with 2 seconds, the red first frame is drawn at Location (10,10) with the
            // seconds left in white on it. The white is counted by green above 200, which the red
            // frame lacks.
            Bitmap bmp = Render(200, 200, countdown.Draw);
            AssertColor(Color.Red, bmp, 20, 20);
            int nLabel = 0;
            for (int x = 10; x < 166; x++)
                for (int y = 10; y < 160; y++)
                    if (bmp.GetPixel(x, y).G > 200) nLabel++;
            Assert.True(nLabel > 20);                       // "2秒" left, in white over the frame
            // Paused time is not counted. After 1.1 s paused and 1.1 s running only about 1.1 s
            // has passed, so it shows the second frame and is not over. One more second ends it,
            // stops it and raises Over once.
            countdown.Pause();
            Thread.Sleep(1100);
            AssertColor(Color.Red, Render(200, 200, countdown.Draw), 20, 20);
            countdown.Continue();
            Thread.Sleep(1100);
            AssertColor(Color.Blue, Render(200, 200, countdown.Draw), 20, 20);
            Assert.Equal(0, nOver);
            Thread.Sleep(1000);
            Render(200, 200, countdown.Draw);
            Assert.Equal(1, nOver);
            Assert.Equal(DrawCountdown.StatusEnum.Stop, countdown.PlayStatus);
        }

        [Fact]
        public void Job12_RotateImageSpinsAboutCentreBetweenStartAndStop()
        {
            DrawRotateImage rotate = new DrawRotateImage();
            rotate.CenterPoint = new Point(100, 100);
            rotate.RotateAngle = 90;
            Bitmap imgWide = Solid(80, 20, Color.Red);

            // Turned 90 degrees about (100,100), the 80x20 image stands upright over x 90..109 and
            // y 60..139. So (100,70) and (100,130) are red and (70,100) black.
            rotate.Start();
            Bitmap bmp = Render(200, 200, g => rotate.Draw(g, imgWide));
            AssertColor(Color.Red, bmp, 100, 70);
            AssertColor(Color.Red, bmp, 100, 130);
            AssertColor(Color.Black, bmp, 70, 100);

            // After Stop the image stays upright rather than lying flat again, which leaves
            // (130,100) black.
            rotate.Stop();
            bmp = Render(200, 200, g => rotate.Draw(g, imgWide));
            AssertColor(Color.Red, bmp, 100, 70);
            AssertColor(Color.Black, bmp, 130, 100);

            // The helpers take any angle, and a palette bitmap.
            Bitmap imgFile = new Bitmap(new MemoryStream(Png(40, 20, Color.Red, Color.Blue)));    // 96 dpi, as read from a file
            // Turning a 40x20 bitmap by 270 degrees swaps its size to 20x40, and 400 degrees gives
            // the same pixels as 40.
            Assert.Equal(new Size(20, 40), rotate.RotateImage(imgFile, 20, 10, 270, true).Size);
            Bitmap bmpTurned = rotate.RotateImageS(imgFile, 40), bmpTurnedAgain = rotate.RotateImageS(imgFile, 400);
            Assert.Equal(bmpTurned.Size, bmpTurnedAgain.Size);
            for (int x = 0; x < bmpTurned.Width; x++)
                for (int y = 0; y < bmpTurned.Height; y++)
                    Assert.Equal(bmpTurned.GetPixel(x, y), bmpTurnedAgain.GetPixel(x, y));
            Bitmap imgPalette = new Bitmap(4, 2, PixelFormat.Format8bppIndexed);
            // A Graphics cannot be made on an 8bpp indexed bitmap, and KiRotate still returns a
            // bitmap for one.
            imgPalette.SetResolution(96, 96);
            Assert.Equal(new Size(4, 6), DrawRotateImage.KiRotate(imgPalette, 90, Color.Black).Size);
        }

        [Fact]
        public void Job13_HandWaitImageCyclesCentredOnPosition()
        {
            WriteFile("SettingData/CommonUI/Hand_Wait/1.png", Png(60, 60, Color.Red));
            WriteFile("SettingData/CommonUI/Hand_Wait/2.png", Png(60, 60, Color.Blue));
            UIHandOperImage hand = new UIHandOperImage();
            // The 60x60 wait image is centred on (100,100), covering 70..129, and is drawn only
            // once DrawWaitImage is set.
            hand.WaitImagePosition = new Point(100, 100);
            Assert.Equal(Color.Black.ToArgb(), Render(200, 200, hand.Draw).GetPixel(100, 100).ToArgb());

            hand.DrawWaitImage = true;
            Bitmap bmp = Render(200, 200, hand.Draw);
            AssertColor(Color.Red, bmp, 72, 72);
            AssertColor(Color.Red, bmp, 127, 127);
            AssertColor(Color.Black, bmp, 69, 100);
            // Each draw shows the next image and wraps after the last: red, blue, red.
            AssertColor(Color.Blue, Render(200, 200, hand.Draw), 100, 100);
            AssertColor(Color.Red, Render(200, 200, hand.Draw), 100, 100);
        }

        [Fact]
        public void Job14_TextLanguageReadsTextsAndSections()
        {
            // Read names the file from Resources/Config/TextLang plus the extension given. The ';'
            // line is skipped and spaces around '=' are trimmed.
            WriteFile("Resources/Config/TextLang_en.ini", Encoding.UTF8.GetBytes(
                "; English\r\n[Text]\r\nScore = Score: {0} of {1}\r\nTitle=Table\r\n\r\n[Menu]\r\nStart=Begin\r\nExit=Quit\r\n"));
            TextLanguage lang = new TextLanguage();
            lang.Read("_en");

            Assert.Equal("Table", lang.GetText("Title"));
            // GetText fills {0} and {1} from its arguments; a missing key gives an empty string.
            Assert.Equal("Score: 3 of 5", lang.GetText("Score", 3, 5));
            Assert.Equal("", lang.GetText("Missing"));
            // GetKey returns a section's keys and values in file order.
            Dictionary<string, string> dicMenu = lang.GetKey("Menu");
            Assert.Equal(new[] { "Start", "Exit" }, dicMenu.Keys);
            Assert.Equal("Quit", dicMenu["Exit"]);
        }
    }
}
