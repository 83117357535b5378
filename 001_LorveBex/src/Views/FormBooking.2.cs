using System;

namespace LorveBex.Views
{
    /// <summary>
    /// Booking confirmation page. It is shown modally for a stock kit, with its BindingContext set
    /// to that kit's TableStaterKit row.
    /// </summary>
    public class FormBooking : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Starts false and is never set to true here, so InitDataPIN does nothing unless this flag
        /// is enabled.
        /// </summary>
        bool enablePin = false;
        protected Xamarin.Forms.ListView list;
        protected Controls.ExtendLabel lblIDStatekit;
        protected Xamarin.Forms.Entry txtNamaBooking;
        protected Controls.ExtendEntry txtPIN;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Only SFS users with the PIN enabled see this warning; if they choose Batal, the PIN is
        /// disabled again and the field is cleared.
        /// </summary>
        public async void InitDataPIN()
        {
            if (App.CurrentUser.IsSFS && this.enablePin)
            {
                if (!await DisplayAlert("Peringatan", "Kode akses yang anda masukkan adalah kode akses surat persetujuan, bukan kode akses agen yang tercantum di kartu marketing kit", "OK", "Batal"))
                {
                    this.enablePin = false;
                    this.txtPIN.Text = "";
                }
            }
        }

        public FormBooking()
        {
          var  coltbl_staterkit_ID_STATERKIT = new Controls.ExtendLabel
            {
                FontSize = App.RatioTextSize
            };
            coltbl_staterkit_ID_STATERKIT.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("ID_STATERKIT"));



            var lblInstruction = new Xamarin.Forms.Label()
            {
                VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                FontSize = App.RatioTextSize,
                Text = "Silakan masukkan Nama Pemesan",
                TextColor = Xamarin.Forms.Color.Black
            };

            var frmLblIDStatekit = new Xamarin.Forms.Frame
            {
                Padding = new Xamarin.Forms.Thickness(0),
                BackgroundColor = Xamarin.Forms.Color.White,
                Content = new Xamarin.Forms.StackLayout
                {
                    Children =
                    {
                        lblInstruction,
                        coltbl_staterkit_ID_STATERKIT
                    }
                },
                OutlineColor = Xamarin.Forms.Color.Transparent
            };

            this.lblIDStatekit = new Controls.ExtendLabel
            {
                VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black
            };

            this.lblIDStatekit.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("ID_STATERKIT"));

            this.txtNamaBooking = new Controls.ExtendEntry
            {
                FontSize = App.RatioTextSize
            };


            var lblNamaBooking = new Xamarin.Forms.Label()
            {
                Text = "Nama Pemesan",
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black
            };

            Xamarin.Forms.Frame frmNamaBooking = new Xamarin.Forms.Frame
            {
                Padding = new Xamarin.Forms.Thickness(0),
                BackgroundColor = Xamarin.Forms.Color.White,
                Content = new Xamarin.Forms.StackLayout
                {
                    Children = {
                        lblNamaBooking,
                        this.txtNamaBooking
                    }
                },
                OutlineColor = Xamarin.Forms.Color.Transparent
            };
            this.txtPIN = new Controls.ExtendEntry
            {
                FontSize = App.RatioTextSize,
                IsPassword = true
            };
            var lblLongPIN = new Xamarin.Forms.Label()
            {
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                Text = "Kode Akses Kartu Marketing Kit",
                FontSize = App.RatioTextSize,
                TextColor = Xamarin.Forms.Color.Black
            };
            Xamarin.Forms.Frame frmPIN = new Xamarin.Forms.Frame
            {
                Padding = new Xamarin.Forms.Thickness(0),
                BackgroundColor = Xamarin.Forms.Color.White,
                Content = new Xamarin.Forms.StackLayout
                {
                    Children = {
                        lblLongPIN,
                        this.txtPIN
                    }
                },
                OutlineColor = Xamarin.Forms.Color.Transparent
            };
            this.list = new Xamarin.Forms.ListView
            {
                RowHeight = (int)((App.RatioTextSize * 38) + 12),
                ItemTemplate = new Xamarin.Forms.DataTemplate(typeof(StaterKitListViewCell)),
                Header = frmLblIDStatekit,
                Footer = new Xamarin.Forms.StackLayout
                {
                    Children = {
                        frmNamaBooking,
                        frmPIN
                    }
                },
                VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
            };

            this.list.ItemSelected += (object sender, Xamarin.Forms.SelectedItemChangedEventArgs e) =>
            {
                // Clearing the selection stops a row from staying highlighted; rows here carry no
                // action of their own.
                this.list.SelectedItem = null;
            };
            this.Title = "Konfirmasi Booking";
            this.ToolbarItems.Add(new Xamarin.Forms.ToolbarItem
            {
                Icon = "back.png",
                Command = new Xamarin.Forms.Command(async (e) => await this.Navigation.PopModalAsync())
            });
            this.Content = this.list;
        }
    }
}
