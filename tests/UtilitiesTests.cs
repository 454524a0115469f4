/*
 * Checks Utilities.RotateImage for the size of its output, for mirroring by negative factors and
 * for refusing a null image.
 */
using System;
using System.Drawing;
using CrazyRotateNormals;
using Xunit;

namespace NormalsTransformer.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void OutputBoxHoldsTheTurnedImage()
        {
            var image = new Bitmap(100, 50);
            // The output holds the turned image's bounding box. At 90 degrees, 100 by 50 becomes
            // 50 by 100. At 30 degrees, the expected 111 by 93 matches 100·cos30 + 50·sin30 ≈
            // 111.6 and 100·sin30 + 50·cos30 ≈ 93.3.
            Assert.Equal(new Size(50, 100), Utilities.RotateImage(image, 90, 1, 1).Size);
            Assert.Equal(new Size(111, 93), Utilities.RotateImage(image, 30, 1, 1).Size);
            // The factors scale the turned image along the output's axes.
            Assert.Equal(new Size(100, 100), Utilities.RotateImage(image, -90, 2, 1).Size);
        }

        [Fact]
        public void NegativeFactorsMirror()
        {
            var image = new Bitmap(40, 20);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.Blue);
                // Red fills the top-left quarter of the 40 by 20 image, from (0,0) to (20,10), and
                // blue fills the rest.
                g.FillRectangle(Brushes.Red, 0, 0, 20, 10);
            }

            // A factor of -1 on X mirrors left to right, so the red quarter moves to x 20 to 40
            // and (30,4) is red. A factor of -1 on Y flips it down to y 10 to 20, so (10,15) is
            // red.
            Bitmap mirrored = Utilities.RotateImage(image, 0, -1, 1);
            Assert.Equal(Color.Red.ToArgb(), mirrored.GetPixel(30, 4).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), mirrored.GetPixel(10, 4).ToArgb());

            Bitmap flipped = Utilities.RotateImage(image, 0, 1, -1);
            Assert.Equal(Color.Red.ToArgb(), flipped.GetPixel(10, 15).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), flipped.GetPixel(10, 4).ToArgb());
        }

        [Fact]
        public void NoImageIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => Utilities.RotateImage(null, 0, 1, 1));
        }
    }
}
