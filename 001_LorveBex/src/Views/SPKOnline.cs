/*
 * Carries a user id and twenty integer agreement fields, setuju_1 through setuju_20, as plain
 * settable properties with no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using LorveBex.Views;
using LorveBex.Utils.Tables;
using LorveBex.Utils;
using EAF.Utils;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using Xamarin.Forms.Xaml;

namespace LorveBex.Views
{
    public class SPKOnline 
    {
        public string UserId { get; set; }
        /// <summary>
        /// Every numbered setuju field is an int and stays 0 until it is set.
        /// </summary>
        public int setuju_1 { get; set; }
        public int setuju_2 { get; set; }
        public int setuju_3 { get; set; }
        public int setuju_4 { get; set; }
        public int setuju_5 { get; set; }
        public int setuju_6 { get; set; }
        public int setuju_7 { get; set; }
        public int setuju_8 { get; set; }
        public int setuju_9 { get; set; }
        public int setuju_10 { get; set; }
        public int setuju_11 { get; set; }
        public int setuju_12 { get; set; }

        public int setuju_13 { get; set; }
        public int setuju_14 { get; set; }
        public int setuju_15 { get; set; }
        public int setuju_16 { get; set; }
        public int setuju_17 { get; set; }
        public int setuju_18 { get; set; }
        public int setuju_19 { get; set; }
        public int setuju_20 { get; set; }
    }
}
