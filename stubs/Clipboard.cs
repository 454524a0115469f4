// Stand-in for the framework's Clipboard where Mono carries only text through the X clipboard.
// Only the two members Form1 calls; Debian's xclip moves the image as image/png on the
// X CLIPBOARD selection, at once, so copy is always in effect. Data that is no image reads as no
// bitmap, as on Windows.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace CrazyRotateNormals
{
	public static class Clipboard
	{
		public static void SetDataObject(object data, bool copy = false)
		{
			using (Process xclip = StartXclip("-i"))
			{
				((Image)data).Save(xclip.StandardInput.BaseStream, ImageFormat.Png);
				xclip.StandardInput.Close();
				xclip.WaitForExit();
			}
		}

		public static IDataObject GetDataObject()
		{
			MemoryStream png = new MemoryStream();
			using (Process xclip = StartXclip("-o"))
			{
				xclip.StandardOutput.BaseStream.CopyTo(png);
				xclip.WaitForExit();
			}
			try
			{
				using (Image image = Image.FromStream(png))
					return new DataObject(DataFormats.Bitmap, new Bitmap(image));
			}
			catch (ArgumentException)
			{
				return new DataObject();
			}
		}

		private static Process StartXclip(string direction)
		{
			ProcessStartInfo info = new ProcessStartInfo("xclip", "-selection clipboard -t image/png " + direction);
			info.UseShellExecute = false;
			info.RedirectStandardInput = direction == "-i";
			info.RedirectStandardOutput = direction == "-o";
			return Process.Start(info);
		}
	}
}
