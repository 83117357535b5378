/*
 * Adds or edits one speaker row of a local event table, chosen by the status passed in. Status 1
 * or 3 loads the row matching the event id and the receiver id and later updates it in place,
 * while status 0 or 2 starts empty and inserts a new row. Saving checks that a speaker type was
 * picked, writes the row, then opens a fresh event form on App.PageHome. Status 0 or 1 returns to
 * the create-event form and status 2 or 3 to the edit-event form.
 */
using LorveBex.Controls;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public partial class PembicaraEvent : ContentPage
    {
        public PembicaraEvent(int status, string idevent, int idpenerima)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "");
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            
            // Each key equals its position, so the selected index doubles as the stored type code;
            // index 0 is a placeholder that saving rejects.
            cboJenisPembicara.ItemSource.Add(0, "Pilih");
            cboJenisPembicara.ItemSource.Add(1, "Internal");
            cboJenisPembicara.ItemSource.Add(2, "External");
            cboJenisPembicara.SelectedIndex = 0;
            cboJenisPembicara.ValueChanged += CboJenisPembicara_ValueChanged;
            

            this.lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;
            
            // Back only closes this modal page; nothing typed here is saved.
            this.layoutBack.IsVisible = true;
            var tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) => {
                Navigation.PopModalAsync();
            };
            btnBack.GestureRecognizers.Add(tapBack);
            
            this.btnSimpan.Clicked  += BtnSimpan_Clicked;

            this.STATUS = status;
            this.ideventasal = idevent;
            this.IDPENERIMA = idpenerima;
            this.txtIDEvent.Text = ideventasal;

            // The type is stored as the index in text form, so "2" reselects External when
            // editing.
            if (this.STATUS == 1 || this.STATUS == 3)
            {
                var agenEdit = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.IDEVENT == ideventasal && p.ID == IDPENERIMA).FirstOrDefault();
                this.cboJenisPembicara.SelectedIndex = Int32.Parse(agenEdit.JENISPEMBICARA);
                this.txtKodeAgenPembicara.Text = agenEdit.KODEAGENPEMBICARA;
                this.txtNamaPembicara.Text = agenEdit.NAMAPEMBICARA;

            }

            
        }

        /// <summary>
        /// These keep the constructor arguments so the save handler can repeat the same row lookup
        /// and pick the page to return to.
        /// </summary>
        public int STATUS;
        public string ideventasal;
        public int IDPENERIMA;

        private void CboJenisPembicara_ValueChanged(object sender, EventArgs e)
        {
           
        }

        private async void BtnSimpan_Clicked(object sender, EventArgs e)
        {
            // The wait dialog opens before validation and is hidden at the end of the handler, so
            // a rejected save also closes it.
            App.PageHome.ShowDialog("", "Harap tunggu sebentar");
            string ideventnow = ideventasal;
            // Index 0 is the "Pilih" placeholder, so nothing is written until Internal or External
            // is chosen.
            if (cboJenisPembicara.SelectedIndex == 0)
            {
                await DisplayAlert("Tambah Pembicara", "Jenis pembicara harus dipilih.", "ok");

            }
            else
            {
                if (this.STATUS == 1 || this.STATUS == 3)
                {

                    // Same event id and receiver id query as the constructor, so the row shown on
                    // load is the one overwritten.
                    var varEdit = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.IDEVENT == ideventasal && p.ID == IDPENERIMA).FirstOrDefault();

                    varEdit.JENISPEMBICARA = cboJenisPembicara.SelectedIndex.ToString();
                    varEdit.KODEAGENPEMBICARA = txtKodeAgenPembicara.Text;
                    varEdit.NAMAPEMBICARA = txtNamaPembicara.Text;

                    App.CARDatabase.Connection.Update(varEdit);
                }
                else
                {
                    // Only the event id, type and speaker fields are set here; the ID field is not
                    // assigned by this page.
                    var varsimpan = new DataPembicaraEventBaru
                    {
                        IDEVENT = txtIDEvent.Text,
                        JENISPEMBICARA = cboJenisPembicara.SelectedIndex.ToString(),
                        KODEAGENPEMBICARA = txtKodeAgenPembicara.Text,
                        NAMAPEMBICARA = txtNamaPembicara.Text
                    };
                    App.CARDatabase.Connection.Insert(varsimpan);
                    // App.index_pembicara rises by one for each speaker inserted here, and edits
                    // leave it unchanged.
                    App.index_pembicara = App.index_pembicara + 1;

                }
                var n = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Where(p => p.IDEVENT == ideventasal && p.ID == IDPENERIMA).FirstOrDefault();

                var newItem = App.CARDatabase.Connection.Table<DataPembicaraEventBaru>().Select(p => p).FirstOrDefault();

                // Statuses 0 and 1 came from the create flow, so a refreshed create form is pushed
                // as a new modal page.
                if (STATUS == 1 || STATUS == 0)
                {
                    var view = new FormCreateNewEvent();
                    view.RefreshPage();
                    await App.PageHome.Navigation.PushModalAsync(new NavigationPage(view));
                }
                

                // Statuses 2 and 3 came from the edit flow, which reopens the event held in
                // App.ideventtemp rather than this page's own event id.
                if (STATUS == 3 || STATUS == 2)
                {
                    var view = new FormEditEvent(App.ideventtemp, 1);
                    view.RefreshPage();
                    await App.PageHome.Navigation.PushModalAsync(new NavigationPage(view));
                    
                }
            }
            App.PageHome.HideDialog();
        }
    }
}
