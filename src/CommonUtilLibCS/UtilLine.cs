using System;
using System.Drawing;

namespace CommonUtilLibCS
{
    /// <summary>
    /// A line from P1 to P2.
    /// </summary>
    public class UtilLine
    {
        private Point m_ptP1;
        private Point m_ptP2;

        public UtilLine(Point ptP1, Point ptP2)
        {
            m_ptP1 = ptP1;
            m_ptP2 = ptP2;
        }

        /// <summary>
        /// P2 is P1 moved nLength along dblAngle (radians against the X axis), rounded.
        /// </summary>
        public UtilLine(Point ptP1, double dblAngle, long nLength)
        {
            m_ptP1 = ptP1;
            m_ptP2 = new Point(ptP1.X + (int)Math.Round(nLength * Math.Cos(dblAngle)),
                               ptP1.Y + (int)Math.Round(nLength * Math.Sin(dblAngle)));
        }

        public Point P2
        {
            get { return m_ptP2; }
        }

        /// <summary>
        /// Distance from P1 to P2, rounded.
        /// </summary>
        public int Length
        {
            get
            {
                double dx = m_ptP2.X - m_ptP1.X;
                double dy = m_ptP2.Y - m_ptP1.Y;
                return (int)Math.Round(Math.Sqrt(dx * dx + dy * dy));
            }
        }

        /// <summary>
        /// Angle of P1 to P2 against the X axis, in radians.
        /// </summary>
        public double GetXAxisAngle()
        {
            return Math.Atan2(m_ptP2.Y - m_ptP1.Y, m_ptP2.X - m_ptP1.X);
        }
    }
}
