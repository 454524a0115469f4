namespace CrazyTrackbar
{
    public partial class CrazyTrackbarControl
    {
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Label = new CrazyLabel.ShadowLabel(this.components);
            this.bar = new EConTech.Windows.MACUI.MACTrackBar();
            this.box = new Crazy.CrazyInputBox();
            this.FocusTimer = new System.Timers.Timer();
            this.ValueTimer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.bar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FocusTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValueTimer)).BeginInit();
            this.SuspendLayout();
            // 
            // Label
            // 
            this.Label.Font = new System.Drawing.Font("Lucida Console", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Label.ForeColor = System.Drawing.Color.White;
            this.Label.Location = new System.Drawing.Point(0, 2);
            this.Label.Name = "Label";
            this.Label.Size = new System.Drawing.Size(80, 20);
            this.Label.TabIndex = 0;
            this.Label.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Label_MouseDown);
            // 
            // bar
            // 
            this.bar.AutoSize = false;
            this.bar.Location = new System.Drawing.Point(80, 0);
            this.bar.Name = "bar";
            this.bar.Size = new System.Drawing.Size(206, 24);
            this.bar.TabIndex = 1;
            this.bar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.bar.ValueChanged += new EConTech.Windows.MACUI.ValueChangedHandler(this.bar_ValueChanged);
            this.bar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bar_MouseDown);
            this.bar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.bar_MouseUp);
            this.bar.Enter += new System.EventHandler(this.bar_Enter);
            this.bar.Leave += new System.EventHandler(this.bar_Leave);
            // 
            // box
            // 
            this.box.Location = new System.Drawing.Point(290, 2);
            this.box.Name = "box";
            this.box.Size = new System.Drawing.Size(40, 20);
            this.box.TabIndex = 2;
            this.box.TextChanged += new System.EventHandler(this.box_TextChanged);
            this.box.Enter += new System.EventHandler(this.box_Enter);
            // 
            // FocusTimer
            // 
            this.FocusTimer.Interval = 1000;
            this.FocusTimer.SynchronizingObject = this;
            this.FocusTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.FocusTimer_Elapsed);
            // 
            // ValueTimer
            // 
            this.ValueTimer.Interval = 500;
            this.ValueTimer.SynchronizingObject = this;
            this.ValueTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.ValueTimer_Elapsed);
            // 
            // CrazyTrackbarControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(42)), ((System.Byte)(42)), ((System.Byte)(42)));
            this.Controls.Add(this.Label);
            this.Controls.Add(this.bar);
            this.Controls.Add(this.box);
            this.Name = "CrazyTrackbarControl";
            this.Size = new System.Drawing.Size(330, 24);
            ((System.ComponentModel.ISupportInitialize)(this.bar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FocusTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValueTimer)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
