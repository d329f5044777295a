/*
 * Enumerations used across the program: copy and move modes for CopyImgSrcBackground, client
 * application kinds, exam actions, test series kinds with update paths, and a bank list with
 * display names.
 */
namespace PrisaRio
{
    using JalbeZa;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Each member is a distinct bit, so modes can be combined with |, and CopyImgSrcBackground
    /// checks the value against groups of these members.
    /// </summary>
    [Flags]
    public enum CopyImgSrcTypes
    {
        CopyStartsWithHttp = 1,
        MoveStartsWithUserFiles = 2,
        CopyStartsWithUserFiles = 4,
        MoveAllImgSrc = 8,
        CopyAllImgSrc = 0x10
    }


    /// <summary>
    /// ComhwalWp has no explicit value and therefore takes 13, one more than Wp; there are no
    /// members between 2 and 11.
    /// </summary>
    public enum ClientAppType
    {
        [Description("타자 연습")]
        Taja = 1,
        [Description("한자 퀴즈")]
        ExamHanja = 2,
        [Description("컴활 채점")]
        Comhwal = 11,
        [Description("워드 채점")]
        Wp = 12,
        ComhwalWp
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a named member; each Description holds
    /// display text.
    /// </summary>
    public enum ExamAction
    {
        [Description("모든 문제")]
        All = 1,
        [Description("틀렸거나 아슬했던 문제")]
        Uncertain = 2,
        [Description("풀다 만 문제")]
        ContinueToNext = 3
    }

    /// <summary>
    /// The numeric suffix of each name equals its value. Members 14 to 17 carry no path attribute,
    /// and several paths contain a {{Grade}} token rather than a fixed segment.
    /// </summary>
    public enum ComhwalWpSeriesKind
    {
        [ComhwalWpSeriesKind("/update/jangtester_brabelornet")]
        ComhwalBrabeLornet_1 = 1,
        WpBrirovel2011_14 = 14,
        WpElvilio2011_15 = 15,
        ComhwalBrirovel2011_16 = 16,
        ComhwalBrirovel2011_2007_17 = 17,
        [ComhwalWpSeriesKind("/update/jangtester_elvilio_2012_{{Grade}}")]
        ComhwalElvilio2012_18 = 18,
        [ComhwalWpSeriesKind("/update/jangtester_brirovel_2012_{{Grade}}")]
        ComhwalBrirovel2012_19 = 19,
        [ComhwalWpSeriesKind("/update/wptester_brirovel_2012")]
        WpBrirovel2012_20 = 20,
        [ComhwalWpSeriesKind("/update/wptester_elvilio_2012")]
        WpElvilio2012_21 = 21,
        [ComhwalWpSeriesKind("/update/wptester_cyber_2013")]
        WpCyber2013_22 = 22,
        [ComhwalWpSeriesKind("/update/wptester_brirovel_2013")]
        WpBrirovel2013_23 = 23,
        [ComhwalWpSeriesKind("/update/jangtester_elvilio_2013_ilsa_{{Grade}}")]
        ComhwalElvilio2013_Ilsa_24 = 24,
        [ComhwalWpSeriesKind("/update/jangtester_brirovel_2013_{{Grade}}")]
        ComhwalBrirovel2013_25 = 25,
        [ComhwalWpSeriesKind("/update/wptester_elvilio_2013")]
        WpElvilio2013_26 = 26,
        [ComhwalWpSeriesKind("/update/jangtester_elvilio_2013_{{Grade}}")]
        ComhwalElvilio2013_27 = 27,
        [ComhwalWpSeriesKind("/update/wptester_tellevia_2014")]
        WpTellevia2014_28 = 28
    }

    /// <summary>
    /// Values run consecutively from 1 to 23, and each Description holds the display name for its
    /// member.
    /// </summary>
    public enum BankInfo
    {
        [Description("한국산업은행")]
        TheKoreaDevelopmentBank = 1,
        [Description("기업은행")]
        IndustrialBankOfKorea = 2,
        [Description("국민은행")]
        KookminBank = 3,
        [Description("외환은행")]
        KoreaExchangeBank = 4,
        [Description("수산업협동조합")]
        Suhyup = 5,
        [Description("한국수출입은행")]
        KoreaEximBank = 6,
        [Description("농협중앙회")]
        Nonghyup = 7,
        [Description("우리은행")]
        WooriBank = 8,
        [Description("스탠다드차타드")]
        StandardChartered = 9,
        [Description("신한은행")]
        ShinhanBank = 10,
        [Description("대구은행")]
        DaeguBank = 11,
        [Description("부산은행")]
        BusanBank = 12,
        [Description("광주은행")]
        KwangjuBank = 13,
        [Description("제주은행")]
        JejuBank = 14,
        [Description("전북은행")]
        JeonbukBank = 15,
        [Description("경남은행")]
        KyongnamBank = 16,
        [Description("새마을금고")]
        KoreanFederationOfCommunityCreditCooperatives = 17,
        [Description("신용협동조합")]
        NationalCreditUnionFederationOfKorea = 18,
        [Description("상호저축은행")]
        KoreaFederationOfSavingsBank = 19,
        [Description("한국씨티은행")]
        CitibankKorea = 20,
        [Description("우체국")]
        PostOffice = 21,
        [Description("신용보증기금")]
        KoreaCreditGuaranteeFund = 22,
        [Description("하나은행")]
        HanaBank = 23
    }
}
