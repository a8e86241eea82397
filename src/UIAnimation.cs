/*
 * Plays the images of a resource file as frames filling the table area, moving on one frame each
 * time more than 80 ms have passed since the last step. After the last frame it raises the close
 * event and starts again from the first. The base class calls LoadOthers and DrawOther.
 */
using System;
using System.Drawing;


using UIResourceLibCS;
using CommonUtilLibCS;

namespace UIDrawingLibCS
{
    /// <summary>
    /// アニメーションを描画する
    /// 
    /// </summary>
    public class UIAnimation : UITableAreaBase
    {
        protected ResourceData m_rescData;
        // 描画させるインデックス
        protected int m_nDrawIndex = 0;
        // 描画のフレーム時刻
        protected long m_nDrawFrevTicks = 0;
        /// <summary>
        /// 画面の大きさを指定しておく
        /// </summary>
        /// <param name="szTable"></param>
        public UIAnimation(Size szTable)
        {
            m_szTableSize = szTable;
        }

        /// <summary>
        /// アニメーションのみの処理
        /// </summary>
        protected override void LoadOthers()
        {
            // An empty name leaves m_rescData as it was, and DrawOther reads it regardless.
            if (string.IsNullOrEmpty(m_strRescFileName))
                return;

            // イメージ一覧を読み込む
            ResourcesRW rr = new ResourcesRW();
            m_rescData = rr.LoadFromFile(m_strRescFileName);

            m_nDrawIndex = 0;
        }

        /// <summary>
        /// アニメーションを1秒間に10コマ表示させる
        /// </summary>
        /// <param name="g"></param>
        protected override void DrawOther(Graphics g)
        {
            // 時間一で時刻を取得して、表示コマを決める
            long nCurr = DateTime.Now.Ticks;
            // Zero marks that frame timing has not started.
            if (m_nDrawFrevTicks == 0) m_nDrawFrevTicks = nCurr;

            // 表示遅延がないように、遅延調整を行う
            long nGap = CommonUtility.Ticks2MilliSecond(m_nDrawFrevTicks, nCurr);
            // Steps at most one frame per call, so slow calls play slower rather than skip frames.
            // A call 50 ms after the last step keeps the frame, and one at 90 ms advances it.
            if (nGap > 80)
            {
                m_nDrawFrevTicks = nCurr;       // 元の位置を記録しておく
                m_nDrawIndex++;
                // After the last frame it resets to the start and raises the event, drawing
                // nothing this call; the next call restarts timing at frame 0.
                if (m_nDrawIndex >= m_rescData.Count)
                {
                    m_nDrawFrevTicks = 0;
                    m_nDrawIndex = 0;
                    OnCloseEvent();             // 終わったらイベントを出しておく
                    return;
                }
            }

            // The cast assumes every resource is a RescImage; any other kind throws
            // InvalidCastException.
            RescImage rescImage = (RescImage)m_rescData[m_nDrawIndex];
            Image img = rescImage.Img;
            g.DrawImage(img, new Rectangle(new Point(0, 0), m_szTableSize)); 
        }
    }
}
