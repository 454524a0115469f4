/*
 * Takes a bitmap from the clipboard, treats its colour channels as encoded surface normals, and
 * builds a rotated and scaled copy in which the encoded directions are turned and rescaled to
 * match. Pasting stores the source, resets and reveals the three bars, enables Copy and then runs
 * the same rebuild that every bar change triggers. The rebuild copies the source, rotates each
 * pixel's red/green slope by the bar angle, passes the result to Utilities.RotateImage, then
 * rescales and renormalises every pixel before swapping it into the picture box. Copy puts the
 * current result on the clipboard, a timer fades the title text in, and a left press on most
 * surfaces drags the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Media;
using System.Drawing.Imaging;

namespace CrazyRotateNormals
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Horizontal scale in percent, set to -100..100 in InitializeComponent; Bars_barValChanged
        /// reads it as Amt.
        /// </summary>
        private CrazyTrackbar.CrazyTrackbarControl ScaleXBar;

        /// <summary>
        /// Used together with ReleaseCapture in EasyMove_MouseDown to start a window drag from any
        /// control.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        //These are the constants passed into the SendMessage method
        public const int WM_NCLBUTTONDOWN = 0xA1;
        /// <summary>
        /// Passed as wParam so Windows handles the press as if it landed on the caption, which
        /// moves the window.
        /// </summary>
        public const int HT_CAPTION = 0x2;

        /// <summary>
        /// Drops the capture the clicked control took on mouse-down, so the system move loop can
        /// take over the mouse.
        /// </summary>
        [DllImportAttribute("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();
        private CrazyLabel.ShadowLabel shadowLabel2;
        private CrazyLabel.ShadowLabel shadowLabel3;
        /// <summary>
        /// Vertical scale in percent, -100..100; read as Amt2.
        /// </summary>
        private CrazyTrackbar.CrazyTrackbarControl ScaleYBar;
        private CrazyLabel.ShadowLabel shadowLabel1;
        private CrazyLabel.ShadowLabel shadowLabel4;
        private CrazyLabel.ShadowLabel shadowLabel5;
        /// <summary>
        /// Rotation in degrees, -180..180; used both to turn the normals and to rotate the pixels.
        /// </summary>
        private CrazyTrackbar.CrazyTrackbarControl RotateBar;
        /// <summary>
        /// Bottom-docked strip holding the three bars, which are anchored to its bottom edge.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label label4;
        /// <summary>
        /// Title strip; its ForeColor is the fade state that timer1_Tick reads and writes each
        /// tick.
        /// </summary>
        public System.Windows.Forms.Label TopBar;
        public System.Windows.Forms.Label LeftBar;
        public System.Windows.Forms.Label BottomBar;
        public System.Windows.Forms.Label RightBar;
        /// <summary>
        /// Enabled from the start and ticks every 25 ms to drive the title fade.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Thin black and dark grey strips docked just inside the white frame, drawing an inset
        /// shadow around the picture area.
        /// </summary>
        public System.Windows.Forms.Label DropShadow4;
        public System.Windows.Forms.Label DropShadow3;
        public System.Windows.Forms.Label DropShadow2;
        public System.Windows.Forms.Label DropShadow1;
        public System.Windows.Forms.Label DropShadow5;
        public System.Windows.Forms.Label DropShadow6;
        private CrazyShrinkButton.ShrinkButton CloseButton;
        /// <summary>
        /// Starts disabled and is enabled only after a paste, because rotatedBitmap is null until
        /// then.
        /// </summary>
        private CrazyShrinkButton.ShrinkButton CopyButton;
        private CrazyShrinkButton.ShrinkButton PasteButton;
        /// <summary>
        /// Shows the current result centred; its Image is the one reference kept to the previous
        /// result so that it can be disposed when replaced.
        /// </summary>
        private System.Windows.Forms.PictureBox myPictureBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Last pasted image, set only in PasteButton_Click; each rebuild copies it and never
        /// writes to it.
        /// </summary>
        private Bitmap sourceBitmap;
        /// <summary>
        /// Current result; after a successful rebuild it is the same object as myPictureBox.Image,
        /// and Copy reads it.
        /// </summary>
        private Bitmap rotatedBitmap;
        /// <summary>
        /// Picks the fade direction: true lowers the title grey value each tick, false raises it.
        /// </summary>
        private bool bTitleVisible = true;

        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();

            // Double buffering with all painting in WM_PAINT cuts flicker while the title fades
            // every 25 ms.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // AllPaintingInWmPaint and DoubleBuffer only take effect when UserPaint is also set,
            // so all three are needed.
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // disposing is true when called through Dispose(), the only case in which managed
            // components such as the timer may still be released.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Controls are added innermost first, and WinForms docks from the end of the collection,
        /// so label1 to label4 take the outermost 1-3 px edge, then the white bars, then the shadow
        /// strips and panel1, and myPictureBox fills the rest. All three bars start hidden and
        /// appear only after a paste.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
            this.TopBar = new System.Windows.Forms.Label();
            this.LeftBar = new System.Windows.Forms.Label();
            this.BottomBar = new System.Windows.Forms.Label();
            this.RightBar = new System.Windows.Forms.Label();
            this.DropShadow4 = new System.Windows.Forms.Label();
            this.DropShadow3 = new System.Windows.Forms.Label();
            this.DropShadow2 = new System.Windows.Forms.Label();
            this.DropShadow1 = new System.Windows.Forms.Label();
            this.DropShadow5 = new System.Windows.Forms.Label();
            this.DropShadow6 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.CopyButton = new CrazyShrinkButton.ShrinkButton();
            this.PasteButton = new CrazyShrinkButton.ShrinkButton();
            this.CloseButton = new CrazyShrinkButton.ShrinkButton();
            this.myPictureBox = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ScaleYBar = new CrazyTrackbar.CrazyTrackbarControl();
            this.shadowLabel4 = new CrazyLabel.ShadowLabel(this.components);
            this.shadowLabel5 = new CrazyLabel.ShadowLabel(this.components);
            this.ScaleXBar = new CrazyTrackbar.CrazyTrackbarControl();
            this.shadowLabel2 = new CrazyLabel.ShadowLabel(this.components);
            this.shadowLabel3 = new CrazyLabel.ShadowLabel(this.components);
            this.RotateBar = new CrazyTrackbar.CrazyTrackbarControl();
            this.shadowLabel1 = new CrazyLabel.ShadowLabel(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.ScaleYBar.SuspendLayout();
            this.ScaleXBar.SuspendLayout();
            this.RotateBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopBar
            // 
            this.TopBar.BackColor = System.Drawing.Color.White;
            this.TopBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopBar.Font = new System.Drawing.Font("Lucida Console", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.TopBar.ForeColor = System.Drawing.Color.White;
            this.TopBar.Location = new System.Drawing.Point(1, 1);
            this.TopBar.Name = "TopBar";
            this.TopBar.Size = new System.Drawing.Size(628, 32);
            this.TopBar.TabIndex = 5;
            this.TopBar.Text = " Normals Transformer";
            this.TopBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.TopBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // LeftBar
            // 
            this.LeftBar.BackColor = System.Drawing.Color.White;
            this.LeftBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftBar.ForeColor = System.Drawing.Color.Black;
            this.LeftBar.Location = new System.Drawing.Point(1, 33);
            this.LeftBar.Name = "LeftBar";
            this.LeftBar.Size = new System.Drawing.Size(28, 372);
            this.LeftBar.TabIndex = 6;
            this.LeftBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LeftBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // BottomBar
            // 
            this.BottomBar.BackColor = System.Drawing.Color.White;
            this.BottomBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomBar.Font = new System.Drawing.Font("Lucida Console", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.BottomBar.ForeColor = System.Drawing.Color.Black;
            this.BottomBar.Location = new System.Drawing.Point(1, 405);
            this.BottomBar.Name = "BottomBar";
            this.BottomBar.Size = new System.Drawing.Size(628, 48);
            this.BottomBar.TabIndex = 7;
            this.BottomBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BottomBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // RightBar
            // 
            this.RightBar.BackColor = System.Drawing.Color.White;
            this.RightBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightBar.ForeColor = System.Drawing.Color.Black;
            this.RightBar.Location = new System.Drawing.Point(601, 33);
            this.RightBar.Name = "RightBar";
            this.RightBar.Size = new System.Drawing.Size(28, 372);
            this.RightBar.TabIndex = 8;
            this.RightBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.RightBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // DropShadow4
            // 
            this.DropShadow4.BackColor = System.Drawing.Color.Black;
            this.DropShadow4.Dock = System.Windows.Forms.DockStyle.Top;
            this.DropShadow4.Font = new System.Drawing.Font("Lucida Console", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.DropShadow4.ForeColor = System.Drawing.Color.Black;
            this.DropShadow4.Location = new System.Drawing.Point(29, 33);
            this.DropShadow4.Name = "DropShadow4";
            this.DropShadow4.Size = new System.Drawing.Size(572, 4);
            this.DropShadow4.TabIndex = 9;
            this.DropShadow4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DropShadow4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // DropShadow3
            // 
            this.DropShadow3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.DropShadow3.Dock = System.Windows.Forms.DockStyle.Top;
            this.DropShadow3.Font = new System.Drawing.Font("Lucida Console", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.DropShadow3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.DropShadow3.Location = new System.Drawing.Point(33, 37);
            this.DropShadow3.Name = "DropShadow3";
            this.DropShadow3.Size = new System.Drawing.Size(568, 3);
            this.DropShadow3.TabIndex = 10;
            this.DropShadow3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DropShadow3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // DropShadow2
            // 
            this.DropShadow2.BackColor = System.Drawing.Color.Black;
            this.DropShadow2.Dock = System.Windows.Forms.DockStyle.Left;
            this.DropShadow2.ForeColor = System.Drawing.Color.Black;
            this.DropShadow2.Location = new System.Drawing.Point(29, 37);
            this.DropShadow2.Name = "DropShadow2";
            this.DropShadow2.Size = new System.Drawing.Size(4, 368);
            this.DropShadow2.TabIndex = 11;
            this.DropShadow2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DropShadow2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // DropShadow1
            // 
            this.DropShadow1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.DropShadow1.Dock = System.Windows.Forms.DockStyle.Left;
            this.DropShadow1.ForeColor = System.Drawing.Color.Black;
            this.DropShadow1.Location = new System.Drawing.Point(33, 40);
            this.DropShadow1.Name = "DropShadow1";
            this.DropShadow1.Size = new System.Drawing.Size(3, 365);
            this.DropShadow1.TabIndex = 12;
            this.DropShadow1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DropShadow1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // DropShadow5
            // 
            this.DropShadow5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.DropShadow5.Dock = System.Windows.Forms.DockStyle.Right;
            this.DropShadow5.ForeColor = System.Drawing.Color.Black;
            this.DropShadow5.Location = new System.Drawing.Point(599, 40);
            this.DropShadow5.Name = "DropShadow5";
            this.DropShadow5.Size = new System.Drawing.Size(2, 365);
            this.DropShadow5.TabIndex = 13;
            this.DropShadow5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DropShadow6
            // 
            this.DropShadow6.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.DropShadow6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DropShadow6.Font = new System.Drawing.Font("Lucida Console", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.DropShadow6.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.DropShadow6.Location = new System.Drawing.Point(36, 403);
            this.DropShadow6.Name = "DropShadow6";
            this.DropShadow6.Size = new System.Drawing.Size(563, 2);
            this.DropShadow6.TabIndex = 14;
            this.DropShadow6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 25;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // CopyButton
            // 
            this.CopyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CopyButton.BackColor = System.Drawing.Color.White;
            this.CopyButton.displayText = "Copy";
            this.CopyButton.Enabled = false;
            this.CopyButton.Font = new System.Drawing.Font("Lucida Console", 28F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.CopyButton.ForeColor = System.Drawing.Color.Black;
            this.CopyButton.Icon = null;
            this.CopyButton.Location = new System.Drawing.Point(64, 416);
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.Size = new System.Drawing.Size(128, 32);
            this.CopyButton.TabIndex = 17;
            this.CopyButton.Click += new System.EventHandler(this.CopyButton_Click);
            // 
            // PasteButton
            // 
            this.PasteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PasteButton.BackColor = System.Drawing.Color.White;
            this.PasteButton.displayText = "Paste";
            this.PasteButton.Font = new System.Drawing.Font("Lucida Console", 28F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.PasteButton.ForeColor = System.Drawing.Color.Black;
            this.PasteButton.Icon = null;
            this.PasteButton.Location = new System.Drawing.Point(440, 416);
            this.PasteButton.Name = "PasteButton";
            this.PasteButton.Size = new System.Drawing.Size(128, 32);
            this.PasteButton.TabIndex = 22;
            this.PasteButton.Click += new System.EventHandler(this.PasteButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseButton.BackColor = System.Drawing.Color.White;
            this.CloseButton.displayText = "";
            this.CloseButton.Font = new System.Drawing.Font("Arial", 28F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.CloseButton.ForeColor = System.Drawing.Color.Black;
            this.CloseButton.Icon = ((System.Drawing.Bitmap)(resources.GetObject("CloseButton.Icon")));
            this.CloseButton.Location = new System.Drawing.Point(608, 8);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(18, 20);
            this.CloseButton.TabIndex = 23;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // myPictureBox
            // 
            this.myPictureBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(42)), ((System.Byte)(42)), ((System.Byte)(42)));
            this.myPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myPictureBox.Location = new System.Drawing.Point(36, 40);
            this.myPictureBox.Name = "myPictureBox";
            this.myPictureBox.Size = new System.Drawing.Size(563, 283);
            this.myPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.myPictureBox.TabIndex = 24;
            this.myPictureBox.TabStop = false;
            this.myPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ScaleYBar);
            this.panel1.Controls.Add(this.ScaleXBar);
            this.panel1.Controls.Add(this.RotateBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(36, 323);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(563, 80);
            this.panel1.TabIndex = 25;
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // ScaleYBar
            // 
            this.ScaleYBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ScaleYBar.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(42)), ((System.Byte)(42)), ((System.Byte)(42)));
            this.ScaleYBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ScaleYBar.BackgroundImage")));
            this.ScaleYBar.Controls.Add(this.shadowLabel4);
            this.ScaleYBar.Controls.Add(this.shadowLabel5);
            this.ScaleYBar.ForeColor = System.Drawing.Color.Gray;
            this.ScaleYBar.LabelText = "Scale Y: ";
            this.ScaleYBar.Location = new System.Drawing.Point(78, 49);
            this.ScaleYBar.MaxVal = 100;
            this.ScaleYBar.MinVal = -100;
            this.ScaleYBar.Name = "ScaleYBar";
            this.ScaleYBar.Size = new System.Drawing.Size(330, 24);
            this.ScaleYBar.TabIndex = 24;
            this.ScaleYBar.Value = 5;
            this.ScaleYBar.Visible = false;
            this.ScaleYBar.barValChanged += new System.EventHandler(this.Bars_barValChanged);
            // 
            // shadowLabel4
            // 
            this.shadowLabel4.displayText = "Scale Y: ";
            this.shadowLabel4.Font = new System.Drawing.Font("Lucida Console", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.shadowLabel4.ForeColor = System.Drawing.Color.White;
            this.shadowLabel4.Location = new System.Drawing.Point(0, 2);
            this.shadowLabel4.Name = "shadowLabel4";
            this.shadowLabel4.Size = new System.Drawing.Size(142, 20);
            this.shadowLabel4.TabIndex = 1;
            // 
            // shadowLabel5
            // 
            this.shadowLabel5.displayText = "Rotate:";
            this.shadowLabel5.Font = new System.Drawing.Font("Lucida Console", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.shadowLabel5.ForeColor = System.Drawing.Color.White;
            this.shadowLabel5.Location = new System.Drawing.Point(0, 2);
            this.shadowLabel5.Name = "shadowLabel5";
            this.shadowLabel5.Size = new System.Drawing.Size(142, 20);
            this.shadowLabel5.TabIndex = 1;
            // 
            // ScaleXBar
            // 
            this.ScaleXBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.ScaleXBar.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(42)), ((System.Byte)(42)), ((System.Byte)(42)));
            this.ScaleXBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ScaleXBar.BackgroundImage")));
            this.ScaleXBar.Controls.Add(this.shadowLabel2);
            this.ScaleXBar.Controls.Add(this.shadowLabel3);
            this.ScaleXBar.ForeColor = System.Drawing.Color.Gray;
            this.ScaleXBar.LabelText = "Scale X: ";
            this.ScaleXBar.Location = new System.Drawing.Point(78, 25);
            this.ScaleXBar.MaxVal = 100;
            this.ScaleXBar.MinVal = -100;
            this.ScaleXBar.Name = "ScaleXBar";
            this.ScaleXBar.Size = new System.Drawing.Size(330, 24);
            this.ScaleXBar.TabIndex = 23;
            this.ScaleXBar.Value = 5;
            this.ScaleXBar.Visible = false;
            this.ScaleXBar.barValChanged += new System.EventHandler(this.Bars_barValChanged);
            // 
            // shadowLabel2
            // 
            this.shadowLabel2.displayText = "Scale X: ";
            this.shadowLabel2.Font = new System.Drawing.Font("Lucida Console", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.shadowLabel2.ForeColor = System.Drawing.Color.White;
            this.shadowLabel2.Location = new System.Drawing.Point(0, 2);
            this.shadowLabel2.Name = "shadowLabel2";
            this.shadowLabel2.Size = new System.Drawing.Size(142, 20);
            this.shadowLabel2.TabIndex = 1;
            // 
            // shadowLabel3
            // 
            this.shadowLabel3.displayText = "Rotate:";
            this.shadowLabel3.Font = new System.Drawing.Font("Lucida Console", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.shadowLabel3.ForeColor = System.Drawing.Color.White;
            this.shadowLabel3.Location = new System.Drawing.Point(0, 2);
            this.shadowLabel3.Name = "shadowLabel3";
            this.shadowLabel3.Size = new System.Drawing.Size(142, 20);
            this.shadowLabel3.TabIndex = 1;
            // 
            // RotateBar
            // 
            this.RotateBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.RotateBar.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(42)), ((System.Byte)(42)), ((System.Byte)(42)));
            this.RotateBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("RotateBar.BackgroundImage")));
            this.RotateBar.Controls.Add(this.shadowLabel1);
            this.RotateBar.ForeColor = System.Drawing.Color.Gray;
            this.RotateBar.LabelText = "Rotate: ";
            this.RotateBar.Location = new System.Drawing.Point(78, 1);
            this.RotateBar.MaxVal = 180;
            this.RotateBar.MinVal = -180;
            this.RotateBar.Name = "RotateBar";
            this.RotateBar.Size = new System.Drawing.Size(330, 24);
            this.RotateBar.TabIndex = 22;
            this.RotateBar.Value = 5;
            this.RotateBar.Visible = false;
            this.RotateBar.barValChanged += new System.EventHandler(this.Bars_barValChanged);
            this.RotateBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            // 
            // shadowLabel1
            // 
            this.shadowLabel1.displayText = "Rotate:";
            this.shadowLabel1.Font = new System.Drawing.Font("Lucida Console", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.shadowLabel1.ForeColor = System.Drawing.Color.White;
            this.shadowLabel1.Location = new System.Drawing.Point(0, 2);
            this.shadowLabel1.Name = "shadowLabel1";
            this.shadowLabel1.Size = new System.Drawing.Size(142, 20);
            this.shadowLabel1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.label1.Dock = System.Windows.Forms.DockStyle.Right;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(629, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(3, 452);
            this.label1.TabIndex = 26;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.label2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label2.Font = new System.Drawing.Font("Lucida Console", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.label2.Location = new System.Drawing.Point(1, 453);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(631, 3);
            this.label2.TabIndex = 27;
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Lucida Console", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.label3.Location = new System.Drawing.Point(1, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(631, 1);
            this.label3.TabIndex = 28;
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(21)), ((System.Byte)(21)), ((System.Byte)(21)));
            this.label4.Dock = System.Windows.Forms.DockStyle.Left;
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(1, 456);
            this.label4.TabIndex = 29;
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Form1
            // 
            this.AutoScale = false;
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 11);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(42)), ((System.Byte)(42)), ((System.Byte)(42)));
            this.ClientSize = new System.Drawing.Size(632, 456);
            this.ControlBox = false;
            this.Controls.Add(this.myPictureBox);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.PasteButton);
            this.Controls.Add(this.CopyButton);
            this.Controls.Add(this.DropShadow6);
            this.Controls.Add(this.DropShadow5);
            this.Controls.Add(this.DropShadow1);
            this.Controls.Add(this.DropShadow3);
            this.Controls.Add(this.DropShadow2);
            this.Controls.Add(this.DropShadow4);
            this.Controls.Add(this.RightBar);
            this.Controls.Add(this.LeftBar);
            this.Controls.Add(this.TopBar);
            this.Controls.Add(this.BottomBar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(512, 384);
            this.Name = "Form1";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EasyMove_MouseDown);
            this.panel1.ResumeLayout(false);
            this.ScaleYBar.ResumeLayout(false);
            this.ScaleXBar.ResumeLayout(false);
            this.RotateBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Blocks until this form closes.
            Application.Run(new Form1());
        }

        /// <summary>
        /// Title text starts White (255) on the white strip and darkens by 4 per tick; after 10
        /// ticks Val is 215, and from the 64th tick it stays at 0.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Only the red channel is read, because the title colour is always written as equal
            // grey.
            int Val = TopBar.ForeColor.R;
            if (bTitleVisible == true)
            {
                // Fades the title toward black by 4 per 25 ms tick, so a full fade takes about 64
                // ticks, roughly 1.6 s.
                Val -= 4;
                if (Val<0)
                {
                    Val = 0;
                }
            }
            else
            {
                // Brightens the title by 4 per tick when the fade runs the other way.
                Val += 4;
                if (Val>255)
                {
                    Val = 255;
                }
            }
            TopBar.ForeColor = Color.FromArgb(Val, Val, Val);
            
        }
        private void crazyTrackbarControl1_barValChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Closing the form passed to Application.Run ends the message loop and the program.
        /// </summary>
        private void CloseButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void CopyButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Errors are ignored, so Copy silently does nothing while the clipboard is held by
                // another process. The image is handed over at once, as the next bar change
                // disposes this bitmap.
                Clipboard.SetDataObject(rotatedBitmap, true);
            }
            catch
            {}
        }

        /// <summary>
        /// Failures reading the clipboard, or a failed cast, are swallowed and leave the current
        /// state as it was.
        /// </summary>
        private void PasteButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Get a reference to the image return in clipboard, if any
                Bitmap pastedBitmap = (Bitmap)Clipboard.GetDataObject().GetData(System.Windows.Forms.DataFormats.Bitmap);

                // GetData returns null when the clipboard holds no bitmap; nothing changes in that
                // case, and an image pasted before stays.
                if (pastedBitmap != null)
                {
                    sourceBitmap = pastedBitmap;

                    // Stir in new bitmap
                    RotateBar.Value = 0;
                    // Each bar stays hidden until a source exists, so a bar change cannot run a
                    // rebuild with a null sourceBitmap.
                    RotateBar.Show();

                    // 100 percent on both scale bars means unchanged size, so a fresh paste first
                    // shows only the turn by angle 0.
                    ScaleXBar.Value = 100;
                    ScaleXBar.Show();

                    ScaleYBar.Value = 100;
                    ScaleYBar.Show();

                    CopyButton.Enabled = true;

                    // Builds the first preview right away instead of waiting for a bar to move.
                    Bars_barValChanged(null, null);

                }
            }
            catch
            {}
        }

        /// <summary>
        /// Called for every change of any of the three bars and once after a paste. Any failure,
        /// such as a scale bar at 0 that RotateImage rejects, is swallowed and the preview is left
        /// as it was, and Copy hands on that preview.
        /// </summary>
        private unsafe void Bars_barValChanged(object sender, System.EventArgs e)
        {

            // Every step is inside the try so a failed rebuild falls back to the picture already
            // shown.
            try
            {
                // Works on a copy so the pasted source stays untouched and every slider change
                // starts again from the original.
                rotatedBitmap = new Bitmap(sourceBitmap);


            

                // Local var:
                double Amt;
                double Amt2;
                double Ang;
                double Mod;
                double Nrm1=0;
                double Nrm2=0;
                int q1 =0;
                int q2=0;

                

                // Bar values are percentages, so 100 means unchanged size and negative values
                // mirror.
                Amt = ScaleXBar.Value;
                // Example: ScaleXBar at 50 gives Amt 0.5, at -100 gives -1.
                Amt  = Amt/100;

                Amt2 = ScaleYBar.Value;
                Amt2 = Amt2/100;

                // Kept in degrees; the same value is passed to RotateImage, and radians are used
                // only for the normal turn.
                Ang = RotateBar.Value;
 
                // 0.0174532925 is pi/180, degrees to radians.
                double SinTemp = System.Math.Sin(Ang*0.0174532925);
                double CosTemp = System.Math.Cos(Ang*0.0174532925);

    
                // Lock Src bits for read/write
                BitmapData SrcData =
                    rotatedBitmap.LockBits(new Rectangle(0,0,rotatedBitmap.Width,rotatedBitmap.Height),
                    ImageLockMode.ReadWrite,
                    PixelFormat.Format32bppArgb);


                // Setup a pointer to the first pixel in the bitmap
                for(int y=0;y<SrcData.Height;y++)
                {
                    // Each row starts Stride bytes after the previous one; using Stride rather
                    // than Width*4 keeps the address correct for whatever row layout LockBits
                    // returns.
                    byte* SrcRow = (byte*)SrcData.Scan0 +
                        (y*SrcData.Stride);

                    // Four bytes per pixel in Format32bppArgb, so pixel x starts at byte x*4.
                    for(int x=0;x<SrcData.Width;x++)
                    {
                        // Grab RGB values
                        {
                            // Bytes are in BGRA order for Format32bppArgb: offset 0 is blue, 1
                            // green, 2 red. Red carries the X slope and green the Y slope.
                            Mod = SrcRow[x*4];
                            Nrm2 = SrcRow[(x*4)+1];
                            Nrm1 = SrcRow[(x*4)+2];

                            // Pure white pixels are taken as plain base texture, not normals, and
                            // are forced to a flat normal so the rotation leaves them neutral.
                            if (Mod == 255 && Nrm1 == 255 && Nrm2 == 255) // base tex
                            {
                                // A white pixel ends with red and green at the midpoint and blue
                                // still 255, which the second pass reads as a straight-up normal.
                                Nrm1 = 127.5;
                                Nrm2 = 127.5;
                            }

                            // 127.5 is the midpoint of 0..255, so byte values map to signed
                            // components in roughly -127.5..127.5.
                            Nrm1 = Nrm1 - 127.5;
                            Nrm2 = Nrm2 - 127.5;

                            // Values within half a step of the midpoint are snapped to zero so
                            // flat areas stay exactly flat after rotation instead of drifting by
                            // rounding.
                            if (System.Math.Abs(Nrm1) <= 0.5)
                            {
                                Nrm1 = 0;
                            }
            
                            if (System.Math.Abs(Nrm2) <= 0.5)
                            {
                                Nrm2 = 0;
                            }

            
                            // Rotates the XY part of the normal by the slider angle; the image
                            // itself is rotated afterwards, and the directions must turn with it
                            // or lighting would point the old way.
                            double temp2 = Nrm1*CosTemp - Nrm2*SinTemp;
                            double temp3 = Nrm1*SinTemp + Nrm2*CosTemp;

                            // The int cast truncates toward zero, so results round down for
                            // non-negative sums; the clamps below keep them inside a byte.
                            q1 = (int)(temp2 + 127.5);
                            q2 = (int)(temp3 + 127.5);

                            if(q1<0) // just to be safe keep things hard clamped aroun 0-255 
                                q1=0;
                            else if(q1 > 255)
                                q1 =255;

                            if(q2<0) // just to be safe keep things hard clamped aroun 0-255 
                                q2=0;
                            else if(q2 > 255)
                                q2 =255;

    
                            // Only green and red are written in this pass; blue and alpha keep
                            // their source values.
                            SrcRow[(x*4)+1] = (byte)q2;
                            SrcRow[(x*4)+2] = (byte)q1;

                        }
                    }
                }



                // Unlock this once we're done 
                rotatedBitmap.UnlockBits(SrcData);


                // Rotation and scaling of the pixels happens only after the first pass has turned
                // the encoded directions, so the second pass works on resampled pixels.
                Bitmap turnedNormalsBitmap = rotatedBitmap;
                // The turned copy is disposed right after this call, so the code relies on
                // RotateImage returning a separate bitmap.
                rotatedBitmap = Utilities.RotateImage(rotatedBitmap, RotateBar.Value, Amt, Amt2);
                turnedNormalsBitmap.Dispose();


                // Lock Src bits for read/write
                SrcData =
                    rotatedBitmap.LockBits(new Rectangle(0,0,rotatedBitmap.Width, rotatedBitmap.Height),
                    ImageLockMode.ReadWrite,
                    PixelFormat.Format32bppArgb);


                // Setup a pointer to the first pixel in the bitmap

                // Fix length and add blue if you're using 'blue' vector

                double XMod = 1;
                double YMod = 1;
                double ZMod = 1;


                // Scale factors swap into the other axis: stretching X by Amt makes slopes along X
                // shallower, so the red (X) component shrinks by sqrt(Amt2/Amt) and green grows by
                // the inverse. Example: Amt=2, Amt2=1 gives XMod≈0.707, YMod≈1.414. Abs keeps Sqrt
                // real when a bar is negative; the sign is put back below.
                XMod = System.Math.Sqrt(System.Math.Abs(Amt2/Amt));
                YMod = System.Math.Sqrt(System.Math.Abs(Amt/Amt2));

                // A negative scale mirrors the image, so the matching normal component must flip
                // sign too or lighting comes out inverted on that axis.
                if(Amt<0)
                    XMod = XMod * -1;

                if(Amt2<0)
                    YMod = YMod * -1;

                for(int y=0;y<SrcData.Height;y++)
                {
                    byte* SrcRow = (byte*)SrcData.Scan0 +
                        (y*SrcData.Stride);

                    for(int x=0;x<SrcData.Width;x++)
                    {

                        // Blue is read here for the first time; the first pass left it as it was
                        // in the source.
                        double BlueVal = SrcRow[x*4];
                        double GreenVal = SrcRow[(x*4)+1];
                        double RedVal = SrcRow[(x*4)+2];

                        double TmpNormR = RedVal - 127.5;
                        double TmpNormG = GreenVal - 127.5;
                        double TmpNormB = BlueVal - 127.5;
            
                        

                        // Blue at or near its maximum is treated as a straight-up normal and X/Y
                        // are dropped, so resampling noise does not tilt flat areas.
                        if(TmpNormB >= 127)
                        {
                            // With whole-byte input only a blue of 255 passes the test (127.5 ≥
                            // 127); 254 gives 126.5 and keeps its X and Y.
                            TmpNormB = 127.5;
                            TmpNormR = 0;
                            TmpNormG = 0;
                        }
                    
                        if (System.Math.Abs(TmpNormR) <= 0.5)
                        {
                            TmpNormR = 0;
                        }
            
                        if (System.Math.Abs(TmpNormG) <= 0.5)
                        {
                            TmpNormG = 0;
                        }

            
                        // Example: with Amt 2 and Amt2 1, a red offset of 60 becomes about 42.4
                        // and a green offset of 60 about 84.8, before renormalising.
                        TmpNormG = TmpNormG*YMod;
                        TmpNormR = TmpNormR*XMod;
                        // ZMod is always 1 here, so blue is only changed by the renormalisation
                        // below.
                        TmpNormB = TmpNormB/ZMod;

                        // Rescales the vector back to length 127.5 so it stays a unit normal after
                        // the per-axis scaling. If all three components are zero, Len is zero and
                        // the division yields NaN.
                        double Len = System.Math.Sqrt((TmpNormR*TmpNormR)+(TmpNormG*TmpNormG)+(TmpNormB*TmpNormB));
                        // Dividing each component by Len/127.5 sets the vector length to 127.5.
                        // Example: 0, 0, 127.5 gives Len 1, so a flat normal stays 127, 127, 255.
                        Len = Len/127.5;

                        TmpNormR = TmpNormR/Len;
                        TmpNormG = TmpNormG/Len;
                        TmpNormB = TmpNormB/Len;

                        // Truncation again: a zero component becomes 127, not 128.
                        q1 = (int)(TmpNormR + 127.5);
                        q2 = (int)(TmpNormG + 127.5);
                        int q3 = (int)(TmpNormB + 127.5);

                        if(q1<0) // just to be safe keep things hard clamped aroun 0-255 
                            q1=0;
                        else if(q1 > 255)
                            q1 =255;

                        if(q2<0) // just to be safe keep things hard clamped aroun 0-255 
                            q2=0;
                        else if(q2 > 255)
                            q2 =255;

                        if(q3<0) // just to be safe keep things hard clamped aroun 0-255 
                            q3=0;
                        else if(q3 > 255)
                            q3 =255;

                        // Alpha is never written, so transparency from the resampled image passes
                        // through unchanged.
                        SrcRow[x*4] = (byte)q3;
                        SrcRow[(x*4)+1] = (byte)q2;
                        SrcRow[(x*4)+2] = (byte)q1;

                    }
                }


                rotatedBitmap.UnlockBits(SrcData);


                // The old image is kept in a local until the new one is assigned, so the picture
                // box never holds a disposed bitmap.
                Image previousBitmap = myPictureBox.Image;
                myPictureBox.Image = rotatedBitmap;
                if (previousBitmap != null)
                    previousBitmap.Dispose();



            }
            catch
            {
                // Before the first successful rebuild Image is null, so rotatedBitmap becomes null
                // too and Copy has nothing to hand on.
                rotatedBitmap = (Bitmap)myPictureBox.Image;
            }

        }

        /// <summary>
        /// Wired to the frame bars, most shadow strips, the picture box, panel1, RotateBar and the
        /// form itself, so a press on nearly any non-button area drags the window.
        /// </summary>
        private void EasyMove_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Only the left button starts a drag; other buttons do nothing here.
                if (e.Button == MouseButtons.Left)
                {

                    // Releasing the mouse capture and sending a caption-click message lets Windows
                    // drag the borderless form as if its title bar had been grabbed.
                    ReleaseCapture();
                    SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);


                }
            }
            catch
            {}
        }

    }
}
