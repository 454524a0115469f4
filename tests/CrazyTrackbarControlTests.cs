/*
 * Drives a CrazyTrackbarControl through its slider, its box and its key filter, and counts each
 * barValChanged event in raised. Typed values go through Ui.Type, which sets the box text and
 * calls ValueTimer_Elapsed at once, so no timer wait is needed. Arrow keys go through Ui.KeyDown,
 * which hands a key-down message to PreFilterMessage and returns whether the control consumed it.
 */
using System;
using System.Windows.Forms;
using CrazyTrackbar;
using EConTech.Windows.MACUI;
using Xunit;

namespace NormalsTransformer.Tests
{
    public class CrazyTrackbarControlTests
    {
        readonly CrazyTrackbarControl bar = new CrazyTrackbarControl();
        int raised;

        public CrazyTrackbarControlTests()
        {
            bar.barValChanged += delegate { raised++; };
        }

        /// <summary>
        /// Reads the private slider field "bar" by reflection, so tests can set its Value or call
        /// its mouse handlers as the user would.
        /// </summary>
        MACTrackBar Slider
        {
            get { return Ui.Field<MACTrackBar>(bar, "bar"); }
        }

        int Typed(string text)
        {
            return Ui.Type(bar, text);
        }

        bool Key(Keys key)
        {
            return Ui.KeyDown(bar, key);
        }

        [Fact]
        public void TypedAnglesWrapByWholeTurnsOtherValuesAreClamped()
        {
            // With a span of 360, a typed angle wraps by whole turns: 270 minus 360 gives -90, and
            // -200 plus 360 gives 160. With a span of 200, the values are clamped to the limits
            // instead.
            bar.MaxVal = 180;
            bar.MinVal = -180;
            Assert.Equal(-90, Typed("270"));
            Assert.Equal(160, Typed("-200"));

            bar.MaxVal = 100;
            bar.MinVal = -100;
            Assert.Equal(100, Typed("250"));
            Assert.Equal(-100, Typed("-300"));
        }

        [Fact]
        public void ArrowStepsStopAtTheLimitsAndNeedTheSliderFocused()
        {
            bar.MaxVal = 180;
            bar.MinVal = -180;
            bar.Value = 180;
            // While the slider lacks focus, the filter does not consume the key and returns false.
            Assert.False(Key(Keys.Right));

            using (Ui.Host(bar))
            {
                // The pump lets the focus change be processed before any key is sent.
                Slider.Focus();
                Ui.Pump(100);
                // Once the slider has focus, arrows are consumed even at a limit, and the value
                // stays at 180 and later at -180.
                Assert.True(Key(Keys.Right));
                Assert.True(Key(Keys.Up));
                Assert.Equal(180, bar.box.IntValue);

                bar.Value = -180;
                Assert.True(Key(Keys.Left));
                Assert.True(Key(Keys.Down));
                Assert.Equal(-180, bar.box.IntValue);
            }
        }

        [Fact]
        public void LimitsSizeTheBox()
        {
            // The box length follows the widest limit in characters. A limit of 9 needs one, 50
            // needs two, 180 needs three, and -180 needs four with its sign. With limits of 5 and
            // -5, the sign makes two.
            bar.MaxVal = 9;
            Assert.Equal(1, bar.box.MaxLength);
            bar.MaxVal = 50;
            Assert.Equal(2, bar.box.MaxLength);
            bar.MaxVal = 180;
            Assert.Equal(3, bar.box.MaxLength);
            bar.MinVal = -180;
            Assert.Equal(4, bar.box.MaxLength);
            bar.MaxVal = 5;
            bar.MinVal = -5;
            Assert.Equal(2, bar.box.MaxLength);
        }

        [Fact]
        public void OnlyChangesByTheUserAreAnnouncedAndADragOnceAtRelease()
        {
            // Setting Value from code updates the box but raises nothing. A change of the slider's
            // own Value counts as the user's and raises the event once. Between mouse down and
            // mouse up, the box follows every value but the event waits for release, when it is
            // raised once more.
            bar.MaxVal = 100;
            bar.Value = 7;
            Assert.Equal("7", bar.box.Text);
            Assert.Equal(0, raised);

            Slider.Value = 12;
            Assert.Equal("12", bar.box.Text);
            Assert.Equal(1, raised);

            Ui.Call(Slider, "OnMouseDown", Ui.LeftButton);
            Slider.Value = 30;
            Slider.Value = 40;
            Assert.Equal("40", bar.box.Text);
            Assert.Equal(1, raised);
            Ui.Call(Slider, "OnMouseUp", Ui.LeftButton);
            Assert.Equal(2, raised);
        }
    }
}
