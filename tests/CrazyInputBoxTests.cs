/*
 * Exercises CrazyInputBox by calling its protected key handlers through Ui.Call and reading Text
 * and IntValue back. xUnit builds a new class instance for each fact, so each fact gets a fresh
 * box and MaxLength or Text set in one fact does not carry into another.
 */
using System.Windows.Forms;
using Crazy;
using Xunit;

namespace NormalsTransformer.Tests
{
    public class CrazyInputBoxTests
    {
        readonly CrazyInputBox box = new CrazyInputBox();

        /// <summary>
        /// Sends the key through OnKeyPress. Handled set to true means the box swallows the
        /// character, so it never reaches Text.
        /// </summary>
        bool Dropped(char key)
        {
            var e = new KeyPressEventArgs(key);
            Ui.Call(box, "OnKeyPress", e);
            return e.Handled;
        }

        [Fact]
        public void OnlyDigitsMinusAndBackspaceReachTheText()
        {
            Assert.False(Dropped('7'));
            Assert.False(Dropped('-'));
            Assert.False(Dropped('\b'));
            // Letters, the decimal point and Enter are all refused, so only whole numbers can be
            // typed.
            Assert.True(Dropped('x'));
            Assert.True(Dropped('.'));
            Assert.True(Dropped('\r'));
        }

        [Fact]
        public void RangeFollowsMaxLength()
        {
            // MaxLength bounds the value the box shows. With one character, 15 becomes 9. With
            // two, the test expects -5 to read 0 and 150 to read 99. With three, -150 becomes -99.
            // With four, 12345 and -12345 become 9999 and -9999.
            box.MaxLength = 1;
            box.IntValue = 15;
            Assert.Equal("9", box.Text);

            box.MaxLength = 2;
            box.IntValue = -5;
            Assert.Equal("0", box.Text);
            box.IntValue = 150;
            Assert.Equal("99", box.Text);

            box.MaxLength = 3;
            box.IntValue = -150;
            Assert.Equal("-99", box.Text);

            box.MaxLength = 4;
            box.IntValue = 12345;
            Assert.Equal("9999", box.Text);
            box.IntValue = -12345;
            Assert.Equal("-9999", box.Text);
        }

        [Fact]
        public void UnparsableTextReadsAsZero()
        {
            // A lone minus sign does not parse. Reading IntValue yields 0 and also rewrites Text
            // to "0".
            box.Text = "-";
            Assert.Equal(0, box.IntValue);
            Assert.Equal("0", box.Text);
        }

        [Fact]
        public void UpAndDownStepByOneOrByTenWithShiftOrCtrl()
        {
            // MaxLength 4 leaves room so that steps of ten are not clamped. Up takes 5 to 6,
            // Shift+Up adds ten to reach 16, Ctrl+Down takes ten back to 6, and plain Down reaches
            // 5.
            box.MaxLength = 4;
            box.Text = "5";
            Ui.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Up));
            Assert.Equal(6, box.IntValue);
            Ui.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Up | Keys.Shift));
            Assert.Equal(16, box.IntValue);
            Ui.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Down | Keys.Control));
            Assert.Equal(6, box.IntValue);
            Ui.Call(box, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Assert.Equal(5, box.IntValue);
        }
    }
}
