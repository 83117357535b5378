/*
 * Builds the row layout for a list of submissions in code rather than XAML. Four labels are bound
 * by property name to NO_PENGAJUAN, STATUS, NO_POLIS and TGL_PENGAJUAN of the row's item. They are
 * stacked vertically inside two padded horizontal stack layouts.
 */
using Xamarin.Forms;
using LorveBex.Controls;
using LorveBex.Utils.Tables;
using LorveBex.Models;

namespace LorveBex.Views
{
    public class PengajuanTopUpPremiListViewCell: ViewCell
	{
        ExtendLabel
            lblNoPengajuan;
        public PengajuanTopUpPremiListViewCell()
        {
            lblNoPengajuan = new ExtendLabel { FontSize = App.RatioTextSize, TextColor = Color.Black };
            // Bindings name the item's properties as strings, so a renamed property leaves the
            // label empty instead of failing at compile time.
            lblNoPengajuan.SetBinding(Label.TextProperty, "NO_PENGAJUAN");
            var lblNoPolis = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblNoPolis.SetBinding(Label.TextProperty, "NO_POLIS");
            var lblTglPengajuan = new Label { FontSize = App.RatioTextSize, TextColor = Color.Black };
            lblTglPengajuan.SetBinding(Label.TextProperty, "TGL_PENGAJUAN");
            // Start options keep the status label only as wide and tall as its text, so its green
            // background sits behind the text instead of spanning the row.
            var lblStatus = new Label { FontSize = App.RatioTextSize, BackgroundColor = Color.DarkOliveGreen, TextColor = Color.White, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
            lblStatus.SetBinding(Label.TextProperty, "STATUS");

            // The order of Children sets the visual order: NO_PENGAJUAN, STATUS, NO_POLIS, then
            // TGL_PENGAJUAN.
            var slData = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                          lblNoPengajuan,
                          lblStatus,
                          lblNoPolis,
                        lblTglPengajuan,
                    }
            };


            // The left padding adds up across the nested layouts: 0 on slLine, 10 on slMain and 10
            // on slData, so the labels start 20 units in from the cell's left edge.
            var slMain = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 5, 10, 5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    slData,

                }
            };


            var slLine = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 5, 5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    slMain,
                }
            };

            // slLine becomes the cell's root view, adding 5 units above and to the right of the
            // row.
            View = slLine;
        }
    }
}
