/*
 * Edits one beneficiary record, a PenerimaManfaat that the caller must set as BindingContext
 * before save is pressed. Save first runs DataIsValid, which alerts on the first empty or
 * out-of-range field and then checks beneficiary count and share total against rows stored under
 * the current NOSPAJ. If valid, an existing row (ID above 0) is updated or a new one inserted. The
 * form held at App.FormPendaftaran[1] is then refreshed and this modal page is popped.
 */
using LorveBex.Controls;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorveBex.Views
{
    public partial class FormFormulirPenerimaManfaat : ContentPage
    {
        public ScrollView ViewScroll { get { return viewScroll; } }

        public FormFormulirPenerimaManfaat()
        {
            InitializeComponent();

            // Gender choices are keyed 0 and 1 in the combo box's item source.
            cboJenisKelamin.ItemSource.Add(0, "Laki-Laki");
            cboJenisKelamin.ItemSource.Add(1, "Perempuan");

            // Shows the navigation bar and back button, with an empty back-button title.
            this.SetValue(NavigationPage.BackButtonTitleProperty, "");
            this.SetValue(NavigationPage.HasBackButtonProperty, true);
            this.SetValue(NavigationPage.HasNavigationBarProperty, true);

            btnSimpan.Clicked += BtnSimpan_Clicked;

            // All captions and the save button are sized from the shared App.RatioTextSize.
            lblNama.FontSize = App.RatioTextSize;
            lblTmptLahir.FontSize = App.RatioTextSize;
            lblTglLahir.FontSize = App.RatioTextSize;
            lblJenisKelamin.FontSize = App.RatioTextSize;
            lblHubungan.FontSize = App.RatioTextSize;
            lblBesarBagian.FontSize = App.RatioTextSize;
            lblBesarBagianCaption.FontSize = App.RatioTextSize;
            btnSimpan.FontSize = App.RatioTextSize;
        }

        private async void BtnSimpan_Clicked(object sender, EventArgs e)
        {
            if (await DataIsValid())
            {
                var data = (PenerimaManfaat)this.BindingContext;
                // A positive ID marks a row already stored. That row is reloaded and each editable
                // field copied onto it, so Update writes back the row with that ID.
                if (data.ID > 0)
                {
                    var dt = App.CARDatabase.Connection.Table<PenerimaManfaat>().Where(p => p.ID == data.ID).FirstOrDefault();
                    dt.BAGIAN = data.BAGIAN;
                    dt.HUBUNGAN = data.HUBUNGAN;
                    dt.JENISKELAMIN = data.JENISKELAMIN;
                    dt.NAMALENGKAP = data.NAMALENGKAP;
                    dt.NOSPAJ = data.NOSPAJ;
                    dt.TANGGALLAHIR = data.TANGGALLAHIR;
                    dt.TEMPATLAHIR = data.TEMPATLAHIR;
                    App.CARDatabase.Connection.Update(dt);
                }
                else
                {
                    // A fresh object is built from the form values rather than inserting the bound
                    // instance, leaving ID at the class default.
                    var dt = new PenerimaManfaat()
                    {
                        NOSPAJ = data.NOSPAJ,
                        NAMALENGKAP = data.NAMALENGKAP,
                        TEMPATLAHIR = data.TEMPATLAHIR,
                        TANGGALLAHIR = data.TANGGALLAHIR,
                        JENISKELAMIN = data.JENISKELAMIN,
                        HUBUNGAN = data.HUBUNGAN,
                        BAGIAN = data.BAGIAN
                    };
                    App.CARDatabase.Connection.Insert(dt);
                }

                (App.FormPendaftaran[1] as FormFormulirSPAJ).RefreshPage();

                // Closes only after the database write and the SPAJ page refresh have run.
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Field checks are an else-if chain, so at most one field alert appears. The count and
        /// total checks below still run after a field failure and may show a second alert.
        /// </summary>
        public async Task<bool> DataIsValid()
        {
            bool result = true;

            PenerimaManfaat data = this.BindingContext as PenerimaManfaat;

            if (string.IsNullOrEmpty(data.NAMALENGKAP))
            {
                await DisplayAlert("Penerima Manfaat", string.Format("{0} harus diisi!", "Nama Lengkap"), "Ok");
                result = false;
            }
            else if (string.IsNullOrEmpty(data.TEMPATLAHIR))
            {
                await DisplayAlert("Penerima Manfaat", string.Format("{0} harus diisi!", "Tempat Lahir"), "Ok");
                result = false;
            }
            else if (string.IsNullOrEmpty(data.TANGGALLAHIR))
            {
                await DisplayAlert("Penerima Manfaat", string.Format("{0} harus diisi!", "Tanggal Lahir"), "Ok");
                result = false;
            }
            else if (string.IsNullOrEmpty(data.HUBUNGAN))
            {
                await DisplayAlert("Penerima Manfaat", string.Format("{0} harus diisi!", "Hubungan Tertanggung"), "Ok");
                result = false;
            }
            else if (data.BAGIAN == 0)
            {
                await DisplayAlert("Penerima Manfaat", string.Format("{0} harus diisi!", "Besar Bagian (%)"), "Ok");
                result = false;
            }
            else if (data.BAGIAN > 100)
            {
                await DisplayAlert("Penerima Manfaat", "Besar Bagian (%) tidak boleh melebihi 100%", "Ok");
                result = false;
            }
            else if (data.BAGIAN < 0)
            {
                await DisplayAlert("Penerima Manfaat", "Besar Bagian (%) tidak boleh kurang dari 0%", "Ok");
                result = false;
            }

            int totalBagian = 0;

            var db = new Database();
            // Rows are selected by App.CurrentTableDaftar.NOSPAJ, not by the bound record's
            // NOSPAJ.
            var list = db.Connection.Table<PenerimaManfaat>().Where(p => p.NOSPAJ == App.CurrentTableDaftar.NOSPAJ).ToList();

            // With no stored rows, neither the count nor the total check runs; a lone share is
            // already capped at 100 by the field checks.
            if (list.Count > 0)
            {
                // At most five beneficiaries are allowed. With five stored, adding a new one is
                // rejected while editing one of them passes.
                if (list.Count > 5 || (data.ID == 0 && list.Count >= 5))
                {
                    await DisplayAlert("Penerima Manfaat", "Penerima besar manfaat maksimal hanya 5 orang", "Ok");
                    result = false;
                }
                else
                {
                    foreach (PenerimaManfaat item in list)
                    {
                        // The edited record's stored share is replaced by the form value. For
                        // example, with stored 40, 30 and 20, editing the 30 to 50 totals 110 and
                        // fails.
                        if (item.ID == data.ID)
                            totalBagian += data.BAGIAN;
                        else
                            totalBagian += item.BAGIAN;
                    }

                    // A new record's share is added on top. For example, 10 added to stored 40, 30
                    // and 20 reaches exactly 100 and passes.
                    if (data.ID == 0)
                        totalBagian += data.BAGIAN;

                    if (totalBagian > 100)
                    {
                        await DisplayAlert("Penerima Manfaat", "Total Besar Bagian (%) semua penerima manfaat tidak boleh lebih dari 100%", "Ok");
                        result = false;
                    }
                }
            }

            return result;
        }
    }
}
