/*
 * Displays one premium record as a list cell. The constructor builds a single horizontal row of
 * black labels sized by App.RatioTextSize. Each time the cell appears, OnAppearing reads the bound
 * ModelRincianPremi and fills those labels with prefixed text, so the BindingContext must be set
 * before the cell appears.
 */
using Xamarin.Forms;
using LorveBex.Models;

namespace LorveBex.Views
{
    public class ListViewCellPremi : ViewCell
    {
        Label lblJenisInvestasi, lblJenisTransaksi, lblJumlahTransaksi, lblJumlahUnit, lblNAB, lblTanggal, lblStatusBayar;
        ActivityIndicator progress;
        protected override void OnAppearing()
        {
            // A direct cast: a binding context of another type throws InvalidCastException.
            var TIs = (ModelRincianPremi)this.BindingContext;
            lblJenisTransaksi.Text = "No Polis : " + TIs.NOPOLIS;
            // The pattern groups thousands and keeps four decimals, so 1234.5 becomes "1,234.5000"
            // with culture-specific separators.
            lblJumlahTransaksi.Text = "Jumlah : " + string.Format("{0:0,0.0000}", TIs.JUMLAH);
            lblTanggal.Text = "Tanggal : " + TIs.TANGGAL.ToString("dd/MM/yyyy");
            // Null or empty status leaves only the prefix.
            if (!string.IsNullOrEmpty(TIs.STATUSBAYAR))
            {
                lblStatusBayar.Text = "Status Bayar : " + TIs.STATUSBAYAR;
            }
            else
            {

                lblStatusBayar.Text = "Status Bayar : ";
            }

            base.OnAppearing();
        }
        public ListViewCellPremi()
        {
            progress = new ActivityIndicator()
            {
                IsRunning = true,
                IsVisible = false,
            };
            lblJenisTransaksi = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblJumlahTransaksi = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };

            lblTanggal = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            lblStatusBayar = new Label() { TextColor = Color.Black, FontSize = App.RatioTextSize };
            StackLayout mainLayout = new StackLayout() { Padding = 10, Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };
            var CreateCell = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Horizontal };
            // The order of adding sets the left-to-right order: date, policy number, amount,
            // status.
            CreateCell.Children.Add(lblTanggal);
            CreateCell.Children.Add(lblJenisTransaksi);
            CreateCell.Children.Add(lblJumlahTransaksi);
            CreateCell.Children.Add(lblStatusBayar);

            mainLayout.Children.Add(CreateCell);

            this.View = mainLayout;

        }



    }

}
