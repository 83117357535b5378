/*
 * Shows one PenerimaManfaat record as a list row with Edit and Hapus buttons. ViewPenerimaManfaat
 * adds read-only caption strings over the record, and the cell's labels bind to those captions by
 * property name, so the list items must be ViewPenerimaManfaat instances. Both buttons read the
 * record again from App.CARDatabase by ID before acting. Hapus asks for confirmation, deletes the
 * row and refreshes the list on the registration form. Edit opens FormFormulirPenerimaManfaat
 * bound to the same item through App.FormListPendaftaran.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using System.Linq.Expressions;
using LorveBex.Utils.Tables;

namespace LorveBex.Views
{
    public class ViewPenerimaManfaat : PenerimaManfaat
    {
        public string CAPTION_NAMALENGKAP
        {
            get
            {
                return "Nama : " + NAMALENGKAP;
            }
        }

        public string CAPTION_TEMPATLAHIR
        {
            get
            {
                return "Tempat Lahir : " + TEMPATLAHIR;
            }
        }

        public string CAPTION_TANGGALLAHIR
        {
            get
            {
                // Convert.ToDateTime is followed by formatting with the full month name of the
                // current culture, for example "Tgl Lahir : 05 March 1990" under an English
                // culture.
                return "Tgl Lahir : " + Convert.ToDateTime(TANGGALLAHIR).ToString("dd MMMM yyyy");
            }
        }

        public string CAPTION_HUBUNGAN
        {
            get
            {
                return "Hubungan : " + HUBUNGAN;
            }
        }

        public string CAPTION_BAGIAN
        {
            get
            {
                // BAGIAN is shown as a percentage, so 50 becomes "Bagian : 50%".
                return "Bagian : " + BAGIAN.ToString() + "%";
            }
        }
    }

    /// <summary>
    /// List row whose BindingContext is a ViewPenerimaManfaat: a column of caption labels on the
    /// left and the Edit and Hapus buttons stacked on the right.
    /// </summary>
    public class PenerimaManfaatViewCell : ViewCell
    {

        public PenerimaManfaatViewCell()
        {
            Button btnViewEdit = new Button
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                Text = "Edit"
            };

            Button btnHapus = new Button
            {
                FontSize = App.RatioTextSize,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromHex("#11C0EC"),
                BorderRadius = 4,
                HeightRequest = 42,
                Text = "Hapus"
            };
            btnViewEdit.Clicked += BtnViewEdit_Clicked;

            btnHapus.Clicked += BtnHapus_Clicked;

            Label lblName = new Label { FontSize = App.PixelRatioTextSize * 20, TextColor = Color.Black };
            // Binding paths are plain strings, so renaming a CAPTION_ property breaks the label
            // without a compile error. CAPTION_TEMPATLAHIR is not bound in this cell.
            lblName.SetBinding(Label.TextProperty, "CAPTION_NAMALENGKAP");

            Label lblBirthDate = new Label { FontSize = App.RatioTextSize, TextColor = Color.Gray };
            lblBirthDate.SetBinding(Label.TextProperty, "CAPTION_TANGGALLAHIR");

            Label lblRelationship = new Label { FontSize = App.RatioTextSize, TextColor = Color.Gray };
            lblRelationship.SetBinding(Label.TextProperty, "CAPTION_HUBUNGAN");

            Label lblDescription = new Label { FontSize = App.RatioTextSize, TextColor = Color.Gray };
            lblDescription.SetBinding(Label.TextProperty, "CAPTION_BAGIAN");

            var stackLayout = new StackLayout()
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    lblName,
                    lblBirthDate,
                    lblRelationship,
                    lblDescription,
                }
            };

            var mainStackLayout = new StackLayout()
            {
                Spacing = 0,
                Padding = new Thickness(10, 5, 10, 5),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    stackLayout,
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        Children =
                        {
                            btnViewEdit,
                            btnHapus,
                        }

                    }

                }
            };
            View = mainStackLayout;

        }

        

        private async void BtnHapus_Clicked(object sender, EventArgs e)
        {
            var penerimaManfaat = BindingContext as ViewPenerimaManfaat;
            // Reads the row again by ID, so a record that no longer exists in the table leads to
            // no dialog and no action.
            var result = App.CARDatabase.Connection.Table<PenerimaManfaat>().Where(p => p.ID == penerimaManfaat.ID).FirstOrDefault();
            if (result != null)
            {
                var dialog = await App.Page.DisplayAlert("Penerima Manfaat", "Anda yakin untuk hapus data penerima manfaat ?", "Ok", "Cancel");
                if (dialog)
                {
                    // Deletes the row read from the database, then refreshes the list.
                    // App.FormPendaftaran[1] must hold a FormFormulirSPAJ, or the cast throws
                    // after the delete has already happened.
                    App.CARDatabase.Connection.Delete(result);

                    ((FormFormulirSPAJ)App.FormPendaftaran[1]).RefreshListPenerimaManfaat();
                }
            }
        }

        private async void BtnViewEdit_Clicked(object sender, EventArgs e)
        {
            var penerimaManfaat = BindingContext as ViewPenerimaManfaat;
            var result = App.CARDatabase.Connection.Table<PenerimaManfaat>().Where(p => p.ID == penerimaManfaat.ID).FirstOrDefault();
            if (result != null)
            {
                FormFormulirPenerimaManfaat pageForm = new FormFormulirPenerimaManfaat();
                pageForm.Title = "Penerima Manfaat";
                // The form is bound to the list item itself, not to the row just read, so edits go
                // to the object this cell displays.
                pageForm.BindingContext = penerimaManfaat;

                await App.FormListPendaftaran.ShowForm(new NavigationPage(pageForm));
            }
        }
    }
}
