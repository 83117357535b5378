/*
 * Defines a list row for additional SPAJ records, plus a property bag carrying the same field
 * names. The cell builds all its controls in the constructor, binding each label by property name
 * to whatever object becomes its BindingContext. It keeps the access-code label and the recording
 * button as fields so the handlers and OnAppearing can reach them. When the row appears,
 * OnAppearing reads the bound TableSPAJTambahan, extracts a status word from STATUS_SPAJ, and from
 * that and a few other fields sets the recording button's visibility, enabled state and caption.
 * The copy button puts a tail of the access-code text on the clipboard, and the recording button
 * opens a URL built from the SPAJ number.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using LorveBex.Models;
using LorveBex.Controls;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    /// <summary>
    /// Plain property bag deriving from BaseViewModel. Its property names match the string binding
    /// paths used by SPAJTambahanListViewCell, so an instance of it would fill the same labels.
    /// </summary>
    public class ViewListSPAJTambahan : BaseViewModel
    {
        public string ID { get; set; }
        public string KDAKSES { get; set; }
        public string LEADERID { get; set; }
        public string MESSAGE_SPAJ { get; set; }
        public string NOPOLIS { get; set; }
        public string NOSPAJ { get; set; }
        public string NOVA { get; set; }
        public string STATUS_SPAJ { get; set; }
        /// <summary>
        /// The four dates are non-nullable DateTime, so any left unset hold DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime TGLAPPROVE { get; set; }
        public DateTime TGLREQUEST { get; set; }
        public DateTime TGL_SUBMIT_AKHIR { get; set; }
        public DateTime TGL_SUBMIT_AWAL { get; set; }
        public int FLAG_MEDIA { get; set; }
        public string METODESPAJ { get; set; }
    }


    /// <summary>
    /// Row template whose labels get their values through bindings. Only the recording button's
    /// state is set in code, in OnAppearing.
    /// </summary>
    public class SPAJTambahanListViewCell : ViewCell
    {
        #region Controller
        ExtendLabel lblLeaderID;
        /// <summary>
        /// Kept as a field because BtnCopyKdAkses_Clicked reads its Text after binding has filled
        /// it.
        /// </summary>
        Label lblKdAkses;
        /// <summary>
        /// Kept as a field because OnAppearing sets its IsVisible, IsEnabled and Text each time the
        /// row appears.
        /// </summary>
        Button btnPerekaman;
        #endregion

        #region Event Override
        /// <summary>
        /// Decides the recording button's state in two passes. A first pass uses NOSPAJ, METODESPAJ
        /// and FLAG_MEDIA, and then a switch on the parsed status overrides it for known statuses.
        /// </summary>
        protected override void OnAppearing()
        {
            // The row data is read as TableSPAJTambahan, and the fields tested below belong to
            // that type.
            var item = this.BindingContext as TableSPAJTambahan;
            // Starts as the literal text "null", which matches no case. When STATUS_SPAJ is null,
            // none of the button logic runs and the button keeps whatever state it already had.
            string stsspaj = "null";
            if (item.STATUS_SPAJ != null)
            {
                // Takes the piece between the first and second colon and trims it. Example:
                // "Status : Submit - Waiting" gives " Submit - Waiting", which trims to "Submit -
                // Waiting".
                stsspaj = item.STATUS_SPAJ.Split(':')[1].Trim();

                if (stsspaj.Contains(" - "))
                {
                    // Splits at every hyphen and keeps the first piece, trimmed. Continuing the
                    // example, "Submit - Waiting" becomes "Submit", which the switch below can
                    // match.
                    stsspaj = stsspaj.Split('-')[0].Trim();
                }

                // The first pass hides the button when there is no SPAJ number. Otherwise the
                // choice depends on the method and media flag.
                if (String.IsNullOrEmpty(item.NOSPAJ))
                {
                    btnPerekaman.IsVisible = false;
                }
                else
                {
                    // With method "2", the button is always shown, and FLAG_MEDIA 0 only disables
                    // it. For any other method, visibility alone follows FLAG_MEDIA.
                    if (item.METODESPAJ == "2")
                    {
                        if (item.FLAG_MEDIA == 0)
                        {
                            btnPerekaman.IsVisible = true;
                            btnPerekaman.IsEnabled = false;
                        }
                        else
                        {
                            btnPerekaman.IsVisible = true;
                            btnPerekaman.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // This branch never sets IsEnabled, so the button keeps whatever enabled
                        // state it had before.
                        if (item.FLAG_MEDIA == 1)
                        {
                            btnPerekaman.IsVisible = true;
                        }
                        else
                        {
                            btnPerekaman.IsVisible = false;
                        }
                    }
                }

                // Replaces the constructor's "Perekaman" caption, but only on rows whose
                // STATUS_SPAJ is non-null.
                btnPerekaman.Text = "Link Recording";

                // The listed statuses other than "Submit" all hide the button, whatever the first
                // pass decided. "Submit" recomputes the same rules, and an unlisted status falls
                // to default, which keeps the first pass's result.
                switch (stsspaj)
                {
                    case "Stok":
                    case "Booking":
                        btnPerekaman.IsVisible = false;
                        break;
                    case "Draft":
                        btnPerekaman.IsVisible = false;
                        break;
                    case "Submit":
                        // Under "Submit" the button stays hidden when NOSPAJ is empty, and the
                        // METODESPAJ / FLAG_MEDIA rules are applied again otherwise. With METODESPAJ
                        // "2" the button always shows and is enabled only when FLAG_MEDIA is not
                        // 0; otherwise it shows only when FLAG_MEDIA is 1.
                        if (String.IsNullOrEmpty(item.NOSPAJ))
                        {
                            btnPerekaman.IsVisible = false;
                        }
                        else if (item.METODESPAJ == "2")
                        {
                            if (item.FLAG_MEDIA == 0)
                            {
                                btnPerekaman.IsVisible = true;
                                btnPerekaman.IsEnabled = false;

                            }
                            else
                            {
                                btnPerekaman.IsVisible = true;
                                btnPerekaman.IsEnabled = true;

                            }
                        }
                        else
                        {
                            if (item.FLAG_MEDIA == 1)
                            {
                                btnPerekaman.IsVisible = true;

                            }
                            else
                            {
                                btnPerekaman.IsVisible = false;

                            }
                        }

                        break;
                    case "Pending":
                        btnPerekaman.IsVisible = false;
                        break;
                    case "Pending (Ketentuan Khusus)":
                        btnPerekaman.IsVisible = false;
                        break;
                    case "Approve":
                        btnPerekaman.IsVisible = false;
                        break;
                    case "In Progress":
                        btnPerekaman.IsVisible = false;
                        break;
                    case "Non Aktif / Expired":
                        btnPerekaman.IsVisible = false;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region CLASS CONSTRUCTOR
        /// <summary>
        /// Creates every control, wires the two click handlers and nests the stacks. The outermost
        /// stack becomes the cell's View.
        /// </summary>
        public SPAJTambahanListViewCell()
        {
            #region NON CONTROLLER
            lblLeaderID = new ExtendLabel()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
            };
            // Bindings use property names as strings. They resolve against the BindingContext at
            // runtime, so a renamed property just leaves its label empty.
            lblLeaderID.SetBinding(Label.TextProperty, "LEADERID");

            var lblAkses = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
            };
            lblAkses.SetBinding(Label.TextProperty, "ID");

            lblKdAkses = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            };
            lblKdAkses.SetBinding(Label.TextProperty, "KDAKSES");
            
            // Copies part of the bound access code. See BtnCopyKdAkses_Clicked for which
            // characters are taken.
            var btnCopyKdAkses = new Button()
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Text = "Copy Kode Akses",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 2,
                HeightRequest = 20,
                FontSize = App.RatioTextSize,
                TextColor = Color.White,
            };
            btnCopyKdAkses.Clicked += BtnCopyKdAkses_Clicked;

            // Starts captioned "Perekaman" and visible. OnAppearing later sets its caption,
            // visibility and enabled state from the row data.
            btnPerekaman = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Perekaman",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = 12,
                TextColor = Color.White,
            };
            btnPerekaman.Clicked += BtnPerekaman_Clicked;

            var lblnospaj = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblnospaj.SetBinding(Label.TextProperty, "NOSPAJ");

            var lblTglRequestCrea = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            // TGLREQUEST and the other date fields are bound straight to Text, so the binding
            // turns each DateTime into text with its default string form.
            lblTglRequestCrea.SetBinding(Label.TextProperty, "TGLREQUEST");

            var lblNoPolis = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblNoPolis.SetBinding(Label.TextProperty, "NOPOLIS");

            var lblNova = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblNova.SetBinding(Label.TextProperty, "NOVA");

            var lblStsSPAJ = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Blue
            };
            lblStsSPAJ.SetBinding(Label.TextProperty, "STATUS_SPAJ");

            var lblTglSubmitAwal = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblTglSubmitAwal.SetBinding(Label.TextProperty, "TGL_SUBMIT_AWAL");

            var lblTglSubmitAkhir = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblTglSubmitAkhir.SetBinding(Label.TextProperty, "TGL_SUBMIT_AKHIR");

            var lblTglApprove = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblTglApprove.SetBinding(Label.TextProperty, "TGLAPPROVE");

            var lblMessageSpaj = new Label()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Blue
            };
            lblMessageSpaj.SetBinding(Label.TextProperty, "MESSAGE_SPAJ");
            #endregion

            #region CONTROLLER
            // The left column stacks all the labels and the copy button with no spacing, and
            // expands to take the spare width.
            StackLayout slLeft = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    lblAkses,
                    lblKdAkses,
                    btnCopyKdAkses,
                    lblnospaj,
                    lblNoPolis,
                    lblNova,
                    lblStsSPAJ,
                    lblTglRequestCrea,
                    lblTglSubmitAwal,
                    lblTglSubmitAkhir,
                    lblTglApprove,
                    lblMessageSpaj
                }
            };

            // The right column holds only the recording button, so hiding that button leaves the
            // left column with the row to itself.
            StackLayout slRight = new StackLayout
            {
                Orientation = StackOrientation.Vertical,

                Children =
                {
                    btnPerekaman
                }
            };

            // Places the two columns side by side with 10-unit horizontal padding.
            StackLayout slInnerVertical = new StackLayout
            {
                Padding = new Thickness(10, 5, 10, 5),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    slLeft,
                    slRight
                }
            };

            StackLayout slOuterVertical = new StackLayout
            {
                Padding = new Thickness(0, 5, 5, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    slInnerVertical
                }
            };
            #endregion

            #region ASSIGNMENT TO ORI VIEW
            View = slOuterVertical;
            #endregion
        }
        #endregion

        #region CONTROLLER EVENT HANDLER
        async void BtnCopyKdAkses_Clicked(object sender, EventArgs e)
        {
            // Copies the label text after its first 13 characters. Example: a 20-character text
            // copies its last 7 characters.
            string a = lblKdAkses.Text.Substring(13, lblKdAkses.Text.Length - 13);
            await Clipboard.SetTextAsync(a);
        }

        async void BtnPerekaman_Clicked(object sender, EventArgs e)
        {
            // Reads the row data again on each click, so the URL always uses the current binding's
            // NOSPAJ.
            var itemspaj = this.BindingContext as TableSPAJTambahan;

            // A row whose BindingContext is not a TableSPAJTambahan gives null here, and the click
            // does nothing.
            if (itemspaj != null)
            {
                if ("3im-app.example".Substring(0, 3) == "3im")
                {
                    // Drops the first 10 characters of NOSPAJ and appends the rest as the spaj
                    // query value. Example: a 16-character NOSPAJ sends its last 6 characters.
                    Device.OpenUri(new Uri("https://recording.example/video_agent/?spaj=" + itemspaj.NOSPAJ.Substring(10, itemspaj.NOSPAJ.Length - 10)));
                }
                else if ("3im-app.example".Substring(0, 3) == "mob")
                {
                    Device.OpenUri(new Uri("https://dev-recording.example/video_agent/?spaj=" + itemspaj.NOSPAJ.Substring(10, itemspaj.NOSPAJ.Length - 10)));
                }
            }
        }
        #endregion
    }
}
