using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using EAF.Utils;
using LorveBex.Models;
using LorveBex.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Views;
using Newtonsoft.Json;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]

namespace LorveBex
{
	/// <summary>
	/// State shared by the pages (current user, local database, home page, upload paths, form
	/// scratch values) and the helpers that load master data, refresh a starter kit and open
	/// files. The running Application is SpalshScreen; Current returns it.
	/// </summary>
	public static class App
	{
		public static Application Current => Application.Current;

		public static Xamarin.Forms.Page CurrentMainPage;
		public static Home PageHome;
		public static Xamarin.Forms.Page Page;
		public static ListDaftar FormListPendaftaran;
		public static ListView ListViewDaftar;
		// Slot 0 is the FormFormulirNetwork and slot 1 the FormFormulirSPAJ of the open
		// registration; slot 1 of FormTopUpPremi is the open FromTopUpPremi.
		public static Xamarin.Forms.Page[] FormPendaftaran = new Xamarin.Forms.Page[4];
		public static Xamarin.Forms.Page[] FormTopUpPremi = new Xamarin.Forms.Page[2];

		public static Users CurrentUser;
		public static Database CARDatabase;
		public static Database BelmeNex => CARDatabase;
		public static TableDaftar CurrentTableDaftar;
		public static string TableDaftarOld;
		// The "handlerssl" message replaces it before each use (the platform head subscribes).
		public static HttpClientHandler hdl = new HttpClientHandler();

		// Every base address is the one setting.
		public static string UrlService => ApplicationSettings.APIURL;
		public static string serverBase => ApplicationSettings.APIURL;
		public static string WebApiBaseUrl => ApplicationSettings.APIURL;
		public static string MainUrlRequest => ApplicationSettings.APIURL;
		public static string BASE_URL_RESOURCE => ApplicationSettings.APIURL;

		public static double RatioTextSize;
		public static double PixelRatioTextSize;
		public static double RatioListTextSize => RatioTextSize;
		public static double ScreenWidth;
		public static double ScreenHeight;
		public static Color BrandColor = Color.FromHex("#11C0EC");

		public static string VERSION_WELLARIO;
		public static string VERSION_SPAJ;
		public static int iklan_show;

		public static Dictionary<string, List<TableMaster>> MASTER_DATA = new Dictionary<string, List<TableMaster>>();

		// Starter kits
		public static bool SERVICE_IS_RUNNING;
		public static bool SYNC_STATERKIT_NOW;
		public static bool FORCE_SYNC_STATERKIT_NOW;
		public static bool CHECK_TOTAL_STATERKIT;
		public static int TOTAL_STATERKIT;
		public static int TOTAL_PAGE;
		public static Dictionary<int, int> TOTAL_STATERKIT_DETAIL = new Dictionary<int, int>();
		public static List<string> SYNC_ID_STATERKIT = new List<string>();
		public static List<TableStaterKit> TABLE_STATERKIT = new List<TableStaterKit>();
		public static List<TableTransaksiStaterKit> TABLE_TRANSAKSI_STATERKIT = new List<TableTransaksiStaterKit>();
		public static string CurrentIDStaterKit;
		public static bool IsFromListPendaftaran;
		public static bool AllowExit;
		public static int receive_count;
		public static Android.Net.Uri uri_cek;

		/// <summary>
		/// TableStaterKit.STATUS codes in which a registration form can no longer be edited.
		/// </summary>
		public enum Status
		{
			EnrolleeInformation = 3,
			SappingProses = 5,
			ApprovalCetakEpolis = 6
		}

		// Server paths of uploaded files (BindingUpload.PATH), read into the submit payloads.
		public static string CurrentLampiran1;
		public static string CurrentLampiran2;
		public static string CurrentKTPAAJI;
		public static string CurrentFotoAAJI;
		public static string CurrentKKAAJI;
		public static string CurrentDocAAJI;
		public static string CurrentAktaAAJI;
		public static string CurrentSPKAAJI;
		public static string CurrentNPWPAAJI;
		public static string CurrentPajakAAJI;
		public static string CurrentBuktiBayarAAJI;
		public static string CurrentTabunganAAJI;
		public static string CurrentKtpPajak;
		public static string CurrentNPWPPajak;
		public static string CurrentKKPajak;
		public static string CurrentSuratPernyataanPajak;
		public static string CurrentFotoKartuNama;
		public static string CurrentKTPPengkinianData;
		public static string CurrentDaftarKTPPolis;
		public static string CurrentSPKPengkinianData;
		public static string CurrentSPKPengkinianDataFoto;
		public static string CurrentStatusAAJI;
		public static byte[] CurrentByteDocAASI;
		public static byte[] CurrentByteDocCsLampiran;
		public static byte[] CurrentByteDocCs2Lampiran;
		public static string CurrenttNameByteDocCsLampiran;
		public static string CurrenttNameByteDocCs2Lampiran;
		public static int CurrentLengthByteDocCsLampiran;
		public static int CurrentLengthByteDocCs2Lampiran;

