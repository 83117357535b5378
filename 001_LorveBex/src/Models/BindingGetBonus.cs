/*
 * A flat record of bank account text, many decimal amounts, a few text tier fields, a registration
 * date and an integer status. No member is computed from another. TOTALBONUS, for example, is
 * filled on its own and is never summed from the fields above it. The amounts use decimal, so
 * values such as 0.1 keep exact base-10 digits instead of taking binary rounding.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace LorveBex.Models
{
    public class BindingGetBonus
    {
        public string BANK { get; set; }
        /// <summary>
        /// An unset decimal member reads as 0, so a missing amount cannot be told apart from a real
        /// zero.
        /// </summary>
        public decimal BONUSBULANINI { get; set; }
        /// <summary>
        /// BONUSELITE, BONUSPOSISI_1 and BONUSPOSISI_2 are strings, while BONUSPOSISI is decimal,
        /// so any arithmetic on the string ones must parse them first.
        /// </summary>
        public string BONUSELITE { get; set; }
        public decimal BONUSKELUAR { get; set; }
        public decimal BONUSLEVEL { get; set; }
        /// <summary>
        /// The suffixed BONUSLEVEL variants are separate fields beside BONUSLEVEL and are never
        /// added into it.
        /// </summary>
        public decimal BONUSLEVEL_15JT { get; set; }
        public decimal BONUSLEVEL_1JT { get; set; }
        public decimal BONUSLEVEL_30JT { get; set; }
        public decimal BONUSLEVEL_350 { get; set; }
        public decimal BONUSLEVEL_3JT { get; set; }
        public decimal BONUSLEVEL_700 { get; set; }
        public decimal BONUSLEVEL_7JT { get; set; }
        public decimal BONUSPOSISI { get; set; }
        public string BONUSPOSISI_1 { get; set; }
        public string BONUSPOSISI_2 { get; set; }
        public decimal BONUSPROMO { get; set; }
        public decimal BONUSREFERENCE { get; set; }
        public decimal BONUSREFERENCE_TAHUN1 { get; set; }
        public decimal BONUSREFERENCE_TAHUN2 { get; set; }
        public decimal BONUSREFERENCE_TAHUN3 { get; set; }
        public decimal BONUSROYALTY { get; set; }
        public decimal BONUSSTLHPAJAK { get; set; }
        public decimal BONUSTITIK { get; set; }
        public string LEADER { get; set; }
        public string LEADER1 { get; set; }
        public string NAMAREK { get; set; }
        public string NOREK { get; set; }
        public decimal NPV { get; set; }
        public decimal OMZETBONUS { get; set; }
        public decimal OMZETPREMI { get; set; }
        public decimal PAJAKPPH { get; set; }
        public string PERINGKAT { get; set; }
        public decimal PREMIGROUP { get; set; }
        public decimal PREMIGROUPSYSTEM { get; set; }
        public decimal PREMIPRIBADI { get; set; }
        public decimal PREMIPRIBADISYSTEM { get; set; }
        public string REFERENCE { get; set; }
        /// <summary>
        /// STATUS is an integer here, unlike the bool Status on the view-model types.
        /// </summary>
        public int STATUS { get; set; }
        /// <summary>
        /// This DateTime is non-nullable, so a value that is never assigned stays DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime TANGGALDAFTAR { get; set; }
        public decimal TOTALBONUS { get; set; }
    }
}
