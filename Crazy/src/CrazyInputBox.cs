/*
 * A WinForms text box for entering small integers. Typed characters other than digits, backspace,
 * minus, Enter, Tab and newline are swallowed. Up and Down arrows step the value by 1, or by 10
 * with Ctrl or Shift held. Focus and mouse clicks select all text. IntValue parses the text and
 * clamps written values to a range chosen by MaxLength.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Crazy
{
    public class Win32API
    {
        [DllImport("user32.dll")]
        public static extern bool UpdateWindow(IntPtr wnd);

    }
    public class CrazyInputBox : TextBox
    {
        public CrazyInputBox()
        {
            Text = "0";
            this.InitializeComponent();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            if(Char.IsDigit(e.KeyChar))
                return;

            if(e.KeyChar == (char)8)
                return;

            if(e.KeyChar == '-')
                return;

            // Toggling Enabled takes focus off the box, so Enter acts like leaving the field.
            // Marking the key handled stops it being inserted.
            if(e.KeyChar == '\r' || e.KeyChar == '\t' || e.KeyChar == '\n' )
            {
                Enabled=false;
                Enabled=true;
                e.Handled = true;
                return;
            }

            // Any other character is dropped before it reaches the text.
            e.Handled=true;

        }

        private void InitializeComponent()
        {
            // 
            // CrazyInputBox
            // 
            this.AutoSize = false;
            this.BackColor = System.Drawing.Color.FromArgb(42, 42, 42);
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Font =
                new System.Drawing.Font("Lucida Console", 13F, System.Drawing
                                                                      .FontStyle.
                                                                Regular, System
                                                                        .Drawing.GraphicsUnit.Pixel);

            this.ForeColor = System.Drawing.Color.White;
            this.MaxLength = 2;
            this.Size = new System.Drawing.Size(100, 20);

            this.KeyDown += new KeyEventHandler(CrazyInputBox_KeyDown);
            this.MouseDown += new MouseEventHandler(CrazyInputBox_MouseDown);
            this.MouseUp += new MouseEventHandler(CrazyInputBox_MouseDown);

            this.Enter += new EventHandler(CrazyInputBox_Enter);
        }

        private void CrazyInputBox_MouseDown(object sender, MouseEventArgs e)
        {
            this.SelectAll();
        }

        private void CrazyInputBox_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Up)
            {
                // Reads IntValue, adds the step, then writes it back through the clamping setter.
                if(e.Control || e.Shift)
                    this.IntValue+=10;
                else
                    this.IntValue+=1;

                this.SelectAll();
                e.Handled = true;
            }
            else if(e.KeyCode == Keys.Down)
            {
                if(e.Control || e.Shift)
                    this.IntValue-=10;
                else
                    this.IntValue-=1;
                this.SelectAll();
                e.Handled = true;
            }

        }

        private void CrazyInputBox_Enter(object sender, EventArgs e)
        {
            this.SelectAll();
        }

        public int IntValue
        {
            get
            {
                try
                {
                    // Text such as an empty box or a lone "-" fails to parse. The getter then
                    // rewrites the text to "0" as a side effect.
                    return Int32.Parse(this.Text);
                }
                catch
                {
                    this.Text="0";
                    return 0;
                }
            }
            set
            {
                try
                {
                    int max, min;
                    // MaxLength 1 allows 0..9, 2 allows 0..99, 3 allows -99..99, and any other
                    // value allows -9999..9999. For example, with MaxLength 2, 95 plus a Ctrl step
                    // of 10 gives 105, which is stored as "99".
                    switch(this.MaxLength) {
                    case 1:
                        min = 0;
                        max = 9;
                        break;
                    case 2:
                        min = 0;
                        max= 99;
                        break;
                    case 3:
                        min = -99;
                        max = 99;
                        break;
                    default:
                        min = -9999;
                        max = 9999;
                        break;
                    }

                    if( value > max)
                        this.Text = max.ToString();
                    else if (value < min)
                        this.Text = min.ToString();
                    else
                        this.Text = value.ToString();
                }
                catch
                {
                    this.Text="0";
                }
            }
        }
    } // CrazyInputBox
} // Crazy
