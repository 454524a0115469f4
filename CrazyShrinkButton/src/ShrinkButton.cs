/*
 * A Windows Forms control that draws a text label or an icon scaled to an animated size, easing it
 * toward a target size picked from its enabled, pressed and hover state. A 10 ms timer moves the
 * current width and height a fixed fraction toward the target each tick and stops once both are
 * within a pixel; every mouse and EnabledChanged handler restarts it. Each frame is built in a
 * back buffer and copied to the control through a Graphics object created once in the constructor.
 * Text is rendered once into a cached bitmap, which Size and displayText clear so the next draw
 * rebuilds it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace CrazyShrinkButton
{
	/// <summary>
	/// Button that animates its size with the mouse state
	/// </summary>
	[DefaultEvent("Click")]
	public class ShrinkButton: System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ShrinkButton()
		{
			this.textBitmap = null;

			//setup control
			InitializeComponent();
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// This Graphics is reused by draw and OnPaintBackground in place of the one passed to
			// Paint, and is disposed in Dispose.
			myGraphics = CreateGraphics();
			//start up
			timer1.Start();
			this.Text = "";
			// Starting at 1x1 makes the first ticks grow the content from almost nothing toward
			// its target.
			this.currentWidth = 1.0;
			this.currentHeight = 1.0;

			this.bHasRendered = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				myGraphics.Dispose();
				if (backBuffer != null)
					backBuffer.Dispose();
				if (textBitmap != null)
					textBitmap.Dispose();
			}
			base.Dispose( disposing );
		}	

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			// 
			// timer1
			// 
			this.timer1.Interval = 10;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ShrinkButton
			// 
			BackColor = System.Drawing.SystemColors.Control;
			Name = "ShrinkButton";
			Size = new System.Drawing.Size(224, 152);
			this.EnabledChanged += new System.EventHandler(this.ShrinkButton_EnabledChanged);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ShrinkButton_MouseUp);
			this.MouseEnter += new System.EventHandler(this.ShrinkButton_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.ShrinkButton_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShrinkButton_MouseDown);
			this.Paint += new PaintEventHandler(ShrinkButton_Paint);
		}

		/// <summary>
		/// The base background fill is skipped; a background image, if set, is stretched into a
		/// 10-pixel-high strip across the top.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (this.BackgroundImage != null)
				myGraphics.DrawImage(BackgroundImage, 0, 0, Width, 10);
		}

		private void ShrinkButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			this.bHasRendered = true;

			// In the designer the animated size is replaced by the full control size, so content
			// shows at full scale.
			if (DesignMode) {
				currentWidth = Width;
				currentHeight = Height;
			}

			draw();
		}

		public void draw()
		{
			try
			{
				// Nothing is drawn until the first Paint event has set bHasRendered.
				if (!this.Visible || !this.bHasRendered)
					return;

				int textVerticalOffset = 0;

				// At 9 pixels or less on either axis the control is cleared to BackColor, except
				// with text, a background image and a red channel of at least 64, where nothing is
				// drawn so the background image stays.
				if (currentWidth <= 9 || currentHeight <= 9)
				{
						if (this.Text != null && this.Text.Length > 0)
						{
							if( this.BackColor.R >= 64 && this.BackgroundImage != null )
								return;
						}
						this.myGraphics.Clear(this.BackColor);
					return;
				}

				// Created lazily at the control's size; the Icon and Size setters replace it.
				if (this.backBuffer == null)
					this.backBuffer = new Bitmap(Width, Height);
				Graphics offscreenGraphics = Graphics.FromImage(this.backBuffer);

				offscreenGraphics.Clear( this.BackColor );

				//draw text?
				if (this.Text!=null && this.Text.Length>0)
				{
					//rendering text is costly, so we only render it once
					if (textBitmap == null) 
					{
						// The text is rendered at full control size; later frames only scale this
						// bitmap.
						this.textBitmap = new Bitmap(Width, Height);
						Graphics myOtherGraphics = Graphics.FromImage(this.textBitmap);
						myOtherGraphics.Clear(this.BackColor);
						
						StringFormat mySF;
						mySF = new StringFormat(StringFormat.GenericTypographic);
						mySF.Alignment = StringAlignment.Center;
						mySF.LineAlignment = StringAlignment.Center;

						//fake shadow
						if( this.ForeColor != Color.Black && this.BackColor != Color.Black )
						{
							//shadow defines
							int blurSize = 10;
							// blurJump is 0.2*10 = 2, so i and j each take 2, 4, 6, 8: sixteen
							// faint black passes offset up to about 4.6 pixels right and 6.5 down,
							// overlapping most near the text to form a soft shadow.
							int blurAlpha = 12;

							myOtherGraphics.TextContrast = 0;
							if( blurSize > 0 && this.BackColor != Color.Black )
							{
								myOtherGraphics.TextRenderingHint		= TextRenderingHint.AntiAliasGridFit;
								myOtherGraphics.SmoothingMode			= SmoothingMode.AntiAlias;
								float blurJump = 0.2f * blurSize;
								SolidBrush shadowBrush = new SolidBrush( Color.FromArgb( blurAlpha, Color.Black ) );
								for( float i = blurJump; i < blurSize; i+=blurJump )
								{
									for( float j = blurJump; j < blurSize; j+=blurJump )
									{
										myOtherGraphics.DrawString(	this.Text, this.Font, shadowBrush, Width / 2 + i * 0.58f, Height / 2 + j * 0.81f, mySF );
									}
								}
								shadowBrush.Dispose();
							}
						}

						// The main text is drawn over the shadow without antialiasing.
						myOtherGraphics.TextRenderingHint		= TextRenderingHint.SingleBitPerPixelGridFit;
						myOtherGraphics.SmoothingMode			= SmoothingMode.None;
						//draw main text
						SolidBrush textBrush = new SolidBrush(this.ForeColor);
						myOtherGraphics.DrawString(	this.Text, this.Font, textBrush, Width/2, Height/2, mySF );
						textBrush.Dispose();
						mySF.Dispose();
						myOtherGraphics.Dispose();
					}

					if (textBitmap != null)
					{
						if (this.Text != null && this.Text.Length > 0)
						{
							// The image is placed 5 pixels higher in the buffer and the buffer
							// copied 10 pixels lower, below the background strip: with Height 100
							// and currentHeight 75, y is (100-75-10)/2 = 7 plus 10, giving 17
							// instead of 12.
							if( this.BackColor.R >= 64 && this.BackgroundImage != null )
								textVerticalOffset = 10;
						}

						// Centres the scaled bitmap; with Width 200 and currentWidth 150, x is 25.
						offscreenGraphics.DrawImage(
							textBitmap, 
							(int)(Width-currentWidth)/2,
							(int)(Height-currentHeight-textVerticalOffset)/2,
							(int) currentWidth, 
							(int) currentHeight);
					}


				}
				else
				{
					//draw icon
					if (this.iconBitmap != null)
					{
						offscreenGraphics.DrawImage(
							this.iconBitmap, 
							(int) (Width-currentWidth)/2,
							(int) (Height-currentHeight)/2,
							(int) currentWidth, 
							(int) currentHeight);
					}
				}

				//dump the frame to the control
				myGraphics.DrawImageUnscaled(backBuffer, 0, textVerticalOffset);
				offscreenGraphics.Dispose();
			}
			catch {}

		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Targets: disabled shrinks to 2x2 at rate 0.2; pressed is 87.5% of the control,
			// hovered 100%, idle 75%, all at rate 0.3.
			double animRate;
			double targetWidth,targetHeight;
			if (!Enabled)
			{
				animRate = 0.2;
				targetWidth	= 2.0;
				targetHeight = 2.0;
			}
			else
			{
				if (bDepressed)
				{
					animRate = 0.3;
					targetWidth	= (Width*1.75)/2.0;
					targetHeight = (Height*1.75)/2.0;
				}
				else
				{
					if (bUnderMousePointer)
					{
						animRate = 0.3;
						targetWidth = Width;
						targetHeight = Height;
					}
					else
					{
						animRate = 0.3;
						targetWidth	= (Width*3)/4.0;
						targetHeight = (Height*3)/4.0;
					}
				}
			}

			// Keeps targets at least one pixel for very small controls.
			if (targetWidth < 1.0)
				targetWidth = 1.0;
			if (targetHeight < 1.0)
				targetHeight = 1.0;
			
			//calc current size
			this.currentWidth	= ((1.0-animRate)*this.currentWidth)  + (targetWidth *animRate);
			this.currentHeight	= ((1.0-animRate)*this.currentHeight) + (targetHeight *animRate);

			// Stops once both axes are within 1 pixel of their targets. Any mouse or Enabled change
			// restarts the timer.
			if (Math.Abs(this.currentWidth - targetWidth) < 1.0 && 
				Math.Abs(this.currentHeight - targetHeight) < 1.0)
			timer1.Stop();

			// The frame is drawn on every tick, including the one that stops the timer.
			this.draw();
		}

		//*****************************************************************************
		//check if we are under the button or not! (used for the animation)
		//*****************************************************************************
		private void ShrinkButton_MouseEnter(object sender, System.EventArgs e)
		{
			// Each handler changes only a flag and restarts the timer; the new target takes effect
			// on the next tick.
			bUnderMousePointer = true;
			timer1.Start();
		}

		private void ShrinkButton_MouseLeave(object sender, System.EventArgs e)
		{
			bUnderMousePointer = false;
			timer1.Start();
		}

		private void ShrinkButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bDepressed = true;
			timer1.Start();
		}

		private void ShrinkButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bDepressed = false;
			timer1.Start();
		}

		//if we change state...
		private void ShrinkButton_EnabledChanged(object sender, System.EventArgs e)
		{
			// Enabled is read directly in the tick, so restarting the timer is enough.
			timer1.Start();		
		}

		private System.Windows.Forms.Timer timer1;

		//icon bitmap
		Bitmap iconBitmap;
		/// <summary>
		/// Cached rendered text; null means the next draw with text rebuilds it.
		/// </summary>
		Bitmap textBitmap;
		//working vars
		private bool bUnderMousePointer;
		private bool bDepressed;


		private Graphics myGraphics;

		//current size of button.
		double currentWidth;
		/// <summary>
		/// Pixel size the text or icon is currently scaled to, moved by the timer.
		/// </summary>
		double currentHeight;

		Bitmap backBuffer;

		/// <summary>
		/// Set by the first Paint; gates draw.
		/// </summary>
		bool bHasRendered;

		//*****************************************************************************
		//public properties
		//*****************************************************************************
		public Bitmap Icon
		{
			get {return this.iconBitmap;}
			set 
			{
				// A non-null icon resizes the control to the icon's size; either way the animation
				// restarts from 1x1.
				if (value != null)
				{
					Width = value.Width;
					Height = value.Height;
				}
				this.currentWidth = 1.0;
				this.currentHeight = 1.0;
				this.backBuffer = new Bitmap(Width, Height);
				this.iconBitmap = value;

				draw();
			}
		}

		/// <summary>
		/// Hides Control.Size, so only calls through a ShrinkButton reference rebuild the buffers
		/// and restart growth from 1x1.
		/// </summary>
		public new Size Size
		{
			get {return new Size(Width,Height);}
			set 
			{
				Width = value.Width;
				Height = value.Height;
				this.backBuffer = new Bitmap(Width, Height);
				this.textBitmap = null;
				this.currentWidth = 1.0;
				this.currentHeight = 1.0;
			}
		}

		public bool IsRendering(int minVal)
		{
			// True only when both dimensions strictly exceed minVal; with 9 it matches when draw
			// gets past its small-size branch.
			return this.currentWidth > minVal && this.currentHeight > minVal;
		}

		public string displayText
		{
			get {return this.Text;}
			set 
			{
				// Clearing the cache first makes the next draw render the new text.
				textBitmap = null;
				this.Text = value;
				draw();
			}
		}
		
	}
}
