using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace CommonUtilLibCS
{
    /// <summary>
    /// Common helpers for files, time spans, points and rectangles. Paths may be written with
    /// '\' separators, which are read as directory separators on every platform.
    /// </summary>
    public static class CommonUtility
    {
        #region "Path"
        /// <summary>
        /// Reads '\' in a path as a directory separator.
        /// </summary>
        internal static string LocalPath(string strPath)
        {
            return strPath.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// True when the file exists; null or empty gives false.
        /// </summary>
        public static bool CheckFileExist(string strFileName)
        {
            if (string.IsNullOrEmpty(strFileName)) return false;
            return File.Exists(LocalPath(strFileName));
        }

        /// <summary>
        /// Files directly in strDir whose extension matches one of the '|'-separated patterns
        /// (".jpg" or "*.jpg"), ignoring case, sorted by file name. A missing folder gives an
        /// empty list.
        /// </summary>
        public static List<string> GetFileList(string strDir, string strPatterns)
        {
            List<string> lstFiles = new List<string>();
            string strLocalDir = LocalPath(strDir);
            if (!Directory.Exists(strLocalDir)) return lstFiles;

            List<string> lstExts = new List<string>();
            foreach (string strPattern in strPatterns.Split('|'))
            {
                lstExts.Add(strPattern.Trim().TrimStart('*').ToLowerInvariant());
            }
            foreach (string strFile in Directory.GetFiles(strLocalDir))
            {
                if (lstExts.Contains(Path.GetExtension(strFile).ToLowerInvariant()))
                {
                    lstFiles.Add(strFile);
                }
            }
            lstFiles.Sort((a, b) => string.Compare(Path.GetFileName(a), Path.GetFileName(b), StringComparison.OrdinalIgnoreCase));
            return lstFiles;
        }

        /// <summary>
        /// The full path of the SettingData folder in the current directory, ending with a
        /// separator.
        /// </summary>
        public static string GetSettingDataPath()
        {
            return Path.Combine(Directory.GetCurrentDirectory(), "SettingData") + Path.DirectorySeparatorChar;
        }
        #endregion

        #region "Sound"
        /// <summary>
        /// Plays a .wav file without waiting; a missing file plays nothing.
        /// </summary>
        public static void PlaySound(string strSoundFile)
        {
            if (!CheckFileExist(strSoundFile)) return;
            System.Media.SoundPlayer player = new System.Media.SoundPlayer();
            player.SoundLocation = LocalPath(strSoundFile);
            player.Play();
        }
        #endregion

        #region "Time"
        /// <summary>
        /// (nEndTicks - nStartTicks) in whole milliseconds.
        /// </summary>
        public static long Ticks2MilliSecond(long nStartTicks, long nEndTicks)
        {
            return (nEndTicks - nStartTicks) / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// (nEndTicks - nStartTicks) in whole seconds.
        /// </summary>
        public static long Ticks2Second(long nStartTicks, long nEndTicks)
        {
            return (nEndTicks - nStartTicks) / TimeSpan.TicksPerSecond;
        }
        #endregion

        #region "Point and rectangle"
        /// <summary>
        /// "x,y" to a Point.
        /// </summary>
        public static Point String2Point(string strPoint)
        {
            string[] strs = strPoint.Split(',');
            return new Point(int.Parse(strs[0].Trim()), int.Parse(strs[1].Trim()));
        }

        /// <summary>
        /// A rectangle of size szRect centred on ptCenter.
        /// </summary>
        public static Rectangle Convert2Rectangle(Point ptCenter, Size szRect)
        {
            return new Rectangle(ptCenter.X - szRect.Width / 2, ptCenter.Y - szRect.Height / 2, szRect.Width, szRect.Height);
        }

        /// <summary>
        /// The 2r x 2r square centred on ptCenter.
        /// </summary>
        public static Rectangle Convert2Rectangle(Point ptCenter, int nRadius)
        {
            return Convert2Rectangle(ptCenter, new Size(2 * nRadius, 2 * nRadius));
        }
        #endregion
    }
}
