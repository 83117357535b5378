/*
 * Builds a list cell for one stored tax-jurisdiction country entry (NegaraPajakWNA). It shows the
 * bound NEGARA, NPWP and GABUNGAN values under paired Indonesian and English captions, with a
 * delete button beside them. Pressing delete finds the stored row by the bound item's ID, asks for
 * confirmation, deletes it from the local database, and refreshes the country list on the
 * FromTopUpPremi form held at App.FormTopUpPremi[1].
 */
using LorveBex.Controls;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using System;
using System.Linq;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public class NegaraWNAViewCell : ViewCell
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        /// <summary>
        /// Looks the row up again in the database by the bound item's ID, so the delete acts on the
        /// stored record rather than the object in the list.
        /// </summary>
        async void BtnHapus_Clicked(object sender, EventArgs e)
        {
            var penerimaManfaat = BindingContext as NegaraPajakWNA;
            var type = App.CARDatabase.Connection.Table<NegaraPajakWNA>().Where(p => p.ID == penerimaManfaat.ID).FirstOrDefault();

            // If the row is already gone from the database, the handler returns without asking or
            // refreshing.
            if (type == null)
            {
                return;
            }

            // The confirmation is shown through App.Page rather than the cell, since a ViewCell
            // cannot display alerts itself. App.Page must therefore point at a live page.
            bool respons = await App.Page.DisplayAlert("Negara Yurisdiksi Perpajakan", "Anda yakin untuk hapus data negara yurisdiksi perpajakan ?", "Ok", "Cancel");

            if (respons)
            {
                // Deletes the row and then refreshes the form's list, so the deleted entry
                // disappears from view.
                App.CARDatabase.Connection.Delete(type);
                (App.FormTopUpPremi[1] as FromTopUpPremi).RefreshListNegara();
            }
        }

        public NegaraWNAViewCell()
        {
            var btnHapus = new Button()
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                Text = "Hapus",
            };

            // The handler is attached once when the cell is built; a recycled cell reads whichever
            // item is bound at the moment of the click.
            btnHapus.Clicked += BtnHapus_Clicked;

            // Each value has a gray Indonesian caption followed by a gray English caption, with
            // the bound value in black underneath.
            var lblNama_Indo = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                Text = "Nama Negara Yurisdiksi Perpajakan : ",
            };

            var lblNama_Eng = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                Text = "Country or Tax Jurisdiction : ",
            };

            var lblNegara = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
            };
            // The binding paths are property names resolved against the cell's BindingContext,
            // expected to be a NegaraPajakWNA.
            lblNegara.SetBinding(Label.TextProperty, "NEGARA");

            var lblNPWP_Indo = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                Text = "Nomor Pokok Wajib Pajak : ",
            };

            var lblNPWP_Eng = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                Text = "Taxpayer Identification Number (TIN) : ",
            };

            var lblNPWP = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
            };
            lblNPWP.SetBinding(Label.TextProperty, "NPWP");

            var lblPen_Indo = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                Text = "Penjelasan : ",
            };

            var lblPen_Eng = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Gray,
                Text = "Remark : ",
            };

            var lblPenjelasan = new ExtendLabel
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.Black,
            };
            lblPenjelasan.SetBinding(Label.TextProperty, "GABUNGAN");

            // The left column stacks all nine labels with no spacing and expands to fill the
            // width, leaving the button column at its natural size.
            var adjustLayout = new StackLayout()
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                        lblNama_Indo,
                        lblNama_Eng,
                        lblNegara,
                        lblNPWP_Indo,
                        lblNPWP_Eng,
                        lblNPWP,
                        lblPen_Indo,
                        lblPen_Eng,
                        lblPenjelasan,
                    }
            };

            // A horizontal row places the label column on the left and the delete button on the
            // right, aligned to the top.
            var layoutBinding = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(10, 5, 10, 5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    adjustLayout,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            btnHapus,
                        }
                    }
                }
            };

            View = layoutBinding;
        }

    }
}
