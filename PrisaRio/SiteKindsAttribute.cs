/*
 * Holds the per-site settings attached to each field of the SiteKinds enum. The constructor stores
 * its 26 arguments, read-only properties expose them, and GetAttribute fetches the attribute for a
 * SiteKinds value by reflecting on the field that the value names. Only the constructor assigns
 * the private fields, so a setting cannot change after the attribute is built. In this code
 * CPrisaRio.GetUrlServer reads SiteUrl or SiteUrlTest from it, choosing between them by debug
 * mode.
 */
using System;
using System.Reflection;

namespace PrisaRio
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SiteKindsAttribute : Attribute
    {
        /// <summary>
        /// Private backing fields, one per constructor argument. Each property returns exactly what
        /// the enum field's attribute declared.
        /// </summary>
        private int _Seq;
        private string _Description;
        private string _SiteUrl;
        private string _SiteUrlTest;
        private string _SiteIp;
        private int _PgCompanySeq;
        private string _ContactName;
        private string _ContactEmail;
        private string _ContactTel;
        private string _ContactMobile;
        private bool _UseEmailAuth;
        private bool _UseInvitation;
        private bool _UseJumin;
        private bool _CheckLess14;
        private bool _CheckRealName;
        private bool _AllowAdultOnly;
        private bool _FriendOnlySite;
        private string _FriendUrlLogIn;
        private string _FriendParamNameForRedirectUrl;
        private bool _FriendUseNewWindow;
        private int _P2PCategorySeq;
        private string _P2PImageNamePreview;
        private string _P2PImageNameMain;
        private bool _UseRemoteData;
        private string _SiteMapSeqListForChildOfHome;
        private string _SiteMapTitleListForChildOfHome;

        /// <summary>
        /// Arguments are positional, and many neighbours share a type: SiteUrl and SiteUrlTest are
        /// both strings, as are the contact values, and the flags are all bools. A swapped pair in
        /// an attribute usage therefore still compiles and quietly yields the wrong setting.
        /// Attribute arguments must be compile-time constants, so these values are fixed when
        /// SiteKinds is compiled. No argument is checked or defaulted, and a null string stays
        /// null.
        /// </summary>
        public SiteKindsAttribute(
            int Seq,
            string Description,
            string SiteUrl,
            string SiteUrlTest,
            string SiteIp,
            int PgCompanySeq,
            string ContactName,
            string ContactEmail,
            string ContactTel,
            string ContactMobile,
            bool UseEmailAuth,
            bool UseInvitation,
            bool UseJumin,
            bool CheckLess14,
            bool CheckRealName,
            bool AllowAdultOnly,
            bool FriendOnlySite,
            string FriendUrlLogIn,
            string FriendParamNameForRedirectUrl,
            bool FriendUseNewWindow,
            int P2PCategorySeq,
            string P2PImageNamePreview,
            string P2PImageNameMain,
            bool UseRemoteData,
            string SiteMapSeqListForChildOfHome,
            string SiteMapTitleListForChildOfHome)
        {
            this._Seq = Seq;
            this._Description = Description;
            this._SiteUrl = SiteUrl;
            this._SiteUrlTest = SiteUrlTest;
            this._SiteIp = SiteIp;
            this._PgCompanySeq = PgCompanySeq;
            this._ContactName = ContactName;
            this._ContactEmail = ContactEmail;
            this._ContactTel = ContactTel;
            this._ContactMobile = ContactMobile;
            this._UseEmailAuth = UseEmailAuth;
            this._UseInvitation = UseInvitation;
            this._UseJumin = UseJumin;
            this._CheckLess14 = CheckLess14;
            this._CheckRealName = CheckRealName;
            this._AllowAdultOnly = AllowAdultOnly;
            this._FriendOnlySite = FriendOnlySite;
            this._FriendUrlLogIn = FriendUrlLogIn;
            this._FriendParamNameForRedirectUrl = FriendParamNameForRedirectUrl;
            this._FriendUseNewWindow = FriendUseNewWindow;
            this._P2PCategorySeq = P2PCategorySeq;
            this._P2PImageNamePreview = P2PImageNamePreview;
            this._P2PImageNameMain = P2PImageNameMain;
            this._UseRemoteData = UseRemoteData;
            this._SiteMapSeqListForChildOfHome = SiteMapSeqListForChildOfHome;
            this._SiteMapTitleListForChildOfHome = SiteMapTitleListForChildOfHome;
        }

        public int Seq {
            get {
                return this._Seq;
            }
        }

        public string Description {
            get {
                return this._Description;
            }
        }

        /// <summary>
        /// Returned by CPrisaRio.GetUrlServer outside debug mode, after CPath.PrefixHttp.
        /// </summary>
        public string SiteUrl {
            get {
                return this._SiteUrl;
            }
        }

        /// <summary>
        /// Returned by CPrisaRio.GetUrlServer, after CPath.PrefixHttp, when CInfo.IsDebugMode is
        /// set.
        /// </summary>
        public string SiteUrlTest {
            get {
                return this._SiteUrlTest;
            }
        }

        public string SiteIp {
            get {
                return this._SiteIp;
            }
        }

        public int PgCompanySeq {
            get {
                return this._PgCompanySeq;
            }
        }

        public string ContactName {
            get {
                return this._ContactName;
            }
        }

        public string ContactEmail {
            get {
                return this._ContactEmail;
            }
        }

        public string ContactTel {
            get {
                return this._ContactTel;
            }
        }

        public string ContactMobile {
            get {
                return this._ContactMobile;
            }
        }

        /// <summary>
        /// This flag and the ones after it return the value exactly as passed. Every constructor
        /// parameter is required, so each attribute usage must state all of them.
        /// </summary>
        public bool UseEmailAuth {
            get {
                return this._UseEmailAuth;
            }
        }

        public bool UseInvitation {
            get {
                return this._UseInvitation;
            }
        }

        public bool UseJumin {
            get {
                return this._UseJumin;
            }
        }

        public bool CheckLess14 {
            get {
                return this._CheckLess14;
            }
        }

        public bool CheckRealName {
            get {
                return this._CheckRealName;
            }
        }

        public bool AllowAdultOnly {
            get {
                return this._AllowAdultOnly;
            }
        }

        public bool FriendOnlySite {
            get {
                return this._FriendOnlySite;
            }
        }

        public string FriendUrlLogIn {
            get {
                return this._FriendUrlLogIn;
            }
        }

        public string FriendParamNameForRedirectUrl {
            get {
                return this._FriendParamNameForRedirectUrl;
            }
        }

        public bool FriendUseNewWindow {
            get {
                return this._FriendUseNewWindow;
            }
        }

        public int P2PCategorySeq {
            get {
                return this._P2PCategorySeq;
            }
        }

        public string P2PImageNamePreview {
            get {
                return this._P2PImageNamePreview;
            }
        }

        public string P2PImageNameMain {
            get {
                return this._P2PImageNameMain;
            }
        }

        public bool UseRemoteData {
            get {
                return this._UseRemoteData;
            }
        }

        public string SiteMapSeqListForChildOfHome {
            get {
                return this._SiteMapSeqListForChildOfHome;
            }
        }

        public string SiteMapTitleListForChildOfHome {
            get {
                return this._SiteMapTitleListForChildOfHome;
            }
        }

        /// <summary>
        /// Each call goes through reflection, and GetCustomAttributes constructs new attribute
        /// instances each time, so repeated calls repeat that work. A field without the attribute
        /// makes the [0] index throw IndexOutOfRangeException. A value with no named field makes
        /// GetField return null, which then throws NullReferenceException.
        /// </summary>
        public static SiteKindsAttribute GetAttribute(SiteKinds Item)
        {
            FieldInfo Field = Item.GetType().GetField(Item.ToString());
            SiteKindsAttribute[] SiteKindsAttributes = (SiteKindsAttribute[])Field.GetCustomAttributes(typeof(SiteKindsAttribute), false);
            return SiteKindsAttributes[0];
        }
    }
}
