// Stand-in for the slider EConTech.Windows.MACUI.MACTrackBar, an outside library that no
// package registry serves. The framework's TrackBar does the work; only the members that
// CrazyTrackbarControl uses are here.
using System.Windows.Forms;

namespace EConTech.Windows.MACUI
{
	public delegate void ValueChangedHandler(object sender, decimal value);

	public class MACTrackBar : TrackBar
	{
		/// <summary>
		/// Raised on every change of Value, by mouse, keys or code, with the new value.
		/// </summary>
		public new event ValueChangedHandler ValueChanged;

		public MACTrackBar()
		{
			// Mono raises the base event without calling OnValueChanged, so the event is heard.
			base.ValueChanged += delegate
			{
				if (ValueChanged != null)
					ValueChanged(this, Value);
			};
		}
	}
}
