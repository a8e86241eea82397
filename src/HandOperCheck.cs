/*
 * Reports a press only after the same button, or the same rectangle, has been reported for at
 * least 1000 ms, so brief touches or a moving finger do nothing. The caller calls Check again and
 * again while the pointer stays. Each call returns false until the dwell time has passed, then
 * returns true once and resets. A finger still held must then wait another full 1000 ms. Both
 * overloads share m_lStartTime, so mixing them on one instance lets one clear the other's timing.
 */
using System;
using System.Drawing;

using CommonUtilLibCS;

namespace UIDrawingLibCS
{
    /// <summary>
    /// 同時操作防止チェック
    /// </summary>
    public class HandOperCheck
    {
        // 1000ミリ秒の間同じ場所を指示していたら、操作したとみなす
        private const int m_nTimeGapOnHand = 1000;

        // 前回の操作ボタン
        private Rectangle m_rcPreButton;

        // 前回の操作ボタン
        private ButtonDraw m_btnPreButton;

        /// <summary>
        /// Ticks at which the current button or rectangle was first seen; zero means no timing is
        /// running.
        /// </summary>
        private long m_lStartTime;
        public HandOperCheck()
        {
            m_rcPreButton = new Rectangle();
            m_lStartTime = 0;
        }

        /// <summary>
        /// ボタンを判定して、同じボタンが押されていたらOK
        /// </summary>
        /// <param name="btn"></param>
        /// <returns></returns>
        public bool Check(ButtonDraw btn)
        {
            // Null means the pointer is off every button, so the record is cleared.
            if (btn == null)
            {
                // ボタンをエリアから外れていたら、記録をクリア
                m_btnPreButton = null;
                m_lStartTime = 0;
                return false;
            }

            // 前回の操作が無いなら、登録するだけ
            if (m_btnPreButton == null)
            {
                m_lStartTime = DateTime.Now.Ticks;
                m_btnPreButton = btn;
                return false;
            }

            // Compares by reference, so a different ButtonDraw object always restarts the wait.
            if (btn != m_btnPreButton)
            {
                // 操作が異なると、再登録
                m_lStartTime = DateTime.Now.Ticks;
                m_btnPreButton = btn;
                return false;
            }

            // 開始時刻チェック
            if (m_lStartTime == 0)
            {
                // Restarts timing when a button is recorded but the shared start time is zero,
                // which the Rectangle overload can leave by clearing it.
                m_lStartTime = DateTime.Now.Ticks;
                return false;
            }

            // 現在チェック=>経過時間をチェック
            long lCurrTime = DateTime.Now.Ticks;
            long lGap = CommonUtility.Ticks2MilliSecond(m_lStartTime, lCurrTime);
            // With a start at t, checks at t+400 and t+900 ms return false, and a check at t+1000
            // ms returns true.
            if (lGap < m_nTimeGapOnHand)
            {
                return false;
            }

            // 処理を実施する
            m_btnPreButton = null;
            m_lStartTime = 0;
            return true;
        }

        /// <summary>
        /// 同時操作を防止するためのチェックを行う
        /// 
        /// </summary>
        /// <param name="rcButton"></param>
        /// <returns></returns>
        public bool Check(Rectangle rcButton)
        {
            // An empty rectangle means the pointer left every button.
            if (rcButton.IsEmpty)
            {
                // ボタンをエリアから外れていたら、記録をクリア
                m_rcPreButton = rcButton;
                m_lStartTime = 0;
                return false;
            }

            // Compares by value, on position and size alike.
            if (!rcButton.Equals(m_rcPreButton))
            {
                m_lStartTime = DateTime.Now.Ticks;
                m_rcPreButton = rcButton;
                return false;
            }



            if (m_lStartTime == 0)
            {
                m_lStartTime = DateTime.Now.Ticks;
                return false;
            }

            // 現在チェック=>経過時間をチェック
            long lCurrTime = DateTime.Now.Ticks;
            long lGap = CommonUtility.Ticks2MilliSecond(m_lStartTime, lCurrTime);
            if (lGap < m_nTimeGapOnHand)
            {
                return false;
            }

            // Resets to the empty rectangle, so the next non-empty call is unequal and registers
            // again at the check above.
            m_rcPreButton = new Rectangle();
            m_lStartTime = 0;
            return true;
        }

    }
}
