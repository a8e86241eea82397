using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UIDrawingLibCS.Tests
{
    /// <summary>
    /// Each test runs in a new temporary folder that is also the current directory, where the
    /// library looks for Resources\... and SettingData\....
    /// </summary>
    public abstract class TempDirTest : IDisposable
    {
        private readonly string m_strOldDir = Directory.GetCurrentDirectory();
        protected readonly string m_strDir;

        protected TempDirTest()
        {
            m_strDir = Path.Combine(Path.GetTempPath(), "uidraw-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strDir);
            Directory.SetCurrentDirectory(m_strDir);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(m_strOldDir);
            Directory.Delete(m_strDir, true);
        }

        /// <summary>
        /// Runs this test program's Main (in JobTests) with the argument in the current directory, as
        /// a program of its own: an exception on a pool or animator thread ends a program, while this
        /// test host goes on. Asserts that the program ends normally.
        /// </summary>
        protected static void AssertProgramRuns(string strArgument)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UIDrawingLibCS.Tests.exe") + "\" " + strArgument);
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            Process program = Process.Start(info);
            string strError = program.StandardError.ReadToEnd();
            program.WaitForExit();
            Assert.True(program.ExitCode == 0, strError);
        }

        /// <summary>Writes a file under the temporary folder, making its folders.</summary>
        protected static string WriteFile(string strRelPath, byte[] data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(strRelPath)));
            File.WriteAllBytes(strRelPath, data);
            return strRelPath;
        }

        /// <summary>Writes a .urs pack (a zip) with the entries in the given order.</summary>
        protected static string WriteUrs(string strRelPath, params KeyValuePair<string, byte[]>[] entries)
        {
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                foreach (KeyValuePair<string, byte[]> entry in entries)
                {
                    using (Stream s = zip.CreateEntry(entry.Key).Open()) s.Write(entry.Value, 0, entry.Value.Length);
                }
            }
            return WriteFile(strRelPath, ms.ToArray());
        }

        protected static KeyValuePair<string, byte[]> Entry(string strName, byte[] data)
        {
            return new KeyValuePair<string, byte[]>(strName, data);
        }

        protected static KeyValuePair<string, byte[]> Entry(string strName, string strText)
        {
            return Entry(strName, Encoding.UTF8.GetBytes(strText));
        }

        /// <summary>PNG bytes of a w x h image in one colour, or split in two colours left and right.</summary>
        protected static byte[] Png(int w, int h, Color clrLeft, Color? clrRight = null)
        {
            using (Bitmap bmp = Solid(w, h, clrLeft))
            {
                if (clrRight.HasValue)
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    using (SolidBrush brush = new SolidBrush(clrRight.Value)) g.FillRectangle(brush, w / 2, 0, w - w / 2, h);
                }
                MemoryStream ms = new MemoryStream();
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        protected static Bitmap Solid(int w, int h, Color clr)
        {
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp)) g.Clear(clr);
            return bmp;
        }

        /// <summary>A black w x h bitmap that draw has painted on.</summary>
        protected static Bitmap Render(int w, int h, Action<Graphics> draw)
        {
            Bitmap bmp = Solid(w, h, Color.Black);
            using (Graphics g = Graphics.FromImage(bmp)) draw(g);
            return bmp;
        }

        protected static void AssertColor(Color clrExpected, Bitmap bmp, int x, int y)
        {
            Assert.Equal(clrExpected.ToArgb(), bmp.GetPixel(x, y).ToArgb());
        }

        /// <summary>A silent 8 kHz mono 8-bit WAV file.</summary>
        protected static byte[] Wav()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + 8); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(8); w.Write(new byte[] { 128, 128, 128, 128, 128, 128, 128, 128 });
            return ms.ToArray();
        }

        /// <summary>An animated 2x2 GIF, one frame a colour, 100 ms each, looping.</summary>
        protected static byte[] Gif(params Color[] frames)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("GIF89a")); w.Write((short)2); w.Write((short)2); w.Write(new byte[] { 0, 0, 0 });
            w.Write(new byte[] { 0x21, 0xFF, 11 }); w.Write(Encoding.ASCII.GetBytes("NETSCAPE2.0")); w.Write(new byte[] { 3, 1, 0, 0, 0 });
            foreach (Color clr in frames)
            {
                w.Write(new byte[] { 0x21, 0xF9, 4, 0, 10, 0, 0, 0 });
                w.Write((byte)0x2C); w.Write(0); w.Write((short)2); w.Write((short)2); w.Write((byte)0x80);
                w.Write(new byte[] { clr.R, clr.G, clr.B, 0, 0, 0 });
                // LZW, code size 3: clear(4) before each of the four pixels (index 0), then end(5).
                w.Write(new byte[] { 2, 4, 0x04, 0x41, 0x10, 0x05, 0 });
            }
            w.Write((byte)0x3B);
            return ms.ToArray();
        }
    }
}
