/*
 * Filters the in-memory TABLE_EPOLIS list on FormCarouselEPolisSatu by its ID_ARRAY value and
 * copies each matching TableEPolis1 row, field by field, into a new ViewTableEPolis. Callers get a
 * separate list of new row objects rather than the table's own objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorveBex.Utils;
using Xamarin.Forms;
using LorveBex.Utils.Tables;
using System.Net.Http;
using EAF.Utils;
namespace LorveBex.Views
{
    /// <summary>
    /// Has the same field names as TableEPolis1, and GetData fills every one of them; TGLJATUHTEMPO
    /// is a string and is copied as is, with no date parsing.
    /// </summary>
    public class ViewTableEPolis
    {
        public string NOMEMBER { get; set; }
        public string NOPOLIS { get; set; }
        public string PATHFILE { get; set; }
        public int STATUS { get; set; }
        public string NOSPAJ { get; set; }
        public int FLAGCONFIRM { get; set; }
        public DateTime TGLCONFIRM { get; set; }
        public int PRODUK { get; set; }
        public DateTime TGLISSUED { get; set; }
        public string TGLJATUHTEMPO { get; set; }
    }
    public static class EPolisData
    {

        /// <summary>
        /// Status is matched against ID_ARRAY, not the STATUS field, so GetData(2) returns every
        /// row whose ID_ARRAY is 2 whatever its STATUS; when nothing matches the result is an empty
        /// list.
        /// </summary>
        public static List<ViewTableEPolis> GetData(int Status)
        {
            List<ViewTableEPolis> DataSource = new List<ViewTableEPolis>();
            List<TableEPolis1> TableDataModel = new List<TableEPolis1>();
            // Every kept row has the same ID_ARRAY, so the stable OrderBy leaves them in their
            // TABLE_EPOLIS order.
            TableDataModel = FormCarouselEPolisSatu.TABLE_EPOLIS.Where(p => p.ID_ARRAY == Status).OrderBy(p => p.ID_ARRAY).ToList();
            for (int i = 0; i < TableDataModel.Count; i++)
            {
                ViewTableEPolis DataRow = new ViewTableEPolis();
                DataRow.NOMEMBER = TableDataModel[i].NOMEMBER;
                DataRow.NOPOLIS = TableDataModel[i].NOPOLIS;
                DataRow.NOSPAJ = TableDataModel[i].NOSPAJ;
                DataRow.PATHFILE = TableDataModel[i].PATHFILE;
                DataRow.STATUS = TableDataModel[i].STATUS;
                DataRow.FLAGCONFIRM = TableDataModel[i].FLAGCONFIRM;
                DataRow.TGLCONFIRM = TableDataModel[i].TGLCONFIRM;
                DataRow.PRODUK = TableDataModel[i].PRODUK;
                DataRow.TGLISSUED= TableDataModel[i].TGLISSUED;
                DataRow.TGLJATUHTEMPO = TableDataModel[i].TGLJATUHTEMPO;
                DataSource.Add(DataRow);
            }
            return DataSource;
        }
    }
}
