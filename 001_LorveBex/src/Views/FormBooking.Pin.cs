/*
 * Holds the booking form's access-code state: for an SFS user with the PIN flag on, InitDataPIN
 * warns which code is expected and resets the state if the warning is declined.
 */
using System;

namespace LorveBex.Views
{
    public partial class FormBooking : Xamarin.Forms.ContentPage
    {
        bool enablePin = false;
        protected Xamarin.Forms.ListView list;
        protected Controls.ExtendLabel lblIDStatekit;
        protected Xamarin.Forms.Entry txtNamaBooking;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public async void InitDataPIN()
        {
            if (App.CurrentUser.IsSFS && this.enablePin)
            {
                // DisplayAlert returns false when "Batal" is chosen; only then are the flag and
                // txtPIN cleared.
                if (!await DisplayAlert("Peringatan", "Kode akses yang anda masukkan adalah kode akses surat persetujuan, bukan kode akses agen yang tercantum di kartu marketing kit", "OK", "Batal"))
                {
                    this.enablePin = false;
                    this.txtPIN.Text = "";
                }
            }
        }
    }
}
