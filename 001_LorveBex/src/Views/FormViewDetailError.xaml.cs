/*
 * Shows the pending-error details of the starter kit whose ID is App.CurrentIDStaterKit: its ID
 * with its VA number, the valid SPAJ number, the registrant's name from TableDaftar and
 * MESSAGE_PENDING. Everything is read once in the constructor, and the single toolbar item closes
 * the modal.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Utils.Tables;
using LorveBex.Models;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Plugin.Permissions;
namespace LorveBex.Views
{
    public partial class FormViewDetailError : ContentPage
    {
        public FormViewDetailError()
        {
            InitializeComponent();

            // With no matching kit the detail labels keep their initial text.
            var staterKit = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_STATERKIT == App.CurrentIDStaterKit).FirstOrDefault();

            this.lblDetailError.FontSize = App.RatioTextSize;
            this.lblDetailErrorCaption.FontSize = App.RatioTextSize;
            this.lblNamaLengkap.FontSize = App.RatioTextSize;
            this.lblNamaLengkapCaption.FontSize = App.RatioTextSize;
            this.lblNoID.FontSize = App.RatioTextSize;
            this.lblNoIDCaption.FontSize = App.RatioTextSize;
            this.lblNoSPAJ.FontSize = App.RatioTextSize;
            this.lblNoSPAJCaption.FontSize = App.RatioTextSize;



            if (staterKit != null)
            {
                this.lblNoID.Text = staterKit.ID_STATERKIT + " / " + staterKit.NO_VA;
                this.lblNoSPAJ.Text = staterKit.NO_SPAJ_VALID;
                // The ?. leaves the name null when no TableDaftar row belongs to this kit.
                this.lblNamaLengkap.Text = App.CARDatabase.Connection.Table<TableDaftar>().Where(p => p.IDSTATERKIT == staterKit.ID_STATERKIT).FirstOrDefault()?.NAMA;
                this.lblDetailError.Text = staterKit.MESSAGE_PENDING;
            }

            ToolbarItems.Add(new ToolbarItem() { Text = "Tutup", Order = ToolbarItemOrder.Primary });
            ToolbarItems[0].Clicked += FormViewDetailError_Clicked;
        }

        private void FormViewDetailError_Clicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so the handler returns before the modal is gone.
            this.Navigation.PopModalAsync();
        }
    }
}
