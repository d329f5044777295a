/*
 * Static helpers for the client side of the site. GetXmlClient builds a CXmlClient from a server
 * URL and the fixed select and update paths in Const. GetUrlServer picks a server URL from a
 * site's SiteKindsAttribute. IsInGrade checks a grade against the grade rule attached to a
 * WpResultHtmlItem. GetValidDateForComhwalWp keeps a per-series expiry counter in the registry,
 * and GetValidIp checks a remotely reported address text against fixed ranges. Apart from that
 * registry counter, the methods keep no state between calls, and none needs another to have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Web;
using JalbeZa;

namespace PrisaRio
{
    public class CPrisaRio
    {
        static CPrisaRio()
        {
        }

        #region 일반
        /// <summary>
        /// Both URLs are built by joining UrlServer with a fixed path from Const, passing '/' to
        /// CPath.Combine. The client therefore reads through UrlSelect and writes through UrlUpdate
        /// on the same server. DbName and IsGet go to CXmlClient unchanged.
        /// </summary>
        public static CXmlClient GetXmlClient(string DbName, string UrlServer, bool IsGet)
        {
            string UrlSelect = CPath.Combine(UrlServer, Const.UrlSelect, '/');
            string UrlUpdate = CPath.Combine(UrlServer, Const.UrlUpdate, '/');
            return new CXmlClient(UrlSelect, UrlUpdate, DbName, IsGet);
        }
        /// <summary>
        /// Shorthand that fixes the database name to Const.DbNameWeb.
        /// </summary>
        public static CXmlClient GetXmlClient(string UrlServer, bool IsGet)
        {
            return CPrisaRio.GetXmlClient(Const.DbNameWeb, UrlServer, IsGet);
        }
        /// <summary>
        /// Shorthand that fixes both the database name (Const.DbNameWeb) and IsGet (false).
        /// </summary>
        public static CXmlClient GetXmlClient(string UrlServer)
        {
            return CPrisaRio.GetXmlClient(Const.DbNameWeb, UrlServer, false);
        }

        /// <summary>
        /// The allowed grades come from the InGradeType in Item's ResultHtmlItemAttribute, not from
        /// Item itself. For example, Grade 3 passes for an item marked TwoOrThree or
        /// OneOrTwoOrThree and fails for OneOrTwo. A grade other than 1, 2 or 3 returns false for
        /// every listed type. An item whose field has no attribute makes GetAttribute throw before
        /// the switch is reached.
        /// </summary>
        public static bool IsInGrade(int Grade, WpResultHtmlItem Item)
        {
            ResultHtmlItemAttribute Attr = ResultHtmlItemAttribute.GetAttribute(Item);
            WpInGradeType InGradeType = Attr.InGradeType;

            switch (InGradeType)
            {
                case WpInGradeType.OneOnly:
                    return Grade == 1;
                case WpInGradeType.TwoOnly:
                    return Grade == 2;
                case WpInGradeType.OneOrTwo:
                    return Grade == 1 || Grade == 2;
                case WpInGradeType.OneOrTwoOrThree:
                    return Grade == 1 || Grade == 2 || Grade == 3;
                case WpInGradeType.TwoOrThree:
                    return Grade == 2 || Grade == 3;
                // Reached only for an InGradeType value that has no case above, whatever Grade is.
                default:
                    throw new Exception("1, 2, 3 외의 값");
            }
        }

        /// <summary>
        /// Returns false only when the registry counter under Section and ExpiredKey has already
        /// reached MaxCountExpire. Otherwise it returns true, and when more than 730 days separate
        /// the series' publication date from DateCur it first adds one to that counter. With
        /// MaxCountExpire 3 and an expired series, calls that read 0, 1 and 2 return true and store
        /// 1, 2 and 3; the next call returns false. ErrMsgIs gets the same message on every call,
        /// whatever the result.
        /// </summary>
        public static bool GetValidDateForComhwalWp(ComhwalWpSeriesKind Series, string Section, int MaxCountExpire, string ExpiredKey, DateTime DateCur, out string ErrMsgIs)
        {
            ErrMsgIs = "처음 출판일로부터 2년이 넘은 교재이므로 채점 프로그램을 종료합니다.";

            // The registry value is turned into an int by CFindRep.IfNotNumberThen0. A negative
            // result is clamped to 0 below, so it cannot push the count further away from
            // MaxCountExpire.
            int CountExpired = CFindRep.IfNotNumberThen0(CRegistry.GetSetting(Section, ExpiredKey, 0));
            if (CountExpired < 0)
            {
                CountExpired = 0;
            }

            // The test is >=, so a MaxCountExpire of 0 or less makes every call return false
            // without looking at dates, because the count is at least 0 here.
            bool IsExpired = (CountExpired >= MaxCountExpire);
            if (IsExpired)
            {
                return false;
            }

            // Series with no case below keep DateTime.Now. When DateCur is close to the current
            // time, the day difference stays far under 730 and the counter is not advanced.
            DateTime DatePublished = DateTime.Now;
            switch (Series)
            {
                case ComhwalWpSeriesKind.ComhwalBrabeLornet_1:
                    // A publication date far in the future makes the day difference negative, so
                    // this series never advances the counter.
                    DatePublished = new DateTime(2999, 12, 31);
                    break;
                case ComhwalWpSeriesKind.WpBrirovel2011_14:
                    DatePublished = new DateTime(2010, 10, 1);
                    break;
                case ComhwalWpSeriesKind.WpElvilio2011_15:
                    DatePublished = new DateTime(2010, 10, 1);
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2011_16:
                case ComhwalWpSeriesKind.ComhwalBrirovel2011_2007_17:
                    DatePublished = new DateTime(2010, 10, 1);
                    break;
                case ComhwalWpSeriesKind.ComhwalElvilio2012_18:
                case ComhwalWpSeriesKind.ComhwalBrirovel2012_19:
                    DatePublished = new DateTime(2011, 10, 1);
                    break;
                case ComhwalWpSeriesKind.WpBrirovel2012_20:
                    DatePublished = new DateTime(2011, 10, 1);
                    break;
                case ComhwalWpSeriesKind.WpElvilio2012_21:
                    DatePublished = new DateTime(2011, 12, 31);
                    break;
                case ComhwalWpSeriesKind.WpCyber2013_22:
                    DatePublished = new DateTime(2012, 10, 1);
                    break;
                case ComhwalWpSeriesKind.WpBrirovel2013_23:
                    DatePublished = new DateTime(2012, 10, 1);
                    break;
                case ComhwalWpSeriesKind.ComhwalElvilio2013_Ilsa_24:
                    DatePublished = new DateTime(2012, 11, 1);
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2013_25:
                    DatePublished = new DateTime(2012, 10, 1);
                    break;
                case ComhwalWpSeriesKind.WpElvilio2013_26:
                    DatePublished = new DateTime(2012, 12, 1);
                    break;
                case ComhwalWpSeriesKind.ComhwalElvilio2013_27:
                    DatePublished = new DateTime(2012, 12, 1);
                    break;
                case ComhwalWpSeriesKind.WpTellevia2014_28:
                    DatePublished = new DateTime(2013, 9, 1);
                    break;
            }

            // Worked trace: counting whole days, a DateCur exactly 730 days after DatePublished
            // saves nothing, and one day later the counter is saved as CountExpired + 1. The
            // current call still returns true. The effect shows only on later calls, once the
            // stored count reaches MaxCountExpire.
            if (CDateTime.DateDiff(DateInterval.Day, DatePublished, DateCur) > 730)
            {
                CRegistry.SaveSetting(Section, ExpiredKey, CountExpired + 1);
            }

            return true;
        }

        /// <summary>
        /// Fetches address text from a remote page and turns it into a number with
        /// CFindRep.GetNumberFromVersionInfo. It returns true if CLang.Between places that number
        /// inside any of the pairs below. Any exception while fetching, such as having no network,
        /// is caught and returns false instead of propagating.
        /// </summary>
        public static bool GetValidIp()
        {
            string Ip = "";
            try
            {
                Ip = CNet.GetTextFromUrl("http://www.quizhub.example/tool/UserHostAddress.aspx");
            }
            catch (Exception)
            {
                return false;
            }

            long IpNumber = CFindRep.GetNumberFromVersionInfo(Ip);

            // Each key is the start of a range and its value the end. Keys must be distinct,
            // because Dictionary.Add throws ArgumentException on a repeated key, so two ranges
            // cannot share a start.
            Dictionary<long, long> dicRange = new Dictionary<long, long>();
            dicRange.Add(CFindRep.GetNumberFromVersionInfo("203.0.113.1"), CFindRep.GetNumberFromVersionInfo("203.0.113.251"));
            dicRange.Add(CFindRep.GetNumberFromVersionInfo("203.0.113.2"), CFindRep.GetNumberFromVersionInfo("203.0.113.255"));
            dicRange.Add(CFindRep.GetNumberFromVersionInfo("203.0.113.90"), CFindRep.GetNumberFromVersionInfo("203.0.113.91"));
            dicRange.Add(CFindRep.GetNumberFromVersionInfo("203.0.113.41"), CFindRep.GetNumberFromVersionInfo("203.0.113.41"));

            // The loop stops at the first matching pair. Order changes only how many pairs are
            // checked, not the result.
            foreach (KeyValuePair<long, long> kv in dicRange)
            {
                long IpFrom = kv.Key;
                long IpTo = kv.Value;
                if (CLang.Between(IpNumber, IpFrom, IpTo))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// In debug mode (CInfo.IsDebugMode) the site's SiteUrlTest is used, otherwise its SiteUrl,
        /// and either one is passed through CPath.PrefixHttp. A SiteKinds value without the
        /// attribute makes SiteKindsAttribute.GetAttribute throw.
        /// </summary>
        public static string GetUrlServer(SiteKinds SiteKind)
        {
            if (CInfo.IsDebugMode)
            {
                return CPath.PrefixHttp(SiteKindsAttribute.GetAttribute(SiteKind).SiteUrlTest);
            }

            return CPath.PrefixHttp(SiteKindsAttribute.GetAttribute(SiteKind).SiteUrl);
        }
        #endregion

        #region 일반 함수
        /// <summary>
        /// Names, messages, paths and numbers shared across the code. As const members they are
        /// compiled into each caller, so callers in other assemblies must be rebuilt to see a
        /// changed value.
        /// </summary>
        public struct Const
        {
            public const string SilverlightMinimumVersion = "4.0.50401.0";
            public const char DelimCol = '─';
            public const char DelimRow = '━';
            public const char DelimRow2 = '│';

            #region DbName
            public const string DbNameDic = "Dic";
            /// <summary>
            /// The shorter GetXmlClient overloads pass DbNameWeb as the database name.
            /// </summary>
            public const string DbNameWeb = "Web";
            public const string DbNameWp = "Wp";
            public const string DbNameCommon = "Common";

            public const string DbNameExcel = "Excel";
            public const string DbNameAccess = "Access";
            #endregion

            #region SpName
            public const string SpName_uspCheckMemberPassword = "uspCheckMemberPassword";
            public const string SpName_uspCheckMemberFriend = "uspCheckMemberFriend";
            public const string SpName_uspUpdateExam = "uspUpdateExam";

            public const string NoSelection = "(선택 안함)";
            public const string Reviewing = "승인 대기 중인 글입니다.";
            /// <summary>
            /// value="(선택하세요)"
            /// </summary>
            public const string Select = "(선택하세요)";

            public const int ValueDaysForCookie30 = 30;
            public const int ValueMonthsForMobileAuth6 = 6;
            public const int MaxImageWidthOfPreview = 100;
            /// <summary>
            /// Contains \r\n, so it shows as two lines wherever line breaks are kept.
            /// </summary>
            public const string MsgOnLineConfirmTime = "입금확인은 금액과 입금자 명이 일치할 경우 실시간으로 이뤄집니다.\r\n금액이나 입금자 명이 다르면 1시간 이내(야간은 다음날 9시)에 확인합니다.";
            public const string MsgCancelled = "취소되었습니다.";
            public const string MsgCantCopyBecauseNotSaved = "저장되지 않았으므로 복사할 수 없습니다.";
            public const string MsgCantDeleteBecauseNotSaved = "저장되지 않았으므로 삭제할 수 없습니다.";
            /// <summary>
            /// Holds a {0} placeholder for string.Format to fill; used as is, the braces appear in
            /// the shown text.
            /// </summary>
            public const string MsgCantDoBecause_NotSaved = "{0}이(가) 저장되지 않았으므로 작업할 수 없습니다.";
            public const string MsgCantUpdateBecauseNotSaved = "저장되지 않았으므로 수정할 수 없습니다.";
            public const string MsgFileNotExists = "파일이 존재하지 않습니다.";
            public const string MsgLess0 = "0보다 작은 값입니다.";
            public const string MsgLessEqual0 = "0보다 작거나 같은 값입니다.";
            public const string MsgLogInNeeded = "로그인이 필요합니다.";
            public const string MsgNoAuthority = "권한이 없습니다.";
            public const string MsgNotAllowed = "허용하지 않습니다.";
            public const string MsgNotBoughtGood = "구매하지 않은 상품입니다.";
            public const string MsgNotEnteredOrLessEqual0 = "입력하지 않았거나 0보다 작거나 같은 값입니다.";
            public const string MsgNotEnteredOrLess0 = "입력하지 않았거나 0보다 작은 값입니다.";
            public const string MsgNotEnteredOrNotDateType = "입력하지 않았거나 날짜 형식이 아닙니다.";
            public const string MsgNotEntered = "입력하지 않았습니다.";
            public const string MsgNotSelected = "선택하지 않았습니다.";
            public const string MsgValueNotExists = "값이 없습니다.";
            public const string MsgParameterIsWrongFormat = "파라미터 값이 잘못된 형식입니다.";
            public const string MsgParameterNotExists = "파라미터가 없습니다.";
            public const string MsgParameterNotExistsOrWrong = "파라미터가 없거나 값이 잘못된 형식입니다.";
            public const string MsgReserved = "예매 신청이 완료되었습니다.";
            public const string MsgSucceeded = "성공적으로 완료되었습니다.";
            public const string MsgNoDataForCriteria = "조건에 해당하는 데이터가 없습니다.";

            public const int SeqBoardTypeWpVideo61 = 61;
            public const int SeqBoardTypeWpQuestion50 = 50;
            public const int SeqGoodWpVideoAdvanced713 = 713;
            public const int SeqBoardWpVideoSample9812 = 9812;
            public const int SeqExamPaperCategoryEnglish2913 = 2913;
            public const int SeqExamPaperCategoryLicense2769 = 2769;
            public const int SeqExamPaperCategoryLicenseAndLanguage2919 = 2919;
            public const string ParamNameForRedirectUrl = "RedirectUrl";
            #endregion

            #region URL
            public const string UrlAdultCheck = "/member/adult_check.aspx";
            public const string UrlBeforeRegister = "/member/before_register.aspx";
            public const string UrlBtnGuestOrder = "/images/good/btn_guest_order.gif";
            public const string UrlBtnGuestExam = "/images/exam/btn_guest_exam.gif";
            public const string UrlBoardCache = "/board/cache.aspx";
            public const string UrlBoardList = "/board/list.aspx";
            public const string UrlBoardView = "/board/view.aspx";
            public const string UrlBoardWrite = "/board/write.aspx";
            public const string UrlCacheDependencyFolder = "/PublicData/CacheDependency";
            public const string UrlCacheToAccess = "/App_Data/CacheToAccess/Cache.mdb";
            public const string UrlCart = "/good/cart.aspx";
            public const string UrlCopyUploaded = "/tool/CopyUploaded.aspx";
            public const string UrlExam = "/exam/exam.aspx";
            public const string UrlExamList = "/exam/list.aspx";
            public const string UrlExcelOutput = "/tool/ExcelOutput.aspx";
            public const string UrlFindId = "/member/find_id.aspx";
            public const string UrlGoodDetail = "/good/detail.aspx";
            public const string UrlGoodList = "/good/list.aspx";
            public const string UrlGoodOrderConfirm = "/good/good_order_confirm.aspx";
            public const string UrlGoodOrderList = "/member/good_order_list.aspx";
            public const string UrlGoodOrderResult = "/member/good_order_result.aspx";
            public const string UrlGoodTemplate = "/good/template";
            public const string UrlHanja = "/hanja/default.aspx";
            public const string UrlHttpWwwTestinterNet = "http://www.quizhub.example";
            public const string UrlHttpWwwGoodinterNetPopPg = "http://www.shophub.example/tool/pop_pg.aspx";
            public const string UrlIcoDownloadRed = "/images/common/ico_download_red.gif";
            public const string UrlIcoExamRightGif = "/images/exam/ico_exam_right.gif";
            public const string UrlIcoExamWrongGif = "/images/exam/ico_exam_wrong.gif";
            public const string UrlIcoPreviewRed = "/images/common/ico_preview_red.gif";
            public const string UrlIcoSyncRed = "/images/common/ico_sync_red.gif";
            public const string UrlIcoUploadRed = "/images/common/ico_upload_red.gif";
            public const string UrlIcoXRed = "/images/common/ico_x_red.gif";
            /// <summary>
            /// The {0} is filled with string.Format; UrlImagesExamIcoNExamCheck below has the same
            /// shape.
            /// </summary>
            public const string UrlImagesExamIcoNExam = "/images/exam/ico_{0}_exam.png";
            public const string UrlImagesExamIcoNExamCheck = "/images/exam/ico_{0}_exam_check.png";
            public const string UrlInvitation = "/member/invitation.aspx";
            public const string UrlLogFolder = "/App_Data/Log";
            public const string UrlLogIn = "/member/log_in.aspx";
            public const string UrlLogOut = "/member/log_out.aspx";
            public const string UrlMailTemplate = "/mail/template";
            public const string UrlMakeImage_Images = "/make_image/images";
            public const string UrlMember = "/member/member.aspx";
            public const string UrlMemberCancel = "/member/member_cancel.aspx";
            public const string UrlMemoList = "/memo/list.aspx";
            public const string UrlMemoSend = "/memo/send.aspx";
            public const string UrlOrder = "/good/order.aspx";
            public const string UrlOrderAddress = "/good/order_address.aspx";
            public const string UrlPointLogList = "/member/point_log_list.aspx";
            public const string UrlPointRecharge = "/good/point_recharge.aspx";
            public const string UrlPointRechargeConfirm = "/good/point_recharge_confirm.aspx";
            public const string UrlPopCoupon = "/tool/pop_coupon.aspx";
            public const string UrlPopFindZipCode = "/tool/pop_find_zip_code.aspx";
            public const string UrlPopIpay = "/tool/pop_ipay.aspx";
            public const string UrlPopPrint = "/tool/pop_print.aspx";
            public const string UrlPopSms = "/tool/pop_sms.aspx";
            public const string UrlReservation = "/reservation/reservation.aspx";
            public const string UrlReservationList = "/reservation/list.aspx";
            public const string UrlReservedProcedure = "/member/reserved_procedure.aspx";
            public const string UrlRoundedBoxFolder = "/PublicData/RoundedBox";
            /// <summary>
            /// UrlSelect and UrlUpdate are the paths GetXmlClient joins to the server root for
            /// reading and writing.
            /// </summary>
            public const string UrlSelect = "/tool/Select.aspx";
            public const string UrlUpdate = "/tool/Update.aspx";
            public const string UrlUpload = "/tool/Upload.aspx";
            public const string UrlWpDefault = "/wp/default.aspx";
            public const string UrlWpLog = "/wp/log.aspx";
            public const string UrlWpManagerLog = "/wp/manager/log.aspx";
            public const string UrlWpPlayer = "/tool/pop_wp_player.aspx";
            #endregion
        }
        #endregion
    }
}
