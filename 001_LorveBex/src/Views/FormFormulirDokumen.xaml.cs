/*
 * Shows a registration record's document uploads, choosing for each document between an uploader
 * control and a masked placeholder with a view button. The choice depends on whether the bound
 * record already holds binary data or a URL for that document. The constructor binds the page to
 * App.CurrentTableDaftar, scales fonts and wires the buttons. RefreshPage then reads the record to
 * set every section's visibility, and the view handlers later swap single placeholders for their
 * uploaders. The download button sends the record's fields to a server endpoint and opens the PDF
 * that comes back.
 */
using LorveBex.Controls;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using EAF.Utils;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace LorveBex.Views
{
	public partial class FormFormulirDokumen : ContentPage
	{
		/// <summary>
		/// Binds to whatever record App.CurrentTableDaftar holds at construction; RefreshPage and
		/// the download handler both read BindingContext, so they follow any later replacement of
		/// it. Visibility is not computed here: controls keep their XAML state until RefreshPage
		/// runs.
		/// </summary>
		public FormFormulirDokumen()
		{
			// Must come first, because it creates every named control used below; touching them
			// earlier would dereference null fields.
			InitializeComponent();

			BindingContext = App.CurrentTableDaftar;

			// Captions use a base size of 16 scaled by App.PixelRatioTextSize, so a ratio of 1.25
			// gives 20; the view buttons further down use a base of 20, which becomes 25 at the
			// same ratio.
			lblCaptionDokumen.FontSize = 16 * App.PixelRatioTextSize;
			lblCaptionDokumen.TextColor = Xamarin.Forms.Color.Gray;

			lblCaptionDokumenLainLain.FontSize = 16 * App.PixelRatioTextSize;
			lblCaptionDokumenLainLain.TextColor = Xamarin.Forms.Color.Gray;

			lblCaptionPersetujuan.FontSize = 16 * App.PixelRatioTextSize;
			lblCaptionPersetujuan.TextColor = Xamarin.Forms.Color.Gray;

			lblCaptionPersetujuanKantor.FontSize = 16 * App.PixelRatioTextSize;
			// Unlike the gray captions around it, the office-consent caption is bold and red.
			lblCaptionPersetujuanKantor.FontAttributes = FontAttributes.Bold;
			lblCaptionPersetujuanKantor.TextColor = Xamarin.Forms.Color.Red;

			lblCaptionAlamat1.FontSize = 16 * App.PixelRatioTextSize;
			lblCaptionAlamat1.TextColor = Xamarin.Forms.Color.Gray;

			lblCaptionAlamat2.FontSize = 16 * App.PixelRatioTextSize;
			lblCaptionAlamat2.TextColor = Xamarin.Forms.Color.Gray;

			lblCaptionAlamat3.FontSize = 16 * App.PixelRatioTextSize;
			lblCaptionAlamat3.TextColor = Xamarin.Forms.Color.Gray;

			lblCaptionAlamat4.FontSize = 16 * App.PixelRatioTextSize;
			lblCaptionAlamat4.TextColor = Xamarin.Forms.Color.Gray;

			btnDownload.FontSize = 16 * App.PixelRatioTextSize;
			// The download handler is attached once here, so building the page again yields a new
			// page with its own single subscription.
			btnDownload.Clicked += BtnDownload_Clicked;

			lblMaskedKTP.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedKTP.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedKTP.FontSize = 20 * App.PixelRatioTextSize;
			// Each view button gets its own handler, which reveals the uploader for the same
			// document.
			btnViewMaskedKTP.Clicked += BtnViewMaskedKTP_Clicked;

			lblMaskedNPWP.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedNPWP.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedNPWP.FontSize = 20 * App.PixelRatioTextSize;
			btnViewMaskedNPWP.Clicked += BtnViewMaskedNPWP_Clicked;

			lblMaskedTabungan.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedTabungan.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedTabungan.FontSize = 20 * App.PixelRatioTextSize;
			btnViewMaskedTabungan.Clicked += BtnViewMaskedTabungan_Clicked;

			lblMaskedDocLain.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedDocLain.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedDocLain.FontSize = 20 * App.PixelRatioTextSize;
			btnViewMaskedDocLain.Clicked += BtnViewMaskedDocLain_Clicked;

			lblMaskedDocLain2.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedDocLain2.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedDocLain2.FontSize = 20 * App.PixelRatioTextSize;
			btnViewMaskedDocLain2.Clicked += BtnViewMaskedDocLain2_Clicked;

			lblMaskedDocLain3.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedDocLain3.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedDocLain3.FontSize = 20 * App.PixelRatioTextSize;
			btnViewMaskedDocLain3.Clicked += BtnViewMaskedDocLain3_Clicked;

			lblMaskedDocLain4.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedDocLain4.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedDocLain4.FontSize = 20 * App.PixelRatioTextSize;
			btnViewMaskedDocLain4.Clicked += BtnViewMaskedDocLain4_Clicked;

			lblMaskedKKPajak.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedKKPajak.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedKKPajak.FontSize = 20 * App.PixelRatioTextSize;
			btnViewMaskedKKPajak.Clicked += BtnViewMaskedKKPajak_Clicked;

			lblMaskedSKPajak.FontSize = 16 * App.PixelRatioTextSize;
			lblMaskedSKPajak.TextColor = Xamarin.Forms.Color.Gray;

			btnViewMaskedSKPajak.FontSize = 20 * App.PixelRatioTextSize;
			btnViewMaskedSKPajak.Clicked += BtnViewMaskedSKPajak_Clicked;
		}

		/// <summary>
		/// All eight view handlers follow one pattern: load the uploader's image, show the
		/// uploader, and hide that document's masked label, masked picture and view button, so the
		/// two states never show together. The swap lasts only until RefreshPage runs again, which
		/// masks the document once more if the record still has its data or URL.
		/// </summary>
		private void BtnViewMaskedSKPajak_Clicked(object sender, EventArgs e)
		{
			UploaderSuratKeterangan.LoadImage();
			UploaderSuratKeterangan.IsVisible = true;
			lblMaskedSKPajak.IsVisible = false;
			MaskedFotoSKPajak.IsVisible = false;
			btnViewMaskedSKPajak.IsVisible = false;
		}

		private void BtnViewMaskedKKPajak_Clicked(object sender, EventArgs e)
		{
			UploaderKartuKeluarga.LoadImage();
			UploaderKartuKeluarga.IsVisible = true;
			lblMaskedKKPajak.IsVisible = false;
			MaskedFotoKKPajak.IsVisible = false;
			btnViewMaskedKKPajak.IsVisible = false;
		}

		private void BtnViewMaskedDocLain_Clicked(object sender, EventArgs e)
		{
			UploaderDokumenLainLain.LoadImage();
			UploaderDokumenLainLain.IsVisible = true;
			lblMaskedDocLain.IsVisible = false;
			MaskedFotoDocLain.IsVisible = false;
			btnViewMaskedDocLain.IsVisible = false;
		}

		private void BtnViewMaskedDocLain2_Clicked(object sender, EventArgs e)
		{
			UploaderDokumenLainLain2.LoadImage();
			UploaderDokumenLainLain2.IsVisible = true;
			lblMaskedDocLain2.IsVisible = false;
			MaskedFotoDocLain2.IsVisible = false;
			btnViewMaskedDocLain2.IsVisible = false;
		}

		private void BtnViewMaskedDocLain3_Clicked(object sender, EventArgs e)
		{
			UploaderDokumenLainLain3.LoadImage();
			UploaderDokumenLainLain3.IsVisible = true;
			lblMaskedDocLain3.IsVisible = false;
			MaskedFotoDocLain3.IsVisible = false;
			btnViewMaskedDocLain3.IsVisible = false;
		}

		private void BtnViewMaskedDocLain4_Clicked(object sender, EventArgs e)
		{
			UploaderDokumenLainLain4.LoadImage();
			UploaderDokumenLainLain4.IsVisible = true;
			lblMaskedDocLain4.IsVisible = false;
			MaskedFotoDocLain4.IsVisible = false;
			btnViewMaskedDocLain4.IsVisible = false;
		}

		private void BtnViewMaskedTabungan_Clicked(object sender, EventArgs e)
		{
			UploaderTabungan.LoadImage();
			UploaderTabungan.IsVisible = true;
			lblMaskedTabungan.IsVisible = false;
			MaskedFotoTabungan.IsVisible = false;
			btnViewMaskedTabungan.IsVisible = false;
		}

		private void BtnViewMaskedNPWP_Clicked(object sender, EventArgs e)
		{
			UploaderNPWP.LoadImage();
			UploaderNPWP.IsVisible = true;
			lblMaskedNPWP.IsVisible = false;
			MaskedFotoNPWP.IsVisible = false;
			btnViewMaskedNPWP.IsVisible = false;
		}

		private void BtnViewMaskedKTP_Clicked(object sender, EventArgs e)
		{
			UploaderKTP.LoadImage();
			UploaderKTP.IsVisible = true;
			lblMaskedKTP.IsVisible = false;
			MaskedFotoKTP.IsVisible = false;
			btnViewMaskedKTP.IsVisible = false;
		}

		/// <summary>
		/// Builds the tax statement request from the bound record, sends it, and then opens the
		/// returned PDF or shows one of three alerts. It assumes BindingContext is a TableDaftar;
		/// the as cast gives null for anything else.
		/// </summary>
		private async void BtnDownload_Clicked(object sender, EventArgs e)
		{
			var DataMaster = BindingContext as TableDaftar;

			// JK 0 sends "Pria", JK 1 sends "Wanita", and any other value sends "Pilih".
			string _Gender = "";
			if (DataMaster.JK == 0)
				_Gender = "Pria";
			else if (DataMaster.JK == 1)
				_Gender = "Wanita";
			else
				_Gender = "Pilih";

			// The ptkp code combines tax status and dependant count. STATUSPAJAK 0 maps
			// JUMLAHTANGGUNG 0, 1, 2, 3 to "1" through "4", and STATUSPAJAK 1 maps them to "5"
			// through "8". Any other count, larger or negative, falls to the last code of its row,
			// so status 1 with 5 dependants gives "8". Example: status 0 with 2 dependants gives
			// "3".
			string _ptkp = "";
			if (DataMaster.STATUSPAJAK == 0)
			{
				if (DataMaster.JUMLAHTANGGUNG == 0)
					_ptkp = "1";
				else if (DataMaster.JUMLAHTANGGUNG == 1)
					_ptkp = "2";
				else if (DataMaster.JUMLAHTANGGUNG == 2)
					_ptkp = "3";
				else if (DataMaster.JUMLAHTANGGUNG == 3)
					_ptkp = "4";
				else
					_ptkp = "4";
			}
			else if (DataMaster.STATUSPAJAK == 1)
			{
				if (DataMaster.JUMLAHTANGGUNG == 0)
					_ptkp = "5";
				else if (DataMaster.JUMLAHTANGGUNG == 1)
					_ptkp = "6";
				else if (DataMaster.JUMLAHTANGGUNG == 2)
					_ptkp = "7";
				else if (DataMaster.JUMLAHTANGGUNG == 3)
					_ptkp = "8";
				else
					_ptkp = "8";
			}
			else
			{
				// Every other status gives "0". That includes status 4, which RefreshPage still
				// treats as showing the tax section and the download button.
				_ptkp = "0";
			}

			// A new HttpRequest is made on every click. The GET asks for a BindingFile, and the as
			// cast turns any result of another type into null, which then takes the cannot-connect
			// branch.
			HttpRequest httpReq = new HttpRequest();
			// The query string is built by string.Format, with every field percent-encoded so it
			// arrives as stored. kodeagen is always sent empty, pekerjaan is always the same fixed phrase,
			// and periode is the current calendar year on the device.
			BindingFile dataResponse = await httpReq.RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET,
					string.Format("SuratPajakShow"),
					string.Format("Id={0}&Nama={1}&Npwp={2}&ktp={3}&Jk={4}&hp={5}&alamat={6}&ptkp={7}&kodeagen={8}&pekerjaan={9}&namanpwp={10}&periode={11}",
								Enc(DataMaster.IDSTATERKIT), Enc(DataMaster.NAMA), Enc(DataMaster.NPWP), Enc(DataMaster.NOKTP), Enc(_Gender), Enc(DataMaster.NOHP), Enc(DataMaster.ALAMAT), Enc(_ptkp), "", Enc("Pekerja Dinas Luar Asuransi"), Enc(DataMaster.NAMANPWP), DateTime.Now.Year.ToString()),
					typeof(BindingFile)) as BindingFile;

			// Outcomes in order: a null response says the server could not be reached; a STATUS
			// other than 1 reports an expired login; STATUS 1 with null DATA says there is no
			// statement; only STATUS 1 with data opens a PDF.
			if (dataResponse != null)
			{
				if (dataResponse.STATUS == 1)
				{
					if (dataResponse.DATA != null)
					{
						try
						{
							// Exceptions from opening the PDF are caught and dropped, so a failed
							// open gives the user no alert.
							await App.OpenPdfBinary(dataResponse.DATA);
						}
						catch
						{

						}
					}
					else
					{
						// Every alert in this handler goes to App.PageHome rather than to this
						// page.
						await App.PageHome.DisplayAlert("Surat Pernyataan Pajak", "Tidak ada Surat Pernyataan Pajak yang dapat ditampilkan.", "Ok");
					}
				}
				else
				{
					await App.PageHome.DisplayAlert("Surat Pernyataan Pajak", "Session Login Expired", "Ok");
				}
			}
			else
			{
				await App.PageHome.DisplayAlert("Surat Pernyataan Pajak", "Tidak dapat terhubung ke server.", "Ok");
			}
		}

		/// <summary>
		/// Turns null into an empty string and calls ToString on anything else, then
		/// percent-encodes the text so reserved characters cannot split the query. For example, "A
		/// &amp; B" becomes "A%20%26%20B".
		/// </summary>
		private static string Enc(object value)
		{
			return Uri.EscapeDataString(value?.ToString() ?? "");
		}

		/// <summary>
		/// Sets the visibility of every document section from the bound record, which must be a
		/// TableDaftar. A document counts as present when its binary field or its URL field is
		/// non-empty. A present document shows its masked label, picture and view button; an absent
		/// one loads its uploader and shows that instead. The NPWP, savings and tax sections can
		/// also be hidden as a whole.
		/// </summary>
		public void RefreshPage()
		{
			var DataMaster = BindingContext as TableDaftar;

			bool _PolisSamaDenganTertanggung = DataMaster.POLISSAMADENGANTERTANGGUNG;

			// The KTP section has no gate, so it always shows either its placeholder or its
			// uploader.
			if (!String.IsNullOrEmpty(DataMaster.BINARY_KTP) || !String.IsNullOrEmpty(DataMaster.BINARY_KTP_URL))
			{
				UploaderKTP.IsVisible = false;

				lblMaskedKTP.IsVisible = true;
				MaskedFotoKTP.IsVisible = true;
				btnViewMaskedKTP.IsVisible = true;
			}
			else
			{
				UploaderKTP.LoadImage();
				UploaderKTP.IsVisible = true;

				lblMaskedKTP.IsVisible = false;
				MaskedFotoKTP.IsVisible = false;
				btnViewMaskedKTP.IsVisible = false;
			}

			// IsNullOrWhiteSpace already covers the empty case, so an NPWP of only spaces also
			// counts as missing. That hides the NPWP uploader and placeholder, the SK placeholder
			// and the NPWP box.
			if (String.IsNullOrEmpty(DataMaster.NPWP) || String.IsNullOrWhiteSpace(DataMaster.NPWP))
			{
				UploaderNPWP.IsVisible = false;

				lblMaskedNPWP.IsVisible = false;
				MaskedFotoNPWP.IsVisible = false;
				btnViewMaskedNPWP.IsVisible = false;

				UploaderSuratKeterangan.IsVisible = false;

				lblMaskedSKPajak.IsVisible = false;
				MaskedFotoSKPajak.IsVisible = false;
				btnViewMaskedSKPajak.IsVisible = false;

				lblBoxNPWP.IsVisible = false;
				BoxNPWP.IsVisible = false;
			}
			else
			{
				// With an NPWP number present, the NPWP picture decides between the masked view
				// and the uploader, and the box is shown either way.
				if (!String.IsNullOrEmpty(DataMaster.BINARY_NPWP) || !String.IsNullOrEmpty(DataMaster.BINARY_NPWP_URL))
				{
					UploaderNPWP.IsVisible = false;

					lblMaskedNPWP.IsVisible = true;
					MaskedFotoNPWP.IsVisible = true;
					btnViewMaskedNPWP.IsVisible = true;
				}
				else
				{
					UploaderNPWP.LoadImage();
					UploaderNPWP.IsVisible = true;

					lblMaskedNPWP.IsVisible = false;
					MaskedFotoNPWP.IsVisible = false;
					btnViewMaskedNPWP.IsVisible = false;
				}

				lblBoxNPWP.IsVisible = true;
				BoxNPWP.IsVisible = true;
			}

			// The == comparison is ordinal and case-sensitive, so only exactly "NOREK" hides the
			// savings section. Any other value, including null, shows it.
			if (DataMaster.BANK == "NOREK")
			{
				UploaderTabungan.IsVisible = false;

				lblMaskedTabungan.IsVisible = false;
				MaskedFotoTabungan.IsVisible = false;
				btnViewMaskedTabungan.IsVisible = false;

				lblBoxTabungan.IsVisible = false;
				BoxTabungan.IsVisible = false;
			}
			else
			{
				// The savings book is present when its binary field or URL is non-empty; otherwise
				// its uploader is loaded and shown.
				if (!String.IsNullOrEmpty(DataMaster.BINARY_TABUNGAN) || !String.IsNullOrEmpty(DataMaster.BINARY_TABUNGAN_URL))
				{
					UploaderTabungan.IsVisible = false;

					lblMaskedTabungan.IsVisible = true;
					MaskedFotoTabungan.IsVisible = true;
					btnViewMaskedTabungan.IsVisible = true;
				}
				else
				{
					UploaderTabungan.LoadImage();
					UploaderTabungan.IsVisible = true;

					lblMaskedTabungan.IsVisible = false;
					MaskedFotoTabungan.IsVisible = false;
					btnViewMaskedTabungan.IsVisible = false;
				}

				lblBoxTabungan.IsVisible = true;
				BoxTabungan.IsVisible = true;
			}

			// This is the inverse of the earlier NPWP test: the tax section can only appear when
			// an NPWP number is present, and otherwise the else branch hides all of it.
			if (!String.IsNullOrWhiteSpace(DataMaster.NPWP) && !String.IsNullOrEmpty(DataMaster.NPWP))
			{
				// Tax statuses 0, 1 and 4 show the family card and tax letter documents, the
				// download button, the consent captions and the tax box; every other status hides
				// them.
				if (DataMaster.STATUSPAJAK == 0 || DataMaster.STATUSPAJAK == 1 || DataMaster.STATUSPAJAK == 4)
				{
					// The family card uses the same present-or-upload rule as the other documents,
					// based on BINARY_KK_PAJAK and its URL field.
					if (!String.IsNullOrEmpty(DataMaster.BINARY_KK_PAJAK) || !String.IsNullOrEmpty(DataMaster.BINARY_KK_PAJAK_URL))
					{
						UploaderKartuKeluarga.IsVisible = false;

						lblMaskedKKPajak.IsVisible = true;
						MaskedFotoKKPajak.IsVisible = true;
						btnViewMaskedKKPajak.IsVisible = true;
					}
					else
					{
						UploaderKartuKeluarga.LoadImage();
						UploaderKartuKeluarga.IsVisible = true;

						lblMaskedKKPajak.IsVisible = false;
						MaskedFotoKKPajak.IsVisible = false;
						btnViewMaskedKKPajak.IsVisible = false;
					}
					// The tax letter follows the same rule, based on BINARY_SK_PAJAK and its URL
					// field.
					if (!String.IsNullOrEmpty(DataMaster.BINARY_SK_PAJAK) || !String.IsNullOrEmpty(DataMaster.BINARY_SK_PAJAK_URL))
					{
						UploaderSuratKeterangan.IsVisible = false;

						lblMaskedSKPajak.IsVisible = true;
						MaskedFotoSKPajak.IsVisible = true;
						btnViewMaskedSKPajak.IsVisible = true;
					}
					else
					{
						UploaderSuratKeterangan.LoadImage();

						UploaderSuratKeterangan.IsVisible = true;

						lblMaskedSKPajak.IsVisible = false;
						MaskedFotoSKPajak.IsVisible = false;
						btnViewMaskedSKPajak.IsVisible = false;
					}
					// This reads the same NPWP fields as the check inside the earlier NPWP branch,
					// so it sets the same NPWP controls to the same state.
					if (!String.IsNullOrEmpty(DataMaster.BINARY_NPWP) || !String.IsNullOrEmpty(DataMaster.BINARY_NPWP_URL))
					{
						UploaderNPWP.IsVisible = false;

						lblMaskedNPWP.IsVisible = true;
						MaskedFotoNPWP.IsVisible = true;
						btnViewMaskedNPWP.IsVisible = true;
					}
					else
					{
						UploaderNPWP.LoadImage();

						UploaderNPWP.IsVisible = true;

						lblMaskedNPWP.IsVisible = false;
						MaskedFotoNPWP.IsVisible = false;
						btnViewMaskedNPWP.IsVisible = false;
					}

					// The download button and the consent and address captions appear only in this
					// branch, where an NPWP number is present and the status is 0, 1 or 4.
					btnDownload.IsVisible = true;

					lblCaptionPersetujuan.IsVisible = true;
					lblCaptionPersetujuanKantor.IsVisible = true;
					lblCaptionAlamat1.IsVisible = true;
					lblCaptionAlamat2.IsVisible = true;
					lblCaptionAlamat3.IsVisible = true;
					lblCaptionAlamat4.IsVisible = true;

					lblBoxPajak.IsVisible = true;
					BoxPajak.IsVisible = true;
				}
				else
				{
					// NPWP controls are left as the earlier NPWP section set them; only
					// tax-related controls are hidden here.
					UploaderKartuKeluarga.IsVisible = false;

					UploaderSuratKeterangan.IsVisible = false;

					btnDownload.IsVisible = false;

					lblCaptionPersetujuan.IsVisible = false;
					lblCaptionPersetujuanKantor.IsVisible = false;
					lblCaptionAlamat1.IsVisible = false;
					lblCaptionAlamat2.IsVisible = false;
					lblCaptionAlamat3.IsVisible = false;
					lblCaptionAlamat4.IsVisible = false;

					lblMaskedKKPajak.IsVisible = false;
					MaskedFotoKKPajak.IsVisible = false;
					btnViewMaskedKKPajak.IsVisible = false;

					lblMaskedSKPajak.IsVisible = false;
					MaskedFotoSKPajak.IsVisible = false;
					btnViewMaskedSKPajak.IsVisible = false;

					lblBoxPajak.IsVisible = false;
					BoxPajak.IsVisible = false;
				}
			}
			else
			{
				// With no NPWP number, the NPWP uploader and every tax control are hidden, which
				// matches the earlier NPWP section.
				UploaderKartuKeluarga.IsVisible = false;

				UploaderSuratKeterangan.IsVisible = false;

				UploaderNPWP.IsVisible = false;

				UploaderSuratKeterangan.IsVisible = false;

				btnDownload.IsVisible = false;

				lblCaptionPersetujuan.IsVisible = false;
				lblCaptionPersetujuanKantor.IsVisible = false;
				lblCaptionAlamat1.IsVisible = false;
				lblCaptionAlamat2.IsVisible = false;
				lblCaptionAlamat3.IsVisible = false;
				lblCaptionAlamat4.IsVisible = false;

				lblMaskedKKPajak.IsVisible = false;
				MaskedFotoKKPajak.IsVisible = false;
				btnViewMaskedKKPajak.IsVisible = false;

				lblMaskedSKPajak.IsVisible = false;
				MaskedFotoSKPajak.IsVisible = false;
				btnViewMaskedSKPajak.IsVisible = false;

				lblBoxPajak.IsVisible = false;
				BoxPajak.IsVisible = false;
			}

			// The four extra documents have no gate and are decided one by one. Documents 2 to 4
			// read fields with the suffixes _2, _3 and _4, such as BINARY_DOKUMEN_LAIN_URL_2.
			if (!String.IsNullOrEmpty(DataMaster.BINARY_DOKUMEN_LAIN) || !String.IsNullOrEmpty(DataMaster.BINARY_DOKUMEN_LAIN_URL))
			{
				UploaderDokumenLainLain.IsVisible = false;

				lblMaskedDocLain.IsVisible = true;
				MaskedFotoDocLain.IsVisible = true;
				btnViewMaskedDocLain.IsVisible = true;
			}
			else
			{
				UploaderDokumenLainLain.LoadImage();
				UploaderDokumenLainLain.IsVisible = true;

				lblMaskedDocLain.IsVisible = false;
				MaskedFotoDocLain.IsVisible = false;
				btnViewMaskedDocLain.IsVisible = false;
			}

			// The second extra document uses BINARY_DOKUMEN_LAIN_2 and its URL, independently of
			// the first.
			if (!String.IsNullOrEmpty(DataMaster.BINARY_DOKUMEN_LAIN_2) || !String.IsNullOrEmpty(DataMaster.BINARY_DOKUMEN_LAIN_URL_2))
			{
				UploaderDokumenLainLain2.IsVisible = false;

				lblMaskedDocLain2.IsVisible = true;
				MaskedFotoDocLain2.IsVisible = true;
				btnViewMaskedDocLain2.IsVisible = true;
			}
			else
			{
				UploaderDokumenLainLain2.LoadImage();
				UploaderDokumenLainLain2.IsVisible = true;

				lblMaskedDocLain2.IsVisible = false;
				MaskedFotoDocLain2.IsVisible = false;
				btnViewMaskedDocLain2.IsVisible = false;
			}

			// The third extra document is decided the same way from its own two fields.
			if (!String.IsNullOrEmpty(DataMaster.BINARY_DOKUMEN_LAIN_3) || !String.IsNullOrEmpty(DataMaster.BINARY_DOKUMEN_LAIN_URL_3))
			{
				UploaderDokumenLainLain3.IsVisible = false;

				lblMaskedDocLain3.IsVisible = true;
				MaskedFotoDocLain3.IsVisible = true;
				btnViewMaskedDocLain3.IsVisible = true;
			}
			else
			{
				UploaderDokumenLainLain3.LoadImage();
				UploaderDokumenLainLain3.IsVisible = true;

				lblMaskedDocLain3.IsVisible = false;
				MaskedFotoDocLain3.IsVisible = false;
				btnViewMaskedDocLain3.IsVisible = false;
			}

			// The fourth extra document is decided the same way and is the last section
			// RefreshPage sets.
			if (!String.IsNullOrEmpty(DataMaster.BINARY_DOKUMEN_LAIN_4) || !String.IsNullOrEmpty(DataMaster.BINARY_DOKUMEN_LAIN_URL_4))
			{
				UploaderDokumenLainLain4.IsVisible = false;

				lblMaskedDocLain4.IsVisible = true;
				MaskedFotoDocLain4.IsVisible = true;
				btnViewMaskedDocLain4.IsVisible = true;
			}
			else
			{
				UploaderDokumenLainLain4.LoadImage();
				UploaderDokumenLainLain4.IsVisible = true;

				lblMaskedDocLain4.IsVisible = false;
				MaskedFotoDocLain4.IsVisible = false;
				btnViewMaskedDocLain4.IsVisible = false;
			}
		}
	}
}
