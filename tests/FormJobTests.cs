/*
 * Runs the user's jobs end to end on a Form1 that each test shows and xUnit then disposes: pasting
 * a normal map through the xclip-backed clipboard, turning and mirroring it with the bars, copying
 * the preview, and closing. Controls are reached by field name through reflection. Buttons are
 * pressed by calling OnClick, and then the message loop is pumped briefly so the form can react.
 * Typed bar values go through Ui.Type, which calls the bar's ValueTimer_Elapsed at once instead of
 * waiting for the timer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CrazyRotateNormals;
using CrazyShrinkButton;
using CrazyTrackbar;
using EConTech.Windows.MACUI;
using Xunit;

namespace NormalsTransformer.Tests
{
    /// <summary>The user's jobs, on a real Form1 shown on the X display.</summary>
    public class FormJobTests : IDisposable
    {
        readonly Form1 form = new Form1();

        public FormJobTests()
        {
            // Showing the form and pumping for 200 ms lets its first messages be processed before
            // any test touches it.
            form.Show();
            Ui.Pump(200);
        }

        public void Dispose()
        {
            form.Dispose();
        }

        CrazyTrackbarControl Bar(string name)
        {
            return Ui.Field<CrazyTrackbarControl>(form, name);
        }

        Bitmap Preview()
        {
            // The preview is the PictureBox image. A test on a fresh form expects it to be null
            // until a paste succeeds.
            return (Bitmap)Ui.Field<PictureBox>(form, "myPictureBox").Image;
        }

        void Click(string button)
        {
            // OnClick is protected, so it is called through reflection. The 50 ms pump lets
            // anything queued by the click run.
            Ui.Call(Ui.Field<ShrinkButton>(form, button), "OnClick", EventArgs.Empty);
            Ui.Pump(50);
        }

        void Paste(Bitmap map)
        {
            // SetDataObject waits for xclip to exit, so the image is on the X clipboard before
            // PasteButton reads it.
            CrazyRotateNormals.Clipboard.SetDataObject(map);
            Click("PasteButton");
        }

        void Type(string bar, string text)
        {
            Ui.Type(Bar(bar), text);
        }

        [Fact]
        public void PasteShowsTheMapWithTheBarsAtRest()
        {
            // After a paste, the rotate bar rests at 0 and both scale bars rest at 100. The copy
            // button is enabled, and the preview keeps the pasted 40 by 20 size.
            Paste(Ui.HalfTilted(40, 20));

            Assert.Equal(0, Bar("RotateBar").Value);
            Assert.Equal(100, Bar("ScaleXBar").Value);
            Assert.Equal(100, Bar("ScaleYBar").Value);
            Assert.True(Bar("ScaleYBar").Visible);
            Assert.True(Ui.Field<ShrinkButton>(form, "CopyButton").Enabled);
            Assert.Equal(new Size(40, 20), Preview().Size);
        }

        void PasteText()
        {
            // Puts plain text on the X clipboard with no image type, so the form's paste finds no
            // bitmap.
            var xclip = Process.Start(new ProcessStartInfo("xclip", "-selection clipboard")
                { UseShellExecute = false, RedirectStandardInput = true });
            xclip.StandardInput.Write("no image");
            xclip.StandardInput.Close();
            xclip.WaitForExit();
            Click("PasteButton");
        }

        [Fact]
        public void PasteOfTextChangesNothing()
        {
            PasteText();

            // On a fresh form, a text paste leaves the bars hidden, the copy button disabled and
            // no preview.
            Assert.False(Bar("RotateBar").Visible);
            Assert.False(Ui.Field<ShrinkButton>(form, "CopyButton").Enabled);
            Assert.Null(Preview());

            // The image pasted before stays, and the bars still turn it.
            Paste(Ui.HalfTilted(40, 20));
            PasteText();
            Type("RotateBar", "90");
            // A quarter turn swaps the 40 by 20 map to 20 by 40.
            Assert.Equal(new Size(20, 40), Preview().Size);
        }

        [Fact]
        public void BarsTurnAndMirrorTheMapAndItsNormals()
        {
            Paste(Ui.HalfTilted(40, 20));

            Type("RotateBar", "90");
            Bitmap turned = Preview();
            Assert.Equal(new Size(20, 40), turned.Size);
            // A quarter turn clockwise takes the left half to the top, its red tilt into green.
            Color top = turned.GetPixel(10, 8);
            // Red near the flat value 128 shows the tilt has left X. Green near the pasted red of
            // 200 shows the tilt moved into Y.
            Assert.InRange(top.R, 126, 129);
            Assert.InRange(top.G, 190, 210);

            // The rotation is reset first, so the mirror acts on the unturned map. A value of -100
            // on ScaleXBar mirrors it horizontally. The tilted half moves to the right, and its
            // red is reflected about 128: 128 minus 72 gives about 56. The flat half, now on the
            // left, keeps red near 128.
            Type("RotateBar", "0");
            Type("ScaleXBar", "-100");
            Bitmap mirrored = Preview();
            Assert.Equal(new Size(40, 20), mirrored.Size);
            Assert.InRange(mirrored.GetPixel(30, 10).R, 45, 65);
            Assert.InRange(mirrored.GetPixel(8, 10).R, 126, 129);
        }

        [Fact]
        public void CopyPutsThePreviewOnTheClipboard()
        {
            // Turning by 30 makes the preview differ from the pasted map, so the copy is checked
            // against what is shown and not against the input.
            Paste(Ui.HalfTilted(40, 20));
            Type("RotateBar", "30");

            Click("CopyButton");

            // GetData with DataFormats.Bitmap returns the Bitmap that Clipboard.GetDataObject
            // built from the PNG read back through xclip.
            var copied = (Bitmap)CrazyRotateNormals.Clipboard.GetDataObject().GetData(DataFormats.Bitmap);
            Bitmap preview = Preview();
            Assert.Equal(preview.Size, copied.Size);
            // PNG is lossless, so every pixel must match exactly.
            for (int y = 0; y < copied.Height; y++)
                for (int x = 0; x < copied.Width; x++)
                    Assert.Equal(preview.GetPixel(x, y), copied.GetPixel(x, y));
        }

        [Fact]
        public void TopRightButtonClosesTheForm()
        {
            bool closed = false;
            // The flag can only be set by the FormClosed handler, so it proves the button closed
            // the form.
            form.FormClosed += delegate { closed = true; };

            Click("CloseButton");

            Assert.True(closed);
        }

        [Fact]
        public void TrackbarTakesArrowKeysAndTypedValues()
        {
            Paste(Ui.HalfTilted(40, 20));
            CrazyTrackbarControl bar = Bar("RotateBar");
            int raised = 0;
            bar.barValChanged += delegate { raised++; };
            var slider = Ui.Field<MACTrackBar>(bar, "bar");
            // Focus on the slider lets the bar's filter take the arrow keys. The pump lets the
            // focus change be processed first.
            slider.Focus();
            Ui.Pump(100);

            // Two Right presses move the box to 2 at once, but Value and the event wait for
            // ValueTimer's 500 ms interval. After the 800 ms pump, Value is 2 and barValChanged
            // has been raised once for both presses.
            Assert.True(Ui.KeyDown(bar, Keys.Right));
            Assert.True(Ui.KeyDown(bar, Keys.Right));
            Assert.Equal(2, bar.box.IntValue);
            Ui.Pump(800);
            Assert.Equal(2, bar.Value);
            Assert.Equal(1, raised);

            bar.box.Focus();
            // Typing 45 into the focused box changes nothing until the timer fires. Then Value
            // takes 45 and the event is raised a second time.
            bar.box.Text = "45";
            Assert.Equal(2, bar.Value);
            Ui.Pump(800);
            Assert.Equal(45, bar.Value);
            Assert.Equal(2, raised);

            slider.Focus();
            // A mouse down on the label moves focus to the box and selects its text, here the two
            // characters of 45.
            Ui.Call(bar.Label, "OnMouseDown", Ui.LeftButton);
            Assert.True(bar.box.Focused);
            Assert.Equal(2, bar.box.SelectionLength);
        }
    }
}
