/*
 * A stack layout used as a popup whose visibility follows a bindable show flag; Show and Hide set
 * the flag, and closing listeners are notified only when ValidatePopupClosed is called.
 */
using System;

using Xamarin.Forms;

namespace LorveBex.Controls
{
	public class PopupController : StackLayout
	{
		string popupTitle = "Dialog";

		string popupMessage = "Please wait";

		/// <summary>
		/// Defaults to hidden and binds two-way, and its change callback copies each new value onto
		/// IsVisible.
		/// </summary>
		public static BindableProperty PopupShowProperty = BindableProperty.Create<PopupController, bool>(x => x.IsVisible, false, BindingMode.TwoWay, null, OnPopupShowChanged, null, null, null);

		private static void OnPopupShowChanged(BindableObject bindable, bool oldValue, bool newValue)
		{
			((PopupController)bindable).IsVisible = newValue;
		}

		public PopupController()
		{
			this.IsVisible = false;
		}

		public event EventHandler PopupClosing;
		public void ValidatePopupClosed()
		{
			if (PopupClosing != null)
			{
				PopupClosing(this, new EventArgs());
			}
		}

		public void Show()
		{
			this.PopupShowed = true;
		}

		public void Hide()
		{
			this.PopupShowed = false;
		}

		/// <summary>
		/// Title and message are plain fields with defaults, so changing them raises no change
		/// notification.
		/// </summary>
		public string PopupTitle
		{
			set { this.popupTitle = value; }
			get { return this.popupTitle; }
		}

		public string PopupMessage
		{
			set { this.popupMessage = value; }
			get { return this.popupMessage; }
		}

		public bool PopupShowed
		{
			get { return (bool)GetValue(PopupShowProperty); }
			internal set
			{
				SetValue(PopupShowProperty, value);
				this.IsVisible = value;
			}
		}

	}
}
