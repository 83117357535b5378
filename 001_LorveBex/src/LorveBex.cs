/*
 * Declares service contracts, enumerations and message constants for other code to use. None of
 * these types has an implementation or calls another. The interfaces only fix signatures, so any
 * shared state or required call order belongs to their implementations. Some signatures name
 * Android.Net.Uri and SQLite.SQLiteConnection, so the project must reference those types to
 * compile.
 */
using System.Threading.Tasks;

namespace LorveBex
{
	public interface INotification
	{
		void CreateNotification(string title, string message);
	}
}
namespace LorveBex
{
	/// <summary>
	/// Undefined comes first, so it has the value 0 and is what an unassigned DeviceOrientation
	/// field holds.
	/// </summary>
	public enum DeviceOrientation
	{
		Undefined,
		Landscape,
		Portrait
	}

	public interface IDeviceOrientationService
	{
		DeviceOrientation GetOrientation();
	}
}
namespace LorveBex
{
	public interface IPhotoPickerService
	{
		Task<System.IO.Stream> GetImageStreamAsync();
		/// <summary>
		/// Returns a byte array directly rather than a Task, so the call completes before the
		/// caller continues.
		/// </summary>
		byte[] GetImageUriAsync();
		System.IO.Stream GetImageStreamAsyncNew();
		Task<System.IO.Stream> GetImageStreamAsyncNewNew();
		/// <summary>
		/// Exposing Android.Net.Uri in the signature ties every implementer and caller of this
		/// contract to the Android bindings.
		/// </summary>
		Task<Android.Net.Uri> GetImageDataAsyncNewNew();
	}
}
namespace LorveBex
{
	public interface IPhotoTakeService
	{
		Task<System.IO.Stream> GetImageWithCamera();
		System.IO.Stream GetImageWithCameraNew();
	}
}
namespace LorveBex
{
	public interface ITextToSpeechService
	{
		Task SpeakAsync(string text);
	}
}
namespace LorveBex.Controls
{
	/// <summary>
	/// The values are explicit, so (CardStatus)2 is Unresolved and default(CardStatus) is Alert.
	/// </summary>
	public enum CardStatus
	{
		Alert = 0,
		Completed = 1,
		Unresolved = 2,
	}
}
namespace LorveBex.Controls
{
	public enum OverlayShape
	{
		Circle,
		Heart,
		Square
	}
}
namespace LorveBex.Models
{
	/// <summary>
	/// Each constant is a composite format string whose {0} is replaced by an argument, as in
	/// string.Format(REQUIRED_FIELD_0, name). Because they are const, their values are copied into
	/// referencing code at compile time.
	/// </summary>
	public static class ResourcesModel
	{
		public const string REQUIRED_FIELD_0 = "{0} harus diisi!";
		public const string INVALID_ENTRY_FIELD_0 = "{0} tidak valid!";
		public const string DUPLICATE_ENTRY_FIELD_0 = "Duplikasi pengisian di {0}!";
		public const string SMALLER_THAN_AT_FIELD_0 = "Lebih kecil dari {0}!";
	}
}
namespace LorveBex.Renderers
{
	public enum CameraOptions
	{
		Rear,
		Front
	}
}
namespace LorveBex.Utils
{
	public interface RenlatixSQLite
	{
		SQLite.SQLiteConnection GetConnection();
	}
}
namespace LorveBex.Utils
{
	public interface IAndroidMethods
	{
		void CloseApp();
	}
}
namespace LorveBex.Utils
{
	public interface IDevice
	{
		string GetIdentifier();
	}
}
namespace LorveBex.Utils
{
	public interface IImageService
	{
		Task<System.IO.Stream> ResizeImageSave(string sourceFile, string targetFile, float maxWidth, float maxHeight);
	}
}
namespace LorveBex.Utils
{
	public interface ILoadAsset
	{
		Task<string> LoadTextAsync(string filename);
		Task<System.IO.Stream> LoadStreamAsync(string filename);
		System.IO.Stream LoadStream(string filename);
		bool FileExists(string filename);
		string CreatePathToFile(string filename);
	}
}
namespace LorveBex.Utils
{
	public interface INativeHttpMessageHandlerProvider
	{
		/// <summary>
		/// The returned handler can be passed to an HttpClient constructor.
		/// </summary>
		System.Net.Http.HttpMessageHandler Get();
	}
}
namespace LorveBex.Utils
{
	public interface IOpenAttachment
	{
		void OpenAttachment(string filename);
	}
}
namespace LorveBex.Utils
{
	public interface ISave
	{
		void ShowPDF(string path);
		Task Save(string filename, string contentType, System.IO.MemoryStream stream);
	}
}
namespace LorveBex.Utils
{
	public interface ISaveAndLoad
	{
		void SaveText(string filename, byte[] text);
		byte[] LoadText(string filename);
		Task Save(string filename, string contentType, System.IO.MemoryStream stream);
		/// <summary>
		/// An overload that takes no content type, and the interface supplies no default for one.
		/// </summary>
		Task Save(string filename, System.IO.MemoryStream stream);
	}
}
namespace LorveBex.Utils
{
	public interface IStatusBarService
	{
		int GetStatusBarHeight();
	}
}
namespace LorveBex.Views
{
	public interface IBaseUrl
	{
		string Get();
	}
}
namespace LorveBex.Views
{
	public interface IBaseUrlAAJI
	{
		string Get();
	}
}
namespace LorveBex.Views
{
	public enum TIPESETUP
	{
		/// <summary>
		/// AGENT is 1, so default(TIPESETUP) is 0, which matches no named member and fails
		/// Enum.IsDefined.
		/// </summary>
		AGENT = 1
	}
}
namespace LorveBex.Views
{
	public enum TipeBns
	{
		BNS = 1,
		BK_POT = 2
	}
}
namespace LorveBex.Views
{
	/// <summary>
	/// Numbering starts at 1, so a zero value, such as an unassigned field, matches no member.
	/// </summary>
	public enum TipeCS
	{
		FAQ = 1,
		CS = 2,
		AAJI = 3,
		POLIS = 4,
		PAJAK = 5,
		UPDATEDATA = 6,
		AASI = 7
	}
}
namespace LorveBex.Views
{
	public enum TipeListAAJI
	{
		DAFTAR = 1,
		CPD = 2
	}
}
namespace LorveBex.Views
{
	/// <summary>
	/// Same names and values as TipeListAAJI, but a distinct type, so converting between the two
	/// needs an explicit cast through the underlying number.
	/// </summary>
	public enum TipeListAASI
	{
		DAFTAR = 1,
		CPD = 2
	}
}
namespace LorveBex.Views
{
	public enum TipeListBerita
	{
		BERITA = 1,
		EVENT = 2,
		LOYALTY = 3
	}
}
namespace LorveBex.Views
{
	public enum TipeListBonus
	{
		INCOME_STATEMENT = 1,
		MUTASI_STATEMENT = 2,
		INCOME_STATEMENT_MINGGUAN = 3
	}
}
namespace LorveBex.Views
{
	public enum TipeListEPolis
	{
		EPOLIS = 1,
		BAYAR_EPOLIS = 2,
		AUTODEBET = 3,
		EFORM = 4
	}
}
namespace LorveBex.Views
{
	public enum TipeListEvent
	{
		JADWAL = 1,
		CREATE = 2,
		APPROVAL = 3
	}
}
namespace LorveBex.Views
{
	public enum TipeListFormDaftar
	{
		DAFTAR = 1,
		SPAJTAMBAHAN = 2
	}
}
namespace LorveBex.Views
{
	public enum TipeListPembinaan
	{
		AGEN = 1,
		NASABAH = 2,
		DEFINISI = 3,
		ELEARNING = 4
	}
}
namespace LorveBex.Views
{
	public enum TipePembinaan
	{
		PDF = 1,
		DETAIL = 2,
		ATTACHMENT = 3,
		DOCUMENT = 4,
		POWERPOINT = 5,
		TAB = 6
	}
}
namespace LorveBex.Views
{
	/// <summary>
	/// Same members and values as TipePembinaan, so a value carries over between the two only by
	/// casting, with PDF staying 1 and TAB staying 6.
	/// </summary>
	public enum TipePembinaanAgen
	{
		PDF = 1,
		DETAIL = 2,
		ATTACHMENT = 3,
		DOCUMENT = 4,
		POWERPOINT = 5,
		TAB = 6
	}
}
namespace LorveBex.Views
{
	public enum TipePembinaanNasabah
	{
		PDF = 1,
		DETAIL = 2,
		ATTACHMENT = 3,
		DOCUMENT = 4,
		POWERPOINT = 5,
		TAB = 6
	}
}
namespace LorveBex.Views
{
	public enum TipePortofolio
	{
		SALDO = 1,
		TRANSAKSI = 2,
		PREMI = 3,
		PREMIOWN = 4
	}
}
namespace LorveBex.Views
{
	public enum TipeSPK
	{
		PENGKINIANDATA = 1,
		SPK = 2
	}
}
