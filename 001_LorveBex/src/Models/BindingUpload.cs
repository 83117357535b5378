/*
 * Reports a boolean STATUS together with a PATH string.
 */
namespace LorveBex.Models
{
    public class BindingUpload
    {
        public bool STATUS { set; get;  }
        public string PATH { set; get;  }
    }
}