		// Event form scratch values
		public static string namaevent;
		public static string jenisevent;
		public static string jenisevent_scode;
		public static string jenisevent_sdesc;
		public static string daritanggalevent;
		public static string sampaitanggalevent;
		public static string darijamevent;
		public static string sampaijamevent;
		public static string lokasievent;
		public static string tempatevent;
		public static string makspesertaevent;
		public static string deskacaraevent;
		public static string ideventtemp;
		public static string piceventkode;
		public static string piceventname;
		public static int index_pembicara;

		public static string periode_jaringan;
		public static string no_id_jaringan;
		public static string nama_jaringan;
		public static string SearchFAQ;
		public static int RecNumFAQ;

		/// <summary>
		/// Loads what the pages read after a login or a start with a stored user: the master
		/// lists into TableMaster and the stored starter kits into memory.
		/// </summary>
		public static async Task InitializeData()
		{
			await GetDataMaster();
			TABLE_STATERKIT = CARDatabase.Connection.Table<TableStaterKit>().ToList();
			TABLE_TRANSAKSI_STATERKIT = CARDatabase.Connection.Table<TableTransaksiStaterKit>().ToList();
		}

		/// <summary>
		/// Replaces the TableMaster rows of each master list Home reads (the others Home fills
		/// itself) with the server's list; a list the server does not give keeps its rows.
		/// </summary>
		public static async Task GetDataMaster()
		{
			foreach (var tipe in new[] { "RELATIONPH", "RELATIONBEN", "MARSTAT", "INCOMECD", "FUNDSOURCECD", "PREMMODE" })
			{
				var list = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "getmaster", "kode=" + tipe, typeof(List<MasterListPLResult>)) as List<MasterListPLResult>;
				if (list == null)
					continue;
				CARDatabase.Connection.RunInTransaction(() =>
				{
					CARDatabase.Connection.Table<TableMaster>().Delete(p => p.TIPE == tipe);
					CARDatabase.Connection.InsertAll(list.Select(m => new TableMaster { TIPE = tipe, SCODE = m.SCODE, SDESC = m.SDESC }));
				});
			}
		}

