using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;

namespace UIDrawingLibCS
{
    /// <summary>
    /// 簡易描画を行うための管理クラス
    /// 
    /// Drawingを生成して
    /// </summary>
    public class ThreadDrawing
    {
        // 表示処理中フラグ
        protected bool m_bRunning = false;

        protected Point m_ptLocation;

        protected Thread m_tDispThread;

        protected BufferedGraphics m_drawBuffer;

        protected Graphics m_bufferGraphics;
        protected Graphics m_realGraphics;

        // Held by each drawing thread while it draws, so threads draw one after another
        private readonly object m_objDrawLock = new object();

        protected long m_nDrawPreTicks = 0;
        protected long m_nDispFPSPreTicks = 0;
        
        /// <summary>
        /// 表示イベント
        /// 
        /// </summary>
        public event EventHandler DrawProcess;

        /// <summary>
        /// PG表示のトリガを掛ける
        /// </summary>
        protected void OnDrawProcess()
        {
            // Handlers run on the drawing thread and should draw on BufferGraphics from there.
            if (DrawProcess != null)
            {
                DrawProcess(this, new EventArgs());
            }
        }

        /// <summary>
        /// 表示位置
        /// </summary>
        public Point DrawLocation
        {
            set { m_ptLocation = value; }
        }
        /// <summary>
        /// バッファページのGraphics
        /// </summary>
        public Graphics BufferGraphics
        {
            get { return m_bufferGraphics; }
        }

        public Graphics RealGraphics
        {
            set { m_realGraphics = value; }
        }

        public void StartOneFrame()
        {
            // StartOneFrame never sets m_bRunning, so it neither blocks a later Start nor blocks
            // another one-frame start; the new thread draws once the one before has finished.
            if (m_bRunning)
                return;

            m_tDispThread = new Thread(() => { lock (m_objDrawLock) OneFrameThreadProc(); });
            m_tDispThread.Start();
        }

        public void Start()
        {
            if (m_bRunning) return;

            m_bRunning = true;
            m_tDispThread = new Thread(() => { lock (m_objDrawLock) DispThreadProc(); });
            m_tDispThread.Start();
        }

        public void Stop()
        {
            // Only clears the flag. The loop sees it on its next pass, and the 100 ms wait covers
            // about two and a half 40 ms frames; a loop still in a slower frame ends there when a
            // Start has made a new loop meanwhile.
            m_bRunning = false;
            Thread.Sleep(100);
        }

        private void OneFrameThreadProc()
        {
            // 新しいバッファー（グラフィックス バッファー）オブジェクトを作成する
            BufferedGraphicsContext myBuffer = BufferedGraphicsManager.Current;
            // The buffer is fixed at 1280x800 from the origin, so drawing beyond it is lost.
            Rectangle rc = new Rectangle(new Point(0, 0), new Size(1280, 800));
            m_drawBuffer = myBuffer.Allocate(m_realGraphics, rc);

            // 作成したバッファーに関連付けられているグラフィックス オブジェクトを作成する
            m_bufferGraphics = m_drawBuffer.Graphics;

            m_bufferGraphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            // Handlers draw in local coordinates. For example, location (100,50) puts local (0,0)
            // at (100,50). DrawLocation must be set before starting.
            m_bufferGraphics.TranslateTransform(
                m_ptLocation.X, m_ptLocation.Y);

            m_bufferGraphics.SmoothingMode = SmoothingMode.HighQuality;
            m_bufferGraphics.Clear(Color.Black);

            OnDrawProcess();

            // Render failures are ignored, and the buffer is still disposed afterwards.
            try
            {
                // バッファーを十分から画面に描画する。順に描画は行わない。
                m_drawBuffer.Render(m_realGraphics);
            }
            catch (Exception)
            {
            }
            m_bufferGraphics.Dispose();
            m_drawBuffer.Dispose();
        }
              
        private void DispThreadProc()
        {
            // 新しいバッファー（グラフィックス バッファー）オブジェクトを作成する
            BufferedGraphicsContext myBuffer = BufferedGraphicsManager.Current;
            Rectangle rc = new Rectangle(new Point(0, 0), new Size(1280, 800));
            m_drawBuffer = myBuffer.Allocate(m_realGraphics, rc);

            // 作成したバッファーに関連付けられているグラフィックス オブジェクトを作成する
            m_bufferGraphics = m_drawBuffer.Graphics;

            m_bufferGraphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            m_bufferGraphics.TranslateTransform(
                m_ptLocation.X, m_ptLocation.Y);

            m_bufferGraphics.SmoothingMode = SmoothingMode.HighQuality;
            while (m_bRunning && m_tDispThread == Thread.CurrentThread)
            {
                m_bufferGraphics.Clear(Color.Black);

                OnDrawProcess();

                try
                {
                    // バッファーを十分から画面に描画する。順に描画は行わない。
                    m_drawBuffer.Render(m_realGraphics);
                }
                catch (Exception)
                {
                }

                // The 40 ms pause caps output at 25 frames per second, fewer once drawing time is
                // added.
                Thread.Sleep(40);      // 1秒人分つかったとして
            }
            // After the loop ends, BufferGraphics refers to a disposed object.
            m_bufferGraphics.Dispose();
            m_drawBuffer.Dispose();

        }
    }
}
