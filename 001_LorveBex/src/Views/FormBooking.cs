/*
 * Builds the marketing kit list for the booking screen and handles booking cancellation from it.
 * ListStaterKitData.GetData filters the in-memory FormStaterKit.TABLE_STATERKIT by a tab index and
 * an optional date, then turns each row into a ViewListStaterKit of ready-made display strings.
 * StaterKitListViewCell binds those strings and, when it appears, sets its button, image and
 * labels from STATUS_INT and promo. Its button either opens FormBooking for a stock kit or cancels
 * a booking through an HTTP call, then updates the local database row and the counters on the
 * current FormStaterKit page.
 */
using System;
using Xamarin.Forms;
using LorveBex.Controls;
using System.Linq;
using LorveBex.Utils.Tables;
using EAF.Utils;
using LorveBex.Models;
using System.Collections.Generic;
using ImageCircle.Forms.Plugin.Abstractions;

namespace LorveBex.Views
{
    /// <summary>
    /// Display item for one kit row. Every field except CHECKED is filled once by GetData, and only
    /// CHECKED reports changes through OnPropertyChanged.
    /// </summary>
    public class ViewListStaterKit : BaseViewModel
    {
        public decimal NO_TRANSAKSI { get; set; }

        public string ID_STATERKIT { get; set; }

        public string LBL_ID_SPAJ { get; set; }

        public string LBL_ID_STATERKIT { get; set; }

        public string NAMA { get; set; }

        public string PIN { get; set; }

        public string ALAMAT { get; set; }

        public string IMAGE { get; set; }

        /// <summary>
        /// Full display text such as "Status : Booking"; the cell reads the raw code from
        /// STATUS_INT instead.
        /// </summary>
        public string STATUS { get; set; }

        public int STATUS_INT { get; set; }

        public DateTime TANGGAL { get; set; }

        public String TANGGAL_STRING { get; set; }

        public String ID_TUJUAN_TRANSFER_NAMA { get; set; }

        /// <summary>
        /// Copied from PROMO; a value of 1 makes the cell show the ID label in bold green.
        /// </summary>
        public int promo { get; set; }

        private bool check;
        public bool CHECKED
        {
            get
            {
                return this.check;
            }
            set
            {
                this.check = value;
                OnPropertyChanged("CHECKED");
            }
        }
    }

    /// <summary>
    /// A list of items with a title that only the constructor can set.
    /// </summary>
    public class StaterKitGroup : List<ViewListStaterKit>
    {
        public StaterKitGroup(String groupTitle)
        {
            this.GROUPTITLE = groupTitle;
        }

        public String GROUPTITLE { private set; get; }
    }