		/// <summary>
		/// Stores the server's draft of one starter kit locally (its TableDaftar row and
		/// beneficiaries, and the kit's DATA_DRAFT), as the starter kit list does for each kit.
		/// </summary>
		public static async Task RefreshStaterKit(string idStaterKit)
		{
			var draft = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "DataDraft", "Token=" + CurrentUser.TOKEN + "&StaterKitID=" + idStaterKit, typeof(BindingDraft)) as BindingDraft;
			if (draft == null || !draft.Status || string.IsNullOrEmpty(draft.Data))
				return;
			var bytes = Convert.FromBase64String(draft.Data);
			var decoded = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			var daftar = JsonConvert.DeserializeObject<TableDaftar>(decoded);
			var detail = JsonConvert.DeserializeObject<DetailPenerimaManfaat>(decoded);
			var db = CARDatabase.Connection;
			db.RunInTransaction(() =>
			{
				db.Table<TableDaftar>().Delete(p => p.IDSTATERKIT == idStaterKit);
				db.Insert(daftar);
				db.Table<PenerimaManfaat>().Delete(p => p.NOSPAJ == daftar.NOSPAJ);
				if (detail?.PENERIMA_MANFAAT != null)
					db.InsertAll(detail.PENERIMA_MANFAAT);
				var kit = db.Table<TableStaterKit>().Where(p => p.ID_STATERKIT == idStaterKit).FirstOrDefault();
				if (kit != null)
				{
					kit.DATA_DRAFT = draft.Data;
					db.Update(kit);
				}
			});
		}

		/// <summary>
		/// AppService's refresh of one starter kit (RefreshStaterKit); false when it failed.
		/// </summary>
		public static async Task<bool> RefreshStaterKitService(string idStaterKit)
		{
			try
			{
				await RefreshStaterKit(idStaterKit);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// AppService's sync: the agent's kit orders (StaterKit/List) replace the stored ones in db, as the
		/// order list does.
		/// </summary>
		public static async Task GetAllTransaksi(Database db)
		{
			var list = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.StaterKit, HttpRequest.METHOD.GET, "List", "Token=" + CurrentUser.TOKEN, typeof(List<StaterKitViewModel>)) as List<StaterKitViewModel>;
			if (list == null)
				return;
			db.Connection.RunInTransaction(() =>
			{
				db.Connection.DeleteAll<TableTransaksiStaterKit>();
				db.Connection.InsertAll(list.Select(v => new TableTransaksiStaterKit { NO_TRANSAKSI = v.NoTransaksi, HARGA = v.Harga, TOTAL = v.Total, STATUS = v.Status, NO_VA = v.NoVA, TGL_TRANSAKSI = v.TglTransaksi, TGL_TRANSAKSI_STRING = v.TglTransaksi.ToString("dd/MM/yyyy HH:mm:ss") }));
			});
		}

		/// <summary>
		/// AppService's sync, one page (20 kits) of the kit list's "Semua" (User/StaterKitPage, status 7) into db;
		/// page 1 first empties the stored kits. Sets TOTAL_STATERKIT (the server's count) and TOTAL_PAGE.
		/// </summary>
		public static async Task GetAllStaterKit(int page, Database db)
		{
			var all = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "StaterKitPage", string.Format("Token={0}&Page={1}&StatusStaterKit={2}", CurrentUser.TOKEN, page, 7), typeof(BindingStaterkitViewModel)) as BindingStaterkitViewModel;
			if (all == null || !all.Status || all.Result == null)
				return;
			TOTAL_STATERKIT = all.Total;
			TOTAL_PAGE = Math.Max(1, (all.Total + 19) / 20);
			db.Connection.RunInTransaction(() =>
			{
				if (page == 1)
					db.Connection.DeleteAll<TableStaterKit>();
				db.Connection.InsertAll(all.Result.Select(k => new TableStaterKit
				{
					ID_STATERKIT = k.IdStaterkit,
					STATUS = k.Status == 8 ? 4 : k.Status,
					PIN_LOGIN = k.PINLogin,
					TGL_STATERKIT = k.TglStaterKit.ToString("yyyy/MM/dd"),
					NAMA_BOOKING = k.NamaBooking,
					DATA_DRAFT = k.DataDraft,
					ID_SPAJ = k.IdSpaj,
					NO_TRANSAKSI = k.NoTransaksi,
					ID_TUJUAN_TRANSFER = k.IdTujuanTransfer,
					NO_VA = k.NoVA,
					MESSAGE_PENDING = k.MessagePending,
					APPROVAL_AAJI = k.ApprovalAAJI,
					NAMA_TRANSFER = k.NamaTujuanTransfer,
					NO_SPAJ_VALID = k.NoSPAJValid,
					TGL_PERTAMA_SUBMIT = k.TglPertamaSubmit.ToString("yyyy/MM/dd"),
					PROMO = k.promo,
				}));
			});
		}

		/// <summary>
		/// AppService's check: the server's kit count of each status (User/TotalStaterKit) into
		/// TOTAL_STATERKIT_DETAIL; false when the server gave none.
		/// </summary>
		public static async Task<bool> GetTotalStaterKitService()
		{
			var data = await new HttpRequest().RequestJSONObject(HttpRequest.RESTServices.User, HttpRequest.METHOD.GET, "TotalStaterKit", "Token=" + CurrentUser.TOKEN, typeof(BindingTotalStaterkitViewModel)) as BindingTotalStaterkitViewModel;
			if (data?.StaterKitStatus == null)
				return false;
			TOTAL_STATERKIT_DETAIL = data.StaterKitStatus;
			return true;
		}

		public static Task OpenPdfBinary(byte[] data)
		{
			return Save(data, Guid.NewGuid() + ".pdf", "application/pdf");
		}

		public static Task OpenFileAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".pdf", "application/pdf");
		public static Task OpenImageAsync(string fileUrl, string fileName) => Open(fileUrl, fileName + ".jpg", "image/jpeg");
		public static Task OpenDocAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".doc", "application/msword");
		public static Task OpenDocxAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document");
		public static Task OpenXlsAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".xls", "application/vnd.ms-excel");
		public static Task OpenXlsxAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
		public static Task OpenPptAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".ppt", "application/vnd.ms-powerpoint");
		public static Task OpenPptxAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation");
		public static Task OpenPpsAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".pps", "application/vnd.ms-powerpoint");
		public static Task OpenPpsxAsync(string fileUrl, string fileNameNoExt) => Open(fileUrl, fileNameNoExt + ".ppsx", "application/vnd.openxmlformats-officedocument.presentationml.slideshow");

		/// <summary>
		/// The file is an http(s) address, downloaded, or else its content in Base64.
		/// </summary>
		static async Task Open(string file, string fileName, string contentType)
		{
			byte[] data;
			if (Uri.TryCreate(file, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				using (var client = new HttpClient())
					data = await client.GetByteArrayAsync(uri);
			}
			else
				data = Convert.FromBase64String(file);
			await Save(data, fileName, contentType);
		}

		/// <summary>
		/// The platform's ISave writes the file and opens it in a viewer.
		/// </summary>
		static Task Save(byte[] data, string fileName, string contentType)
		{
			return DependencyService.Get<ISave>().Save(fileName, contentType, new MemoryStream(data));
		}
	}
}
