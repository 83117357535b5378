/*
 * Builds a labelled text input: a caption label and an ExtendTextEdit sit in an inner stack whose
 * orientation the constructor picks, and most public properties pass straight through to those two
 * child views. Text flows both ways through the bindable TextProperty, and the editor's change
 * event is raised again for subscribers. AutoLock looks up the current registration's starter-kit
 * row and can keep editing disabled.
 */
using System;
using System.Linq;
using LorveBex.Utils.Tables;
using Xamarin.Forms;

namespace LorveBex.Controls
{
	public class EntryFieldTextEdit : StackLayout
	{
		/// <summary>
		/// When a bound value arrives, propertyChanging copies it into the editor through Text, and
		/// the editor's change handler in Init writes it back into TextProperty, so the bindable
		/// value and the editor stay in step.
		/// </summary>
		public static BindableProperty TextProperty = BindableProperty.Create<EntryFieldTextEdit, string>(p => p.Text, "", BindingMode.TwoWay, propertyChanging: (bindable, oldvalue, newvalue) => {
			((EntryFieldTextEdit)bindable).Text = newvalue;
		});

		public string FieldBinding{
			// Takes a binding path, not a value: FieldBinding = "Name" binds TextProperty two-way
			// to Name on the BindingContext; there is no getter.
			set { this.SetBinding(TextProperty, value); }
		}

		public event EventHandler TextChanged;

		private Page page;
		private StackLayout layoutEntry;
		private ExtendTextEdit txtEntry;
		private ExtendLabel txtEntryDummy;
		private ExtendLabel lblEntry;

		private Boolean autoLock=false;

		public Boolean AutoLock{
			get{ return this.autoLock; }
			set { 
				this.autoLock = value; 
				// The lookup runs only when the lock is turned on and a current registration
				// exists; with no registration the flag stays true without a lookup.
				if (App.CurrentTableDaftar != null && this.AutoLock) {
					var SK = App.CARDatabase.Connection.Table<TableStaterKit> ().Where (
						p => p.ID_SPAJ == App.CurrentTableDaftar.NOSPAJ).FirstOrDefault ();
					if (SK != null) {
						// Status 3, 5 or 9 keeps the lock and disables the editor; any other
						// status, or no matching row, clears the flag so Enabled behaves normally.
						if (SK.STATUS == 3 || SK.STATUS == 5 || SK.STATUS == 9) {
							// This passes false, which the Enabled guard lets through even though
							// autoLock is already true.
							this.Enabled = false;
						} else {
							this.autoLock = false;
						}
					}
					else this.autoLock = false;
				}
			}
		}

		public EntryFieldTextEdit () : base()
		{
			Init (Xamarin.Forms.Application.Current.MainPage, Xamarin.Forms.StackOrientation.Vertical);
		}

		public EntryFieldTextEdit (Xamarin.Forms.StackOrientation Orientation) : base()
		{
			Init (Xamarin.Forms.Application.Current.MainPage, Orientation);
		}

		private void Init(Page page, Xamarin.Forms.StackOrientation Orientation){
			this.page = page;
			layoutEntry = new StackLayout {
				Orientation = Orientation,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			lblEntry = new ExtendLabel{
				TextColor = Color.Gray,
				VerticalTextAlignment = TextAlignment.Center
			};
			lblEntry.FontSize = App.RatioTextSize;

			// HeightRequest and MinimumHeightRequest are copied once here, so sizes set on this
			// control later do not reach the editor.
			txtEntry = new ExtendTextEdit{
				HorizontalOptions = LayoutOptions.FillAndExpand, 
				VerticalOptions = LayoutOptions.FillAndExpand, 
				TextSize = (float)App.RatioTextSize,
				TextColor = Color.Gray,
				HeightRequest = this.HeightRequest,
				MinimumHeightRequest = this.MinimumHeightRequest
			};
			txtEntryDummy = new ExtendLabel{
				FontSize = App.RatioTextSize,
				TextColor = Color.Gray,
				IsVisible = false
			};
			txtEntry.TextChanged += (s, ev) => {
				// Pushes each edit into TextProperty so two-way bindings see it, then forwards the
				// event with the editor as sender.
				this.SetValue(TextProperty, this.txtEntry.Text);
				if(TextChanged!=null){
					this.TextChanged(s, ev);
				}
			};
			// Vertical puts the caption above the editor; horizontal wraps it in a 120-wide padded
			// stack, giving it a fixed-width column on the left.
			if (Orientation == Xamarin.Forms.StackOrientation.Vertical) {
				layoutEntry.Children.Add (lblEntry);
			} else {
				layoutEntry.Children.Add (new StackLayout {
					Children = { lblEntry },
					WidthRequest = 120,
					Padding = new Thickness (0, 2, 7, 2)
				});

			}
			layoutEntry.Children.Add (txtEntry);
			layoutEntry.Children.Add (txtEntryDummy);

			// The outer control is always horizontal; only the inner stack uses the requested
			// orientation.
			this.Orientation = Xamarin.Forms.StackOrientation.Horizontal;
			this.Children.Add (layoutEntry);

		}
		public Boolean Enabled{
			set{ 
				// While AutoLock holds, requests to enable are ignored, so a locked field cannot
				// be reopened, but disabling still goes through.
				if (this.AutoLock && value) {
				} else {
					this.txtEntry.IsEnabled = value;		
				}
			}
			get{ return this.txtEntry.IsEnabled; }
		}

		public Boolean ShowPlaceHolder{
			set{ lblEntry.IsVisible = value; }
			get{ return lblEntry.IsVisible; }
		}

		public String PlaceHolder{
			set{ lblEntry.Text = value; }
			get{ return lblEntry.Text; }
		}

		public Boolean ReadOnly{
			set{ txtEntry.ReadOnly = value; }
			get{ return txtEntry.ReadOnly; }
		}

		public float TextSize{
			set{ txtEntry.TextSize = value; }
			get{ return txtEntry.TextSize; }
		}

		public String Text{
			set{ txtEntry.Text = value; }
			get{ return txtEntry.Text; }
		}

		public Color TextColor{
			set{ txtEntry.TextColor = value; }
			get{ return txtEntry.TextColor; }
		}

		public String TextHint{
			set{ txtEntry.TextHint = value; }
			get{ return txtEntry.TextHint; }
		}

		public Color TextHintColor{
			set{ txtEntry.TextHintColor = value; }
			get{ return txtEntry.TextHintColor; }
		}

		public int Maximum{
			set{ txtEntry.Maximum = value; }
			get{ return txtEntry.Maximum; }
		}

		public int MaxLength{
			set{ txtEntry.MaxLength = value; }
			get{ return txtEntry.MaxLength; }
		}

		public Boolean IsPassword{
			set{ txtEntry.IsPassword = value; }
			get{ return txtEntry.IsPassword; }
		}

		public Boolean IsNumber{
			set{ txtEntry.IsNumber = value; }
			get{ return txtEntry.IsNumber; }
		}

		public Boolean IsMultiLine{
			set{ txtEntry.IsMultiLine = value;}
			get{ return txtEntry.IsMultiLine; }
		}
	}
}
