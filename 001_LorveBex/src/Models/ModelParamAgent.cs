/*
 * BindingModelParamAgent wraps a bool Status and a list of ModelParamAgent rows. Each row keeps
 * its own int STATUS plus code, name, id and NOLISENSI strings.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class BindingModelParamAgent
    {
        public bool Status { get; set; }
        public List<ModelParamAgent> Result { get; set; }
    }

    public class ModelParamAgent
    {
        public int STATUS { set; get; }
        public string KODEAGENT { set; get; }
        public string NAMAAGENT { set; get; }
        public string NOIDAGENT { set; get; }
        public string NOLISENSI { set; get; }
    }
}