    public static class ListStaterKitData
    {
        /// <summary>
        /// Status is a tab index from 0 to 3, not a status code; any other index throws
        /// IndexOutOfRangeException at the array lookup.
        /// </summary>
        public static List<ViewListStaterKit> GetData(int Status, Boolean UseFilterDate, DateTime FilterDate)
        {
            // Index to code: 0 gives stock, 1 booking, 6 transfer, 7 all; for example GetData(2,
            // ...) filters for status 6.
            Status = new int[] { 0, 1, 6, 7 }[Status];
            var statusSelect = new int[] { 0, 1, 6 };
            List<TableStaterKit> listStaterkit = new List<TableStaterKit>();
            // The date is compared as text against TGL_STATERKIT, so only rows stored in the same
            // "yyyy/MM/dd" form match.
            if (UseFilterDate) // Find by Filter
            {
                String sFilterDate = FilterDate.ToString("yyyy/MM/dd");
                // statusSelect has no 7, so with the date filter index 3 returns an empty list.
                listStaterkit = FormStaterKit.TABLE_STATERKIT.Where(p => statusSelect.Contains(p.STATUS) && p.STATUS == Status && p.TGL_STATERKIT == sFilterDate)
                                    .OrderBy(p => p.TGL_STATERKIT)
                                    .ThenBy(p => p.ID_STATERKIT)
                                    .ToList();
            }
            else
            {
                // The first clause matches the one chosen status; the second, used only for code
                // 7, takes every row in statusSelect. For example, index 3 returns all stock,
                // booked and transferred kits.
                listStaterkit = FormStaterKit.TABLE_STATERKIT.Where(p => (statusSelect.Contains(p.STATUS) && p.STATUS == Status && Status < 7) || (statusSelect.Contains(p.STATUS) && Status == 7 && p.STATUS != 7))
                                .OrderBy(p => p.TGL_STATERKIT)
                                .ThenBy(p => p.ID_STATERKIT)
                                .ToList();
            }

            List<ViewListStaterKit> list = new List<ViewListStaterKit>();
            // Rows are mapped one by one, keeping the order by date string and then kit ID.
            for (int i = 0; i < listStaterkit.Count; i++)
            {
                // Stock rows hide the name and mask the access code, and their status text is
                // built in full right here.
                if (listStaterkit[i].STATUS == 0)
                {
                    var staterkit = new ViewListStaterKit
                    {
                        ID_STATERKIT = listStaterkit[i].ID_STATERKIT,
                        LBL_ID_STATERKIT = "No. ID : " + listStaterkit[i].ID_STATERKIT,
                        NAMA = "",
                        ALAMAT = "",
                        IMAGE = "agen.png",
                        STATUS = "Status : Stok",
                        PIN = "Kode Akses : ******",
                        promo = listStaterkit[i].PROMO,
                        NO_TRANSAKSI = listStaterkit[i].NO_TRANSAKSI
                    };

                    staterkit.LBL_ID_SPAJ = "No. SPAJ : " + listStaterkit[i].ID_SPAJ;

                    staterkit.STATUS_INT = listStaterkit[i].STATUS;

                    list.Add(staterkit);
                }
                else if (listStaterkit[i].STATUS != 0)
                {
                    // Every status except transfer appends the booking name to the ID label.
                    var staterkit = new ViewListStaterKit
                    {
                        ID_STATERKIT = listStaterkit[i].ID_STATERKIT,
                        LBL_ID_STATERKIT = (listStaterkit[i].STATUS == 6) ? ("No. ID : " + listStaterkit[i].ID_STATERKIT) : ("No. ID : " + listStaterkit[i].ID_STATERKIT) + ". Nama : " + listStaterkit[i].NAMA_BOOKING,
                        NAMA = "Nama : " + listStaterkit[i].NAMA_BOOKING,
                        ALAMAT = "",
                        IMAGE = "agen.png",
                        PIN = "Kode Akses : " + listStaterkit[i].PIN_LOGIN,
                        LBL_ID_SPAJ = "No. SPAJ : " + listStaterkit[i].ID_SPAJ,

                        promo = listStaterkit[i].PROMO,
                        NO_TRANSAKSI = listStaterkit[i].NO_TRANSAKSI
                    };                    

                    // With the filters above only codes 1 and 6 reach this switch; booking keeps
                    // the name and the real access code set just above.
                    switch (listStaterkit[i].STATUS) // 0 = Stok, 1 = Booking, 2 = Draft, 3 = Submitted, 4 = Pending, 5 = Approve, 6 = Transfer
                    {
                        case 0:
                            staterkit.NAMA = "";
                            staterkit.STATUS = "Stok";
                            staterkit.PIN = "Kode Akses : ******";
                            break;
                        case 1:
                            staterkit.STATUS = "Booking";
                            break;
                        case 2:
                            staterkit.NAMA = "";
                            staterkit.STATUS = "Draft";
                            break;
                        case 3:
                            staterkit.NAMA = "";
                            staterkit.STATUS = "Submit";
                            break;
                        case 4:
                            staterkit.NAMA = "";
                            staterkit.STATUS = "Pending";
                            break;
                        case 5:
                            staterkit.NAMA = "";
                            staterkit.STATUS = "Approve";
                            break;
                        case 6:
                            staterkit.NAMA = "";
                            staterkit.ID_TUJUAN_TRANSFER_NAMA = "ID Tujuan : " + listStaterkit[i].ID_TUJUAN_TRANSFER + ". Nama : " + listStaterkit[i].NAMA_TRANSFER;
                            staterkit.STATUS = "Transfer";
                            staterkit.PIN = "Kode Akses : ******";
                            break;
                    }

                    // The short label gets its prefix only here, so 6 ends as "Status : Transfer".
                    staterkit.STATUS = "Status : " + staterkit.STATUS;

                    staterkit.STATUS_INT = listStaterkit[i].STATUS;

                    list.Add(staterkit);
                }
            }

            return list;
        }

    }

