using System;
using System.ComponentModel;

namespace PrisaRio
{
    /// <summary>
    /// Value type, so a default instance has MemberSeq 0, null SmsFrom, SmsTo and Content, and
    /// UseMms false, meaning short SMS unless the caller sets it.
    /// </summary>
    public struct SInfoSms
    {
        /// <summary>글 고유번호<para />글로 id를 넘기게 하는 경우 만듬<para />사용하지 않으면 널로 넘기면 됨</summary>
        public int MemberSeq;
        /// <summary>보내는사람 전화번호</summary>
        public string SmsFrom;
        /// <summary>받는사람 전화번호</summary>
        public string SmsTo;
        /// <summary>보낼 내용</summary>
        public string Content;
        /// <summary>장문 SMS 사용(80바이트 초과시 LMS로 대치)</summary>
        public bool UseMms;
    }

    /// <summary>로그 형식</summary>
    public enum ServiceLogTypes
    {
        /// <summary>오류, 무결성 침해 및 회원관련 경고</summary>
        Error,
        /// <summary>각종 성공</summary>
        Success,
        /// <summary>각종 작업에 관한것</summary>
        Task,
        /// <summary>테스트</summary>
        Test
    }

    /// <summary>서비스 타입</summary>
    public enum ServiceTypes
    {
        /// <summary>공통 오류</summary>
        Commmon,
        /// <summary>캐시에서 액세스 파일로 데이터 옮기기</summary>
        CacheToAccess,
        /// <summary>SMS 보내기</summary>
        Sms,
        /// <summary>SMS 받기</summary>
        SmsReceive,
        /// <summary>지정된 프로시저 수행</summary>
        ReservedProcedure,
        /// <summary>이메일 보내기</summary>
        Email,
        /// <summary>실명확인(하이코드)</summary>
        RealName,
        /// <summary>로그 기록</summary>
        WpLog,
        /// <summary>워드 파일 삭제</summary>
        DeleteWpFile,
    }

