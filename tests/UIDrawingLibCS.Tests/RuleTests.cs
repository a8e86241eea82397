/*
 * Fixes, as xUnit facts, the input rules the library's loaders and helpers keep. Each fact runs in
 * the fresh temporary current directory that TempDirTest creates and later deletes. Files are
 * written there with WriteFile and WriteUrs, so the relative and backslash paths handed to the
 * library resolve inside it. The facts cover INI text and files, .urs packs, folder listings, file
 * checks, point lists, the timed hand dwell, and a table screen whose pack or hover image is
 * absent.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using CommonUtilLibCS;
using UIResourceLibCS;
using Xunit;

namespace UIDrawingLibCS.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: INI text, resource packs, file lists, '\' paths, point
    /// lists and the hand dwell.
    /// </summary>
    public class RuleTests : TempDirTest
    {
        [Fact]
        public void INIDocument_ReadsSectionsInOrderWithTrimmedNamesCommentsAndTypedValues()
        {
            INIDocument ini = new INIDocument();
            // The text holds a key before any header, a comment, a padded header "[ Second ]", a
            // value holding '=', a line without '=', and a later "[second]" header.
            ini.ParseINIData("Stray=1\r\n; comment\r\n[ Second ]\r\n  Position = 10, 20 \r\n\r\nSize=30,40\r\nText=a=b\r\nNoValue\r\n[First]\r\nText=\r\n[second]\r\nMore=x\r\n");

            // Header names are trimmed and keep first-seen order. "[second]" merges into Second
            // rather than adding a third name, and "Stray=1" above every header forms no section.
            Assert.Equal(new[] { "Second", "First" }, ini.SectionNames);
            Assert.Equal(new Point(10, 20), ini.GetValue<Point>("Second", "Position", new Point()));
            // Section and key names are both matched ignoring case.
            Assert.Equal(new Size(30, 40), ini.GetValue<Size>("SECOND", "size", new Size()));
            // Only the first '=' splits key from value.
            Assert.Equal("a=b", ini.GetValue<string>("Second", "Text", "none"));
            Assert.Equal("x", ini.GetValue<string>("Second", "More", "none"));
            // An empty value is returned as "", not replaced by the default.
            Assert.Equal("", ini.GetValue<string>("First", "Text", "none"));
            Assert.Equal("none", ini.GetValue<string>("First", "Missing", "none"));
            Assert.Equal(new Point(1, 2), ini.GetValue<Point>("Nowhere", "Position", new Point(1, 2)));
            // A line without '=' and a comment line never become keys, so the default comes back.
            Assert.Equal("none", ini.GetValue<string>("Second", "NoValue", "none"));
            Assert.Equal("none", ini.GetValue<string>("Second", "; comment", "none"));
        }

        [Fact]
        public void IniFile_ReadsABackslashPathAndGivesDefaultsWhenMissing()
        {
            // The file is written with '/' but read at 42 through a backslash path, and the UTF-8
            // Chinese value must come back intact.
            WriteFile("Config/Lang.ini", Encoding.UTF8.GetBytes("[Text]\nHello=你好\n"));
            IniFile ini = new IniFile("Config\\Lang.ini");
            Assert.Equal("你好", ini.GetString("text", "HELLO", ""));
            Assert.Equal("-", ini.GetString("Text", "Bye", "-"));
            // An absent section gives an empty collection, not null.
            Assert.Empty(ini.GetSectionValues("Menu"));

            // A missing file is not an error; every lookup falls back to its default.
            IniFile missing = new IniFile("Config\\None.ini");
            Assert.Equal("-", missing.GetString("Text", "Hello", "-"));
            Assert.Empty(missing.GetSectionValues("Text"));
        }

        [Fact]
        public void ResourcesRW_MakesOneItemAnEntryInArchiveOrderByKind()
        {
            ResourcesRW rw = new ResourcesRW();
            // Archive order: a PNG with an upper-case extension, a BOM-prefixed INI in a
            // subfolder, a two-frame GIF, plain text, a second INI, and PNG bytes named .jpg.
            ResourceData data = rw.LoadFromFile(WriteUrs("Packs/Screen.urs",
                Entry("Zeta.PNG", Png(3, 2, Color.Red)),
                Entry("sub/config.ini", "\uFEFF[Button]\nText=开始\n"),
                Entry("anim.gif", Gif(Color.Red, Color.Blue)),
                Entry("readme.txt", "text"),
                Entry("second.ini", "[Other]\n"),
                Entry("Alpha.jpg", Png(2, 2, Color.Blue))));
            Assert.Equal(6, data.Count);
            List<string> lstNames = new List<string>();
            foreach (RescBase item in data) lstNames.Add(item.Name);
            // Each name drops folder and extension but keeps case and archive order, with no
            // sorting or filtering.
            Assert.Equal(new[] { "Zeta", "config", "anim", "readme", "second", "Alpha" }, lstNames);

            // The kind follows the extension, so .jpg still decodes its PNG bytes, while .txt
            // becomes a plain RescBase.
            Assert.IsType<RescImage>(data[0]);
            Assert.IsType<RescBase>(data[3]);
            Assert.IsType<RescImage>(data[5]);
            Assert.Equal(new Size(3, 2), data.GetImage("Zeta").Size);
            Assert.Equal(2, data.GetImage("anim").GetFrameCount(FrameDimension.Time));
            Assert.Null(data.GetImage("readme"));
            Assert.Null(data.GetImage("missing"));
            // With two INI entries, the config is the first one, data[1]. Its leading BOM must not
            // stop "[Button]" from parsing at 79.
            RescConfig config = data.GetConfigFileStream();
            Assert.Same(data[1], config);
            INIDocument ini = new INIDocument();
            ini.ParseINIData(config.ConfigData);
            Assert.Equal("开始", ini.GetValue<string>("Button", "Text", ""));

            // The pack is reopened through a backslash relative path. Holding only a .bmp, it has
            // no config.
            ResourceData noConfig = rw.LoadFromFile("Packs\\" + Path.GetFileName(WriteUrs("Packs/Images.urs", Entry("a.bmp", Png(2, 2, Color.Red)))));
            Assert.Null(noConfig.GetConfigFileStream());
            noConfig.Dispose();
            data.Dispose();
        }

        [Fact]
        public void GetFileList_MatchesEitherPatternFormIgnoringCaseSortedByName()
        {
            WriteFile("Frames/b.PNG", Png(2, 2, Color.Red));
            WriteFile("Frames/a.jpg", Png(2, 2, Color.Red));
            WriteFile("Frames/C.bmp", Png(2, 2, Color.Red));
            WriteFile("Frames/d.gif", Png(2, 2, Color.Red));
            WriteFile("Frames/Sub/e.png", Png(2, 2, Color.Red));

            // Patterns are joined by '|'. Extensions match ignoring case (b.PNG), d.gif and the
            // Sub folder are left out, and names sort ignoring case: a, b, C.
            List<string> lstStar = CommonUtility.GetFileList("Frames\\", "*.png|*.jpg|*.bmp");
            Assert.Equal(new[] { "a.jpg", "b.PNG", "C.bmp" }, lstStar.ConvertAll(Path.GetFileName));
            Assert.True(File.Exists(lstStar[0]));
            // Dropping the trailing backslash, using bare ".ext" patterns and changing their order
            // all give the same list.
            Assert.Equal(lstStar, CommonUtility.GetFileList("Frames", ".jpg|.bmp|.png"));
            // A missing folder yields an empty list.
            Assert.Empty(CommonUtility.GetFileList("Missing\\Frames\\", "*.png"));
        }

        [Fact]
        public void CheckFileExist_ReadsBackslashesAndRefusesNullOrEmpty()
        {
            WriteFile("Resources/Sound/MouseMove.wav", Wav());
            Assert.True(CommonUtility.CheckFileExist(@"Resources\Sound\MouseMove.wav"));
            Assert.False(CommonUtility.CheckFileExist(@"Resources\Sound\MouseDown.wav"));
            Assert.False(CommonUtility.CheckFileExist(null));
            Assert.False(CommonUtility.CheckFileExist(""));
            // SettingData sits beside the Resources folder that WriteFile made in the current
            // directory.
            Assert.EndsWith("SettingData" + Path.DirectorySeparatorChar, CommonUtility.GetSettingDataPath());
            Assert.True(Directory.Exists(Path.Combine(CommonUtility.GetSettingDataPath(), "..", "Resources")));
        }

        [Fact]
        public void PointList_ReadsSemicolonSeparatedPoints()
        {
            // Spaces around numbers are trimmed, the trailing ';' adds no point, and Get is
            // zero-based.
            PointList points = new PointList("100,200; 300 ,400;");
            Assert.Equal(2, points.PointCount);
            Assert.Equal(new Point(300, 400), points.Get(1));
            Assert.Equal(0, new PointList("").PointCount);
            // Null and empty text both give zero points.
            Assert.Equal(0, new PointList(null).PointCount);
        }

        [Fact]
        public void HandOperCheck_PressesOnlyAfterTheSameButtonIsHeldFor1000ms()
        {
            // Timeline: A at 0 ms. B at about 600 ms restarts the dwell. B at about 1200 ms has
            // been held only 600 ms. Null clears the record, so B starts again and is pressed only
            // after 1010 ms more, just past the threshold.
            HandOperCheck check = new HandOperCheck();
            ButtonDraw btnA = new ButtonDraw();
            ButtonDraw btnB = new ButtonDraw();

            Assert.False(check.Check(btnA));
            Thread.Sleep(600);
            Assert.False(check.Check(btnB));            // another button starts over
            Thread.Sleep(600);
            Assert.False(check.Check(btnB));
            Assert.False(check.Check((ButtonDraw)null));  // off every button clears the record
            Assert.False(check.Check(btnB));
            Thread.Sleep(1010);
            Assert.True(check.Check(btnB));
            Assert.False(check.Check(btnB));            // pressed once, then registers afresh
        }

        [Fact]
        public void TableScreen_KeepsWorkingWithoutFileConfigOrHoverImage()
        {
            // A missing pack must not throw: nothing is drawn over the black background, and a
            // click names no target ("").
            UITableAreaBase missing = new UITableAreaBase(new Size(100, 100));
            missing.RescFileName = "Screens\\None.urs";
            missing.Load();
            AssertColor(Color.Black, Render(100, 100, missing.Draw), 50, 50);
            Assert.Equal("", missing.OnMouseDown(new Point(50, 50)));

            UITableAreaBase table = new UITableAreaBase();
            // The button at 10,10 covers 10 to 49 and has no hover image, so the hover at 30,30
            // must still show the red normal image.
            table.RescFileName = WriteUrs("Screens/NoHover.urs",
                Entry("btn.png", Png(40, 40, Color.Red)),
                Entry("config.ini", "[Go]\nPosition=10,10\nNormalImage=btn\nExeProcName=Go\n"));
            table.Load();
            table.OnMouseMove(new Point(30, 30));
            AssertColor(Color.Red, Render(100, 100, table.Draw), 30, 30);
            // An invisible screen paints nothing.
            table.Visible = false;
            AssertColor(Color.Black, Render(100, 100, table.Draw), 30, 30);
        }
    }
}
