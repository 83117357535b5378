/*
 * Draws one transaction-detail row as a vertical stack of labels and fills them from a
 * ModelRincianTrans binding context each time the cell appears. Amounts are shown with group
 * separators and four decimals, and the date is shown as day/month/year.
 */
using LorveBex.Models;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class ListViewCellTransaksi : ViewCell
    {
        Label lblJenisInvestasi, lblJenisTransaksi, lblJumlahTransaksi, lblJumlahUnit, lblNAB, lblTanggal;
        ActivityIndicator progress;
        public ListViewCellTransaksi()
        {
            progress = new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = false
            };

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

            lblJumlahUnit = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };

            lblTanggal = new Label
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };

            var HorLayout = new StackLayout
            {
                Padding = new Thickness(10, 10, 10, 10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = {
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Children = {
                       lblJenisTransaksi,
                       lblTanggal,
                       lblJumlahUnit,
                       lblJumlahTransaksi
                    }
                    }
                }
            };

            View = HorLayout;
        }

        protected override void OnAppearing()
        {
            // The binding context must be a ModelRincianTrans; any other type throws
            // InvalidCastException, and a null context fails on the first property read.
            var data = (ModelRincianTrans)BindingContext;

            lblJenisTransaksi.Text = "Jenis Transaksi : " + data.JENISTRANSAKSI;
            // The "0,0.0000" format gives at least two integer digits, grouping and exactly four
            // decimals, with separators from the current culture; for example, 1234.5 becomes
            // 1,234.5000 and 0.5 becomes 00.5000 under comma grouping.
            lblJumlahTransaksi.Text = "Nilai : " + string.Format("{0:0,0.0000}", data.JUMLAHTRANSAKSI);
            // NAB shares the unit label's line, separated by three spaces.
            lblJumlahUnit.Text = "Transaksi Unit : " + string.Format("{0:0,0.0000}", data.JUMLAHUNIT) + "   NAB : " + string.Format("{0:0,0.0000}", data.NAB);
            lblTanggal.Text = "Tanggal : " + data.TANGGAL.ToString("dd/MM/yyyy");

            // The texts are set before the base call, so they are already in place when the cell
            // appears.
            base.OnAppearing();
        }
    }
}
