/*
 * Defines a row model for agent data update requests and a list cell that shows a request's
 * number, date, status and note next to a Detail button. Tapping the button reads the request
 * number from the cell's own label and looks up the matching record in the static collection
 * FormPengkinianDataAgen.TABLE_PENGKINIAN_DATA_AGEN. It then opens FormPengkinianDataAgenDetail
 * modally with that record as its binding context, so the collection must be filled before any
 * cell is tapped.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using System;
using System.Linq;
using Xamarin.Forms;

namespace LorveBex.Views
{
    /// <summary>
    /// Every property is a plain string, including the date and the codes; the cell binds four of
    /// them by name, so renaming one breaks its binding without any compile error.
    /// </summary>
    public class ViewListPengkinianDataAgen : BaseViewModel
    {
        public string NOPENGAJUAN { get; set; }
        public string IDMEMBER { get; set; }
        public string KODEAGEN { get; set; }
        public string NAMAAGEN { get; set; }
        public string NIK { get; set; }
        public string ALAMAT { get; set; }
        public string PROVINSI { get; set; }
        public string PROVINSI_CODE { get; set; }
        public string KAB_KOTA { get; set; }
        public string KECAMATAN { get; set; }
        public string KELURAHAN { get; set; }
        public string RT { get; set; }
        public string RW { get; set; }
        public string KODEPOS { get; set; }
        public string HP { get; set; }
        public string EMAIL { get; set; }
        public string FILE_SPK { get; set; }
        public string STATUS_PENGAJUAN { get; set; }
        public string KETERANGAN { get; set; }
        public string TGLPENGAJUAN { get; set; }
        public string FILE_FOTO { get; set; }
        public string MOTIVASI { get; set; }
        public string TWITTER { get; set; }
        public string INSTAGRAM { get; set; }
        public string FACEBOOK { get; set; }
        public string LAINNYA { get; set; }
    }

    public class PengkinianDataAgenViewCell : ViewCell
    {
        /// <summary>
        /// Kept as a field, unlike the other labels, because the click handler reads its bound text
        /// to find the record behind this row.
        /// </summary>
        ExtendLabel lblNoPengajuan;
        public PengkinianDataAgenViewCell()
        {
            lblNoPengajuan = new ExtendLabel { FontSize = App.RatioTextSize, TextColor = Color.Black };
            // The binding path must match the property name exactly, because Xamarin.Forms
            // resolves it against the cell's BindingContext at runtime.
            lblNoPengajuan.SetBinding(Label.TextProperty, "NOPENGAJUAN");

            var lblTanggal = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblTanggal.SetBinding(Label.TextProperty, "TGLPENGAJUAN");

            var lblStatus = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblStatus.SetBinding(Label.TextProperty, "STATUS_PENGAJUAN");

            var lblAlasan = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblAlasan.SetBinding(Label.TextProperty, "KETERANGAN");

            var btnBooking = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Detail",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White
            };
            // Each cell instance subscribes its own handler, so the handler knows which row was
            // tapped through the label it owns.
            btnBooking.Clicked += BtnBooking_Clicked;

            var stackBooking = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    lblNoPengajuan,
                    lblTanggal,
                    lblStatus,
                    lblAlasan
                }
            };

            var stackBody = new StackLayout
            {
                Padding = new Thickness(10, 5, 10, 5),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    stackBooking
                }
            };

            // Horizontal layout: the text column expands to fill the width and leaves the button
            // at its natural size on the right.
            var stackMaster = new StackLayout
            {
                Padding = new Thickness(0, 5, 5, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    stackBody,
                    btnBooking,
                }
            };
            View = stackMaster;
        }

        async void BtnBooking_Clicked(object sender, EventArgs e)
        {
            // The displayed text doubles as the lookup key, so the label must show NOPENGAJUAN
            // unformatted for the match below to succeed.
            string IDStaterKit = lblNoPengajuan.Text;
            // The comparison is an exact, case-sensitive string match; with duplicate numbers the
            // first record wins, and with no match agen is null.
            TablePengkinianDataAgen agen = FormPengkinianDataAgen.TABLE_PENGKINIAN_DATA_AGEN.Where(p => p.NOPENGAJUAN == IDStaterKit).FirstOrDefault();

            var formF = new FormPengkinianDataAgenDetail { BindingContext = agen };
            // Wrapping the detail form in a NavigationPage gives the modal its own navigation
            // stack, so it can push further pages.
            await App.Page.Navigation.PushModalAsync(new NavigationPage(formF));
        }
    }
}
