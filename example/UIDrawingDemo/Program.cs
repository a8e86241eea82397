using System;
using System.Drawing;
using System.Windows.Forms;
using UIDrawingLibCS;

namespace UIDrawingDemo
{
    /// <summary>
    /// Shows the table screen of Resources/Demo.urs in a window, worked by the mouse, and writes
    /// the ExeProcName of each button pressed to the console.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "UIDrawingDemo";
            form.ClientSize = new Size(1270, 635);

            UITableAreaBase table = new UITableAreaBase();
            table.TableSize = form.ClientSize;
            table.RescFileName = "Resources/Demo.urs";
            table.Load();

            ThreadDrawing drawing = new ThreadDrawing();
            drawing.DrawProcess += (s, e) => table.Draw(drawing.BufferGraphics);
            form.Shown += (s, e) =>
            {
                drawing.RealGraphics = form.CreateGraphics();
                drawing.Start();
            };
            form.FormClosing += (s, e) => drawing.Stop();

            form.MouseMove += (s, e) => table.OnMouseMove(e.Location);
            form.MouseDown += (s, e) =>
            {
                string strProc = table.OnMouseDown(e.Location);
                if (!string.IsNullOrEmpty(strProc)) Console.WriteLine(strProc);
            };

            Application.Run(form);
        }
    }
}
