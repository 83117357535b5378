/*
 * Renders one attachment row of a list: a fixed icon, the file name and a View button. Every row
 * is built in the constructor and filled from the LampiranCPD in its BindingContext when it
 * appears. Tapping View picks an App opener by the exact JENISFILE string. The opener gets the
 * FILE value and a display name made distinct by a fresh GUID. Extensions with no branch of their
 * own go to App.OpenFileAsync.
 */
using System;
using Xamarin.Forms;
using LorveBex.Models;
using EAF.Utils;

namespace LorveBex.Views
{
    public class CPDAwalViewCell : ViewCell
    {
        /// <summary>
        /// The constructor creates these controls once per cell, and both OnAppearing and the click
        /// handler later write to them.
        /// </summary>
        private Label lblTitle;
        private Button btnView;
        private Image img;

        protected override void OnAppearing()
        {
            // This is a hard cast, so every bound item is expected to be a LampiranCPD; the label
            // is set again each time the cell appears.
            LampiranCPD data = (LampiranCPD)BindingContext;

            lblTitle.Text = data.NAMAFILE;
            // The icon is the same for every attachment, and JENISFILE does not change it.
            img.Source = "attachment.png";

            base.OnAppearing();
        }

        public CPDAwalViewCell()
        {

            img = new Image { WidthRequest = 32, HeightRequest = 32 };

            lblTitle = new Label { TextColor = Color.Black, FontSize = App.RatioTextSize };

            btnView = new Button { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, Text = "View", FontSize = App.RatioTextSize, BackgroundColor = Color.FromHex("#11C0EC"), BorderRadius = 4, HeightRequest = 42, TextColor = Color.White };
            btnView.Clicked += BtnView_Clicked;


            // The row has three columns: the icon, a label column that takes the spare width and
            // sits 10 units from the icon, and the button pinned to the end.
            var v = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new StackLayout{
                        Children = {
                            img
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(10,0,0,0),
                        Orientation = StackOrientation.Vertical,
                        Children=
                        {
                            lblTitle,
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Horizontal,
                        Children=
                        {
                            btnView
                        }
                    }
                }
            };

            View = v;
        }

        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            // Unlike OnAppearing, this handler does nothing for a null or differently typed
            // context.
            var data = BindingContext as LampiranCPD;

            if (data != null)
            {
                lblTitle.Text = data.NAMAFILE;

                // The comparisons are exact and case-sensitive, so ".PDF", or "pptx" without the
                // dot, reaches the final else. Each branch names the file NAMAFILE, a hyphen and a
                // new GUID; for example "Modul" becomes "Modul-" followed by 36 GUID characters, a
                // different name on each tap.
                if (data.JENISFILE == ".ppt")
                {
                    await App.OpenPptAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else if (data.JENISFILE == ".pptx")
                {
                    await App.OpenPptxAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else if (data.JENISFILE == ".doc")
                {
                    await App.OpenDocAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else if (data.JENISFILE == ".docx")
                {
                    await App.OpenDocxAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else if (data.JENISFILE == ".xls")
                {
                    await App.OpenXlsAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else if (data.JENISFILE == ".xlsx")
                {
                    await App.OpenXlsxAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else if (data.JENISFILE == ".pps")
                {
                    await App.OpenPpsAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else if (data.JENISFILE == ".ppsx")
                {
                    await App.OpenPpsxAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else if (data.JENISFILE == ".pdf")
                {
                    // The .pdf branch and the fallback call the same opener.
                    await App.OpenFileAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
                else
                {
                    await App.OpenFileAsync(data.FILE, data.NAMAFILE + "-" + System.Guid.NewGuid().ToString());
                }
            }
        }
    }
}
