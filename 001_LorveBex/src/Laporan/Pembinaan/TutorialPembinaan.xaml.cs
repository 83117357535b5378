using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Laporan.Pembinaan
{
    /// <summary>
    /// Has no fields or methods, so creating one does nothing beyond allocating it.
    /// </summary>
    public class CaraPembelianStaterKit
    {
        public CaraPembelianStaterKit()
        {
        }
    }
    /// <summary>
    /// Likewise empty; the constructor takes no arguments and runs no code.
    /// </summary>
    public class BukuPanduanDaftar
    {
        public BukuPanduanDaftar()
        {
        }
    }
}
