/*
 * Shows the user's marketing kits as a checkable list, counts the checked ones, and transfers them
 * to another member's ID. The page keeps the shared state: DataSource holds the list rows, and the
 * static CurrentPage lets row cells call HitTotal whenever a checkbox changes. Typing a
 * destination ID looks up the member's name over HTTP. The name is cached in NamaIDTujuan so that
 * edits to the name field are reverted. Submitting checks the inputs, builds a confirmation text,
 * validates the ID again, and posts the checked IDs. On success the matching local TableStaterKit
 * rows are marked as transferred. DataSource must be set before InitData or HitTotal run, because
 * both enumerate it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
	[XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class FormTransferStaterKit : ContentPage
	{
		/// <summary>
		/// Set by the constructor, so it refers to the most recently constructed page. Row cells
		/// reach HitTotal through it, which means a page must exist before any cell's checkbox
		/// changes.
		/// </summary>
		public static FormTransferStaterKit CurrentPage=null;
		IEnumerable<ViewListStaterKit> DataSource;
        protected override void OnAppearing()
        {
            base.OnAppearing();
          
        }
        /// <summary>
        /// Group header cell that shows the group's GROUPTITLE in white text on a coloured
        /// full-width bar.
        /// </summary>
        public class StaterKitListGroupCell : ViewCell
        {
            public StaterKitListGroupCell()
            {
                var lbl = new ExtendLabel { FontSize = App.RatioTextSize, TextColor = Color.White };
                lbl.SetBinding(Label.TextProperty, "GROUPTITLE");

                var chk = new StackLayout { Spacing = 0, Padding = new Thickness(15, 5, 10, 5), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { lbl }, BackgroundColor=Color.FromHex("#11C0EC")};

                this.View = chk;
            }

            private void Chk_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // The handler sets every item in the bound StaterKitGroup to the header checkbox's
                // state, so toggling a header would check or uncheck the whole group.
                if (e.PropertyName == "Checked")
                {
                    var Chk = (EntryFieldCheckBox)sender;
                    var Grp = (StaterKitGroup)BindingContext;

                    for (var a = 0; a < Grp.Count; a++)
                    {
                        Grp[a].CHECKED = Chk.Checked;
                    }
                }
            }
        }
        /// <summary>
        /// Response shape deserialized from the transfer endpoint. Status picks the success or
        /// failure branch, and Message is shown to the user when Status is false.
        /// </summary>
        public class ResponseTransferStaterKit
        {
            public bool Status { get; set; }
            public string Message { get; set; }
            public ResponseTransferStaterKit()
            {

            }
        }
        /// <summary>
        /// Row cell for one kit: a checkbox bound to CHECKED, the kit label beside it, and a hidden
        /// status label.
        /// </summary>
        public class StaterKitTransferListViewCell : ViewCell
        {
            EntryFieldCheckBox chk;
            public StaterKitTransferListViewCell()
            {
                var bind = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };

                chk = new EntryFieldCheckBox { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                chk.SetBinding(EntryFieldCheckBox.CheckedProperty, "CHECKED");
                chk.ValueChanged += Chk_ValueChanged;
                chk.PropertyChanged += Chk_PropertyChanged;

                bind.Children.Add(chk);

                var lblTitle = new ExtendLabel { FontSize = App.RatioTextSize, TextColor = Color.Black };
                lblTitle.SetBinding(Label.TextProperty, "LBL_ID_STATERKIT");

                var lblAlamat = new ExtendLabel { FontSize = App.RatioTextSize, TextColor = Color.Gray };
                lblAlamat.SetBinding(Label.TextProperty, "ALAMAT");

                var lblTransferCompleted = new ExtendLabel { FontSize = App.RatioTextSize, TextColor = Color.Gray };
                lblTransferCompleted.SetBinding(Label.TextProperty, "LBL_ID_SPAJ");

                var lblStatus = new ExtendLabel { FontSize = App.RatioTextSize, TextColor = Color.Black, IsVisible=false };
                lblStatus.SetBinding(Label.TextProperty, "STATUS");

                // One shared recognizer is attached to the labels, so tapping any of them toggles
                // the row's checkbox through Tap_Tapped.
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += Tap_Tapped;

                lblTransferCompleted.GestureRecognizers.Add(tapGesture);
                lblTitle.GestureRecognizers.Add(tapGesture);
                lblAlamat.GestureRecognizers.Add(tapGesture);

                var chklbl = new StackLayout { Padding=new Thickness(10,0,0,0),Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { lblTitle, lblStatus } };
                 
                var stackCheck = new StackLayout { Spacing = 0, Padding = new Thickness(10, 5, 10, 5), Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children = { bind, chklbl } };
                this.View = stackCheck;
                Tapped += (sender, e) => {}; 
            }

            private void Tap_Tapped(object sender, EventArgs e)
            {
                chk.Checked = !chk.Checked;
            }
            /// <summary>
            /// Any change to the checkbox recounts the page total through the static CurrentPage.
            /// </summary>
            private void Chk_ValueChanged(object sender, EventArgs e)
            {
                FormTransferStaterKit.CurrentPage.HitTotal();
            }

            private void Chk_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == "CheckedProperty")
                {
                    View.BackgroundColor = Color.Transparent;
                }
            }
        }

        /// <summary>
        /// Rebuilt on each transfer attempt; it holds the IDs of the checked kits that were found
        /// in the local table, and this is the list sent to the server.
        /// </summary>
        List<string> TransferKit = new List<string>();
        /// <summary>
        /// Holds the last name returned by the member lookup. The name field accepts only this
        /// value.
        /// </summary>
        string NamaIDTujuan = "";
        public FormTransferStaterKit()
        {
            InitializeComponent();
          
            listView.ItemSelected += ListView_ItemSelected;
            listView.PropertyChanged += ListView_PropertyChanged;
           
            btnTransfer.Clicked += BtnTransfer_Clicked;
            
            // The toolbar Submit item is the first toolbar entry, and its handler runs the same
            // code as the Transfer button.
            this.ToolbarItems.Add(new ToolbarItem { Text = "Submit", Order = ToolbarItemOrder.Primary });
            this.ToolbarItems[0].Clicked += FormTransferStaterKit_Clicked;
            txtNoIDTujuan.FontSize = App.PixelRatioTextSize* 20;
            btnTransfer.FontSize = App.PixelRatioTextSize * 20;
            lblTotalTransferCaption.FontSize = App.PixelRatioTextSize * 20;
            lblTotalTransfer.FontSize = App.PixelRatioTextSize * 20 ;
            lblPilih.FontSize = App.PixelRatioTextSize * 20 ;
            lblNoStok.FontSize = App.PixelRatioTextSize * 20 ;
            txtNamaAnggota.FontSize = App.PixelRatioTextSize * 20;

            txtNoIDTujuan.TextChanged += TxtNoIDTujuan_TextChanged;
            txtNamaAnggota.TextChanged += TxtNamaAnggota_TextChanged;
            
            lblPilih.TextColor = Color.White;
            lblTotalTransferCaption.TextColor = Color.White;
            lblTotalTransfer.TextColor = Color.White;

            CurrentPage = this;
        }

        /// <summary>
        /// Makes the name field effectively read-only: any edit that differs from the cached lookup
        /// result is immediately replaced by it.
        /// </summary>
        private void TxtNamaAnggota_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (NamaIDTujuan != txtNamaAnggota.Text)
            {
                txtNamaAnggota.Text = NamaIDTujuan;
            }
        }

        /// <summary>
        /// Every text change starts its own lookup. The cache is updated before the name field is
        /// written, so the revert handler above accepts the new value instead of undoing it.
        /// </summary>
        private async void TxtNoIDTujuan_TextChanged(object sender, TextChangedEventArgs e)
        {
            var Nama = await GetNama(txtNoIDTujuan.Text);
            NamaIDTujuan = Nama;
           
            if (txtNoIDTujuan.Text=="")
            {
                txtNamaAnggota.Text = "";
            }
            else
            {
                txtNamaAnggota.Text = Nama;
            }
        }
        /// <summary>
        /// Returns the member's NamaAgen when the validation call returns a response with Status
        /// true. Returns an empty string when the response is null or Status is false.
        /// </summary>
        async Task<string> GetNama(string Kode)
        {
            var http = new HttpRequest();
            var checkUser = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Valid", $"Token={App.CurrentUser.TOKEN}&UserId={Kode}", typeof(BindingLoginViewModel)) as BindingLoginViewModel;
            if (checkUser != null && checkUser.Status == true)
            {
                return checkUser.Result.NamaAgen;
            }
            return "";
        }
        private void FormTransferStaterKit_Clicked(object sender, EventArgs e)
        {
            BtnTransfer_Clicked(btnTransfer, e);
        }

        /// <summary>
        /// Recounts the total when a property named "CHECKED" is raised on the page itself.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "CHECKED")
            {
                HitTotal();
            }
        }

        /// <summary>
        /// Any property change on the list view triggers a recount, so the total follows list
        /// updates.
        /// </summary>
        private void ListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			HitTotal();
		}

		/// <summary>
		/// Counts DataSource rows whose CHECKED is true and shows the count. BtnTransfer_Clicked
		/// reads this label to detect that nothing is selected.
		/// </summary>
		public void HitTotal()
		{
			var Total = DataSource.Count(q => q.CHECKED == true);
			lblTotalTransfer.Text = Total.ToString();
		}

        /// <summary>
        /// Clears the selection so rows never stay highlighted. Setting it to null raises the event
        /// again with a null item, and the null check stops that from looping.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                listView.SelectedItem = null;
            }
		}
        /// <summary>
        /// Installs the row template and then shows either the empty-stock panel or the list,
        /// depending on whether DataSource has any rows.
        /// </summary>
        public void InitData()
        {
            listView.HasUnevenRows = true;
            this.listView.ItemTemplate = new DataTemplate(typeof(FormTransferStaterKit.StaterKitTransferListViewCell));
            listView.EndRefresh();

            PanelNoStok.IsVisible = true;
            listView.IsVisible = false;
            var DataCount = DataSource.Count();
            if (DataCount > 0)
            {
                PanelNoStok.IsVisible = false;
                listView.IsVisible = true;
            }
        }
        async private void BtnTransfer_Clicked(object sender, EventArgs e)
        {
            // Normalises a null entry to an empty string so the Trim calls below cannot throw.
            if (txtNoIDTujuan.Text == null)
            {
                txtNoIDTujuan.Text = "";
            }

            if (txtNoIDTujuan.Text.Trim() == "")
            {
				await DisplayAlert("Transfer Marketing Kit", "No. ID Anggota (Tujuan) harus diisi.", "Ok");
				return;
			}

            // Relies on HitTotal having written the count. A label showing "0" means no kit is
            // checked.
            if (lblTotalTransfer.Text == "0")
            {
                await DisplayAlert("Transfer Marketing Kit", "Belum ada ID Marketing Kit yang pilih.", "Ok");
				return;
			}


			// Kits is the human-readable list for the confirmation text, and Total counts the kits
			// found in the local table. Example with 17 found kits: IDs 1–15 are joined with ", ".
			// The 16th adds ", " plus " ..., " and its ID. The 17th adds only the separator,
			// because isArray is already true.
			var Kits = "";
			var Total = 0;
			var isArray = false;

			TransferKit = new List<string>();
            foreach (var staterKit in DataSource.Where(p => p.CHECKED))
            {
				// A checked row is included only if its ID exists in the local TableStaterKit
				// table. Rows without a local record are left out of both the text and
				// TransferKit.
				var queryStaterKit = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_STATERKIT == staterKit.ID_STATERKIT).FirstOrDefault();
				if (queryStaterKit != null)
				{
					if (Kits != "")
					{
						Kits += ", ";
					}

					Total += 1;
					if (Total > 15)
					{
						if (isArray == false)
						{
							isArray = true;
							Kits += " ..., " + queryStaterKit.ID_STATERKIT;
						}
					}
					else
					{
						Kits += queryStaterKit.ID_STATERKIT;
					}

                    TransferKit.Add(staterKit.ID_STATERKIT);
				}
			}
            var result = await DisplayAlert("Transfer Marketing Kit", "Apakah anda yakin akan transfer No. ID Marketing Kit : " + Kits + " ke No. ID Anggota (Tujuan) " + txtNoIDTujuan.Text.Trim() + "?", "Ok", "Cancel");
            if (result)
            {
                // The wait dialog is hidden again after every branch of the confirmed path. If the
                // transfer response is null, a failure message is shown and the list is restored.
                App.PageHome.ShowDialog("", "Harap tunggu sebentar");

				// While the request runs, the list is hidden and the progress indicator is shown.
				// The panel stays visible with its no-stock label hidden.
				PanelNoStok.IsVisible = true;
				lblNoStok.IsVisible = false;
				listView.IsVisible = false;
				ProgressIndicator.IsVisible = true;

                var http = new HttpRequest();

				// The destination ID is validated again at submit time instead of relying on the
				// name lookup made while typing.
				var checkUser = await http.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "Valid", $"Token={App.CurrentUser.TOKEN}&UserId={txtNoIDTujuan.Text.Trim()}", typeof(BindingLoginViewModel)) as BindingLoginViewModel;
                if (checkUser != null)
                {
                    if (checkUser.Status == true)
                    {
                        // The payload is the JSON array of kit IDs, encoded as UTF-8 and then
                        // Base64. For example, ["A1","B2"] is sent as the Base64 of that JSON text
                        // in the Data form field.
                        var Arrkit = Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(TransferKit)));
                        HttpContent frmContent = new FormUrlEncodedContent(new List<KeyValuePair<string, string>> {
                                        new KeyValuePair<string, string>("UserId", txtNoIDTujuan.Text.Trim()),
                                        new KeyValuePair<string, string>("Token", App.CurrentUser.TOKEN),
                                        new KeyValuePair<string, string>("Data", Arrkit)
                                    });


                        var resultTransfer = await http.RequestJSONObject(HttpRequest.RESTServices.User, "Transfer", frmContent, typeof(ResponseTransferStaterKit)) as ResponseTransferStaterKit;
                        if (resultTransfer != null)
                        {
                            if (resultTransfer.Status == true)
                            {
                                // After the server accepts, each checked row's local record gets
                                // the destination name and ID and STATUS 6, and is written back
                                // with Update.
                                foreach (var staterKit in DataSource.Where(p => p.CHECKED))
                                {
                                    var queryStaterKit = App.CARDatabase.Connection.Table<TableStaterKit>().Where(p => p.ID_STATERKIT == staterKit.ID_STATERKIT).FirstOrDefault();
                                    if (queryStaterKit != null)
                                    {
                                        queryStaterKit.NAMA_TRANSFER = txtNamaAnggota.Text;
                                        queryStaterKit.ID_TUJUAN_TRANSFER = txtNoIDTujuan.Text;
                                        queryStaterKit.STATUS = 6;
                                        App.CARDatabase.Connection.Update(queryStaterKit);
                                    }
                                }

                                // Flags at app level that the kit totals need recounting.
                                App.CHECK_TOTAL_STATERKIT = true;
                                await DisplayAlert("Transfer Marketing Kit", "Transfer ID Marketing Kit berhasil.", "Ok");
                                txtNoIDTujuan.Text = "";
                                txtNamaAnggota.Text = "";
                                PanelNoStok.IsVisible = false;
                                listView.IsVisible = true;
                                ProgressIndicator.IsVisible = false;
                                lblNoStok.IsVisible = true;
                                InitData();
                            }
                            else
                            {
                                await DisplayAlert("Transfer Marketing Kit", resultTransfer.Message, "Ok");
                                PanelNoStok.IsVisible = false;
                                listView.IsVisible = true;
                                ProgressIndicator.IsVisible = false;
                                lblNoStok.IsVisible = true;
                                InitData();
                            }
                        }
                        else
                        {
                            await DisplayAlert("Transfer Marketing Kit", "Transfer ID Marketing Kit gagal.", "Ok");
                            PanelNoStok.IsVisible = false;
                            listView.IsVisible = true;
                            ProgressIndicator.IsVisible = false;
                            lblNoStok.IsVisible = true;
                            InitData();
                        }
                    }
                    else
                    {
                        // A Status of false and a null response both give the same "not found"
                        // message. After either message, the views are restored and InitData
                        // chooses between the list and the empty panel.
                        await DisplayAlert("Transfer Marketing Kit", "No. ID Anggota (Tujuan) tidak ditemukan.", "Ok");
                        PanelNoStok.IsVisible = false;
                        listView.IsVisible = true;
                        ProgressIndicator.IsVisible = false;
                        lblNoStok.IsVisible = true;
                        InitData();
                    }
                }
                else
                {
                    await DisplayAlert("Transfer Marketing Kit", "No. ID Anggota (Tujuan) tidak ditemukan.", "Ok");
                    PanelNoStok.IsVisible = false;
                    listView.IsVisible = true;
                    ProgressIndicator.IsVisible = false;
                    lblNoStok.IsVisible = true;
                    InitData();
                }
               
                App.PageHome.HideDialog();
                http = null;
            }
        }
    }
}
