/*
 * Holds one complaint record as bindable properties and draws it as a row in a list. Each label in
 * the row binds by property name to whatever item is set as the cell's binding context. The row
 * stacks the date, ticket number, sub-category and status above a Detail button. Pressing the
 * button takes the ticket number currently shown, finds the matching record in
 * FormAwalCS.TABLE_KOMPLAIN and opens FormCSDetail modally with that record.
 */
using System;
using LorveBex.Controls;
using LorveBex.Utils.Tables;
using Xamarin.Forms;

namespace LorveBex.Views
{
    /// <summary>
    /// Its property names are the binding paths the row cell uses, so renaming one means changing
    /// the matching SetBinding string too.
    /// </summary>
    public class ViewListComplain: LorveBex.Models.BaseViewModel
    {
        public DateTime TANGGAL { get; set; }
        public string NO_TIKET { get; set; }
        public string USER_ID { get; set; }
        public string NAMA { get; set; }
        public string NO_HP { get; set; }
        public string EMAIL { get; set; }
        public string KATEGORI { get; set; }
        public string SUB_KATEGORI { get; set; }
        public string DESKRIPSI { get; set; }
        public string LAMPIRAN1 { get; set; }
        public string LAMPIRAN1_URL { get; set; }
        public string LAMPIRAN2 { get; set; }
        public string LAMPIRAN2_URL { get; set; }
        public string STATUS { get; set; }
        public string ID_CMS { get; set; }
        public string SUBJECT { get; set; }
        public string REQUEST_TYPE { get; set; }
        public ViewListComplain()
        {

        }
    }

    public class KomplainListViewCell : ViewCell
    {
        /// <summary>
        /// Kept as a field, unlike the other labels, because the click handler reads its displayed
        /// text to identify which record was tapped.
        /// </summary>
        ExtendLabel lblNoTiket;
        public KomplainListViewCell()
        {
            lblNoTiket = new ExtendLabel { FontSize = App.RatioTextSize, TextColor = Color.Black };
            // The path is matched by name at runtime; a misspelled path leaves the label blank
            // rather than throwing.
            lblNoTiket.SetBinding(Label.TextProperty, "NO_TIKET");

            var lblKategori = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblKategori.SetBinding(Label.TextProperty, "KATEGORI");

            var lblSoubKategori = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblSoubKategori.SetBinding(Label.TextProperty, "SUB_KATEGORI");

            var lblTglKomplain = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            // No converter or string format is set, so the DateTime shows in its default string
            // form.
            lblTglKomplain.SetBinding(Label.TextProperty, "TANGGAL");

            var lblKeluhan = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblKeluhan.SetBinding(Label.TextProperty, "DESKRIPSI");

            var lblStatus = new Label { FontSize = App.RatioTextSize, TextColor = Color.Blue };
            lblStatus.SetBinding(Label.TextProperty, "STATUS");

            var lblJawaban = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblJawaban.SetBinding(Label.TextProperty, "JAWABAN");

            var lblSubject = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblSubject.SetBinding(Label.TextProperty, "SUBJECT");

            var lblReqType = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblReqType.SetBinding(Label.TextProperty, "REQUEST_TYPE");

            var lblIdCMS = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblIdCMS.SetBinding(Label.TextProperty, "ID_CMS");

            Button btnDetail = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Detail",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                TextColor = Color.White
            };
            // Each cell instance subscribes its own handler, so the lookup uses the ticket bound
            // into this particular row.
            btnDetail.Clicked += BtnBooking_Clicked;



            // Children are drawn top to bottom in this order: date, ticket number, sub-category,
            // status.
            var slContent = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children ={
                    lblTglKomplain,
                    lblNoTiket,
                    lblSoubKategori,
                    lblStatus
                }
            };


            var slKontent = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 5, 10, 5),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { slContent }
            };


            // The text block comes first and the button below it, centred horizontally.
            var slBody = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 5, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Children = {
                                slKontent,
                                btnDetail
                            }
            };

            View = slBody;
        }


        private async void BtnBooking_Clicked(object sender, EventArgs e)
        {
            // The key comes from the label text, not the binding context, so it matches whatever
            // NO_TIKET was last bound into this cell.
            string IDStaterKit = lblNoTiket.Text;
            TableKomplain isiData = null;
            // Linear scan; the first record whose NO_TIKET equals the key wins, and if none
            // matches, isiData stays null.
            foreach (var item in FormAwalCS.TABLE_KOMPLAIN)
            {
                if (item.NO_TIKET == IDStaterKit)
                {
                    isiData = item;
                    break;
                }
            }

            var detailPage = new FormCSDetail();
            // When no record matched, the detail page receives a null binding context.
            detailPage.BindingContext = isiData;
            // Wrapping the page in a NavigationPage gives the modal its own navigation stack, so
            // it can push further pages.
            await App.Page.Navigation.PushModalAsync(new NavigationPage(detailPage));
        }

    }
}
