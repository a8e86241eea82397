using System.Collections.Generic;
using System.Drawing;

namespace CommonUtilLibCS
{
    /// <summary>
    /// Points written "x,y" and separated by ';', for example "100,200;300,400".
    /// </summary>
    public class PointList
    {
        private List<Point> m_lstPoints = new List<Point>();

        /// <summary>
        /// Null or empty text gives no points.
        /// </summary>
        public PointList(string strPoints)
        {
            if (string.IsNullOrEmpty(strPoints)) return;
            foreach (string strPoint in strPoints.Split(';'))
            {
                if (strPoint.Trim().Length == 0) continue;
                m_lstPoints.Add(CommonUtility.String2Point(strPoint));
            }
        }

        public int PointCount
        {
            get { return m_lstPoints.Count; }
        }

        public Point Get(int nIndex)
        {
            return m_lstPoints[nIndex];
        }
    }
}
