/*
 * Holds three small text records: two named strings, a NOTIF text with a string STATUS, and a
 * popup text with an image URL.
 */
namespace LorveBex.Models
{
    public class BindingVersion
    {
        public string WELLARIO { set; get;  }
        public string SPAJ { set; get;  }
    }

    public class PopUpNotif
    {
        public string NOTIF { set; get; }
        public string STATUS { set; get; }
    }

    public class popupmultiple
    {
        public string text { set; get; }
        public string url_image { set; get; }
    }
}