    /// <summary>
    /// One row of the kit list. Its BindingContext must be a ViewListStaterKit, or OnAppearing
    /// fails when it reads item.
    /// </summary>
    public class StaterKitListViewCell : ViewCell
    {
        private CircleImage vetProfileImage;
        private Button btnBooking;
        private ExtendLabel lblStatusInt;
        private ExtendLabel lblNama;
        private ExtendLabel lblIdStaterKitNumber;
        private ExtendLabel noIdTransfer;
        private Label lblIdStaterKit;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var item = this.BindingContext as ViewListStaterKit;
            // Cases compare the status code as a string: 0 and 1 relabel the button, while 5, 6
            // and 7 hide the button and image.
            switch (item.STATUS_INT.ToString())
            {
                case "0": // Stok
                    vetProfileImage.Source = "booked.png";
                    btnBooking.Text = "Booking";
                    break;
                case "1": // Booking
                    vetProfileImage.Source = "booked.png";
                    btnBooking.Text = "Batal";
                    break;
                case "6": // Transfer
                    noIdTransfer.IsVisible = true;
                    vetProfileImage.IsVisible = false;
                    btnBooking.IsVisible = false;
                    break;
                case "5": // Approve
                case "7":
                    vetProfileImage.IsVisible = false;
                    btnBooking.IsVisible = false;
                    break;
            }

            // Stock and transfer rows carry an empty NAMA, so their name label is hidden.
            if (string.IsNullOrWhiteSpace(item.NAMA))
            {
                lblNama.IsVisible = false;
            }
            else
            {
                lblNama.IsVisible = true;
            }

            // Only promo kits are restyled; nothing here sets the label back for other items.
            if (item.promo == 1)
            {
                lblIdStaterKit.FontAttributes = FontAttributes.Bold;
                lblIdStaterKit.TextColor = Color.Green;
            }
        }

        /// <summary>
        /// Builds the row once: a text column, then the booking button, image and hidden status
        /// label side by side.
        /// </summary>
        public StaterKitListViewCell()
        {
            btnBooking = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Booking",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White
            };

            btnBooking.Clicked += BtnBooking_Clicked;

            vetProfileImage = new CircleImage
            {
                BorderColor = App.BrandColor,
                BorderThickness = 2,
                HeightRequest = 30,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Source = "bookmark.png",
                IsVisible = false
            };

            lblNama = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblNama.SetBinding(Label.TextProperty, new Binding("NAMA"));

            lblStatusInt = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            // Kept hidden; it holds the raw status code only in bound form.
            lblStatusInt.SetBinding(Label.TextProperty, new Binding("STATUS_INT"));
            lblStatusInt.IsVisible = false;

