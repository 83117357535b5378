/*
 * Binds the registration's policyholder, insured and beneficiary controls to a TableDaftar through
 * field-name strings. It either lets the agent edit them or, when built with isApproval, locks
 * them and adds Approve and Reject toolbar items. Whenever BindingContext changes, RefreshPage
 * sets the insured section's visibility from POLISSAMADENGANTERTANGGUNG and rebuilds the
 * beneficiary list from the model's PENERIMA_MANFAAT rows. Approve posts the registration's
 * IDSTATERKIT, then refreshes FrmApproveAAJI and closes itself. Reject hands the same model and
 * this page to RejectAAJI, which closes it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using EAF.Utils;
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;

namespace LorveBex.Views
{
    /// <summary>
    /// Tab 2 of the registration (App.FormPendaftaran[1]): the policyholder (POLIS*) and insured
    /// (TERTANGGUNG*) fields of the TableDaftar in BindingContext, and the beneficiaries
    /// (PenerimaManfaat rows of its NOSPAJ). With isApproval the same data is shown read-only to
    /// the leader, who approves it (User/SubmitApproval) or rejects it (RejectAAJI).
    /// </summary>
    public partial class FormFormulirSPAJ : ContentPage
    {
        /// <summary>
        /// Page to refresh after a successful approve; it may stay null, since Approve calls it
        /// through ?. and Reject passes it on as is.
        /// </summary>
        public FormApprovalAAJI FrmApproveAAJI { get; set; }
        /// <summary>
        /// Not read here; Reject only hands it on to RejectAAJI.
        /// </summary>
        public List<StaterKitApproveGroup> DataSourceApproval { get; set; }
        public bool IsApprovalAAJI { get; set; }

        /// <summary>
        /// Set once by the constructor. When true, the fields are locked and the toolbar items are
        /// added. It also keeps OnAppearing from binding App.CurrentTableDaftar, so in that mode
        /// the caller must set BindingContext.
        /// </summary>
        private readonly bool isApproval;

        /// <summary>
        /// The parameterless form builds the editable tab.
        /// </summary>
        public FormFormulirSPAJ() : this(false)
        {
        }

        public FormFormulirSPAJ(bool isApproval)
        {
            InitializeComponent();
            this.isApproval = isApproval;

            // Both gender combos get the same two entries, keyed 0 and 1.
            cboPolisJK.ItemSource.Add(0, "Laki-Laki");
            cboPolisJK.ItemSource.Add(1, "Perempuan");
            cboTertanggungJK.ItemSource.Add(0, "Laki-Laki");
            cboTertanggungJK.ItemSource.Add(1, "Perempuan");

            // Each string names the TableDaftar property the control edits; they are plain
            // strings, so a renamed property is not caught by the compiler.
            txtPolisNama.FieldBinding = "POLISNAMA";
            txtPolisTmptLahir.FieldBinding = "POLISTMPTLAHIR";
            txtPolisTglLahir.FieldBinding = "POLISTGLLAHIR";
            cboPolisJK.FieldBinding = "POLISJK";
            txtPolisNoIdentitas.FieldBinding = "POLISNOIDENTITAS";
            txtPolisAlamat.FieldBinding = "POLISALAMAT";
            txtPolisNoHP.FieldBinding = "POLISNOHP";
            txtPolisEmail.FieldBinding = "POLISEMAIL";
            chkPolisSamaTertanggung.Text = "Calon Tertanggung sama dengan Calon Pemegang Polis";
            chkPolisSamaTertanggung.FieldBinding = "POLISSAMADENGANTERTANGGUNG";
            // Checking the box hides the insured section at once; RefreshPage applies the same
            // rule from the model when the context changes, so the two must stay in step.
            chkPolisSamaTertanggung.ValueChanged += (s, e) => layoutTertanggung.IsVisible = !(bool)chkPolisSamaTertanggung.GetValue(EntryFieldCheckBox.CheckedProperty);
            txtTertanggungNama.FieldBinding = "TERTANGGUNGNAMA";
            txtTertanggungTmptLahir.FieldBinding = "TERTANGGUNGTMPTLAHIR";
            txtTertanggungTglLahir.FieldBinding = "TERTANGGUNGTGLLAHIR";
            cboTertanggungJK.FieldBinding = "TERTANGGUNGJK";
            txtTertanggungNoIdentitas.FieldBinding = "TERTANGGUNGNOIDENTITAS";
            txtTertanggungAlamat.FieldBinding = "TERTANGGUNGALAMAT";
            txtTertanggungNoHP.FieldBinding = "TERTANGGUNGNOHP";
            txtTertanggungEmail.FieldBinding = "TERTANGGUNGEMAIL";

            foreach (var label in new[] { lblPolisNama, lblPolisTmptLahir, lblPolisTglLahir, lblPolisJK, lblPolisNoIdentitas, lblPolisAlamat, lblPolisNoHP, lblPolisEmail,
                lblTertanggungNama, lblTertanggungTmptLahir, lblTertanggungTglLahir, lblTertanggungJK, lblTertanggungNoIdentitas, lblTertanggungAlamat, lblTertanggungNoHP, lblTertanggungEmail })
                label.FontSize = App.RatioTextSize;
            // Section headings scale with PixelRatioTextSize, so a ratio of 1.5 gives 1.5 × 18 =
            // 27; the field labels use RatioTextSize as is.
            lblPemegangPolis.FontSize = App.PixelRatioTextSize * 18;
            lblTertanggung.FontSize = App.PixelRatioTextSize * 18;
            lblPenerimaManfaat.FontSize = App.PixelRatioTextSize * 18;
            btnTambahPenerimaManfaat.FontSize = App.RatioTextSize;

            // Each beneficiary row is drawn by a new PenerimaManfaatViewCell bound to one
            // ViewPenerimaManfaat.
            listPenerimaManfaat.ItemTemplate = new DataTemplate(typeof(PenerimaManfaatViewCell));
            btnTambahPenerimaManfaat.Clicked += BtnTambahPenerimaManfaat_Clicked;

            if (isApproval)
            {
                foreach (var text in new[] { txtPolisNama, txtPolisTmptLahir, txtPolisNoIdentitas, txtPolisAlamat, txtPolisNoHP, txtPolisEmail,
                    txtTertanggungNama, txtTertanggungTmptLahir, txtTertanggungNoIdentitas, txtTertanggungAlamat, txtTertanggungNoHP, txtTertanggungEmail })
                    text.Enabled = false;
                txtPolisTglLahir.Enabled = false;
                txtTertanggungTglLahir.Enabled = false;
                cboPolisJK.Enabled = false;
                cboTertanggungJK.Enabled = false;
                chkPolisSamaTertanggung.IsEnabled = false;
                btnTambahPenerimaManfaat.IsVisible = false;
                // With the list disabled and the add button hidden, the beneficiaries are
                // read-only too.
                listPenerimaManfaat.IsEnabled = false;

                Title = "Approval SPAJ";
                ToolbarItems.Add(new ToolbarItem { Text = "Approve", Order = ToolbarItemOrder.Primary, Command = new Command(Approve) });
                ToolbarItems.Add(new ToolbarItem { Text = "Reject", Order = ToolbarItemOrder.Primary, Command = new Command(Reject) });
            }
        }

        /// <summary>
        /// The context is only filled while still empty, so on later appearances the page keeps the
        /// model it already has; a new App.CurrentTableDaftar is picked up only by setting
        /// BindingContext directly.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // As a tab of the registration the page shares the registration being edited.
            if (BindingContext == null && !isApproval)
                BindingContext = App.CurrentTableDaftar;
        }

        /// <summary>
        /// Every context change, including the first one made in OnAppearing, redraws the insured
        /// section and the beneficiary list.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            RefreshPage();
        }

        public void RefreshPage()
        {
            var model = BindingContext as TableDaftar;
            // With no model the insured section stays visible; otherwise it is hidden when the
            // policyholder is also the insured.
            layoutTertanggung.IsVisible = model == null || !model.POLISSAMADENGANTERTANGGUNG;
            RefreshListPenerimaManfaat();
        }

        public void RefreshListPenerimaManfaat()
        {
            var model = BindingContext as TableDaftar;
            // No model clears the list rather than keeping the rows of an earlier registration.
            if (model == null)
            {
                listPenerimaManfaat.ItemsSource = null;
                return;
            }
            // Copies each row into a ViewPenerimaManfaat and takes a List snapshot, which the
            // ListView does not watch; a beneficiary added later shows only after this method runs
            // again.
            listPenerimaManfaat.ItemsSource = model.PENERIMA_MANFAAT.Select(p => new ViewPenerimaManfaat
            {
                ID = p.ID,
                NOSPAJ = p.NOSPAJ,
                NAMALENGKAP = p.NAMALENGKAP,
                TEMPATLAHIR = p.TEMPATLAHIR,
                TANGGALLAHIR = p.TANGGALLAHIR,
                JENISKELAMIN = p.JENISKELAMIN,
                HUBUNGAN = p.HUBUNGAN,
                HUBUNGAN_CODE = p.HUBUNGAN_CODE,
                BAGIAN = p.BAGIAN
            }).ToList();
        }

        /// <summary>
        /// Closes the approval page; RejectAAJI calls it after a reject.
        /// </summary>
        public void CloseSPAJ()
        {
            // The pop is not awaited, so the caller goes on while the page is still closing.
            Navigation.PopModalAsync();
        }

        private async void BtnTambahPenerimaManfaat_Clicked(object sender, EventArgs e)
        {
            var model = BindingContext as TableDaftar;
            if (model == null)
                return;
            // The new beneficiary starts with only the registration's NOSPAJ, which ties it to
            // this registration; nothing here refreshes the list when that modal closes.
            var pageForm = new FormFormulirPenerimaManfaat
            {
                Title = "Penerima Manfaat",
                BindingContext = new PenerimaManfaat { NOSPAJ = model.NOSPAJ }
            };
            await Navigation.PushModalAsync(new NavigationPage(pageForm));
        }

        private async void Approve()
        {
            var model = BindingContext as TableDaftar;
            // Nothing is sent when no model is bound or the leader cancels the confirmation.
            if (model == null || !await DisplayAlert("Approval SPAJ", "Anda yakin untuk approve SPAJ ini ?", "Ok", "Cancel"))
                return;

            // Data is a JSON array even for one registration, so an IDSTATERKIT of 12 is sent as
            // ["12"].
            var content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                new KeyValuePair<string, string>("Data", JsonConvert.SerializeObject(new List<string> { model.IDSTATERKIT }))
            });
            var res = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, "SubmitApproval", content, typeof(BindingViewModel)) as BindingViewModel;
            // A null answer and a false Status both end in the same failure alert, and the page
            // stays open.
            if (res != null && res.Status)
            {
                await DisplayAlert("Approval SPAJ", "Approve SPAJ berhasil.", "Ok");
                // The approval list reloads through a direct call to its refresh handler, with a
                // null sender, before this page closes.
                FrmApproveAAJI?.BtnRefresh_Clicked(null, new EventArgs());
                CloseSPAJ();
            }
            else
            {
                await DisplayAlert("Approval SPAJ", "Approve SPAJ tidak berhasil.", "Ok");
            }
        }

        private async void Reject()
        {
            // RejectAAJI gets the same model object, the approval page to refresh and this page,
            // which it closes through CloseSPAJ after a reject.
            var page = new RejectAAJI
            {
                Title = "Reject SPAJ",
                BindingContext = BindingContext,
                FormApprove = FrmApproveAAJI,
                FormSPAJ = this,
                DataSourceApproval = DataSourceApproval
            };
            await Navigation.PushModalAsync(new NavigationPage(page));
        }
    }
}
