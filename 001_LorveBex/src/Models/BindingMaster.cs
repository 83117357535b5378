/*
 * Three text fields: a TIPE tag, a code and its description.
 */
namespace LorveBex.Models
{
    public class BindingMaster
    {
        public string TIPE { set; get;  }
        public string SCODE { set; get;  }
        public string SDESC { set; get;  }
    }
}
