/*
 * Wraps a login response: a success flag, a message, and a LoginInfoViewModel. That object holds
 * the user id, a token, agent profile text and a list of NoPolis strings.
 */
using System.Collections.Generic;

namespace LorveBex.Models
{
    public class BindingLoginViewModel
    {
        public bool Status { get; set; }

        public LoginInfoViewModel Result { get; set; }

        public string Message { get; set; }
    }

    public class LoginInfoViewModel
    {
        public string UserId { get; set; }
        public string Token { get; set; }
        public string NamaAgen { get; set; }
        /// <summary>
        /// TglJoin, ExpiredLisensi and EXPIREDLISENSISYARIAH are strings, so comparing them as
        /// dates needs parsing first.
        /// </summary>
        public string TglJoin { get; set; }
        /// <summary>
        /// The only integer in this profile, and it reads 0 if absent.
        /// </summary>
        public int AksesUser { get; set; }
        public string KodeReferensi { get; set; }
        public string NamaReferensi { get; set; }
        public string KodeAgen { get; set; }
        public string KodeAgenAAJI { get; set; }
        public string NamaAgenAAJI { get; set; }
        public string KodeLisensiAAJI { get; set; }
        public List<string> NoPolis { get; set; }
        public string StatusAAJI { get; set; }
        public string ExpiredLisensi { get; set; }

        public string NOLISENSISYARIAH { set; get; }
        public string EXPIREDLISENSISYARIAH { set; get; }

        /// <summary>
        /// A single string kept apart from the NoPolis list, with no link to any entry in it.
        /// </summary>
        public string NoPolisForTopUp { get; set; }
    }
}