            lblIdStaterKit = new Label
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black
            };
            lblIdStaterKit.SetBinding(Label.TextProperty, new Binding("LBL_ID_STATERKIT"));

            // Hidden label whose bound Text is the only way BtnBooking_Clicked learns which kit
            // this row shows.
            lblIdStaterKitNumber = new ExtendLabel();
            lblIdStaterKitNumber.SetBinding(Label.TextProperty, new Binding("ID_STATERKIT"));
            lblIdStaterKitNumber.IsVisible = false;

            var lblIdSPAJ = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
            };
            lblIdSPAJ.SetBinding(Label.TextProperty, new Binding("LBL_ID_SPAJ"));

            var lblAlamat = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray
            };
            lblAlamat.SetBinding(Label.TextProperty, new Binding("ALAMAT"));

            var lblStatus = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray
            };
            lblStatus.SetBinding(Label.TextProperty, new Binding("STATUS"));

            var lblPin = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray
            };
            lblPin.SetBinding(Label.TextProperty, new Binding("PIN"));


            var lblIdStaterKit2 = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
                IsVisible = false
            };
            lblIdStaterKit2.SetBinding(Label.TextProperty, new Binding("ID_STATERKIT"));


            noIdTransfer = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
                IsVisible = false
            };
            noIdTransfer.SetBinding(Label.TextProperty, new Binding("ID_TUJUAN_TRANSFER_NAMA"));

            // Vertical stack of the transfer target, access code and status text under the ID
            // label.
            var btn = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    noIdTransfer,
                    lblPin,
                    lblStatus
                }
            };

            var vwIdSK = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    lblIdStaterKit,
                    btn,
                    lblIdStaterKitNumber
                }
            };

            var vwSK = new StackLayout
            {
                Padding = new Thickness(10, 5, 10, 5),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    vwIdSK
                }
            };

            var sktable = new StackLayout
            {
                Padding = new Thickness(0, 5, 5, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    vwSK,
                    btnBooking,
                    vetProfileImage,
                    lblStatusInt
                }
            };

            View = sktable;
            Tapped += (object sender, EventArgs e) =>
            {
            };
        }

        /// <summary>
        /// Acts only on kits whose stored status is 0 or 1: a booked kit can be cancelled and a
        /// stock kit opens the booking form.
        /// </summary>
        async void BtnBooking_Clicked(object sender, EventArgs e)
        {
            var IDStaterKit = lblIdStaterKitNumber.Text;
            // The lookup uses the global table, not the row's view model, so it acts on the stored
            // status.
            TableStaterKit tblStaterKit = FormStaterKit.TABLE_STATERKIT.Where(p => p.ID_STATERKIT == IDStaterKit).FirstOrDefault();
            if (tblStaterKit != null)
            {
                if (tblStaterKit.STATUS == 0 || tblStaterKit.STATUS == 1)
                {
                    if (tblStaterKit.STATUS == 1)
                    {
                        // Cancelling needs confirmation; choosing "Batal" leaves everything
                        // unchanged.
                        if (await App.Page.DisplayAlert("Booking", "Anda yakin ingin membatalkan Marketing Kit yang sudah anda booking?", "Ok", "Batal"))
                        {
                            App.PageHome.ShowDialog("", "Harap tunggu sebentar");

                            TableStaterKit tbl = tblStaterKit;
                            var request = new HttpRequest();
                            // The booking call is sent with an empty Nama; the local row changes
                            // only if the reply's Status is true.
                            var result = await request.RequestJSONObject(HttpRequest.RESTServices.User,
                                HttpRequest.METHOD.GET,
                                "Booking",
                                String.Format("Token={0}&IdStaterKit={1}&Nama={2}",
                                    App.CurrentUser.TOKEN,
                                    tbl.ID_STATERKIT,
                                    ""),
                                    typeof(BindingViewModel)) as BindingViewModel;

                            // A null result shows no message and changes nothing, but the waiting
                            // dialog is still hidden below.
                            if (result != null)
                            {
                                if (result.Status)
                                {
                                    // tbl is the same object held in TABLE_STATERKIT, so the
                                    // in-memory list sees the stock status at once, before the
                                    // reload.
                                    tbl.NAMA_BOOKING = "";
                                    tbl.STATUS = 0;

                                    // Writes the changed row back to the local database.
                                    App.CARDatabase.Connection.Update(tbl);


                                    await App.Page.DisplayAlert("Booking", "Pembatalan booking Marketing Kit berhasil.", "Ok");


                                    // The cast needs App.Page to be a FormStaterKit or null; the
                                    // null check covers only null.
                                    FormStaterKit frmStaterKit = (FormStaterKit)App.Page;
                                    if (frmStaterKit != null)
                                    {
                                        // The freed kit moves from the booking counter to the stock
                                        // counter, before the lists are reloaded.
                                        frmStaterKit.StaterKitStatus[0] = frmStaterKit.StaterKitStatus[0] + 1;
                                        frmStaterKit.StaterKitStatus[1] = frmStaterKit.StaterKitStatus[1] - 1;
                                        await frmStaterKit.InitData();
                                        frmStaterKit.UpdateStokByDatabase();
                                    }
                                }
                                else
                                {
                                    // When the server refuses, the kit ID is recorded in
                                    // App.SYNC_ID_STATERKIT and the local row stays booked.
                                    App.SYNC_ID_STATERKIT.Add(tbl.ID_STATERKIT);

                                    await App.Page.DisplayAlert("Booking", "Update pembatalan booking Marketing Kit gagal.", "Ok");
                                }
                            }

                            App.PageHome.HideDialog();
                        }
                    }
                    else
                    {
                        // A stock kit opens FormBooking with the stored table row, not the view
                        // model, as its BindingContext, wrapped in a NavigationPage and shown
                        // modally.
                        var frm = new FormBooking();
                        frm.BindingContext = tblStaterKit;
                        await App.Page.Navigation.PushModalAsync(new NavigationPage(frm));
                    }
                }

            }
        }
    }
}
