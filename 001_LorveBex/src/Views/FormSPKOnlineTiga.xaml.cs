/*
 * Shows the opening articles of the agency agreement in a web view and records that the user
 * accepts this part. The constructor sets up the page, loads fixed HTML and starts cek, which
 * reads the stored acceptance for part 3 into chk1. On submit, a ticked chk1 sends bagian 3 to the
 * server. Only a reply of "1" pushes FormSPKOnlineEmpat modally over App.PageHome. The 3 in
 * setuju_3 and the 3 sent as bagian must stay in step.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EAF.Utils;


namespace LorveBex.Views{
	public partial class FormSPKOnlineTiga : ContentPage{
		public string judul;
		public FormSPKOnlineTiga(){
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, "");
			// The back button and the navigation bar are both turned off, so btnBack below is the
			// visible route back.
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);

			// The header size scales with the device text ratio: a ratio of 2 turns the base of 20
			// into 40.
			lblHeaderMenu.FontSize = App.PixelRatioTextSize * 20;

			layoutBack.IsVisible = true;

			TapGestureRecognizer btnBackTapped = new TapGestureRecognizer();
			btnBackTapped.Tapped += (s, e) => {
				// This call is fire-and-forget and pops the topmost modal page.
				Navigation.PopModalAsync();
			};
			btnBack.GestureRecognizers.Add(btnBackTapped);

			// Expanding in both directions lets the web view use the remaining area for the long
			// agreement text.
			viewKontent.HorizontalOptions = LayoutOptions.FillAndExpand;
			viewKontent.VerticalOptions = LayoutOptions.FillAndExpand;

			judul = "PERJANJIAN KEAGENAN ASURANSI JIWA";

			HtmlWebViewSource source = new Xamarin.Forms.HtmlWebViewSource();
			// Definitions and cooperation terms are laid out as two-column tables, with the clause
			// number in one cell and the justified text in the other.
			source.Html = "<html><body style='margin:0px;padding:0px;text-align:justify;'><div><p align=center><font size=5><strong>KETENTUAN PERJANJIAN KEAGENAN ASURANSI JIWA</strong></font></p></div><div><p align=center><strong>PASAL 1<br>PENGERTIAN</strong></p></div><div><p align=justify>Dalam <strong>Perjanjian Keagenan</strong> ini, istilah-istilah ini, kecuali dikehendaki lain oleh hubungan kalimat, mempunyai arti sebagai berikut :</p></div><div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify><strong>“AAJI”</strong> adalah Asosiasi Asuransi Jiwa Indonesia.</td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify><strong>“Agen”</strong> adalah Agen Asuransi yang bertindak untuk dan atas nama Perusahaan untuk mewakili Perusahaan dalam memasarkan produk Perusahaan.</td></tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify><strong>“Standar Praktik dan Kode Etik (SPKE) Tenaga Pemasar Asuransi Jiwa”</strong> adalah Kode Etik Tenaga Pemasar Asuransi Jiwa yang dikeluarkan oleh AAJI dan merupakan bagian yang tidak terpisahkan dari Perjanjian Keagenan.</td></tr><tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify><strong>“Perusahaan Asuransi Jiwa”</strong> adalah perusahaan asuransi yang menyelenggarakan usaha asuransi jiwa sebagaimana dimaksud dalam Undang Undang No. 40 tahun 2014 tentang Perasuransian beserta peraturan pelaksanaannya.</td></tr></tr><tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify><strong>“Quick Start Training (QST)”</strong> adalah basic training paling tidak yaitu profil perusahaan, konsep dasar asuransi jiwa, kompensasi, produk, kode etik, dan tata kelola perusahaan yang baik, yang diberikan oleh Perusahaan kepada Agen yang telah memenuhi syarat.</td></tr><tr><td valign=top>&nbsp;6.&nbsp;</td><td align=justify valign=top><strong>“Deklarasi Tenaga Pemasar Asuransi Jiwa”</strong> adalah deklarasi yang ditandatangani oleh Agen yang telah menerima SPKE dan merupakan bagian yang tidak terpisahkan dari Perjanjian Keagenan.</td></tr></table></div><div><p align=center><strong>PASAL 2<br>BENTUK KERJASAMA</strong></p></div><div><table><tr><td valign=top>&nbsp;1.&nbsp;</td><td align=justify>Dengan ditandatanganinya Perjanjian Keagenan ini <strong>Perusahaan</strong> setuju menunjuk <strong>Agen</strong> untuk mewakili <strong>Perusahaan</strong> dalam melakukan fungsi pemasaran dan <strong>Agen</strong> setuju dan sanggup untuk melaksanakan fungsi pemasaran yang diharapkan oleh Perusahaan.</td></tr><tr><td valign=top>&nbsp;2.&nbsp;</td><td align=justify><strong>Perusahaan</strong> menunjuk <strong>Agen</strong> untuk memasarkan produk-produk <strong>Perusahaan</strong> termasuk asuransi jiwa perorangan/individu (konvensional dan syariah), produk asuransi kesehatan, produk asuransi kumpulan, dan produk-produk lain yang telah disetujui sebelumnya oleh <strong>Perusahaan (“Produk”)</strong>.</td></tr><tr><td valign=top>&nbsp;3.&nbsp;</td><td align=justify><strong>Perusahaan</strong> dan <strong>Agen</strong> sepakat bahwa Perjanjian Keagenan ini bukan hubungan antara pemberi kerja dengan karyawan dan/atau antara atasan dengan bawahan, tetapi merupakan hubungan mitra kerja dari <strong>Perusahaan</strong>, dengan demikian <strong>Agen</strong> bukan karyawan atau pekerja dari <strong>Perusahaan</strong>.</td></tr><tr><td valign=top>&nbsp;4.&nbsp;</td><td align=justify><strong>Agen</strong>wajib melakukan hubungan usaha hanya dengan salah satu organisasi keagenan yang dibentuk <strong>Perusahaan</strong> untuk wadah keagenan dan ditentukan oleh <strong>Perusahaan</strong>.</td></tr></tr><tr><td valign=top>&nbsp;5.&nbsp;</td><td align=justify>Hubungan usaha dengan salah satu organisasi keagenan sebagaimana dimaksud ayat 4 di atas wajib dilakukan <strong>Agen</strong> selama Perjanjian Keagenan ini berlangsung. Perpindahan ke organisasi keagenan lain dalam Perusahaan hanya dapat dilakukan dengan mengacu </td></tr></table></div></body></html>";
			viewKontent.Source = source;

			btnSubmit.Clicked += BtnSubmit_Clicked;

			// Because cek is async void and not awaited, the page can appear before the stored
			// answer arrives. chk1 changes later, when the reply comes back.
			cek();
		}

		/// <summary>
		/// A setuju_3 value of 1 ticks chk1, and any other value unticks it. A reply that is not an
		/// SPKOnline object becomes null through the as cast and changes nothing.
		/// </summary>
		public async void cek(){
			HttpRequest httpReq = new HttpRequest();
			SPKOnline spk = await httpReq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "CekSetujuSPK",
														   string.Format("UserId={0}",
														  			    App.CurrentUser.USERID),
			                                               typeof(SPKOnline)) as SPKOnline;
			if(spk != null){
				if(spk.setuju_3 == 1){
					chk1.Checked = true;
				} else{
					chk1.Checked = false;
				}
			}
		}

		/// <summary>
		/// Acceptance is sent only for a ticked box, and moving on depends on the server confirming
		/// it.
		/// </summary>
		private async void BtnSubmit_Clicked(object sender, EventArgs e){
			if(chk1.Checked){
				HttpRequest httpReq = new HttpRequest();
				// The next section opens only when the agreement call returns "1".
				var result = await httpReq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "SetujuSPK",
														   string.Format("UserId={0}&bagian={1}",
														  			    App.CurrentUser.USERID, 3),
			                                               typeof(string));
				// The as cast turns a null or non-string reply into null, which is not equal to
				// "1". Such a reply shows the retry alert and stops here.
				if((result as string) != "1"){
					await DisplayAlert("SPK Online", "Persetujuan gagal disimpan. Silakan coba lagi.", "Ok");
					return;
				}
				// The dialog is shown and hidden on App.PageHome around the awaited push. The next
				// form is wrapped in a NavigationPage and stacked on PageHome's modal stack.
				App.PageHome.ShowDialog("", "Harap tunggu sebentar");
				var form_product = new NavigationPage(new FormSPKOnlineEmpat());
				await App.PageHome.Navigation.PushModalAsync(form_product, true);
				App.PageHome.HideDialog();
			} else{
				// Without the tick nothing is saved, and this part stays on screen.
				await DisplayAlert("SPK Online", "Anda harus membaca, memahami dan menyetujui SPK bagian ini untuk lanjut ke bagian berikutnya.", "Ok");
			}
		}
	}
}
