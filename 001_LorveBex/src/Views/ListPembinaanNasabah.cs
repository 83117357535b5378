/*
 * Renders one row of a customer-coaching list from a DataPembinaanNasabah binding context and acts
 * on the row's two buttons. The constructor builds the controls once. OnAppearing fills them from
 * the context, picks an icon by TIPE, and shows the Video button only when AVAIABLE_VIDEO is set.
 * The View button also branches on TIPE: PDF and POWERPOINT entries are loaded through the
 * ILoadAsset dependency service and handed to ISave, DETAIL and TAB entries push a modal
 * NavigationPage over App.PageHome, and ATTACHMENT only shows an alert. The Video button turns
 * URL_VIDEO into a Uri and opens it through Device.OpenUri.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Xamarin.Forms;
using LorveBex.Utils;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using LorveBex.Views;
using Newtonsoft.Json;
using EAF.Utils;
using Xamarin.Essentials;

namespace LorveBex.Views
{
    /// <summary>
    /// The fields are created in the constructor and are only refilled in OnAppearing, so the same
    /// controls serve whatever context the cell is bound to.
    /// </summary>
    public class ListPembinaanNasabah : ViewCell
    {
        Image img;
        Label lblJudul, lblDeskripsi;
        Button btnView, btnYoutube;
        protected override void OnAppearing()
        {
            // If the context is of another type or is null, the labels, icon and Video button keep
            // whatever they already showed.
            var dataSource = this.BindingContext as DataPembinaanNasabah;
            if (dataSource != null)
            {
                lblJudul.Text = dataSource.JUDUL;
                lblDeskripsi.Text = dataSource.KETERANGAN;
                // DETAIL, ATTACHMENT and TAB share the attachment icon. Any other TIPE leaves the
                // current Source untouched, which is empty on a newly built cell.
                switch (dataSource.TIPE)
                {
                    case TipePembinaanNasabah.PDF:
                        img.Source = "pdf.png";
                        break;
                    case TipePembinaanNasabah.DETAIL:
                        img.Source = "attachment.png";
                        break;
                    case TipePembinaanNasabah.ATTACHMENT:
                        img.Source = "attachment.png";
                        break;
                    case TipePembinaanNasabah.POWERPOINT:
                        img.Source = "ppt.png";
                        break;
                    case TipePembinaanNasabah.TAB:
                        img.Source = "attachment.png";
                        break;
                    default:
                        break;
                }
                // The visibility is set in both branches, so it always follows the current
                // context's flag rather than a value left from an earlier binding.
                if (dataSource.AVAIABLE_VIDEO)
                {
                    btnYoutube.IsVisible = true;
                }
                else
                {
                    btnYoutube.IsVisible = false;
                }
            }
            base.OnAppearing();
        }

        /// <summary>
        /// The row has three horizontal columns: the 32x32 icon, a text column that expands to take
        /// the free width, and the two buttons packed at the end and top of the row.
        /// </summary>
        public ListPembinaanNasabah()
        {
            img = new Image()
            {
                WidthRequest = 32,
                HeightRequest = 32,
            };
            lblJudul = new Label()
            {
                TextColor = Color.Black,
                FontSize = App.RatioTextSize
            };
            lblDeskripsi = new Label()
            {
                TextColor = Color.Gray,
                FontSize = App.RatioTextSize
            };
            btnView = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "View",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize
            };
            // The handlers are attached once here and read BindingContext at click time, so they
            // act on whatever item the cell holds when tapped.
            btnView.Clicked += BtnView_Clicked;

            btnYoutube = new Button()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Video",
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                FontSize = App.RatioTextSize
            };
            btnYoutube.Clicked += BtnYoutube_Clicked;

            StackLayout layout = new StackLayout
            {
                Padding = new Thickness(10),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Children = {
                    new StackLayout
                    {
                        Children = {
                            img,
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(10, 0, 0, 0),
                        Children = {
                            lblJudul,
                            lblDeskripsi
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.Start,
                        Orientation = StackOrientation.Horizontal,
                        Children = {
                            btnView,
                            btnYoutube,
                        }
                    }
                }
            };
            View = layout;
           
        }

        /// <summary>
        /// Does nothing when the context isn't a DataPembinaanNasabah. Otherwise it rewrites the
        /// labels and hands URL_VIDEO, converted to a Uri, to the platform to open.
        /// </summary>
        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            DataPembinaanNasabah context = this.BindingContext as DataPembinaanNasabah;
            if (context != null)
            {
                lblJudul.Text = context.JUDUL;
                lblDeskripsi.Text = context.KETERANGAN;
                Device.OpenUri(new System.Uri(context.URL_VIDEO));
            }
        }

        /// <summary>
        /// The labels are first rewritten from the context. TIPE then decides whether a document is
        /// exported, a modal page is pushed, or only an alert is shown.
        /// </summary>
        private async void BtnView_Clicked(object sender, EventArgs e)
        {
            DataPembinaanNasabah context = this.BindingContext as DataPembinaanNasabah;
            if (context != null)
            {
                lblJudul.Text = context.JUDUL;
                lblDeskripsi.Text = context.KETERANGAN;
                switch (context.TIPE)
                {
                    case TipePembinaanNasabah.PDF:
                        // isErrorPdf becomes 1 when any step from loading to saving throws. The
                        // alert is then shown once, after the try/catch has finished.
                        int isErrorPdf = 0;
                        try
                        {
                            Stream data = await DependencyService.Get<ILoadAsset>().LoadStreamAsync(context.PATH);
                            // Save is given an in-memory copy of the whole asset, not the stream
                            // returned by LoadStreamAsync.
                            MemoryStream ms = new MemoryStream();
                            data.CopyTo(ms);
                            await DependencyService.Get<ISave>().Save(context.PATH, "application/pdf", ms);
                            ms.Dispose();
                            data.Dispose();
                        }
                        catch
                        {
                            isErrorPdf = 1;
                        }
                        if (isErrorPdf == 1)
                        {
                            await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        }
                        break;
                    // Follows the same load, copy and save path as PDF, with its own error flag
                    // and a different MIME type string passed to Save.
                    case TipePembinaanNasabah.POWERPOINT:
                        int isErrorPpt = 0;
                        try
                        {
                            Stream dataPPT = await DependencyService.Get<ILoadAsset>().LoadStreamAsync(context.PATH);
                            MemoryStream ms = new MemoryStream();
                            dataPPT.CopyTo(ms);
                            await DependencyService.Get<ISave>().Save(context.PATH, "application/ppt", ms);
                            ms.Dispose();
                            dataPPT.Dispose();
                        }
                        catch
                        {
                            isErrorPpt = 1;  
                        }
                        if (isErrorPpt == 1)
                        {
                            await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        }
                        break;
                    // No load is attempted for ATTACHMENT; the user always gets the failure alert.
                    case TipePembinaanNasabah.ATTACHMENT:
                        await App.PageHome.DisplayAlert("Pembinaan", "Failed to open document or File Not Found.", "Ok");
                        break;
                    case TipePembinaanNasabah.DETAIL:
                        // context.DETAIL is assigned as the page's DataSource and Refresh is
                        // called before the push. The NavigationPage wrapper supplies the titled
                        // bar with white text.
                        var pembinaanNasabah = new PembinaanNasabah();
                        var empDetail = new NavigationPage(pembinaanNasabah);
                        pembinaanNasabah.DataSource = context.DETAIL;
                        pembinaanNasabah.Refresh();
                        empDetail.Title = "Pembinaan - " + context.JUDUL;
                        empDetail.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(empDetail, true);
                        break;
                    // TAB always opens a new FormSimulasiIlustrasi. Nothing from the context
                    // reaches it except JUDUL, which appears in the wrapper's title.
                    case TipePembinaanNasabah.TAB:
                        var pembinaanNasabahTab = new NavigationPage(new FormSimulasiIlustrasi());
                        pembinaanNasabahTab.Title = "Pembinaan - " + context.JUDUL;
                        pembinaanNasabahTab.BarTextColor = Color.White;
                        await App.PageHome.Navigation.PushModalAsync(pembinaanNasabahTab, true);
                        break;
                    default:
                        break;
                }
                
            }
        }
    }
}
