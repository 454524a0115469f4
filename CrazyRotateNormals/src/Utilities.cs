/*
 * Rotates and scales an image into a new 32-bit ARGB bitmap whose size fits the rotated, scaled
 * bounds. The angle is normalized, the output size is derived from edge projections, three
 * destination corners are chosen by quadrant and mirrored for negative scales, and the source is
 * drawn onto a filled background.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace CrazyRotateNormals
{
	public sealed class Utilities
	{
		private Utilities()
		{
		}

		public static Bitmap RotateImage(Image image, double angle, double w, double h)
		{
			if (image == null)
			{
				throw new ArgumentNullException("image");
			}

			double iw = image.Width;
			double ih = image.Height;

			double radian = angle * Math.PI / 180.0f;
			while (radian < 0.0f)
			{
				radian += Math.PI * 2.0f;
			}

			double ow, oh;
			double x0, x1;
			double y0, y1;

			// Example: a 100x50 image at 30 degrees with w and h of 1 gives x0 86.6, y0 50, x1
			// 43.3 and y1 25, so the output is 111.6 by 93.3, truncated to 111x93.
			if (radian >= 0.0f && radian < Math.PI / 2.0f || radian >= Math.PI && radian < Math.PI * 3.0f / 2.0f)
			{
				x0 = Math.Abs(w * Math.Cos(radian)) * iw;
				y0 = Math.Abs(h * Math.Sin(radian)) * iw;
				x1 = Math.Abs(h * Math.Cos(radian)) * ih;
				y1 = Math.Abs(w * Math.Sin(radian)) * ih;
			}
			else
			{
				x0 = Math.Abs(w * Math.Sin(radian)) * ih;
				y0 = Math.Abs(h * Math.Cos(radian)) * ih;
				x1 = Math.Abs(h * Math.Sin(radian)) * iw;
				y1 = Math.Abs(w * Math.Cos(radian)) * iw;
			}
			ow = x0 + y1;
			oh = x1 + y0;

			int outw = (int)ow;
			int outh = (int)oh;
			Bitmap dest = new Bitmap(outw, outh, PixelFormat.Format32bppArgb);

			using (Graphics g = Graphics.FromImage(dest))
			{
				g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;

				PointF[] points;
				// DrawImage maps these three points to the source's upper-left, upper-right and
				// lower-left corners, so each quadrant rotates which box edge each corner touches.
				if (radian >= 0.0f && radian < Math.PI / 2.0f) // 0 to 90
				{
					points = new PointF[] {
						new PointF((float)y1, 0.0f),
						new PointF((float)ow, (float)y0),
						new PointF(0.0f, (float)x1),
					};
				}
				else if (radian >= Math.PI / 2.0f && radian < Math.PI) // 90 to 180
				{
					points = new PointF[] {
						new PointF((float)ow, (float)y0),
						new PointF((float)x0, (float)oh),
						new PointF((float)y1, 0.0f),
					};
				}
				else if (radian >= Math.PI && radian < Math.PI * 3.0f / 2.0f) // 180 to 270
				{
					points = new PointF[] {
						new PointF((float)x0, (float)oh),
						new PointF(0.0f, (float)x1),
						new PointF((float)ow, (float)y0),
					};
				}
				else  // 270 to 360
				{
					points = new PointF[] {
						new PointF(0.0f, (float)x1),
						new PointF((float)y1, 0.0f),
						new PointF((float)x0, (float)oh),
					};
				}

				// Abs above keeps the size positive, so a negative scale is applied here by
				// mirroring the points across the output box.
				if (w < 0.0f)
				{
					for (int i = 0; i < points.Length; i++)
					{
						points[i].X = (float)ow - points[i].X;
					}
				}
				if (h < 0.0f)
				{
					for (int i = 0; i < points.Length; i++)
					{
						points[i].Y = (float)oh - points[i].Y;
					}
				}

				g.Clear(Color.FromArgb(255, 128, 128, 255));
				g.DrawImage(image, points);
			}

			return dest;
		}
	}
}
