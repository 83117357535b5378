/*
 * Shows one premium record as a list row. The constructor builds four black labels in a vertical
 * stack inside a padded row, and OnAppearing fills them from the cell's bound ModelRincianPremi
 * each time the cell appears.
 */
using Xamarin.Forms;
using LorveBex.Models;

namespace LorveBex.Views
{
    public class ListViewCellPremiOwn : ViewCell
    {
        Label lblJenisInvestasi, lblJenisTransaksi, lblJumlahTransaksi, lblJumlahUnit, lblNAB, lblTanggal, lblStatusBayar;
        ActivityIndicator progress;

        protected override void OnAppearing()
        {
            // The cast throws if the binding context is another type, and a null context fails on
            // the first property read below.
            var riwayatTransaksias = (ModelRincianPremi)BindingContext;
            lblJenisTransaksi.Text = "No Polis : " + riwayatTransaksias.NOPOLIS;
            // The custom format groups thousands, keeps four decimals and keeps at least two
            // integer digits, so 1234.5 becomes "1,234.5000" and 5 becomes "05.0000", with
            // separators from the current culture.
            lblJumlahTransaksi.Text = "Jumlah : " + string.Format("{0:0,0.0000}", riwayatTransaksias.JUMLAH);
            // Each "/" in the pattern is replaced by the current culture's date separator.
            lblTanggal.Text = "Tanggal : " + riwayatTransaksias.TANGGAL.ToString("dd/MM/yyyy");
            lblStatusBayar.Text = "Status Bayar : " + riwayatTransaksias.STATUSBAYAR;
            base.OnAppearing();
        }

        public ListViewCellPremiOwn()
        {

            progress = new ActivityIndicator { IsRunning = true, IsVisible = false, };

            lblJenisTransaksi = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize

            };

            lblJumlahTransaksi = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };

            lblTanggal = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };

            lblStatusBayar = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };

            var stackLayout = new StackLayout
            {
                Padding = new Thickness(10, 10, 10, 10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = {
                     
                   new StackLayout {
                            // The order of these children sets the display order: date, policy
                            // number, amount, then payment status.
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Orientation = StackOrientation.Vertical,
                        Children = {
                                 lblTanggal,
                                lblJenisTransaksi,
                                lblJumlahTransaksi,
                                lblStatusBayar
                            }
                        }

                    }


            };


            View = stackLayout;
        }
    }
}
