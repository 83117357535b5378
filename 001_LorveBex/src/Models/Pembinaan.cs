/*
 * ModelPembinaan holds a list of DataPembinaanAuto items. Each item can nest further items in
 * DATASUB, forming a tree of any depth.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class ModelPembinaan
    {
        public List<DataPembinaanAuto> DATA { set; get; }
        public string MESSAGE { set; get; }
        public int STATUS { set; get; }
    }

    public class DataPembinaanAuto
    {
        public List<DataPembinaanAuto> DATASUB { set; get; }
        public string DESC{ set; get; }
        public string FILE { set; get; }
        public string TITLE { set; get; }
        public string VIDEO { set; get; }
        public string JENISFILE { set; get; }
        /// <summary>
        /// ADASUB is an int set apart from DATASUB, so it may disagree with whether DATASUB
        /// actually has entries.
        /// </summary>
        public int ADASUB { set; get; }
        public int IDPARENT { set; get; }
    }
}
