using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CrazyLabel
{
	/// <summary>
	/// Label that draws its text in ForeColor over a dark drop shadow.
	/// </summary>
	public class ShadowLabel : System.Windows.Forms.Label
	{
		public ShadowLabel(IContainer container)
		{
			container.Add(this);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The shadow is the text in black, one pixel down and right of the text itself.
			using (Brush shadow = new SolidBrush(Color.Black))
				e.Graphics.DrawString(this.Text, this.Font, shadow, 1, 1);
			using (Brush text = new SolidBrush(this.ForeColor))
				e.Graphics.DrawString(this.Text, this.Font, text, 0, 0);
		}

		public string displayText
		{
			get {return this.Text;}
			// Setting Text redraws the label.
			set {this.Text = value;}
		}
	}
}
