using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CrazyTrackbar;
using Xunit;

// Every test drives controls of one X display from its own thread: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NormalsTransformer.Tests
{
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        /// <summary>Calls a private or protected method, such as OnClick or a timer handler.</summary>
        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, Any).Invoke(owner, args);
        }

        /// <summary>Runs the message loop of this thread for a while, timers included.</summary>
        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (watch.ElapsedMilliseconds < milliseconds);
        }

        /// <summary>A value typed into a bar's box, as its ValueTimer hands it on.</summary>
        public static int Type(CrazyTrackbarControl bar, string text)
        {
            bar.box.Text = text;
            Call(bar, "ValueTimer_Elapsed", null, null);
            return bar.Value;
        }

        /// <summary>A key press as the bar's message filter sees it.</summary>
        public static bool KeyDown(CrazyTrackbarControl bar, Keys key)
        {
            var m = Message.Create(Field<Control>(bar, "bar").Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
            return bar.PreFilterMessage(ref m);
        }

        public static Form Host(Control control)
        {
            var form = new Form();
            form.Controls.Add(control);
            form.Show();
            Pump(200);
            return form;
        }

        /// <summary>A normal map whose left half tilts toward +X (red only) and whose right half is flat.</summary>
        public static Bitmap HalfTilted(int width, int height)
        {
            var map = new Bitmap(width, height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    map.SetPixel(x, y, x < width / 2 ? Color.FromArgb(200, 128, 230) : Color.FromArgb(128, 128, 255));
            return map;
        }

        public static MouseEventArgs LeftButton = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
    }
}
