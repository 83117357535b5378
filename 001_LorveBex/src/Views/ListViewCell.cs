/*
 * Shows one ViewTableStaterKit record as a Xamarin.Forms list cell. The constructor builds labels
 * and buttons, binds them by property name to the record, stacks them in nested layouts and wires
 * the click handlers. OnAppearing then reads the same record and decides which controls are shown,
 * enabled or relabelled, based on the status word it parses from STATUS. The hidden ID label's
 * text is shared state: handlers copy it into App.CurrentIDStaterKit before opening a detail or
 * edit page modally. The copy buttons put part of a bound label's text on the clipboard, and the
 * recording button opens a browser page built from NOSPAJVALID.
 */
using System;
using Xamarin.Forms;
using LorveBex.Controls;
using System.Threading.Tasks;
using LorveBex;
using Plugin.Permissions.Abstractions;
namespace LorveBex.Views
{
    /// <summary>
    /// A cell whose layout is fixed in the constructor and whose visibility rules are applied again
    /// each time OnAppearing runs, so both must agree on which controls exist.
    /// </summary>
    public class ListViewCell : ViewCell
	{       
		/// <summary>
		/// Labels whose Text comes from bindings to the record. OnAppearing and the handlers read
		/// that Text, so they see whatever the binding last delivered.
		/// </summary>
		private ExtendLabel
            nameLabel, lblNoVA, lblNoVALain, lblStatus, lblMessagePending, 
            lblLinkDetail, lblIdStaterKit, noIDStaterkit, noIdTransfer, 
            lblPassword, lblTanggal, lblNoPolis, lbltglapprove;
        /// <summary>
        /// Doubles as a busy flag. BtnEditView_Clicked treats a visible indicator as an edit
        /// already in progress.
        /// </summary>
        private ActivityIndicator progress;
        private Button btnViewStatusPending, btnEditView, btnPerekaman, btnCopyKdAkses, btnCopyNoVA;
        private string NoIDStaterKit = "";
        ExtendLabel lblTanggalAwalSubmit, lblTanggalAkhirSubmit;
        ExtendLabel lblIdReward;
        /// <summary>
        /// A plain Label rather than an ExtendLabel. OnAppearing restyles it for promo records.
        /// </summary>
        private Label lblNoIdStaterKit;