    /// <summary>사이트 종류</summary>
    public enum SiteKinds
    {
        /// <summary>시스템</summary>
        [SiteKinds(0, "시스템", "system", "", "", 1, "", "", "", "", false, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        System = 0,

        /// <summary>Test! 인터넷</summary>
        [SiteKinds(1, "Test! 포털", "www.portal.example", "203.0.113.11:1", "203.0.113.10", 2, "홍길동", "helper@portal.example", "070-0000-0000", "010-0000-0001", true, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        TestInternet = 1,

        /// <summary>Test! 인터넷 제휴 출판사</summary>
        [SiteKinds(2, "Test! 포털 with 출판사 A", "partner2.portal.example", "localhost:2", "203.0.113.10", 1, "홍길동", "helper@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        ElviLio = 2,

        /// <summary>Test! 인터넷 제휴 출판사</summary>
        [SiteKinds(3, "Test! 포털 with 출판사 B", "partner3.portal.example", "localhost:3", "203.0.113.10", 1, "홍길동", "helper@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        SolmeVo = 3,

        /// <summary>Test! 인터넷 제휴 출판사</summary>
        [SiteKinds(4, "Test! 포털 with 출판사 C", "partner4.portal.example", "localhost:4", "203.0.113.10", 1, "홍길동", "helper@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        Brirovel = 4,

        /// <summary>Test! 인터넷 제휴 출판사</summary>
        [SiteKinds(5, "Test! 포털 with 출판사 D", "partner5.portal.example", "localhost:5", "203.0.113.10", 1, "홍길동", "helper@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "https://publisher-d.example/account/login.php", "", true, 0, "", "", false, "458", "문제 풀기")]
        DraviRix = 5,

        /// <summary>네이트 앱스토어</summary>
        [SiteKinds(6, "네이트 앱스토어", "partner6.portal.example", "localhost:6", "203.0.113.10", 1, "홍길동", "helper@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        NateAppStore = 6,

        /// <summary>Test! 인터넷 제휴 출판사</summary>
        [SiteKinds(7, "Test! 포털 with 출판사 E", "partner7.portal.example", "localhost:7", "203.0.113.10", 1, "홍길동", "helper@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        Cyber = 7,

        /// <summary>Test! 인터넷 제휴 출판사</summary>
        [SiteKinds(8, "Test! 포털 with 출판사 F", "partner8.portal.example", "localhost:8", "203.0.113.10", 2, "홍길동", "helper@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        Tellevia = 8,

        /// <summary>네이버 앱스 블로그</summary>
        [SiteKinds(121, "네이버 앱스 블로그", "partner121.portal.example", "localhost:121", "203.0.113.10", 1, "홍길동", "dev@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        NaverAppsBlog = 121,

        /// <summary>네이버 앱스 카페</summary>
        [SiteKinds(122, "네이버 앱스 카페", "partner122.portal.example", "localhost:122", "203.0.113.10", 1, "홍길동", "dev@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        NaverAppsCafe = 122,

        /// <summary>네이버 앱스 미투데이</summary>
        [SiteKinds(123, "네이버 앱스 미투데이", "partner123.portal.example", "localhost:123", "203.0.113.10", 1, "홍길동", "dev@portal.example", "070-0000-0000", "010-0000-0001", false, false, false, false, false, false, true, "", "", false, 0, "", "", false, "", "")]
        NaverAppsMe2day = 123,

        /// <summary>
        /// The first attribute argument repeats the member's value (201 here), so change both
        /// together or the two numbers disagree.
        /// </summary>
        [SiteKinds(201, "개인 사이트", "www.site201.example", "localhost:201", "203.0.113.10", 1, "홍길동", "admin@site201.example", "070-0000-0000", "010-0000-0001", true, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        JalbeZa = 201,

        /// <summary>
        /// This entry passes 2 as the sixth argument, like TestInternet and Tellevia; most other
        /// entries pass 1.
        /// </summary>
        [SiteKinds(301, "사이트 301", "www.site301.example", "localhost:301", "203.0.113.10", 2, "홍길동", "helper@site301.example", "070-0000-0000", "010-0000-0001", true, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        Zalvomex = 301,

        /// <summary>
        /// This is the only entry that passes true for the third through sixth boolean arguments
        /// together. Check those arguments before copying it as a template.
        /// </summary>
        [SiteKinds(302, "사이트 302", "www.site302.example", "localhost:302", "203.0.113.10", 1, "홍길동", "helper@site302.example", "070-0000-0000", "010-0000-0001", true, false, true, true, true, true, false, "", "", false, 0, "", "", false, "", "")]
        PriraTia = 302,

        /// <summary>Show! 인터넷</summary>
        [SiteKinds(306, "Show! 포털", "www.site306.example", "localhost:306", "203.0.113.10", 1, "홍길동", "owner@mail.example", "070-0000-0000", "010-0000-0001", true, false, false, true, false, false, false, "", "", false, 0, "", "", false, "", "")]
        ShowInternet = 306,

        /// <summary>UCC! 인터넷</summary>
        [SiteKinds(307, "UCC! 포털", "www.site307.example", "localhost:307", "203.0.113.10", 1, "홍길동", "helper@site307.example", "070-0000-0000", "010-0000-0001", true, false, false, true, false, false, false, "", "", false, 0, "", "", false, "", "")]
        UccInternet = 307,

        /// <summary>
        /// Unlike the others, the contact-name argument here repeats the site title instead of
        /// giving a person's name.
        /// </summary>
        [SiteKinds(310, "사이트 310", "www.site310.example", "localhost:310", "203.0.113.10", 1, "사이트 310", "helper@site310.example", "070-0000-0000", "010-0000-0001", true, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        Prirovia = 310,

        /// <summary>
        /// The attribute number 311 must stay equal to the member value, as it does for every
        /// entry.
        /// </summary>
        [SiteKinds(311, "사이트 311", "www.site311.example", "localhost:311", "203.0.113.10", 1, "홍길동", "helper@site311.example", "070-0000-0000", "010-0000-0001", true, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        GoodInternet = 311,

        /// <summary>
        /// Same argument layout as the neighbouring personal-site entries; only the id, title,
        /// host, port and mail address differ.
        /// </summary>
        [SiteKinds(313, "사이트 313", "www.site313.example", "localhost:313", "203.0.113.10", 1, "홍길동", "helper@site313.example", "070-0000-0000", "010-0000-0001", true, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        Velratix = 313,

        /// <summary>
        /// The host here sits under the portal domain, but the seventh boolean is false, as it is
        /// for the 2xx and 3xx entries, not true as for the partner entries 2 to 8 and 121 to 123.
        /// </summary>
        [SiteKinds(315, "사이트 315", "partner315.portal.example", "localhost:315", "203.0.113.10", 1, "홍길동", "owner@mail.example", "070-0000-0000", "010-0000-0001", true, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        FendaTec = 315,

        /// <summary>
        /// This entry uses its own contact mail address and the same number for both phone
        /// arguments, unlike the shared contact data the other entries use.
        /// </summary>
        [SiteKinds(601, "사이트 601", "partner601.site306.example", "localhost:601", "203.0.113.10", 1, "김철수", "contact601@mail.example", "010-0000-0002", "010-0000-0002", true, false, false, false, false, false, false, "", "", false, 0, "", "", false, "", "")]
        Yak = 601,
    }

    /// <summary>업로드 시 넘버링</summary>
    public enum UploadTypes
    {
        /// <summary>게시판 첨부 파일 1</summary>
        [UploadTypes("/App_Data/Board_AttachFileName1", "AttachFileName1")]
        Board_AttachFileName1,

        /// <summary>게시판 첨부 파일 2</summary>
        [UploadTypes("/App_Data/Board_AttachFileName2", "AttachFileName2")]
        Board_AttachFileName2,

        /// <summary>글 상세 옵션 항목별 옵션 콘텐츠의 이미지 파일</summary>
        [UploadTypes("/App_Data/GoodCartOptionDetail_ImageName", "ImageName")]
        GoodCartOptionDetail_ImageName,

        /// <summary>알림 첨부 파일</summary>
        [UploadTypes("/App_Data/Memo_FileName", "FileName")]
        Memo_FileName,

        /// <summary>글자판 소스(본문원본)</summary>
        [UploadTypes("/App_Data/WpLogInfo_HwpNameSrc", "HwpNameSrc")]
        WpLogInfo_HwpNameSrc,

        /// <summary>변경된 글자판 소스(변경된 한글원본)</summary>
        [UploadTypes("/App_Data/WpLogInfo_HwpNameDest", "HwpNameDest")]
        WpLogInfo_HwpNameDest,

        /// <summary>게시판 내용의 파일 위치</summary>
        [UploadTypes("/PublicData/Board_Content", "Content")]
        Board_Content,

        /// <summary>게시판 타입의 제목 이미지</summary>
        [UploadTypes("/PublicData/BoardType_TitleImage", "TitleImage")]
        BoardType_TitleImage,

        /// <summary>이벤트 이미지 파일</summary>
        [UploadTypes("/PublicData/Event_ImageName", "ImageName")]
        Event_ImageName,

        /// <summary>시험 전체 설정 상단 로고 이미지 파일</summary>
        [UploadTypes("/PublicData/ExamConfig_TopLogoImageName", "TopLogoImageName")]
        ExamConfig_TopLogoImageName,

        /// <summary>디자인 레이아웃 로고 이미지 파일</summary>
        [UploadTypes("/PublicData/DesignLayout_LogoImageName", "LogoImageName")]
        DesignLayout_LogoImageName,

        /// <summary>디자인 레이아웃 상단 로고 이미지 파일</summary>
        [UploadTypes("/PublicData/DesignLayout_TopLogoImageName", "TopLogoImageName")]
        DesignLayout_TopLogoImageName,

        /// <summary>디자인 레이아웃 하단 로고 이미지 파일</summary>
        [UploadTypes("/PublicData/DesignLayout_BottomLogoImageName", "BottomLogoImageName")]
        DesignLayout_BottomLogoImageName,

        /// <summary>디자인 레이아웃 하단 카피라이트 이미지 파일</summary>
        [UploadTypes("/PublicData/DesignLayout_BottomCopyrightImageName", "BottomCopyrightImageName")]
        DesignLayout_BottomCopyrightImageName,

        /// <summary>시험 내용</summary>
        [UploadTypes("/PublicData/Exam_Content", "Content")]
        Exam_Content, //시험 내용

        /// <summary>FAQ앤써</summary>
        [UploadTypes("/PublicData/Faq_Answer", "Answer")]
        Faq_Answer, //FAQ앤써

        /// <summary>상품 설명</summary>
        [UploadTypes("/PublicData/Good_Description", "Description")]
        Good_Description, //상품 설명

        /// <summary>상품 미리보기 이미지 파일</summary>
        [UploadTypes("/PublicData/Good_ImageNamePreview", "ImageNamePreview")]
        Good_ImageNamePreview, //상품 미리보기 이미지 파일

        /// <summary>상품 이미지 파일_메인</summary>
        [UploadTypes("/PublicData/Good_ImageNameMain", "ImageNameMain")]
        Good_ImageNameMain, //상품 이미지 파일_메인

        /// <summary>상품 이미지 파일 1</summary>
        [UploadTypes("/PublicData/Good_ImageName1", "ImageName1")]
        Good_ImageName1, //상품 이미지 파일 1

        /// <summary>상품 이미지 파일 2</summary>
        [UploadTypes("/PublicData/Good_ImageName2", "ImageName2")]
        Good_ImageName2, //상품 이미지 파일 2

        /// <summary>상품 이미지 파일 3</summary>
        [UploadTypes("/PublicData/Good_ImageName3", "ImageName3")]
        Good_ImageName3, //상품 이미지 파일 3

        /// <summary>상품 이미지 파일 4</summary>
        [UploadTypes("/PublicData/Good_ImageName4", "ImageName4")]
        Good_ImageName4, //상품 이미지 파일 4

        /// <summary>상품 이미지 파일 5</summary>
        [UploadTypes("/PublicData/Good_ImageName5", "ImageName5")]
        Good_ImageName5, //상품 이미지 파일 5

        /// <summary>상품 첨부 파일 1</summary>
        [UploadTypes("/App_Data/Good_AttachFileName1", "AttachFileName1")]
        Good_AttachFileName1, //상품 첨부 파일 1

        /// <summary>상품 첨부 파일 2</summary>
        [UploadTypes("/App_Data/Good_AttachFileName2", "AttachFileName2")]
        Good_AttachFileName2, //상품 첨부 파일 2

        /// <summary>주문 상세 옵션 항목별 옵션 콘텐츠의 이미지 파일</summary>
        [UploadTypes("/PublicData/GoodOrderDetailOption_ImageName", "ImageName")]
        GoodOrderDetailOption_ImageName, //주문 상세 옵션 항목별 옵션 콘텐츠의 이미지 파일

        /// <summary>회원 캐릭터 이미지 파일</summary>
        [UploadTypes("/PublicData/MemberCharacter_ImageName", "ImageName")]
        MemberCharacter_ImageName, //회원 캐릭터 이미지 파일

        /// <summary>예약 설정 상단 로고 이미지 파일</summary>
        [UploadTypes("/PublicData/ReservationConfig_TopLogoImageName", "TopLogoImageName")]
        ReservationConfig_TopLogoImageName, //예약 설정 상단 로고 이미지 파일

        /// <summary>예약 설정 목록 이미지 파일</summary>
        [UploadTypes("/PublicData/ReservationConfig_ListImageName", "ListImageName")]
        ReservationConfig_ListImageName, //예약 설정 목록 이미지 파일

        /// <summary>예약 테이블 테이블 이미지 파일</summary>
        [UploadTypes("/PublicData/ReservationTable_TableImageName", "TableImageName")]
        ReservationTable_TableImageName, //예약 테이블 테이블 이미지 파일

        /// <summary>예약 테이블 맵 이미지 파일</summary>
        [UploadTypes("/PublicData/ReservationTable_MapImageName", "MapImageName")]
        ReservationTable_MapImageName, //예약 테이블 맵 이미지 파일

        /// <summary>예약 변경 블록 이미지 파일</summary>
        [UploadTypes("/PublicData/ReservationTableBlock_ImageName", "ImageName")]
        ReservationTableBlock_ImageName, //예약 변경 블록 이미지 파일

        /// <summary>이미지 리사이징 설정 NO_IMAGE 파일</summary>
        [UploadTypes("/PublicData/ResizeImageConfig_NoImageName", "NoImageName")]
        ResizeImageConfig_NoImageName, //이미지 리사이징 설정 NO_IMAGE 파일

        /// <summary>사이트 종류_P2P이미지_미리보기 </summary>
        [UploadTypes("/PublicData/SiteKind_P2PImageNamePreview", "P2PImageNamePreview")]
        SiteKind_P2PImageNamePreview,

        /// <summary>사이트 종류_P2P이미지_메인 </summary>
        [UploadTypes("/PublicData/SiteKind_P2PImageNameMain", "P2PImageNameMain")]
        SiteKind_P2PImageNameMain,

        /// <summary>임시 보관용</summary>
        [UploadTypes("/PublicData/Temp", "")]
        Temp
    }

    /// <summary>
    /// Values are explicit and start at 1, so default(ExamPaperType) is 0 and names no member.
    /// English is 101, matching ExamType.English and ExamTypeClassic.English.
    /// </summary>
    public enum ExamPaperType
    {
        /// <summary>4지선답형</summary>
        [Description("4지선답형")]
        Classic = 1,
        /// <summary>한자</summary>
        [Description("한자")]
        Hanja = 2,
        /// <summary>한자부수</summary>
        [Description("한자부수")]
        HanjaPart = 3,
        /// <summary>컴활</summary>
        [Description("컴활")]
        Comhwal = 4,
        /// <summary>워드</summary>
        [Description("워드")]
        Wp = 5,
        /// <summary>영어</summary>
        [Description("영어")]
        English = 101,
    }

    /// <summary>
    /// Declaration order is not numeric order; the Hanja members run 1 to 8 in a different order.
    /// Reordering lines is harmless, but changing any number changes what stored or cast values
    /// mean.
    /// </summary>
    public enum ExamType
    {
        /// <summary>
        /// Must keep value 1 to stay equal to ExamTypeHanja.HanjaSoundByWord, so a cast between the
        /// two enums keeps its meaning.
        /// </summary>
        [Description("한자 보고 음 맞추기")]
        HanjaSoundByWord = 1,
        /// <summary>
        /// Value 4 is shared with ExamTypeHanja.HanjaMeaningAndSoundByWord.
        /// </summary>
        [Description("한자 보고 훈음 맞추기")]
        HanjaMeaningAndSoundByWord = 4,
        /// <summary>
        /// Value 8 is the highest Hanja value; ExamTypeHanja.HanjaPartByWord must match it.
        /// </summary>
        [Description("한자 보고 부수 맞추기")]
        HanjaPartByWord = 8,
        
        /// <summary>
        /// Value 5 is shared with ExamTypeHanja.HanjaWordByMeaningAndSound.
        /// </summary>
        [Description("훈음 보고 한자 맞추기")]
        HanjaWordByMeaningAndSound = 5,
        /// <summary>
        /// Value 7 is shared with ExamTypeHanja.HanjaComponentByWord.
        /// </summary>
        [Description("한자 보고 구성자 맞추기")]
        HanjaComponentByWord = 7,
        /// <summary>
        /// Value 6 is shared with ExamTypeHanja.HanjaComponentByMeaningAndSound.
        /// </summary>
        [Description("훈음 보고 구성자 맞추기")]
        HanjaComponentByMeaningAndSound = 6,

        /// <summary>
        /// Value 2 is shared with ExamTypeHanja.HanjaWordBySound.
        /// </summary>
        [Description("음 보고 한자 맞추기")]
        HanjaWordBySound = 2,
        /// <summary>
        /// Value 3 is shared with ExamTypeHanja.HanjaWordByMeaning. Together, values 1 to 8 are all
        /// Hanja types, so 9 is the first free value after them.
        /// </summary>
        [Description("뜻 보고 한자 맞추기")]
        HanjaWordByMeaning = 3,

        /// <summary>컴활</summary>
        [Description("컴활")]
        ComhwalClassic = 9,
        /// <summary>워드</summary>
        [Description("워드")]
        WpClassic = 10,
        /// <summary>
        /// Value 101 equals ExamPaperType.English and ExamTypeClassic.English, so the same integer
        /// can move between these enums by cast.
        /// </summary>
        [Description("영어")]
        English = 101,
    }

    /// <summary>
    /// Holds the Hanja subset of ExamType with the same names and numbers. Any change to one must
    /// be copied to the other, or a cast between them maps to a different type.
    /// </summary>
    public enum ExamTypeHanja
    {
        /// <summary>
        /// Must stay 1, equal to ExamType.HanjaSoundByWord.
        /// </summary>
        [Description("한자 보고 음 맞추기")]
        HanjaSoundByWord = 1,
        /// <summary>
        /// Must stay 4, equal to ExamType.HanjaMeaningAndSoundByWord.
        /// </summary>
        [Description("한자 보고 훈음 맞추기")]
        HanjaMeaningAndSoundByWord = 4,
        /// <summary>
        /// Must stay 8, equal to ExamType.HanjaPartByWord.
        /// </summary>
        [Description("한자 보고 부수 맞추기")]
        HanjaPartByWord = 8,

        /// <summary>
        /// Must stay 5, equal to ExamType.HanjaWordByMeaningAndSound.
        /// </summary>
        [Description("훈음 보고 한자 맞추기")]
        HanjaWordByMeaningAndSound = 5,
        /// <summary>
        /// Must stay 7, equal to ExamType.HanjaComponentByWord.
        /// </summary>
        [Description("한자 보고 구성자 맞추기")]
        HanjaComponentByWord = 7,
        /// <summary>
        /// Must stay 6, equal to ExamType.HanjaComponentByMeaningAndSound.
        /// </summary>
        [Description("훈음 보고 구성자 맞추기")]
        HanjaComponentByMeaningAndSound = 6,

        /// <summary>
        /// Must stay 2, equal to ExamType.HanjaWordBySound.
        /// </summary>
        [Description("음 보고 한자 맞추기")]
        HanjaWordBySound = 2,
        /// <summary>
        /// Must stay 3, equal to ExamType.HanjaWordByMeaning.
        /// </summary>
        [Description("뜻 보고 한자 맞추기")]
        HanjaWordByMeaning = 3
    }

    /// <summary>
    /// Holds the non-Hanja part of ExamType (9, 10 and 101) with the same numbers, so values cast
    /// between the two enums keep their meaning.
    /// </summary>
    public enum ExamTypeClassic
    {
        /// <summary>컴활</summary>
        [Description("컴활")]
        ComhwalClassic = 9,
        /// <summary>워드</summary>
        [Description("워드")]
        WpClassic = 10,
        /// <summary>
        /// Must stay 101, equal to ExamType.English and ExamPaperType.English.
        /// </summary>
        [Description("영어")]
        English = 101,
    }

    /// <summary>분류 별 점수 단위</summary>
    public enum TajaDataType : int
    {
        /// <summary>1찍음</summary>
        Normal = 0,
        /// <summary>신앙마스터(1~5찍음)</summary>
        Bible = 1
    }

    /// <summary>포인트 종류</summary>
    public enum PointKind
    {
        /// <summary>회원 가입</summary>
        [Description("회원 가입")]
        MemberRegister = 1,

        /// <summary>결제 후 포인트 적립</summary>
        [Description("결제 후 포인트 적립")]
        PlusByGoodBuy = 2,

        /// <summary>결제 취소로 인한 포인트 적립분 취소</summary>
        [Description("결제 취소로 인한 포인트 적립분 취소")]
        MinusByGoodRefund = 3,

        /// <summary>결제할 때 포인트 사용</summary>
        [Description("결제할 때 포인트 사용")]
        MinusByGoodBuy = 4,

        /// <summary>결제 취소로 인한 포인트 사용분 환급</summary>
        [Description("결제 취소로 인한 포인트 사용분 환급")]
        PlusByGoodRefund = 5,

        /// <summary>관리자에 의한 입금</summary>
        [Description("관리자에 의한 입금")]
        PlusByAdmin = 6,

        /// <summary>관리자에 의한 지급</summary>
        [Description("관리자에 의한 지급")]
        MinusByAdmin = 7,

        /// <summary>포인트 충전</summary>
        [Description("포인트 충전")]
        PlusByRecharge = 8,

        /// <summary>분류에서 100점 달성 보너스</summary>
        [Description("분류에서 100점 달성 보너스")]
        PlusBy100PointInCategory = 9,

        #region 결제
        /// <summary>입금 확인 중</summary>
        [Description("입금 확인중")]
        OnLineWaiting = 101,

        /// <summary>입금 완료</summary>
        [Description("입금 완료")]
        OnLineConfirm = 102,

        /// <summary>결제 취소</summary>
        [Description("입금 취소")]
        OnLineCancel = 103

        #endregion
    }

    /// <summary>회원의 시험지 업로드 후 채점현황</summary>
    public enum StateInfo
    {
        /// <summary>업로드중</summary>
        [Description("업로드중")]
        Uploading = 1,

        /// <summary>업로드됨</summary>
        [Description("업로드됨")]
        Uploaded = 2,

        /// <summary>채점중</summary>
        [Description("채점중")]
        Checking = 3,

        /// <summary>성공</summary>
        [Description("성공")]
        Success = 4,

        /// <summary>에러</summary>
        [Description("에러")]
        Error = 5,
    }

    /// <summary>
    /// Values are implicit (Input 0, Shape 1, Table 2, Chart 3), so inserting or reordering a
    /// member renumbers everything after it.
    /// </summary>
    public enum WpGroup
    {
        /// <summary>입력</summary>
        [Description("입력")]
        Input,

        /// <summary>모양</summary>
        [Description("모양")]
        Shape,

        /// <summary>표</summary>
        [Description("표")]
        Table,

        /// <summary>차트</summary>
        [Description("차트")]
        Chart
    }

    /// <summary>파일에 저장되어 있는 몇 급을 대상으로 필터링 하는 열거필드</summary>
    public enum WpInGradeType : int
    {
        /// <summary>1급</summary>
        OneOnly,

        /// <summary>2급</summary>
        TwoOnly,

        /// <summary>1급 + 2급</summary>
        OneOrTwo,

        /// <summary>1급 + 2급 + 3급</summary>
        OneOrTwoOrThree,

        /// <summary>2급 + 3급(입력(차트) 제외)</summary>
        TwoOrThree
    }

    /// <summary>
    /// Values run 0 to 23 with no gaps. Each attribute gives the label, the WpGroup, and the
    /// WpInGradeType that decides which grades the item counts for. Members are listed by group:
    /// Input, then Shape, Table and Chart.
    /// </summary>
    public enum WpResultHtmlItem
    {
        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("입력(글자)", WpGroup.Input, WpInGradeType.OneOrTwoOrThree)]
        DictationChar = 0,

        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("입력(단어)", WpGroup.Input, WpInGradeType.OneOrTwoOrThree)]
        DictationWord = 1,

        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("글상자", WpGroup.Input, WpInGradeType.OneOrTwoOrThree)]
        Rectangle = 2,

        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("제목", WpGroup.Input, WpInGradeType.OneOrTwoOrThree)]
        Title = 3,

        /// <summary>
        /// Counts for grades 1 and 2 only.
        /// </summary>
        [ResultHtmlItem("책갈피", WpGroup.Input, WpInGradeType.OneOrTwo)]
        Bookmark = 4,

        /// <summary>
        /// Counts for grades 1 and 2 only.
        /// </summary>
        [ResultHtmlItem("그림", WpGroup.Input, WpInGradeType.OneOrTwo)]
        Picture = 5,

        /// <summary>
        /// Counts for grade 1 only.
        /// </summary>
        [ResultHtmlItem("각주", WpGroup.Input, WpInGradeType.OneOnly)]
        FootNote = 6,

        /// <summary>
        /// Counts for grades 1 and 2 only.
        /// </summary>
        [ResultHtmlItem("하이퍼링크", WpGroup.Input, WpInGradeType.OneOrTwo)]
        Hyperlink = 7,

        /// <summary>
        /// First Shape item; counts for all grades.
        /// </summary>
        [ResultHtmlItem("편집 용지", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
        PageDef = 8,

        /// <summary>
        /// Counts for grade 1 only.
        /// </summary>
        [ResultHtmlItem("단 설정", WpGroup.Shape, WpInGradeType.OneOnly)]
        ColDef = 9,

        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("쪽 테두리", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
        PageBorder = 10,

        /// <summary>
        /// TwoOrThree excludes grade 1.
        /// </summary>
        [ResultHtmlItem("글자 모양", WpGroup.Shape, WpInGradeType.TwoOrThree)]
        CharShape = 11,

        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("문단 정렬", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
        ParagraphAlign = 12,

        /// <summary>
        /// Counts for grades 1 and 2 only.
        /// </summary>
        [ResultHtmlItem("문단 첫 글자 장식", WpGroup.Shape, WpInGradeType.OneOrTwo)]
        FirstChar = 13,

        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("문단 번호", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
        NumberHeadingType = 14,

        /// <summary>
        /// TwoOrThree excludes grade 1.
        /// </summary>
        [ResultHtmlItem("글머리표", WpGroup.Shape, WpInGradeType.TwoOrThree)]
        BulletHeadingType = 15,

        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("스타일", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
        Style = 16,

        /// <summary>
        /// Counts for all three grades.
        /// </summary>
        [ResultHtmlItem("머리말", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
        Header = 17,

        /// <summary>
        /// Counts for grades 1 and 2 only.
        /// </summary>
        [ResultHtmlItem("꼬리말", WpGroup.Shape, WpInGradeType.OneOrTwo)]
        Footer = 18,

        /// <summary>
        /// Last Shape item; counts for all grades.
        /// </summary>
        [ResultHtmlItem("쪽 번호", WpGroup.Shape, WpInGradeType.OneOrTwoOrThree)]
        PageNum = 19,

        /// <summary>
        /// Only Table item shared by every grade.
        /// </summary>
        [ResultHtmlItem("표", WpGroup.Table, WpInGradeType.OneOrTwoOrThree)]
        Table = 20,

        /// <summary>
        /// Counts for grade 1 only.
        /// </summary>
        [ResultHtmlItem("블록 계산식", WpGroup.Table, WpInGradeType.OneOnly)]
        BlockFormula = 21,

        /// <summary>
        /// Counts for grade 1 only.
        /// </summary>
        [ResultHtmlItem("캡션", WpGroup.Table, WpInGradeType.OneOnly)]
        TableCaption = 22,

        /// <summary>
        /// Only Chart item, grade 1 only; this matches TwoOrThree being described as leaving charts
        /// out.
        /// </summary>
        [ResultHtmlItem("차트", WpGroup.Chart, WpInGradeType.OneOnly)]
        Chart = 23,
    }

    /// <summary>
    /// Starts at 1, so 0 is not a level; a default value reads as none of these.
    /// </summary>
    public enum ExamCategoryEnglish
    {
        /// <summary>쉬움</summary>
        [Description("Level - Easy")]
        Easy = 1,

        /// <summary>보통</summary>
        [Description("Level - Normal")]
        Normal = 2,

        /// <summary>어려움</summary>
        [Description("Level - Hard")]
        Hard = 3,
    }

    /// <summary>
    /// Starts at 1, so default(ExamCategoryComhwal) names no category.
    /// </summary>
    public enum ExamCategoryComhwal
    {
        /// <summary>일반</summary>
        [Description("컴퓨터 일반")]
        Computer = 1,

        /// <summary>스프레드시트</summary>
        [Description("스프레드시트 일반")]
        Spreadsheet = 2,

        /// <summary>데이터베이스</summary>
        [Description("데이터베이스 일반")]
        Database = 3,
    }

    /// <summary>
    /// Starts at 1, so default(ExamCategoryWp) names no category.
    /// </summary>
    public enum ExamCategoryWp
    {
        /// <summary>용어 및 기능</summary>
        [Description("워드프로세서 용어 및 기능")]
        WordProcessor = 1,

        /// <summary>PC 운영체제</summary>
        [Description("PC 운영 체제")]
        OperatingSystem = 2,

        /// <summary>기본상식</summary>
        [Description("PC 기본 상식")]
        CommonSense = 3,
    }
}
