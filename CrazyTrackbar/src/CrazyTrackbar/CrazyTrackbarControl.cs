/*
 * Pairs a trackbar with a numeric input box and a label so that either one can set the value, and
 * raises barValChanged when a user edit settles. Typing in the box, or pressing arrow keys while
 * the bar has focus, changes only the box and restarts ValueTimer. When that timer elapses,
 * ValueTimer_Elapsed wraps or clamps the box value into the bar's range, copies it to the bar and
 * raises the event. Bar moves go the other way, copying the bar value into the box through
 * bar_ValueChanged. Meanwhile bMouseDown and bDoNotFireChangedEvent hold back the event during
 * drags and sets from code. The control registers itself as an application message filter only
 * between the bar's Enter and Leave events.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using EConTech.Windows.MACUI;


namespace CrazyTrackbar
{
    public partial class CrazyTrackbarControl : System.Windows.Forms.UserControl, IMessageFilter
    {
        /// <summary>
        /// Win32 message IDs for key press and release, compared against Message.Msg in
        /// PreFilterMessage.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;

        /// <summary>
        /// Win32 virtual-key codes passed to GetKeyState; holding either key turns an arrow step of
        /// 1 into a step of 10.
        /// </summary>
        static int VK_SHIFT = 16;
        static int VK_CONTROL = 17;

        public CrazyLabel.ShadowLabel Label;
        public Crazy.CrazyInputBox box;
        private float displayHeight;
        private System.Timers.Timer FocusTimer;
        private System.Timers.Timer ValueTimer;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// True between a mouse press and release on the bar, so a drag updates the box without
        /// firing barValChanged at every step; bar_MouseUp fires it once at the end.
        /// </summary>
        private bool bMouseDown;
        private MACTrackBar bar;
        /// <summary>
        /// Set only around the bar assignment in the Value setter, so a value set from code reaches
        /// the bar without raising barValChanged.
        /// </summary>
        private bool bDoNotFireChangedEvent;

        public event EventHandler barValChanged;

        public CrazyTrackbarControl()
        {
            // Painting only in WM_PAINT together with double buffering draws the control
            // off-screen first, which avoids flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            SetStyle(ControlStyles.DoubleBuffer, true);

            // This call is required by the Windows Form Designer.
            InitializeComponent();
            bMouseDown = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Synchronized locks on this instance. Copying the delegate to a local means a handler
        /// removed on another thread between the null check and the call cannot cause a
        /// NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected void OnBarValChanged(object sender, EventArgs e)
        {
            EventHandler handler = barValChanged;
            if (handler != null)
                handler(sender, e);
        }

        /// <summary>
        /// Sees every message of the application thread while registered; returning true swallows
        /// the message so the bar never receives it.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Acts only while the bar itself has focus.
            if (bar.Focused == true)
            {


                switch (m.Msg)
                {
                    case WM_KEYDOWN:
                        {
                            switch (m.WParam.ToInt32())
                            {
                                case (int)(Keys.Left):
                                    // The high bit of GetKeyState is set while a key is down; with
                                    // neither Ctrl nor Shift held the step is 1, otherwise it is
                                    // 10.
                                    if ((Module.GetKeyState(VK_CONTROL) & 0x8000) == 0 && (Module.GetKeyState(VK_SHIFT) & 0x8000) == 0)
                                    {
                                        if (bar.Minimum > box.IntValue - 1)
                                        {
                                            box.IntValue = bar.Minimum;
                                        }
                                        else
                                        {
                                            box.IntValue--;
                                        }

                                    }
                                    else
                                    {
                                        // Clamps at the lower bound instead of stepping past it:
                                        // with Minimum 0 and a value of 5, Ctrl+Left gives 5 - 10
                                        // = -5, which is below 0, so the box becomes 0.
                                        if (bar.Minimum > box.IntValue - 10)
                                        {
                                            box.IntValue = bar.Minimum;
                                        }
                                        else
                                        {
                                            box.IntValue-= 10;
                                        }
                                    }
                                    
                                    // Turning each timer off and on restarts its countdown, so a
                                    // held key keeps pushing ValueTimer back and the bar is
                                    // updated only once the keys go quiet.
                                    FocusTimer.Enabled = false;
                                    FocusTimer.Enabled = true;
                                    ValueTimer.Enabled = false;
                                    ValueTimer.Enabled = true;
                                    return true;

                                // Right and Up both step upward with the same clamp at Maximum:
                                // with Maximum 100 and a value of 95, Shift+Right gives 105, so
                                // the box becomes 100.
                                case (int)(Keys.Right):
                                    if ((Module.GetKeyState(VK_CONTROL) & 0x8000) == 0 && (Module.GetKeyState(VK_SHIFT) & 0x8000) == 0)
                                    {
                                        if (bar.Maximum < box.IntValue + 1)
                                        {
                                            box.IntValue = bar.Maximum;
                                        }
                                        else
                                        {
                                            box.IntValue++;
                                        }
                                    }
                                    else
                                    {
                                        if (bar.Maximum < box.IntValue + 10)
                                        {
                                            box.IntValue = bar.Maximum;
                                        }
                                        else
                                        {
                                            box.IntValue += 10;
                                        }
                                    }


                                    FocusTimer.Enabled = false;
                                    FocusTimer.Enabled = true;
                                    ValueTimer.Enabled = false;
                                    ValueTimer.Enabled = true;
                                    return true;
                                case (int)(Keys.Up):
                                    if ((Module.GetKeyState(VK_CONTROL) & 0x8000) == 0 && (Module.GetKeyState(VK_SHIFT) & 0x8000) == 0)
                                    {
                                        if (bar.Maximum < box.IntValue + 1)
                                        {
                                            box.IntValue = bar.Maximum;
                                        }
                                        else
                                        {
                                            box.IntValue++;
                                        }
                                    }
                                    else
                                    {
                                        if (bar.Maximum < box.IntValue + 10)
                                        {
                                            box.IntValue = bar.Maximum;
                                        }
                                        else
                                        {
                                            box.IntValue += 10;
                                        }
                                    }


                                    FocusTimer.Enabled = false;
                                    FocusTimer.Enabled = true;
                                    ValueTimer.Enabled = false;
                                    ValueTimer.Enabled = true;
                                    return true;
                                // Down mirrors Left, stepping down and clamping at Minimum.
                                case (int)(Keys.Down):
                                    if ((Module.GetKeyState(VK_CONTROL) & 0x8000) == 0 && (Module.GetKeyState(VK_SHIFT) & 0x8000) == 0)
                                    {
                                        if (bar.Minimum > box.IntValue - 1)
                                        {
                                            box.IntValue = bar.Minimum;
                                        }
                                        else
                                        {
                                            box.IntValue--;
                                        }

                                    }
                                    else
                                    {
                                        if (bar.Minimum > box.IntValue - 10)
                                        {
                                            box.IntValue = bar.Minimum;
                                        }
                                        else
                                        {
                                            box.IntValue -= 10;
                                        }
                                    }

                                    FocusTimer.Enabled = false;
                                    FocusTimer.Enabled = true;
                                    ValueTimer.Enabled = false;
                                    ValueTimer.Enabled = true;
                                    return true;
                            }
                        }
                        break;
                    // Arrow releases are swallowed too, so the bar sees neither half of an arrow
                    // keystroke and moves only through ValueTimer.
                    case WM_KEYUP:
                        {
                            switch (m.WParam.ToInt32())
                            {

                                case (int)(Keys.Left):
                                case (int)(Keys.Right):
                                case (int)(Keys.Down):
                                case (int)(Keys.Up):
                                    return true;
                            }
                        }
                        break;
                }

            }
            // Other messages, and every message while the bar lacks focus, go on to normal
            // dispatch.
            return false;
        }



        /// <summary>
        /// While the user types in the box, each change restarts both timers, so the typed value
        /// reaches the bar only after a pause in typing.
        /// </summary>
        private void box_TextChanged(object sender, EventArgs e)
        {
            displayHeight = 24;
            if (box.Focused == true)
            {
                FocusTimer.Enabled = false;
                FocusTimer.Enabled = true;
                ValueTimer.Enabled = false;
                ValueTimer.Enabled = true;
            }

        }
        
        /// <summary>
        /// Mirrors the bar into the box. The inequality check skips the work when
        /// ValueTimer_Elapsed has just set the bar from the box, so that round trip does not raise
        /// the event a second time.
        /// </summary>
        private void bar_ValueChanged(object sender, decimal value)
        {
            displayHeight = 24;
            if (bar.Value != box.IntValue)
            {
                box.IntValue = bar.Value;
                
                if (!bDoNotFireChangedEvent && !bMouseDown)
                    if (barValChanged != null)
                        OnBarValChanged(this, null);
            }
        }


        void FocusTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            
        }

        /// <summary>
        /// Restarts FocusTimer and selects the whole text so that typing replaces the current
        /// number.
        /// </summary>
        private void box_Enter(object sender, EventArgs e)
        {
            FocusTimer.Enabled = false;
            FocusTimer.Enabled = true;
            box.SelectAll();
        }

        /// <summary>
        /// Stops itself first so it acts once per quiet period; nothing happens when the box and
        /// the bar already agree.
        /// </summary>
        private void ValueTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            ValueTimer.Enabled = false;
            if (bar.Value != box.IntValue)
            {
                // A Maximum of exactly 180 is treated as an angle range, and the box value is
                // wrapped by whole turns of 360: 370 becomes 10, and with Minimum -180 a value of
                // -200 becomes 160.
                if (bar.Maximum == 180)
                {
                    if (box.IntValue > bar.Maximum)
                    {
                        do
                            box.IntValue -= 360;
                        while (box.IntValue > bar.Maximum);
                    }

                    if (box.IntValue < bar.Minimum)
                    {
                        do
                            box.IntValue += 360;
                        while (box.IntValue < bar.Minimum);
                    }
                }

                // A value still outside the range is clamped to the nearest bound before it is
                // written to the bar; this covers every out-of-range value when Maximum is not
                // 180.
                if (box.IntValue > bar.Maximum)
                {
                    box.IntValue = bar.Maximum;
                }

                if (box.IntValue < bar.Minimum)
                {
                    box.IntValue = bar.Minimum;
                }

                bar.Value = box.IntValue;

                // This is the event path for edits made through the box or the arrow keys.
                if (barValChanged != null)
                    OnBarValChanged(this, null);
            }
        }

        /// <summary>
        /// Reads straight from the bar. The set is guarded by bDoNotFireChangedEvent so that
        /// bar_ValueChanged does not raise barValChanged for it.
        /// </summary>
        public int Value
        {
            get 
            {
                return bar.Value;
            }
            set 
            {
                bDoNotFireChangedEvent = true;
                bar.Value = value;
                bDoNotFireChangedEvent = false;
            }
        }

        /// <summary>
        /// Setting the bound also sizes the box's MaxLength to the digits the range needs: 1 for
        /// -9..9, 2 for -99..99, otherwise 3. One more character is added for a minus sign when
        /// Minimum is negative, so -180..180 gives 4.
        /// </summary>
        public int MaxVal
        {
            get
            {
                return bar.Maximum;
            }
            set
            {
                bar.Maximum = value;

                if (bar.Maximum <= 99 && bar.Minimum >= -99)
                {
                    if (bar.Maximum <= 9 && bar.Minimum >= -9)
                        box.MaxLength = 1;
                    else
                        box.MaxLength = 2;
                }
                else
                    box.MaxLength = 3;

                if (bar.Minimum < 0)
                    box.MaxLength = box.MaxLength + 1;
            }
        }

        /// <summary>
        /// Recomputes MaxLength exactly as MaxVal does, since either bound can change the width
        /// needed.
        /// </summary>
        public int MinVal
        {
            get
            {
                return bar.Minimum;
            }
            set
            {
                bar.Minimum = value;

                if (bar.Maximum <= 99 && bar.Minimum >= -99)
                {
                    if (bar.Maximum <= 9 && bar.Minimum >= -9)
                        box.MaxLength = 1;
                    else
                        box.MaxLength = 2;
                }
                else
                    box.MaxLength = 3;

                if (bar.Minimum < 0)
                    box.MaxLength = box.MaxLength + 1;
            }
        }

        public string LabelText
        {
            get
            {
                return Label.Text;
            }
            set
            {
                Label.Text = value;
            }
        }

        /// <summary>
        /// Ends a drag and raises barValChanged once for it, whether or not the value moved.
        /// </summary>
        private void bar_MouseUp(object sender, MouseEventArgs e)
        {
            bMouseDown = false;
            if (barValChanged != null)
                OnBarValChanged(this, null);
        }

        private void bar_MouseDown(object sender, MouseEventArgs e)
        {
            bMouseDown = true;
        }

        /// <summary>
        /// Registers the filter only while the bar has focus and removes it on Leave, so arrow keys
        /// elsewhere in the application are left alone.
        /// </summary>
        private void bar_Enter(object sender, EventArgs e)
        {
            Application.AddMessageFilter(this);
        }

        private void bar_Leave(object sender, EventArgs e)
        {
            Application.RemoveMessageFilter(this);
        }

        /// <summary>
        /// Clicking the label moves focus through the bar and ends with it in the input box.
        /// </summary>
        private void Label_MouseDown(object sender, MouseEventArgs e)
        {
            box.Focus();
            bar.Focus();
            box.Focus();
        }
    }
}