        /// <summary>
        /// Expects BindingContext to be a ViewTableStaterKit, since data is dereferenced without a
        /// null check. It first sets defaults from the raw record, then lets the status switch
        /// override them.
        /// </summary>
        protected override void OnAppearing()
        {
            var data = this.BindingContext as ViewTableStaterKit;
            
            
            // Hides the name only for an empty NAMA. A null name leaves the label as it is, and
            // nothing here shows it again.
            if (data.NAMA != null)
            {
                if (data.NAMA == "")
                {
                    nameLabel.IsVisible = false;
                }
            }
            // Copies the bound ID into the field only when the record carries a non-empty ID.
            if (data.ID_STATERKIT != null)
            {
                if (data.ID_STATERKIT != "")
                {
                    lblIdStaterKit.Text = data.ID_STATERKIT;
                    NoIDStaterKit = lblIdStaterKit.Text;
                }
            }

            // Message visibility follows MESSAGE_PENDING, and a null message leaves it unchanged.
            // Some status cases below force it visible, and the detail link copies the final value
            // at the end of the method.
            if (data.MESSAGE_PENDING != null)
            {
                if (data.MESSAGE_PENDING == "")
                {
                    lblMessagePending.IsVisible = false;
                }
                else
                {
                    lblMessagePending.IsVisible = true;
                }
            }
            // Everything from here to the end of the switch runs only for records with a status.
            // Edit is shown, the pending-view button is hidden, and the access-code controls are
            // shown before the status cases adjust them.
            if (data.STATUS != null)
            {
                btnEditView.IsVisible = true;
                btnViewStatusPending.IsVisible = false;
                // STATUS must contain a colon, or index 1 does not exist. Example: "Status: Draft
                // - 2" splits to " Draft - 2", which trims to "Draft - 2".
                string statusnya = data.STATUS.Split(':')[1].Trim();
                
                // A " - " suffix is cut at the first hyphen. "Draft - 2" becomes "Draft", which
                // then matches a switch case.
                if (statusnya.Contains(" - "))
                {
                    statusnya = statusnya.Split('-')[0].Trim();
                }

                // Defaults for all statuses: the access code and its copy button are visible, both
                // submit-date labels are hidden and the main button reads "Edit".
                lblPassword.IsVisible = true;
                btnCopyKdAkses.IsVisible = true;
                lblTanggalAkhirSubmit.IsVisible = false;
                lblTanggalAwalSubmit.IsVisible = false;
                btnEditView.Text = "Edit";
                // Baseline recording-button state. With no valid SPAJ number it is hidden. With
                // method 2 it is shown, enabled only when FLAG_MEDIA is non-zero. With any other
                // method it is shown only when FLAG_MEDIA is 1.
                if (string.IsNullOrEmpty(data.NOSPAJVALID))
                {
                    btnPerekaman.IsVisible = false;
                }
                else
                {
                    // Example: METODEPENAWARANSPAJ 2 with FLAG_MEDIA 0 gives a visible but
                    // disabled button, while FLAG_MEDIA 3 gives a visible, enabled one.
                    if (data.METODEPENAWARANSPAJ == 2)
                    {
                        if (data.FLAG_MEDIA == 0)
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
                        if (data.FLAG_MEDIA == 1)
                        {
                            btnPerekaman.IsVisible = true;
                        }
                        else
                        {
                            btnPerekaman.IsVisible = false;
                        }
                    }
                    
                }
                
                btnPerekaman.Text = "Link Recording";

                // Promo records get a green bold ID line. Nothing here resets the style for
                // non-promo records.
                if (data.PROMO == 1)
                {
                    lblNoIdStaterKit.TextColor = Color.Green;
                    lblNoIdStaterKit.FontAttributes = FontAttributes.Bold;
                }

                // Each case overrides the defaults above. A status that matches no case keeps the
                // defaults and the baseline recording-button state.
                switch (statusnya)
                {
                    // Stock and Booking hide the pending-view, copy-VA and recording buttons, but
                    // keep Edit and the access-code controls.
                    case "Stock":
                    case "Booking":
                        btnViewStatusPending.IsVisible = false;
                        btnCopyNoVA.IsVisible = false;
                        btnPerekaman.IsVisible = false;
                        break;
                    // The pending button appears only when the bound message text is non-empty.
                    // Copy VA appears unless the VA label still holds the fixed dash-only text
                    // that marks a missing number.
                    case "Draft":
                        if (!string.IsNullOrEmpty(lblMessagePending.Text))
                        {
                            btnViewStatusPending.IsVisible = true;
                            lblMessagePending.IsVisible = true;
                        }
                        // Compares the rendered label text, not data.NO_VA, so the check depends
                        // on the binding having already filled the label.
                        if (lblNoVA.Text != "No. VA BCA / Mandiri / BRI: -")
                        {
                            btnCopyNoVA.IsVisible = true;
                        }
                        else
                        {
                            btnCopyNoVA.IsVisible = false;
                        }
                        btnPerekaman.IsVisible = false;
                        break;
                    // Submit switches to read-only "View", shows both submit dates and hides the
                    // policy number. It is the only case that reapplies the baseline
                    // recording-button rules instead of hiding the button.
                    case "Submit":
                        btnViewStatusPending.IsVisible = false;
                        btnEditView.Text = "View";
                        lblTanggalAwalSubmit.IsVisible = true;
                        lblTanggalAkhirSubmit.IsVisible = true;
                        lblNoPolis.IsVisible = false;
                        if (lblNoVA.Text != "No. VA BCA / Mandiri / BRI: -")
                        {
                            btnCopyNoVA.IsVisible = true;
                        }
                        else
                        {
                            btnCopyNoVA.IsVisible = false;
                        }
                        
                        // Repeats the pre-switch recording logic, except that an empty NOSPAJVALID
                        // no longer hides the button here.
                        if (data.METODEPENAWARANSPAJ == 2)
                        {
                            if (data.FLAG_MEDIA == 0)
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
                            if (data.FLAG_MEDIA == 1)
                            {
                                btnPerekaman.IsVisible = true;
                            }
                            else
                            {
                                btnPerekaman.IsVisible = false;
                            }
                        }
                        
                        break;
                    // Pending keeps the "Edit" label but shows the pending-view button, the
                    // message and both submit dates.
                    case "Pending":
                        btnViewStatusPending.IsVisible = true;
                        lblMessagePending.IsVisible = true;
                        lblTanggalAwalSubmit.IsVisible = true;
                        lblTanggalAkhirSubmit.IsVisible = true;
                        lblNoPolis.IsVisible = false;
                        if (lblNoVA.Text != "No. VA BCA / Mandiri / BRI: -")
                        {
                            btnCopyNoVA.IsVisible = true;
                        }
                        else
                        {
                            btnCopyNoVA.IsVisible = false;
                        }
                        btnPerekaman.IsVisible = false;
                        break;
                    // A read-only pending variant: the message is shown but the pending-view
                    // button stays hidden, and the detail link follows the message visibility.
                    case "Pending (Ketentuan Khusus)":
                        btnViewStatusPending.IsVisible = false;
                        btnEditView.Text = "View";
                        lblMessagePending.IsVisible = true;
                        lblTanggalAwalSubmit.IsVisible = true;
                        lblTanggalAkhirSubmit.IsVisible = true;
                        lblNoPolis.IsVisible = false;
                        if (lblNoVA.Text != "No. VA BCA / Mandiri / BRI: -")
                        {
                            btnCopyNoVA.IsVisible = true;
                        }
                        else
                        {
                            btnCopyNoVA.IsVisible = false;
                        }
                            btnPerekaman.IsVisible = false;
                        break;
                    // Approve is the only case that shows the policy number and the approval date,
                    // and it hides the access code and its copy button.
                    case "Approve":
                        lblPassword.IsVisible = false;
                        btnCopyKdAkses.IsVisible = false;
                        btnEditView.Text = "View";
                        lblTanggalAwalSubmit.IsVisible = true;
                        lblTanggalAkhirSubmit.IsVisible = true;
                        lblNoPolis.IsVisible = true;
                        lbltglapprove.IsVisible = true;
                        if (lblNoVA.Text != "No. VA BCA / Mandiri / BRI: -")
                        {
                            btnCopyNoVA.IsVisible = true;
                        }
                        else
                        {
                            btnCopyNoVA.IsVisible = false;
                        }
                            btnPerekaman.IsVisible = false;
                        break;
                    // In Progress hides the access code and policy number and shows both submit
                    // dates in read-only mode.
                    case "In Progress":
                        lblPassword.IsVisible = false;
                        btnCopyKdAkses.IsVisible = false;
                        btnEditView.Text = "View";
                        lblTanggalAkhirSubmit.IsVisible = true;
                        lblTanggalAwalSubmit.IsVisible = true;
                        lblNoPolis.IsVisible = false;
                        if (lblNoVA.Text != "No. VA BCA / Mandiri / BRI: -")
                        {
                            btnCopyNoVA.IsVisible = true;
                        }
                        else
                        {
                            btnCopyNoVA.IsVisible = false;
                        }
                        btnPerekaman.IsVisible = false;
                        break;
                    // The expired status is handled the same way as In Progress.
                    case "Non Aktif / Expired":
                        lblPassword.IsVisible = false;
                        btnCopyKdAkses.IsVisible = false;
                        btnEditView.Text = "View";
                        lblTanggalAkhirSubmit.IsVisible = true;
                        lblTanggalAwalSubmit.IsVisible = true;
                        lblNoPolis.IsVisible = false;
                        if (lblNoVA.Text != "No. VA BCA / Mandiri / BRI: -")
                        {
                            btnCopyNoVA.IsVisible = true;
                        }
                        else
                        {
                            btnCopyNoVA.IsVisible = false;
                        }
                        btnPerekaman.IsVisible = false;
                        break;
                }            

                
            }

            // Runs for every record, after all status overrides, so the tappable detail link is
            // shown exactly when the pending message is.
            lblLinkDetail.IsVisible = lblMessagePending.IsVisible;

            base.OnAppearing();
        }
        /// <summary>
        /// Builds controls in the order they are later placed into stackLay1. Visibility set here
        /// is only the starting state that OnAppearing revises.
        /// </summary>
        public ListViewCell()
		{
            // The literal "ID Reward" text is replaced as soon as the ID_REWARD binding delivers a
            // value. The label starts hidden, and nothing here makes it visible.
            lblIdReward = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Green,
                IsVisible = false,
                Text = "ID Reward",
            };
            lblIdReward.SetBinding(Label.TextProperty, "ID_REWARD");

