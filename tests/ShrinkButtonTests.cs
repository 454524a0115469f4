/*
 * Checks ShrinkButton's size animation by calling its timer1_Tick handler 100 times and reading
 * the private currentWidth it settles at for the current state. It also checks that setting an
 * icon sets the button's size.
 */
using System;
using System.Drawing;
using CrazyShrinkButton;
using Xunit;

namespace NormalsTransformer.Tests
{
    public class ShrinkButtonTests
    {
        readonly ShrinkButton button = new ShrinkButton();

        double Settled()
        {
            for (int i = 0; i < 100; i++)
                Ui.Call(button, "timer1_Tick", null, EventArgs.Empty);
            return Ui.Field<double>(button, "currentWidth");
        }

        [Fact]
        public void AnimationAimsAtTheSizeOfEachState()
        {
            button.Size = new Size(128, 32);
            // For a 128 by 32 button, the expected widths are 96 at rest, 128 under the mouse, 112
            // while pressed and 2 when disabled, each to three decimals.
            Assert.Equal(96, Settled(), 3);

            Ui.Call(button, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(128, Settled(), 3);

            Ui.Call(button, "OnMouseDown", Ui.LeftButton);
            Assert.Equal(112, Settled(), 3);

            button.Enabled = false;
            Assert.Equal(2, Settled(), 3);
        }

        [Fact]
        public void IconSizesTheButton()
        {
            button.Icon = new Bitmap(18, 20);
            Assert.Equal(new Size(18, 20), button.Size);

            // Clearing the icon keeps the size the last icon gave.
            button.Icon = null;
            Assert.Equal(new Size(18, 20), button.Size);
        }
    }
}
