/*
 * One Home drawer entry: Nama is shown, ClassName is the key the selection handlers switch on.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorveBex.Models;
using EAF.Utils;
using LorveBex.Utils.Tables;
using LorveBex.Controls;

namespace LorveBex.Views
{
    public class MenuHome
    {
        public string Nama { get; set; }
        public string ClassName { get; set; }
    }
}