            progress = new ActivityIndicator { IsRunning = true, IsVisible = false };
            // Hidden, yet it is the source of the ID read by OnAppearing and by the detail and
            // edit handlers.
            lblIdStaterKit = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
                IsVisible = false
            };
            lblIdStaterKit.SetBinding(Label.TextProperty, "ID_STATERKIT");

            btnEditView = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Edit",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize,
                TextColor = Color.White
            };

            btnPerekaman = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Perekaman",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = 12,
                TextColor = Color.White
            };

            btnCopyKdAkses = new Button
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Text = "Copy Kode Akses",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 2,
                HeightRequest = 20,
                FontSize = App.RatioTextSize,
                TextColor = Color.White
            };
            btnCopyNoVA = new Button
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Text = "Copy No VA",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 2,
                HeightRequest = 20,
                FontSize = App.RatioTextSize,
                TextColor = Color.White
            };
            btnViewStatusPending = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White
            };

            // Bound to IMAGE and created hidden. It is not added to any layout below, so it is
            // never displayed.
            var circleImage = new ImageCircle.Forms.Plugin.Abstractions.CircleImage
            {
                BorderColor = App.BrandColor,
                BorderThickness = 2,
                HeightRequest = 50,
                WidthRequest = 50,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            circleImage.SetBinding(Image.SourceProperty, "IMAGE");
            // Shows the ID_STATERKIT_STRING form of the ID, separate from the raw ID label kept
            // for the handlers.
            lblNoIdStaterKit = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblNoIdStaterKit.SetBinding(Label.TextProperty, "ID_STATERKIT_STRING");
            var lblspaj = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };            
            lblspaj.SetBinding(Label.TextProperty, "ID_SPAJ");           

            nameLabel = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            nameLabel.SetBinding(Label.TextProperty, "NAMA");

            noIdTransfer = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
                IsVisible = false
            };
            noIdTransfer.SetBinding(Label.TextProperty, "ID_TUJUAN_TRANSFER_NAMA");

            lblNoVA = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblNoVA.SetBinding(Label.TextProperty, "NO_VA");

            lblNoVALain = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblNoVALain.SetBinding(Label.TextProperty, "NO_VA_LAIN");

            lblTanggalAwalSubmit = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                IsVisible = false
            };
            lblTanggalAwalSubmit.SetBinding(Label.TextProperty, "TGL_SUBMIT_AWAL");

            lblTanggalAkhirSubmit = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                IsVisible = false
            };
            lblTanggalAkhirSubmit.SetBinding(Label.TextProperty, "TGL_SUBMIT_AKHIR");

            lblStatus = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray
            };
            lblStatus.SetBinding(Label.TextProperty, "STATUS");

            lblNoPolis = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                IsVisible = false
            };
            lblNoPolis.SetBinding(Label.TextProperty, "NOPOLIS");

            lbltglapprove = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                IsVisible = false
            };
            lbltglapprove.SetBinding(Label.TextProperty, "TGLAPPROVE");

            lblMessagePending = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                IsVisible = false
            };
            lblMessagePending.SetBinding(Label.TextProperty, "MESSAGE_PENDING");

            lblPassword = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                IsVisible = false
            };
            lblPassword.SetBinding(Label.TextProperty, "PIN");

            // Its Text is a fixed string, not a binding. OnAppearing ties its visibility to the
            // pending message.
            lblLinkDetail = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Blue,
                IsVisible = false,
                FontAttributes = FontAttributes.Bold
            };
            lblLinkDetail.Text = "Lihat Detail ...";
            // The tap is forwarded to the same handler as the pending-view button, so both open
            // the detail page.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                BtnViewStatusPending_Clicked(s, e);
            };
            lblLinkDetail.GestureRecognizers.Add(tapGestureRecognizer);

            // Handlers are attached once per cell instance, so each click reads whatever record
            // the cell is bound to at that moment.
            btnEditView.Clicked += BtnEditView_Clicked;
            btnViewStatusPending.Clicked += BtnViewStatusPending_Clicked;
            btnPerekaman.Clicked += BtnPerekaman_Clicked;
            btnCopyKdAkses.Clicked += BtnCopyKdAkses_Clicked;
            btnCopyNoVA.Clicked += BtnCopyNoVA_Clicked;
            // Left column holding the bound labels and the small copy buttons, in reading order
            // from top to bottom.
            StackLayout stackLay1 = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { lblIdStaterKit, lblNoIdStaterKit, lblspaj, lblNoVA, btnCopyNoVA, nameLabel,
                    lblTanggalAwalSubmit,
                    lblTanggalAkhirSubmit,
                    lblPassword, btnCopyKdAkses, noIdTransfer, lblMessagePending, lblLinkDetail,lblStatus, lblNoPolis,lbltglapprove,lblIdReward
                },
            };

            // Right column with the main Edit/View button above the recording button.
            StackLayout stackLay3 = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Children = { btnEditView, btnPerekaman }
            };


            // Places the label column, the button column and the busy indicator side by side in
            // one horizontal row.
            StackLayout stackLayer2 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10,5,10,5),
                Spacing = 0,
                Children = { stackLay1, stackLay3, progress },
                Orientation = StackOrientation.Horizontal
            };
            
            View = stackLayer2;


        }
        /// <summary>
        /// Copies the VA label text minus its first 28 characters. Example: a 40-character label
        /// copies its last 12 characters. The text must be at least 28 characters long.
        /// </summary>
        private async void BtnCopyNoVA_Clicked(object sender, EventArgs e)
        {
            await Xamarin.Essentials.Clipboard.SetTextAsync(lblNoVA.Text.Substring(28, lblNoVA.Text.Length - 28));
        }
        /// <summary>
        /// Same approach for the access code: the first 13 characters are dropped, so the label
        /// text must be at least 13 characters long.
        /// </summary>
        private async void BtnCopyKdAkses_Clicked(object sender, EventArgs e)
        {
            await Xamarin.Essentials.Clipboard.SetTextAsync(lblPassword.Text.Substring(13, lblPassword.Text.Length - 13));
        }
        /// <summary>
        /// Opens an external recording page for the bound record's NOSPAJVALID, with the host
        /// chosen by the first three characters of apiUrl.
        /// </summary>
        private async void BtnPerekaman_Clicked(object sender, EventArgs e)
        {            
                var view = this.BindingContext as ViewTableStaterKit;

            if (view != null)
            {                
                // Example: "3imapp.example" starts with "3im", so the first branch opens the first
                // recording host. An unmatched prefix opens nothing.
                string apiUrl = "3imapp.example";
                if(apiUrl.Substring(0, 3) == "3im")
                {
                    Device.OpenUri(new Uri("https://linkrecording.example/video_agent/?spaj=" + view.NOSPAJVALID));
                }
                else if(apiUrl.Substring(0, 3) == "mob")
                {
                    Device.OpenUri(new Uri("https://devlinkrecording.example/video_agent/?spaj=" + view.NOSPAJVALID));
                }
                else if (apiUrl.Substring(0, 3) == "bcp")
                {
                    Device.OpenUri(new Uri("https://bcplinkrecording.example/video_agent/?spaj=" + view.NOSPAJVALID));
                }

                
            }
        }
        /// <summary>
        /// Publishes the cell's ID through App.CurrentIDStaterKit before FormViewDetailError is
        /// created.
        /// </summary>
        private void BtnViewStatusPending_Clicked(object sender, EventArgs e)
        {
            App.CurrentIDStaterKit = lblIdStaterKit.Text;
            var viewError = new FormViewDetailError();
            var navView = new NavigationPage(viewError);
            navView.Title = "Detail Status";
            
            navView.BarTextColor = Color.White;
            // The modal push is not awaited, so the handler returns before navigation finishes.
            App.Page.Navigation.PushModalAsync(navView);
        }

        /// <summary>
        /// Refreshes the record, then opens the registration tabs for it. The indicator hides the
        /// button and blocks a second run while the refresh is awaited.
        /// </summary>
        private async void BtnEditView_Clicked(object sender, EventArgs e)
        {
            // A visible indicator means an earlier click is still running, so repeated taps are
            // ignored.
            if (progress.IsVisible)
            {
                return;
            }
            progress.IsVisible = true;
            btnEditView.IsVisible = false;
            App.PageHome.ShowDialog("","Harap tunggu sebentar");
            // The refresh is awaited, so the ID is read from the label before and after a pause in
            // which the cell could be rebound.
            await App.RefreshStaterKit(lblIdStaterKit.Text);
            // The flag is true while TabPagePendaftaran is constructed on the next lines and is
            // cleared after the push is queued. Only code that runs in that span sees it set.
            App.IsFromListPendaftaran = true;
            App.CurrentIDStaterKit = lblIdStaterKit.Text;
            NavigationPage page = null;
            page = new NavigationPage(new TabPagePendaftaran());
            page.BarTextColor = Color.White;
            // The push runs through the main-thread dispatcher. After it completes, the first
            // registration form is cast to FormFormulirNetwork and receives the current ID.
            Device.BeginInvokeOnMainThread(async () => {
                await App.Page.Navigation.PushModalAsync(page);
                (App.FormPendaftaran[0] as FormFormulirNetwork).NoID = App.CurrentIDStaterKit;
                
            });

            // Cleanup runs right after the push is queued, not after it finishes: the dialog is
            // hidden and the button is restored.
            App.IsFromListPendaftaran = false;
            progress.IsVisible = false;
            btnEditView.IsVisible = true;
            App.PageHome.HideDialog();
        }

        /// <summary>
        /// Three outcomes for the microphone. If it is already granted, the method returns true. If
        /// the platform says a rationale should be shown, it returns false without asking.
        /// Otherwise it asks, stores the answer in status and returns true.
        /// </summary>
        private async Task<bool> RequestPermission()
        {
            var status = PermissionStatus.Unknown;
            status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Microphone);
            if (status != PermissionStatus.Granted)
            {
                if (await Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Microphone))
                {
                    return false;
                }

                // The request result is read back for the microphone key.
                var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Microphone);
                status = results[Plugin.Permissions.Abstractions.Permission.Microphone];

                return true;
            }

            if (status == PermissionStatus.Granted)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same flow as RequestPermission, but for the camera permission.
        /// </summary>
        private async Task<bool> RequestPermissionCamera()
        {
            var status = PermissionStatus.Unknown;
            status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
            if (status != PermissionStatus.Granted)
            {
                if (await Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Camera))
                {
                    return false;
                }

                var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                status = results[Plugin.Permissions.Abstractions.Permission.Camera];

                return true;
            }

            if (status == PermissionStatus.Granted)
            {
                return true;
            }

            return false;
        }
    }    
}
