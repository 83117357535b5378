/*
 * Defines the list entry model and a page listing fixed guidance documents. The constructor hides
 * the navigation bar, adds a tap-to-close back control, fills DataSource with hard-coded entries
 * and binds it to the ListView, which draws each row with a ListPembinaanNasabah cell. Most
 * entries point to a single PDF, and one is a DETAIL group holding more PDF entries. The
 * constructor then starts getCek without awaiting it. getCek asks the User REST service whether
 * this login is still valid. On "0" it drops the current user and, unless the background service
 * is running, wipes local data and makes LogIn the root page.
 */
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LorveBex.Views
{
    /// <summary>
    /// One list entry. TIPE says how to read it: PDF entries name a file in PATH, and DETAIL
    /// entries also carry child entries in DETAIL. PAGE is set only on some entries, and always to
    /// the page that created them.
    /// </summary>
    public class DataPembinaanNasabah
    {
        public TipePembinaanNasabah TIPE { set; get; }
        public string JUDUL { set; get; }
        public string KETERANGAN { set; get; }
        public string PATH { set; get; }
        public string URL_VIDEO { set; get; }
        public bool AVAIABLE_VIDEO { set; get; }
        public Page PAGE { set; get; }
        public List<DataPembinaanNasabah> DETAIL { set; get; }
    }

    public partial class PembinaanNasabah : ContentPage
    {
        /// <summary>
        /// The list that is bound as ItemsSource. Refresh rebinds it after its contents change.
        /// </summary>
        public List<DataPembinaanNasabah> DataSource;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public PembinaanNasabah()
        {
            InitializeComponent();

            // The page draws its own header and back control in its layout, so the system bar and
            // back button are turned off.
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            // The header text scales with the device: App.PixelRatioTextSize times 20.
            lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

            layoutBack.IsVisible = true;

            btnBack.GestureRecognizers.Add(new TapGestureRecognizer((s, e) =>
            {
                // This page is meant to be shown modally. The pop is not awaited, so the tap
                // handler returns at once.
                Navigation.PopModalAsync();
            }));

            // Uneven rows let each cell take the height its title and description need.
            listPembinaanNasabah.HasUnevenRows = true;
            listPembinaanNasabah.SeparatorVisibility = SeparatorVisibility.Default;
            listPembinaanNasabah.SeparatorColor = Color.Silver;
            listPembinaanNasabah.ItemTemplate = new DataTemplate(typeof(ListPembinaanNasabah));
            listPembinaanNasabah.ItemSelected += ListPembinaanNasabah_ItemSelected;

            DataSource = new List<DataPembinaanNasabah>();

            

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Cara Menggunakan Layanan Wellario",
                KETERANGAN = "Cara Menggunakan Layanan Wellario",
                PATH = "BukuPanduanCS.pdf",
                TIPE = TipePembinaanNasabah.PDF,
                PAGE = this,
            });

            // A DETAIL entry keeps its own PATH and also holds four child PDF entries in DETAIL.
            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Form Auto Debet",
                KETERANGAN = "Download Formulir Auto Debet untuk Bank BCA, Mandiri, BRI, Kartu Kredit.",
                PATH = "cara_daftar.pdf",
                TIPE = TipePembinaanNasabah.DETAIL,
                DETAIL = new List<DataPembinaanNasabah>()
                {
                    new DataPembinaanNasabah()
                    {
                        JUDUL = "Formulir Auto Debet Bank BCA",
                        TIPE = TipePembinaanNasabah.PDF,
                        PATH = "bca.pdf"
                    },
                    
                    new DataPembinaanNasabah()
                    {
                        JUDUL = "Formulir Auto Debet Bank Mandiri",
                        TIPE = TipePembinaanNasabah.PDF,
                        PATH = "kuasa_mandiri.pdf"
                    },
                    new DataPembinaanNasabah()
                    {
                        JUDUL = "Formulir Auto Debet Kartu Kredit",
                        TIPE = TipePembinaanNasabah.PDF,
                        PATH = "DebitKartuKredit.pdf"
                    },
                    new DataPembinaanNasabah()
                    {
                        JUDUL = "Formulir Auto Debet Bank BRI",
                        TIPE = TipePembinaanNasabah.PDF,
                        PATH = "Format_Form_Kuasa_Auto_Debet_BRI_CAR.pdf"
                    },
                }
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Surat Pernyataan Lien Clause",
                KETERANGAN = "Surat Pernyataan Lien Clause.",
                PATH = "SURAT_PERNYATAAN_Lien_Clause-Rev.pdf",
                TIPE = TipePembinaanNasabah.PDF,
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Surat Pernyataan Pengecualian Hobi",
                KETERANGAN = "Surat Pernyataan Pengecualian Hobi.",
                PATH = "SURAT_PERNYATAAN_Pengecualian_Risiko_Hobi_Rev.pdf",
                TIPE = TipePembinaanNasabah.PDF,
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Surat Pernyataan Pengecualian Resiko Pekerjaan",
                KETERANGAN = "Surat Pernyataan Pengecualian Resiko Pekerjaan.",
                PATH = "SURAT_PERNYATAAN_Pengecualian_Risiko_Pekerjaan_Rev.pdf",
                TIPE = TipePembinaanNasabah.PDF,
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Tutorial Wellario Menu Sertifikasi AAJI",
                KETERANGAN = "Tutorial Wellario Menu Sertifikasi AAJI.",
                PATH = "TutorialWellarioMenuSertifikasiAAJI.pdf",
                TIPE = TipePembinaanNasabah.PDF,
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Tutorial Ujian AAJI",
                KETERANGAN = "Tutorial Ujian AAJI.",
                PATH = "SoalAAJITutorial201012.pdf",
                TIPE = TipePembinaanNasabah.PDF,
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Exam Center AAJI",
                KETERANGAN = "Exam Center AAJI.",
                PATH = "ExamCenterAAJI.pdf",
                TIPE = TipePembinaanNasabah.PDF,
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Alamat Exam Center AAJI",
                KETERANGAN = "Alamat Exam Center AAJI.",
                PATH = "AlamatExamCenterAAJI.pdf",
                TIPE = TipePembinaanNasabah.PDF,
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "Company Profile",
                KETERANGAN = "Company Profile Contoso",
                PATH = "CompanyProfile.pdf",
                TIPE = TipePembinaanNasabah.PDF,
                PAGE = this,
            });

            DataSource.Add(new DataPembinaanNasabah()
            {
                JUDUL = "ContosoLink Pro Mixed 3i-Networks",
                KETERANGAN = "ContosoLink Pro Mixed 3i-Networks.",
                PATH = "GalriDorProMixedselreNo.pdf",
                TIPE = TipePembinaanNasabah.PDF,
                PAGE = this,
            });

            // Bound only after every entry has been added.
            listPembinaanNasabah.ItemsSource = DataSource;

            // Not awaited, so the constructor returns while the check runs, and any alert or
            // navigation happens later.
            getCek();
        }

        public async Task getCek()
        {
            var res = new EAF.Utils.HttpRequest();
            // Sends the stored token and user id as a query string. The result is read with as, so
            // a non-string reply becomes null and, like any value other than "0", leads to no
            // action. App.CurrentUser must be non-null here, or this line throws.
            string status = await res.RequestJSONObject(EAF.Utils.HttpRequest.RESTServices.User, EAF.Utils.HttpRequest.METHOD.GET, @"ceklogin", string.Format("token={0}&userid={1}", App.CurrentUser.TOKEN, App.CurrentUser.USERID), typeof(string)) as string;

            // "0" is treated as a login already in use on another device.
            if (status == "0")
            {
                // The user is cleared before the alert is shown, so other code sees no current
                // user from this point on.
                App.Page = this;
                App.CurrentUser = null;

                // While the background service runs, the user only gets an alert asking them to
                // log out, and local data is kept.
                if (App.SERVICE_IS_RUNNING)
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan logout.", "OK");
                }
                else
                {
                    await DisplayAlert("Pesan", "User ini sudah digunakan di perangkat lain, silahkan login kembali.", "OK");
                    // Empties five local tables, overwrites user.json with an empty TOKEN and
                    // resets the in-memory starter-kit lists, so no stale login or data survives.
                    App.CARDatabase.Connection.DeleteAll<Users>();
                    App.CARDatabase.Connection.DeleteAll<TableDaftar>();
                    App.CARDatabase.Connection.DeleteAll<TableJaringan>();
                    App.CARDatabase.Connection.DeleteAll<TableStaterKit>();
                    App.CARDatabase.Connection.DeleteAll<TableTransaksiStaterKit>();
                    ServiceWellario.SaveFile(new Users()
                    {
                        TOKEN = ""
                    }, "user.json");
                    App.TABLE_STATERKIT = new List<TableStaterKit>();
                    App.TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();

                    LogIn log = new LogIn();
                    
                    // Runs on the UI thread. It inserts LogIn before the current root and then
                    // pops to the root, so LogIn becomes the only page left. This needs a
                    // non-empty NavigationStack.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.InsertPageBefore(log, Navigation.NavigationStack[0]);
                        Navigation.PopToRootAsync();
                    });
                }

                
            }
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the ListView rebuild its rows even though the
        /// same list instance is bound again.
        /// </summary>
        public void Refresh()
        {
            listPembinaanNasabah.ItemsSource = null;
            listPembinaanNasabah.ItemsSource = DataSource;
        }

        private void ListPembinaanNasabah_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection right away stops a tapped row from staying highlighted.
            // Setting it to null raises the event again with a null item, and that call just sets
            // null again, so it stops there.
            listPembinaanNasabah.SelectedItem = null;
        }


    }
}
