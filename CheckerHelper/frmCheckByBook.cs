/*
 * Shows a dialog in which the user proves they own a printed book. They pick the book, type its
 * ISBN, and fill in one word missing from a quoted line on a given page. The constructor builds an
 * in-memory table of books, each keyed by a series value and an int book type, with its accepted
 * ISBNs and its list of page, line, text-before, answer and text-after clues. On load, the form
 * picks the enum that lists the books of CPublisherXml.Series and binds it to the combo box. Each
 * selection finds the matching table entry, chooses one clue from the day of year and a disk
 * serial, and keeps the expected ISBNs and answer in control Tag properties. The OK button checks
 * both inputs against those Tags and sets DialogResult to OK only when both match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using JalbeZa;
using PrisaRio;
using MiraRa;

namespace CheckerHelper
{
    public partial class frmCheckByBook : Form
    {
        #region 필드

        /// <summary>
        /// One entry per book, filled once by the constructor and afterwards only read, by
        /// cboBookType_SelectedIndexChanged. Several entries share a Series and are told apart by
        /// BookType.
        /// </summary>
        List<SBookInfo> _aInfo;

        #endregion

        #region 생성자

        /// <summary>
        /// Builds the lookup table only; nothing is selected here, so the ISBN and answer Tags stay
        /// unset until the combo box raises SelectedIndexChanged.
        /// </summary>
        public frmCheckByBook()
        {
            // Must run first, because it creates the controls and wires the Load,
            // SelectedIndexChanged and button Click handlers that use the table built below.
            InitializeComponent();

            //각 책마다 위치의 앞값, 빈 칸에 넣어야 할 값, 뒤의 값을 기록.
            _aInfo = new List<SBookInfo>();

            // BookType holds the int of the enum member for this book, and the selection handler
            // looks entries up by that int together with Series. A series and book-type pair with
            // no entry makes the First lookup throw. The first clue here yields Prev 40쪽 1번째 줄:
            // "용지 여백에 따라 쪽, Value 테두리의 and Next 위치가", keeping the literal quote marks.
            _aInfo.Add(new SBookInfo { Series = ComhwalWpSeriesKind.WpBrirovel2011_14, BookType = (int)BookTypeWpBrirovel2011._2011_1_Hangul2002, aIsbn = new[] { "978-89-7560-945-9" }
                                    , aPrevValueNext = new List<SPrevValueNext>(new[] { GetPrevValueNext(40, 1, "\"용지 여백에 따라 쪽", "테두리의", "위치가\""), GetPrevValueNext(56, 1, "\"'글자 모양' 대화상자에서 글자 색이", "변경된", " 것을\""), GetPrevValueNext(72, 1, " \"한자로 변환할 글자 뒤", "여기서는", "'가격'의\"") })
            });

            // Page and line are passed as ints here. GetPrevValueNext takes them as object, so
            // other entries can pass strings such as "I-053" or "1편 37". Leading spaces in Next,
            // as in " 두 줄로", are trimmed off before display.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                               BookType = (int)BookTypeWpBrirovel2011._2011_1_Hangul2005,
                               aIsbn = new[] { "978-89-7560-962-6" },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(72, 1, "한자로 변환할 글자 뒤,", "여기서는", "'가격'의"),
                                         GetPrevValueNext(104, 1, "표 안의", "내용이", " 두 줄로"),
                                         GetPrevValueNext(134, 1, "문제와 같이 '저는", "각주가", " 필요한"),
                                         GetPrevValueNext(172, 1, "\"그러나~\"",  "부분", " 들여쓰기"),
                                     })
                           });
            // Several clues repeat wording from the entry above but on other pages (135 and 186
            // here). Each entry owns its own list, so editing one does not change the other.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                               BookType = (int)BookTypeWpBrirovel2011._2011_1_Hangul2007,
                               aIsbn = new[] { "978-89-7560-946-6"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(72, 1, "한자로 변환할 글자 뒤,", "여기서는", " '가격'의"),
                                         GetPrevValueNext(104, 1, "표 안의", "내용이", " 두 줄로"),
                                         GetPrevValueNext(135, 1, "문제와 같이 '저는", "각주가", " 필요한"),
                                         GetPrevValueNext(186, 1, "이어서 문단에",  "대한", " 스타일을"),
                                     })
                           });
            // Four clues, so GetIndex returns 0 to 3 for this book. The chosen clue stays the same
            // for a whole day on one machine.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                               BookType = (int)BookTypeWpBrirovel2011._2011_2_Hangul2005,
                               aIsbn = new[] { "978-89-7560-963-3"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(60, 1, "1번 문장에", "밑줄", " 속성"),
                                         GetPrevValueNext(90, 1, "이어서", "문단에", " 대한 스타일을"),
                                         GetPrevValueNext(148, 1, "행의",  "처음", " 위치에서"),
                                         GetPrevValueNext(163, 1, "같은 방법으로 '", "교육비", "' 열의"),
                                     })
                           });
            // Value may be a single word such as 접수. The text around it in Prev and Next,
            // including the single quotes, is display text only.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpBrirovel2011_14,
                               BookType = (int)BookTypeWpBrirovel2011._2011_2_Hangul2007,
                               aIsbn = new[] { "978-89-7560-947-3"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(76, 1, "문단 첫 글자 장식", "기능을", " 이용해서는"),
                                         GetPrevValueNext(90, 1, "이제", "문단", " 번호를"),
                                         GetPrevValueNext(150, 1, "행의 처음 위치에서",  "들여쓰기를", " 하지"),
                                         GetPrevValueNext(186, 1, "'등록'을 '", "접수", "'로"),
                                     })
                           });
            // Elvilio entries pass page labels such as "I-053", which produce a Prev such as
            // I-053쪽 1번째 줄: 글상자를.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpElvilio2011_15,
                               BookType = (int)BookTypeWpElvilio2011._2011_1,
                               aIsbn = new[] { "978-89-01-11038-7"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("I-053", 1, "글상자를", "만들", " 공간을"),
                                         GetPrevValueNext("I-054", 1, "문제지와", "동일하게", " 들여쓰기"),
                                         GetPrevValueNext("I-083", 1, "입력된", "각주의", " 내용을"),
                                         GetPrevValueNext("I-124", 1, "기본",  "차트가", " 만들어진")
                                     })
                           });
            // Two clues in this list (pages 30 here and in the next entry) have the same wording.
            // That is harmless, because only the selected entry's list is ever indexed.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpElvilio2011_15,
                               BookType = (int)BookTypeWpElvilio2011._2011_2,
                               aIsbn = new[] { "978-89-01-11597-9"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(28, 1, "'스타일 목록'에서 '", "아래", "'를 선택하고"),
                                         GetPrevValueNext(30, 1, "표가", "만들어지면", " 표 안에"),
                                         GetPrevValueNext(38, 1, "글머리표의", "모양을", " 변경하기"),
                                         GetPrevValueNext(42, 1, "문서에",  "그림을", " 삽입하기"),
                                     })
                           });
            // This and the previous entry share the WpElvilio2011_15 series and differ only in
            // BookType (1 and 2, from the enum's declaration order).
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpElvilio2011_15,
                               BookType = (int)BookTypeWpElvilio2011._2011_3,
                               aIsbn = new[] { "978-89-01-11598-6"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(20, 1, "글상자가", "만들어지면", " 글상자"),
                                         GetPrevValueNext(23, 1, "머리말", "입력", " 영역이"),
                                         GetPrevValueNext(30, 1, "표가", "만들어지면", " 표 안에"),
                                         GetPrevValueNext(34, 1, "대각선을",  "지정하기", " 위해"),
                                     })
                           });
            // Line is passed as a string here, sometimes a word rather than a digit.
            // GetPrevValueNext formats whatever object it receives. With ten clues, GetIndex
            // returns 0 to 9; for example, a sum of 123 selects the clue at index 3.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalBrirovel2011_16,
                               BookType = (int)BookTypeComhwalBrirovel2011._2011_1_Office2003,
                               aIsbn = new[] { "978-89-7560-964-0"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("1편 37", "전문가의 조언 첫번째", "\"1급에 어울리지 않게", "내용", "이 쉬워\""),
                                         GetPrevValueNext("1편 43", "1", "\"표시 ", "형식", "의 '사용자 지정'\""),
                                         GetPrevValueNext("1편 158", "전문가의 조언 첫번째", "\"", "이름 지정", "에 대한 자세한 설명은\""),
                                         GetPrevValueNext("1편 204", "1", "\"도형에 가려진", "데이터", "가 화면에 표시됩니다.\""),
                                         GetPrevValueNext("1편 219", "1", "\"'판매자료입력' 폼이", "코드 창", "에 표시됩니다.\""),
                                         GetPrevValueNext("1편 234", "1", "\"워크시트의 ", "Change", " 이벤트에 기능 설정하기\""),
                                         GetPrevValueNext("1편 262", "1", "\"[C5] 셀을 클릭한 후 ", "수식 입력줄", "의 수식을 블록으로\""),
                                         GetPrevValueNext("1편 305", "1", "\"차트의 ", "제목", "은 '정보처리과 성적표'로\""),
                                         GetPrevValueNext("1편 379", "1", "\"그림과 같이 거래처명별로", "그룹", "을 작성하시오.\""),
                                         GetPrevValueNext("1편 436", "1", "\"[표1]에서 근무팀별로", "기본급", "이 가장 큰 값과\"")
                                     })
                           });

            // Eleven clues for this book. Values like 열 너비 contain an inner space, which is
            // compared after CFindRep.RemoveWhiteSpace in IsValid.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalBrirovel2011_16,
                               BookType = (int)BookTypeComhwalBrirovel2011._2011_2_Office2003,
                               aIsbn = new[] { "978-89-7560-965-7"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("34", "전문가의 조언 첫번째", "\"마우스로 드래그하여", "열 너비", "를 변경할 수도 있습니다.\""),
                                         GetPrevValueNext("43", "1", "\"숫자 ", "서식 코드", " 사용하기\""),
                                         GetPrevValueNext("69", "1", "\"퇴직금이 50,000원 이하인", "조건", "을 지정하기 위해\""),
                                         GetPrevValueNext("80", "1", "\"[E12] 셀의 ", "채우기 핸들", "을 [G12] 셀까지 드래그하여\""),
                                         GetPrevValueNext("110", "1", "\"나머지 셀에", "수식", "을 복사하기 위해\""),
                                         GetPrevValueNext("148", "전문가의 조언 첫번째", "\"", "통합", "에서 사용할 수 있는 함수로\""),
                                         GetPrevValueNext("170", "1", "\"같은 방법으로 보조 Y(값) ", "축 제목", "도 세로 방향 '0'도로 지정하세요.\""),
                                         GetPrevValueNext("198", "전문가의 조언 첫번째", "\"선택할 수 있는", "피벗 테이블", "의 위치는 '새 워크시트'와\""),
                                         GetPrevValueNext("237", "1", "\"[B2:J2] 영역의", "바탕색", "을 '연한 녹색'으로 채우는\""),
                                         GetPrevValueNext("287", "전문가의 조언 첫번째", "\"데이터 ", "계열", "에 표시된 값에 천\""),
                                         GetPrevValueNext("295", "1", "\"[표1]의 '수출 내역' ", "표", "에서 다음과 같은 기능을\"")
                                     })
                           });

            // Books of the ComhwalBrirovel2011_2007_17 series. The series has its own enum,
            // BookTypeComhwalBrirovel2011_2007, which Load binds when that series is current.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalBrirovel2011_2007_17,
                               BookType = (int)BookTypeComhwalBrirovel2011_2007._2011_1_Office2007,
                               aIsbn = new[] { "978-89-7560-966-4"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("1편 37", "전문가의 조언 첫번째", "\"1급에 어울리지 않게", "내용", "이 쉬워\""),
                                         GetPrevValueNext("1편 42", "전문가의 조언 첫번째", "\"", "미니 도구 모음", "은 워크시트에서\""),
                                         GetPrevValueNext("1편 145", "전문가의 조언 첫번째", "\"보고서 또는 ", "서식", "이 지정된 피벗\""),
                                         GetPrevValueNext("1편 204", "1", "\"차트 제목을 입력하기 위해", "차트", "를 선택하고\""),
                                         GetPrevValueNext("1편 228", "1", "\"UserForm_Click() ", "프로시저", "가 자동으로 표시됩니다.\""),
                                         GetPrevValueNext("1편 235", "1", "\"워크시트의 ", "Change", " 이벤트에 기능 설정하기\""),
                                         GetPrevValueNext("1편 254", "1", "\"필요한 ", "필드", "를 선택하는 '열 선택' 대화상자가\""),
                                         GetPrevValueNext("1편 272", "1", "\"[C5] 셀을 클릭한 후 ", "수식 입력줄", "의 수식을 블록으로\""),
                                         GetPrevValueNext("1편 361", "1", "\"로 끝나는 모든 ", "데이터", "를 추출하는 것이 아니라\""),
                                         GetPrevValueNext("1편 396", "1", "\"범례를 ", "아래쪽", "에 표시하고 테두리를\"")
                                     })
                           });

            // The clue at page 299 has no opening quote in Prev but a closing quote in Next. Both
            // strings are shown as given, and only Value is checked.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalBrirovel2011_2007_17,
                               BookType = (int)BookTypeComhwalBrirovel2011_2007._2011_2_Office2007,
                               aIsbn = new[] { "978-89-7560-967-1"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("34", "전문가의 조언 첫번째", "\"열과 열 사이의 ", "경계선", "을 마우스로 드래그하여\""),
                                         GetPrevValueNext("44", "1", "\"숫자 ", "서식 코드", " 사용하기\""),
                                         GetPrevValueNext("64", "1", "\"퇴직금이 50,000원 이하인", "조건", "을 지정하기 위해\""),
                                         GetPrevValueNext("76", "1", "\"[E12] 셀의 ", "채우기 핸들", "을 [G12] 셀까지 드래그하여\""),
                                         GetPrevValueNext("115", "1", "\"'부분합' ", "대화상자", "가 나타납니다.\""),
                                         GetPrevValueNext("147", "전문가의 조언 첫번째", "\"", "통합", "에서 사용할 수 있는 함수로\""),
                                         GetPrevValueNext("175", "1", "\"보조 Y(값) ", "축 제목", "을 삽입하기 위해서\""),
                                         GetPrevValueNext("211", "1", "\"작성된", "피벗 테이블", "의 임의의 셀을 클릭한 후\""),
                                         GetPrevValueNext("299", "전문가의 조언 첫번째", "현재", "차트", "에서 특정 데이터 계열을\""),
                                         GetPrevValueNext("310", "전문가의 조언 첫번째", "\"데이터 ", "레이블", "(값)에 천 단위 구분 기호를\""),
                                         GetPrevValueNext("342", "1", "\"[표2]의 '신입사원 명단' ", "표", "를 이용하여 지시사항에 따라\"")
                                     })
                           });

            // Ten clues. Page labels are strings passed straight into the Prev prefix and are not
            // compared with anything.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalElvilio2012_18,
                               BookType = (int)BookTypeComhwalElvilio2012._2012_1,
                               aIsbn = new[] { "978-89-01-12727-9"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("I-146", "1", "[데이터 표]", "대화상자", "의 행"),
                                         GetPrevValueNext("I-160", "1", "하위", "수준", "을 숨기기"),
                                         GetPrevValueNext("I-168", "1", "데이터", "영역", "밖에"),
                                         GetPrevValueNext("I-244", "1", "계약면적[E3:E21]을", "평형", "환산하는"),
                                         GetPrevValueNext("I-252", "1", "합계[H15:H39]에", "따라", "이해정도가"),
                                         GetPrevValueNext("I-268", "1", "각", "지점별", "최대실적"),
                                         GetPrevValueNext("I-278", "1", "연이자[I18:I40]를", "계산하는", "사용자"),
                                         GetPrevValueNext("I-292", "1", "[표]1을", "이용하여", "다원명별로"),
                                         GetPrevValueNext("I-308", "1", "[표5]의", "주문량", ", 재고량,"),
                                         GetPrevValueNext("I-324", "1", "수량에", "따라", "비고를"),
                                     })
                           });

            // Page labels switch from the I- to the II- prefix within one list. Like the line
            // numbers, they only appear in lblPrev.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalElvilio2012_18,
                               BookType = (int)BookTypeComhwalElvilio2012._2012_2,
                               aIsbn = new[] { "978-89-01-12729-3"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("I-42", "2", "이름", "정의는", "셀의"),
                                         GetPrevValueNext("I-55", "1", "필터는", "특정", "조건을"),
                                         GetPrevValueNext("I-190", "1", "차트", "위치", "변경하기"),
                                         GetPrevValueNext("II-7", "2", "계산식1'", "시트를", "열어서"),
                                         GetPrevValueNext("II-22", "2", "의미 :", "인수가", "모두"),
                                         GetPrevValueNext("II-34", "2", "의미 : 데이터베이스의", "필드", "에서"),
                                         GetPrevValueNext("II-56", "1", "단추", "작성", "및"),
                                         GetPrevValueNext("II-116", "1", "같은", "방법으로", "'배달량'"),
                                         GetPrevValueNext("II-138", "1", "사과류의", "판매금액", "합계"),
                                         GetPrevValueNext("II-157", "1", "지점명이", "'영등포'", "인"),
                                     })
                           });
            // Item numbers inside the quoted text, such as "18. ", belong to Prev. The user types
            // only the Value, such as 보조 축.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalBrirovel2012_19,
                               BookType = (int)BookTypeComhwalBrirovel2012._2012_1,
                               aIsbn = new[] { "978-89-6618-208-4"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("1편 32", "1", "\"불러온 데이터는", "표", "형태로\""),
                                         GetPrevValueNext("1편 64", "1", "\"'무작정따라하기'", "시트", "에서 [A4:H4] 영역을\""),
                                         GetPrevValueNext("1편 96", "1", "\"개인별", "투자", "성적의 평균 계산하기\""),
                                         GetPrevValueNext("1편 153", "1", "\"작성된", "피벗 테이블", "에서 임의의 셀을 클릭한 후\""),
                                         GetPrevValueNext("1편 177", "1", "\"'해 찾기 모델 설정' ", "대화상자", "가 나타납니다.\""),
                                         GetPrevValueNext("1편 205", "1", "\"18. ", "보조 축", "을 지정해야 합니다.\""),
                                         GetPrevValueNext("1편 231", "1", "\"6. UserFrom_Click() ", "프로시저", "가 자동으로 표시됩니다.\""),
                                         GetPrevValueNext("1편 256", "1", "\"1. ", "감독위원", "이 시험 시작을 알리면\""),
                                         GetPrevValueNext("1편 276", "1", "\"3.", "매크로", "를 지정하기 위해\""),
                                         GetPrevValueNext("1편 346", "1", "\"③ 워크시트", "활성화", "프로시저\""),
                                         GetPrevValueNext("1편 418", "1", "\"6. [A12]", "셀", "을 클릭하고, [A12:C18] 영역을\""),
                                     })
                           });

            // Series ComhwalBrirovel2012_19 and BookType 1. Load binds BookTypeComhwalBrirovel2012
            // for this series, so the combo box's second item maps here.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalBrirovel2012_19,
                               BookType = (int)BookTypeComhwalBrirovel2012._2012_2,
                               aIsbn = new[] { "978-89-6618-209-1"  },
                                   aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("32", "1", "\"2. '텍스트 마법사", "3단계", "중 1단계' 대화상자에서\""),
                                                                         GetPrevValueNext("64", "1", "\"퇴직금이 50,000원 이하인", "조건", "을 지정하기 위해\""),
                                                                         GetPrevValueNext("109", "1", "\"1. [표1]에서", "검색지수", "(B3:B12), 음란물지수(C3:C12),\""),
                                                                         GetPrevValueNext("128", "1", "\"아이콘이", "빠른 실행", " 도구 모음에 표시됩니다.\""),
                                                                         GetPrevValueNext("161", "1", "\"7. 마우스 포인터를", "양식 단추", "로 이동시킨 후\""),
                                                                         GetPrevValueNext("209", "1", "\"모든 ", "계산 작업", "을 수행하면\""),
                                                                         GetPrevValueNext("264", "1", "\"이익금의", "평균값", "에 '1000 단위 구분 기호'를\""),
                                                                         GetPrevValueNext("276", "1", "\"임의의 셀을", "클릭", "한 후 매크로\""),
                                                                         GetPrevValueNext("289", "1", "\"시트에 대하여 다음의", "지시사항", "을 처리하시오.\""),
                                                                         GetPrevValueNext("335", "1", "\"[A3:H12] 영역을", "블록", "으로 지정한 후\""),
                                                                         GetPrevValueNext("349", "1", "\"작성된", "피벗 테이블", "에서 값인 기본급의\""),
                                                                     })
                           });
            // The clue at page 192 has Value 이중 괘선. IsValid passes both the stored answer and the
            // typed text through CFindRep.RemoveWhiteSpace before comparing.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpBrirovel2012_20,
                               BookType = (int)BookTypeWpBrirovel2012._2012_1_Hangul2005,
                               aIsbn = new[] { "978-89-6618-204-6"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(40, 1, "\"용지 여백에 따라 쪽", "테두리의", "위치가\""),
                                         GetPrevValueNext(56, 1, "\"'글자 모양' 대화상자에서 글자 색이", "변경", "된 것을\""),
                                         GetPrevValueNext(72, 1, " \"한자로 변환할 글자 뒤", "여기서는", "가격'의\""),
                                         GetPrevValueNext(144, 1, "\"메뉴의 [보기] → [", "문단부호", "]를 선택하여\""),
                                         GetPrevValueNext(171, 1, "\"\"조사결과~\"",  "부분", "들여쓰기\""),
                                         GetPrevValueNext(192, 1, "\"평균 행의 위쪽이",  "이중 괘선", "으로 지정되고,\""),
                                         GetPrevValueNext(225, 1, "\"2007년",  "세계경제", "결산\""),
                                         GetPrevValueNext(241, 1, "\"국내 EDI",  "도입현황", " 및 개선방안\""),
                                         GetPrevValueNext(273, 1, "\"최근의",  "미국경제", "동향\""),
                                         GetPrevValueNext(299, 1, "\"관광산업의",  "발전", "전망\""),
                                     })
                           });
            // Clue text matches the previous entry except for pages 170 to 301. The BookType
            // differs, so only one of the two lists is used at a time.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpBrirovel2012_20,
                               BookType = (int)BookTypeWpBrirovel2012._2012_1_Hangul2007,
                               aIsbn = new[] { "978-89-6618-205-3"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(40, 1, "\"용지 여백에 따라 쪽", "테두리의", "위치가\""),
                                         GetPrevValueNext(56, 1, "\"'글자 모양' 대화상자에서 글자 색이", "변경", "된 것을\""),
                                         GetPrevValueNext(72, 1, " \"한자로 변환할 글자 뒤", "여기서는", "가격'의\""),
                                         GetPrevValueNext(144, 1, "\"메뉴의 [보기] → [", "문단부호", "]를 선택하여\""),
                                         GetPrevValueNext(170, 1, "\"화살표 방향으로",  "드래그", "하여 그림과 같이\""),
                                         GetPrevValueNext(193, 1, "\"'글자 모양' 대화상자에서 글꼴의",  "모양", "과 속성을\""),
                                         GetPrevValueNext(227, 1, "\"2007년",  "세계경제", "결산\""),
                                         GetPrevValueNext(243, 1, "\"국내 EDI",  "도입현황", " 및 개선방안\""),
                                         GetPrevValueNext(275, 1, "\"최근의",  "미국경제", "동향\""),
                                         GetPrevValueNext(301, 1, "\"관광산업의",  "발전", "전망\""),
                                     })
                           });
            // Line values other than 1 (2, 5, 7) appear here. They are formatted as given into the
            // Prev prefix.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpElvilio2012_21,
                               BookType = (int)BookTypeWpElvilio2012._2012_1,
                               aIsbn = new[] { "978-89-01-12732-3"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("I-35", 2, "문제지의 내용대로", "문서를", "입력하고"),
                                         GetPrevValueNext("I-36", 2, "시험 당일", "30분", "전에는"),
                                         GetPrevValueNext("I-61", 2, "글상자를 만든", "다음에는", "글상자"),
                                         GetPrevValueNext("I-73", 5, "스타일이 만들어져", "적용된", "결과를"),
                                         GetPrevValueNext("I-81", 7, "각주를 삽입할", "위치에", "커서를"),
                                         GetPrevValueNext("I-94", 1, "표가 만들어지면 문제지를", "참고하여", "표 안에"),
                                         GetPrevValueNext("I-107", 2, "평균 행에 셀 배경색을", "채우기", "위해 "),
                                         GetPrevValueNext("I-116", 1, "캡션을", "오른쪽으로", "정렬시키기"),
                                         GetPrevValueNext("I-129", 2, "문서의 빈 공간을", "클릭하여", "차트가"),
                                         GetPrevValueNext("I-146", 1, "입력된 꼬리말을", "영역", "지정한 후"),
                                     })
                           });
            // Both page and line are passed as strings, such as "162" and "8". Formatting gives
            // the same text as the int form would.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpCyber2013_22,
                               BookType = (int)BookTypeWpCyber2013._2013,
                               aIsbn = new[] { "978-89-315-5191-4"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("162", "8", "벤처기업의", "빠른", "성장세는"),
                                                                         GetPrevValueNext("170", "9", "우리나라의", "최대", "수출국"),
                                                                         GetPrevValueNext("178", "6", "워크", "시장의", "주력이"),
                                                                         GetPrevValueNext("186", "17", "달러에서", "2011년에는", "620억"),
                                                                         GetPrevValueNext("198", "10", "안산시는", "재건축을", "추진할"),
                                                                         GetPrevValueNext("214", "11", "핵", "개발", "포기를"),
                                                                         GetPrevValueNext("242", "21", "절차를", "마친", "물량에"),
                                                                         GetPrevValueNext("270", "1", "인터넷", "기술을", "기업경영에"),
                                                                         GetPrevValueNext("286", "2", "문제가", "본격적인", "의제로"),
                                                                         GetPrevValueNext("294", "17", "소폭", "증가세를", "보이다가"),
                                                                         GetPrevValueNext("298", "19", "아직", "실적을", "발표하지"),
                                                                     })
                           });
            // Same clue list as the WpBrirovel2012_20 2005 entry. The Series differs, so selecting
            // under WpBrirovel2013_23 reaches only this copy.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpBrirovel2013_23,
                               BookType = (int)BookTypeWpBrirovel2013._2013_Hangul2005,
                               aIsbn = new[] { "978-89-6618-439-2"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(40, 1, "\"용지 여백에 따라 쪽", "테두리의", "위치가\""),
                                         GetPrevValueNext(56, 1, "\"'글자 모양' 대화상자에서 글자 색이", "변경", "된 것을\""),
                                         GetPrevValueNext(72, 1, " \"한자로 변환할 글자 뒤", "여기서는", "가격'의\""),
                                         GetPrevValueNext(144, 1, "\"메뉴의 [보기] → [", "문단부호", "]를 선택하여\""),
                                         GetPrevValueNext(171, 1, "\"\"조사결과~\"",  "부분", "들여쓰기\""),
                                         GetPrevValueNext(192, 1, "\"평균 행의 위쪽이",  "이중 괘선", "으로 지정되고,\""),
                                         GetPrevValueNext(225, 1, "\"2007년",  "세계경제", "결산\""),
                                         GetPrevValueNext(241, 1, "\"국내 EDI",  "도입현황", " 및 개선방안\""),
                                         GetPrevValueNext(273, 1, "\"최근의",  "미국경제", "동향\""),
                                         GetPrevValueNext(299, 1, "\"관광산업의",  "발전", "전망\""),
                                     })
                           });
            // Pairs with the entry above under the same series. BookType 1 comes from
            // _2013_Hangul2007 being the enum's second member.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpBrirovel2013_23,
                               BookType = (int)BookTypeWpBrirovel2013._2013_Hangul2007,
                               aIsbn = new[] { "978-89-6618-440-8"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(40, 1, "\"용지 여백에 따라 쪽", "테두리의", "위치가\""),
                                         GetPrevValueNext(56, 1, "\"'글자 모양' 대화상자에서 글자 색이", "변경", "된 것을\""),
                                         GetPrevValueNext(72, 1, " \"한자로 변환할 글자 뒤", "여기서는", "가격'의\""),
                                         GetPrevValueNext(144, 1, "\"메뉴의 [보기] → [", "문단부호", "]를 선택하여\""),
                                         GetPrevValueNext(170, 1, "\"화살표 방향으로",  "드래그", "하여 그림과 같이\""),
                                         GetPrevValueNext(193, 1, "\"'글자 모양' 대화상자에서 글꼴의",  "모양", "과 속성을\""),
                                         GetPrevValueNext(227, 1, "\"2007년",  "세계경제", "결산\""),
                                         GetPrevValueNext(243, 1, "\"국내 EDI",  "도입현황", " 및 개선방안\""),
                                         GetPrevValueNext(275, 1, "\"최근의",  "미국경제", "동향\""),
                                         GetPrevValueNext(301, 1, "\"관광산업의",  "발전", "전망\""),
                                     })
                           });
            // BookTypeComhwalElvilio2013_Ilsa has one member, _2013_3, so the cast gives 0. The
            // digit in the member name has no effect on the stored value.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalElvilio2013_Ilsa_24,
                               BookType = (int)BookTypeComhwalElvilio2013_Ilsa._2013_3,
                               aIsbn = new[] { "978-89-01-15132-8"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("71", "4", "합격여부는", "컴퓨터일반과", "워드의"),
                                                                         GetPrevValueNext("83", "2", "의미 : 범위의", "첫번째", "행에서"),
                                                                         GetPrevValueNext("87", "4", "품목별", "단가는", "품목명을"),
                                                                         GetPrevValueNext("115", "4", "[표1]의", "대출", "상환에서"),
                                                                         GetPrevValueNext("136", "4", "순위는", "총계가", "가장"),
                                                                         GetPrevValueNext("152", "4", "순위는", "총판매수가", "가장"),
                                                                         GetPrevValueNext("160", "4", "순위는", "승진시험", "성적이"),
                                                                         GetPrevValueNext("182", "3", "순위는", "총점이", "가장"),
                                                                         GetPrevValueNext("210", "3", "중부판매금액의", "십의", "자리에서"),
                                                                         GetPrevValueNext("218", "3", "평균은", "소수", "둘째자리에서"),
                                                                     })
                           });
            // Ten clues with int pages. Prev text that ends in an opening quote, such as "9. '쿼리
            // 마법사' - '", is closed by the quote at the start of Next.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalBrirovel2013_25,
                               BookType = (int)BookTypeComhwalBrirovel2013._2013_1,
                               aIsbn = new[] { "978-89-6618-443-9"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(31, 1, "9. '쿼리 마법사' - '", "정렬 순서", "' 대화상자의"),
                                                                         GetPrevValueNext(59, 1, "1. '월급' 시트를 선택한 후,", "카메라", "기능을 사용하기"),
                                                                         GetPrevValueNext(112, 1, "\"김승진\"에 대한", "건물번호별", "계약면적 계산하기"),
                                                                         GetPrevValueNext(163, 1, "4. '", "시나리오", "추가' 대화상자가"),
                                                                         GetPrevValueNext(189, 1, "18. 범위로 지정하지 않은", "임의의", "셀(예:[G2])을"),
                                                                         GetPrevValueNext(233, 1, "9. 콤보 상자에 목록을", "채우는", "코드를 다음과"),
                                                                         GetPrevValueNext(259, 1, "7. 원하는", "레코드", "(행)만 선별하는"),
                                                                         GetPrevValueNext(323, 1, "③ 범례의 위치를 '", "위쪽", "'으로 변경하고"),
                                                                         GetPrevValueNext(379, 1, "7. '쿼리 마법사 - ", "마침", "' 대화상자에서"),
                                                                         GetPrevValueNext(423, 1, "1. 프로젝트 탐색기에서 '", "영업사원", "' 폼을 더블클릭하여"),
                                                                     })
                           });

            // Series ComhwalBrirovel2013_25 and BookType 1. Load binds BookTypeComhwalBrirovel2013
            // for this series.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalBrirovel2013_25,
                               BookType = (int)BookTypeComhwalBrirovel2013._2013_2,
                               aIsbn = new[] { "978-89-6618-444-6"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(30, 1, "4. '텍스트 마법사 - ", "3단계", "중 2단계' 대화상자에서"),
                                                                         GetPrevValueNext(57, 1, "1. 먼저", "하이퍼링크", "를 삽입하기 위해"),
                                                                         GetPrevValueNext(75, 1, "5. '함수", "마법사", "' 대화상자의"),
                                                                         GetPrevValueNext(116, 1, "5. 이제 '", "거주지역", "' 별 '인원'의"),
                                                                         GetPrevValueNext(128, 1, "11. '자동 서식'", "아이콘", "이 빠른 실행 도구 모음에"),
                                                                         GetPrevValueNext(147, 1, "5. 사용할", "레이블", "로 '첫 행',"),
                                                                         GetPrevValueNext(178, 1, "19. 범례에서 마우스", "오른쪽", "버튼을 누르면"),
                                                                         GetPrevValueNext(212, 1, "9. '시나리오 요약' 대화상자에서", "보고서", "종류로"),
                                                                         GetPrevValueNext(239, 1, "2. [표2]의 '", "성적분석", "' 표를 이용하여"),
                                                                         GetPrevValueNext(349, 1, "2. [A21:H31] 영역을", "블록", "으로 지정한 후"),
                                                                     })
                           });
            // Same clue text as the WpElvilio2012_21 entry, but with string lines. The displayed
            // text comes out the same as with ints.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpElvilio2013_26,
                               BookType = (int)BookTypeWpElvilio2013._2013,
                               aIsbn = new[] { "978-89-01-15137-3"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("I-35", "2", "문제지의 내용대로", "문서를", "입력하고"),
                                         GetPrevValueNext("I-36", "2", "시험 당일", "30분", "전에는"),
                                         GetPrevValueNext("I-61", "2", "글상자를 만든", "다음에는", "글상자"),
                                         GetPrevValueNext("I-73", "5", "스타일이 만들어져", "적용된", "결과를"),
                                         GetPrevValueNext("I-81", "7", "각주를 삽입할", "위치에", "커서를"),
                                         GetPrevValueNext("I-94", "1", "표가 만들어지면 문제지를", "참고하여", "표 안에"),
                                         GetPrevValueNext("I-107", "2", "평균 행에 셀 배경색을", "채우기", "위해 "),
                                         GetPrevValueNext("I-116", "1", "캡션을", "오른쪽으로", "정렬시키기"),
                                         GetPrevValueNext("I-129", "2", "문서의 빈 공간을", "클릭하여", "차트가"),
                                         GetPrevValueNext("I-146", "1", "입력된 꼬리말을", "영역", "지정한 후"),
                                     })
                           });
            // BookTypeComhwalElvilio2013_Sok, not the Ilsa enum, supplies the BookType here. Load
            // binds that enum for ComhwalElvilio2013_27.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalElvilio2013_27,
                               BookType = (int)BookTypeComhwalElvilio2013_Sok._2013_1,
                               aIsbn = new[] { "978-89-01-15143-4"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("I-146", "1", "[데이터 표]", "대화상자", "의 행"),
                                         GetPrevValueNext("I-160", "1", "하위", "수준", "을 숨기기"),
                                         GetPrevValueNext("I-168", "1", "데이터", "영역", "밖에"),
                                         GetPrevValueNext("I-244", "1", "계약면적[E3:E21]을", "평형", "환산하는"),
                                         GetPrevValueNext("I-252", "1", "합계[H15:H39]에", "따라", "이해정도가"),
                                         GetPrevValueNext("I-268", "1", "각", "지점별", "최대실적"),
                                         GetPrevValueNext("I-278", "1", "연이자[I18:I40]를", "계산하는", "사용자"),
                                         GetPrevValueNext("I-292", "1", "[표]1을", "이용하여", "다원명별로"),
                                         GetPrevValueNext("I-308", "1", "[표5]의", "주문량", ", 재고량,"),
                                         GetPrevValueNext("I-324", "1", "수량에", "따라", "비고를"),
                                     })
                           });
            // Shares the ComhwalElvilio2013_27 series with the entry above, as BookType 1.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.ComhwalElvilio2013_27,
                               BookType = (int)BookTypeComhwalElvilio2013_Sok._2013_2,
                               aIsbn = new[] { "978-89-01-15134-2"  },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext("I-42", "2", "이름", "정의는", "셀의"),
                                         GetPrevValueNext("I-54", "1", "필터는", "특정", "조건을"),
                                         GetPrevValueNext("I-190", "1", "차트", "위치", "변경하기"),
                                         GetPrevValueNext("II-7", "2", "계산식1'", "시트를", "열어서"),
                                         GetPrevValueNext("II-22", "2", "의미 :", "인수가", "모두"),
                                         GetPrevValueNext("II-34", "2", "의미 : 데이터베이스의", "필드", "에서"),
                                         GetPrevValueNext("II-56", "1", "단추", "작성", "및"),
                                         GetPrevValueNext("II-116", "1", "같은", "방법으로", "'배달량'"),
                                         GetPrevValueNext("II-138", "1", "사과류의", "판매금액", "합계"),
                                         GetPrevValueNext("II-157", "1", "지점명이", "'영등포'", "인"),
                                     })
                           });
            // This book accepts six ISBNs. They are joined with commas into txtISBN.Tag and split
            // back in IsValid, so entering any one of them passes the ISBN check.
            _aInfo.Add(new SBookInfo
                           {
                               Series = ComhwalWpSeriesKind.WpTellevia2014_28,
                               BookType = (int)BookTypeWpTellevia2014._2014,
                               aIsbn = new[] { "978-89-314-4392-9", "978-89-314-4393-6", "978-89-314-4394-3", "978-89-314-4395-0", "978-89-314-4568-8", "978-89-314-4569-5" },
                               aPrevValueNext = new List<SPrevValueNext>(new []{ GetPrevValueNext(187, 4, "초반", "금리", "인상에"),
                                                                         GetPrevValueNext(195, 5, "한국", "경제만이", "갑갑한"),
                                                                         GetPrevValueNext(203, 4, "생명표는", "국가별", "보건수준"),
                                                                         GetPrevValueNext(211, 9, "취업률", "추이를", "살펴본다"),
                                                                         GetPrevValueNext(219, 7, "요인으로", "지목하는", "학자들도 "),
                                                                         GetPrevValueNext(227, 6, "상승폭이", "줄어들어", "평균"),
                                                                         GetPrevValueNext(235, 6, "전가능성은", "큰", "것으로"),
                                                                         GetPrevValueNext(245, 5, "프리미엄은 ", "같은", "크기대"),
                                                                         GetPrevValueNext(253, 5, "바탕으로", "지능적으로", "이뤄진다는"),
                                                                         GetPrevValueNext(261, 6, "쇼크", "수준의", "추락"),
                                     })
                           });
        }

        #endregion

        #region 속성
        /// <summary>
        /// Books of the WpBrirovel2011_14 series. Each Description text is what the combo box
        /// shows, since DisplayMember is "Description". Members get implicit values 0 to 4 in
        /// declaration order, and the constructor stores those ints as BookType.
        /// </summary>
        enum BookTypeWpBrirovel2011
        {
            [Description("2011년 1급 한글2002")]
            _2011_1_Hangul2002,
            [Description("2011년 1급 한글2005")]
            _2011_1_Hangul2005,
            [Description("2011년 1급 한글2007")]
            _2011_1_Hangul2007,
            [Description("2011년 2급 한글2005")]
            _2011_2_Hangul2005,
            [Description("2011년 2급 한글2007")]
            _2011_2_Hangul2007,
        }

        /// <summary>
        /// Books of the WpElvilio2011_15 series, valued 0 to 2 in declaration order.
        /// </summary>
        enum BookTypeWpElvilio2011
        {
            [Description("2011년 1급")]
            _2011_1,
            [Description("2011년 2급")]
            _2011_2,
            [Description("2011년 3급")]
            _2011_3,
        }

        /// <summary>
        /// Books of the ComhwalBrirovel2011_16 series.
        /// </summary>
        enum BookTypeComhwalBrirovel2011
        {
            [Description("2011년 1급 오피스2003")]
            _2011_1_Office2003,
            [Description("2011년 2급 오피스2003")]
            _2011_2_Office2003,
        }

        /// <summary>
        /// Books of the ComhwalBrirovel2011_2007_17 series, kept in a separate enum from the 2003
        /// books.
        /// </summary>
        enum BookTypeComhwalBrirovel2011_2007
        {
            [Description("2011년 1급 오피스2007")]
            _2011_1_Office2007,
            [Description("2011년 2급 오피스2007")]
            _2011_2_Office2007,
        }

        /// <summary>
        /// A single member, so under WpElvilio2012_21 the combo box offers one book, with value 0.
        /// </summary>
        enum BookTypeWpElvilio2012
        {
            [Description("2012년 1급")]
            _2012_1,
        }

        /// <summary>
        /// Books of the ComhwalElvilio2012_18 series.
        /// </summary>
        enum BookTypeComhwalElvilio2012
        {
            [Description("2012년 1급")]
            _2012_1,
            [Description("2012년 2급")]
            _2012_2,
        }

        /// <summary>
        /// Books of the ComhwalBrirovel2012_19 series.
        /// </summary>
        enum BookTypeComhwalBrirovel2012
        {
            [Description("2012년 1급")]
            _2012_1,
            [Description("2012년 2급")]
            _2012_2,
        }

        /// <summary>
        /// Books of the WpBrirovel2012_20 series.
        /// </summary>
        enum BookTypeWpBrirovel2012
        {
            [Description("2012년 1급 한글2005")]
            _2012_1_Hangul2005,
            [Description("2012년 1급 한글2007")]
            _2012_1_Hangul2007,
        }

        /// <summary>
        /// Books of the WpBrirovel2013_23 series.
        /// </summary>
        enum BookTypeWpBrirovel2013
        {
            [Description("2013년 한글2005")]
            _2013_Hangul2005,
            [Description("2013년 한글2007")]
            _2013_Hangul2007,
        }

        /// <summary>
        /// Single-member enum for the WpElvilio2013_26 series.
        /// </summary>
        enum BookTypeWpElvilio2013
        {
            [Description("2013년")]
            _2013,
        }

        /// <summary>
        /// Books of the ComhwalElvilio2013_27 series. The Description text in parentheses is shown
        /// to the user as-is.
        /// </summary>
        enum BookTypeComhwalElvilio2013_Sok
        {
            [Description("2013년 1급(속에다있다)")]
            _2013_1,
            [Description("2013년 2급(속에다있다)")]
            _2013_2,
        }

        /// <summary>
        /// Single-member enum for the ComhwalElvilio2013_Ilsa_24 series.
        /// </summary>
        enum BookTypeComhwalElvilio2013_Ilsa
        {
            [Description("2013년 2급(일사천리)")]
            _2013_3,
        }

        /// <summary>
        /// Single-member enum for the WpCyber2013_22 series.
        /// </summary>
        enum BookTypeWpCyber2013
        {
            [Description("2013년")]
            _2013,
        }

        /// <summary>
        /// Books of the ComhwalBrirovel2013_25 series.
        /// </summary>
        enum BookTypeComhwalBrirovel2013
        {
            [Description("2013년 1급")]
            _2013_1,
            [Description("2013년 2급")]
            _2013_2,
        }

        /// <summary>
        /// Single-member enum for the WpTellevia2014_28 series, whose one table entry lists six
        /// ISBNs.
        /// </summary>
        enum BookTypeWpTellevia2014
        {
            [Description("2014")]
            _2014,
        }

        /// <summary>
        /// SBookInfo is a struct, so First in the selection handler returns a copy. Its array and
        /// List fields still refer to the same objects as the table entry.
        /// </summary>
        private struct SBookInfo
        {
            /// <summary>
            /// Matched against CPublisherXml.Series, the same value Load switches on to choose
            /// which enum fills the combo box.
            /// </summary>
            public ComhwalWpSeriesKind Series;
            /// <summary>
            /// Stored as int rather than as a specific enum, because each series has its own enum
            /// type.
            /// </summary>
            public int BookType;
            /// <summary>
            /// Every accepted ISBN, written with hyphens. Hyphens are removed on both sides before
            /// comparing, and the entries are joined and split on commas, so an entry must not
            /// contain a comma.
            /// </summary>
            public string[] aIsbn;
            /// <summary>
            /// Must hold at least one clue, because GetIndex uses the count as a modulus.
            /// </summary>
            public List<SPrevValueNext> aPrevValueNext;
        }
        /// <summary>
        /// One clue: the text shown before the blank, the hidden answer, and the text shown after.
        /// </summary>
        private struct SPrevValueNext
        {
            /// <summary>
            /// Already prefixed with page and line by GetPrevValueNext, and shown as-is in lblPrev.
            /// </summary>
            public string Prev;
            /// <summary>
            /// The expected answer. It is kept out of sight in txtValue.Tag and compared in
            /// IsValid.
            /// </summary>
            public string Value;
            /// <summary>
            /// Shown in lblNext, after the input box in the flow layout.
            /// </summary>
            public string Next;
        }
        #endregion

        #region 이벤트
        /// <summary>
        /// Runs after the constructor, so _aInfo is complete before the combo box is bound.
        /// </summary>
        void frmCheckByBook_Load(object sender, EventArgs e)
        {
            // Stays null when the series has no case below.
            List<CEnumValueNameDescription> aEnum = null;
            // Each case maps one series to the enum listing its books. Every Series used in the
            // constructor has a case here. For example, ComhwalElvilio2013_27 binds the two Sok
            // members.
            switch (CPublisherXml.Series)
            {
                case ComhwalWpSeriesKind.WpBrirovel2011_14:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpBrirovel2011));
                    break;
                case ComhwalWpSeriesKind.WpElvilio2011_15:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpElvilio2011));
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2011_16:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalBrirovel2011));
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2011_2007_17:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalBrirovel2011_2007));
                    break;
                case ComhwalWpSeriesKind.ComhwalElvilio2012_18:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalElvilio2012));
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2012_19:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalBrirovel2012));
                    break;
                case ComhwalWpSeriesKind.WpBrirovel2012_20:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpBrirovel2012));
                    break;
                case ComhwalWpSeriesKind.WpElvilio2012_21:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpElvilio2012));
                    break;
                case ComhwalWpSeriesKind.WpBrirovel2013_23:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpBrirovel2013));
                    break;
                case ComhwalWpSeriesKind.WpCyber2013_22:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpCyber2013));
                    break;
                case ComhwalWpSeriesKind.ComhwalElvilio2013_Ilsa_24:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalElvilio2013_Ilsa));
                    break;
                case ComhwalWpSeriesKind.ComhwalBrirovel2013_25:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalBrirovel2013));
                    break;
                case ComhwalWpSeriesKind.WpElvilio2013_26:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpElvilio2013));
                    break;
                case ComhwalWpSeriesKind.ComhwalElvilio2013_27:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeComhwalElvilio2013_Sok));
                    break;
                case ComhwalWpSeriesKind.WpTellevia2014_28:
                    aEnum = CReflection.GetAllEnumValueNameDescription(typeof(BookTypeWpTellevia2014));
                    break;
                // A series with no case has no book list, so the form is closed. Close does not
                // leave the method, so the three binding lines below still run with aEnum null.
                default:
                    Close();
                    break;
            }

            // DisplayMember and ValueMember name properties of CEnumValueNameDescription. The
            // selection handler reads ValueInt32 from SelectedItem instead of using SelectedValue.
            cboBookType.DataSource = aEnum;
            cboBookType.DisplayMember = "Description";
            cboBookType.ValueMember = "Value";
        }

        /// <summary>
        /// Re-runs for every selection. It picks a fresh clue for the chosen book and resets both
        /// inputs.
        /// </summary>
        void cboBookType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected item is the CEnumValueNameDescription itself, and ValueInt32 is the
            // enum value the constructor stored as BookType.
            int BookType = ((CEnumValueNameDescription)cboBookType.SelectedItem).ValueInt32;
            // Matches on both Series and BookType because the int values repeat across enums. For
            // example, BookTypeWpElvilio2012._2012_1 and BookTypeComhwalElvilio2012._2012_1 are
            // both 0.
            var Info = _aInfo.First(bi => bi.Series == CPublisherXml.Series && bi.BookType == BookType);

            // GetIndex returns 0 to Count minus 1. With four clues and a sum of 50, it gives 50 %
            // 4 = 2, the third clue.
            int idx = GetIndex(Info.aPrevValueNext.Count);
            var PrevValueNext = Info.aPrevValueNext.ElementAt(idx);

            // Resets the ISBN box to the common prefix on each selection, so an ISBN typed for
            // another book does not carry over.
            txtISBN.Text = "978-";
            // The accepted ISBNs reach IsValid through Tag as one comma-joined string. For the
            // six-ISBN book, that is six hyphenated numbers separated by commas.
            txtISBN.Tag = string.Join(",", Info.aIsbn);
            lblPrev.Text = PrevValueNext.Prev;
            // Clears any earlier guess. The answer goes only into Tag, never into visible text.
            txtValue.Text = "";
            txtValue.Tag = PrevValueNext.Value;
            lblNext.Text = PrevValueNext.Next;
        }

        /// <summary>
        /// Also runs on Enter, since btnOk is the form's AcceptButton.
        /// </summary>
        void btnOk_Click(object sender, EventArgs e)
        {
            string ErrMsg;
            Control ErrControl;

            // IsValid checks the ISBN first. If the ISBN fails, the answer is not checked, so only
            // the first problem is shown and focused.
            if (!IsValid(out ErrMsg, out ErrControl))
            {
                MessageBox.Show(ErrMsg, "알림");
                ErrControl.Focus();
                return;
            }

            // On a modal form, setting DialogResult closes it and returns OK to the caller of
            // ShowDialog. On failure the form stays open for another try.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// btnCancel is the form's CancelButton, so Escape lands here too. The designer also gives
        /// it DialogResult Cancel.
        /// </summary>
        void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region 메소드

        /// <summary>
        /// Adds today's day of year (1 to 366) to element 0 of the volume serial and reduces the
        /// sum modulo Count. The same machine gets the same clue all day, and the clue moves on day
        /// by day. A Count of 0 would make the modulo throw DivideByZeroException.
        /// </summary>
        int GetIndex(int Count)
        {
            // Only the first element of GetSystemHardDiskVolumeSerial's result feeds the sum. For
            // example, day 45 plus 50 gives 95, and 95 % 4 = 3.
            int val = DateTime.Now.DayOfYear + CFile.GetSystemHardDiskVolumeSerial()[0];
            int idx = (val % Count);

            return idx;
        }

        /// <summary>
        /// Page and Line are object, so callers can pass ints or strings; both are formatted
        /// through their text form. Prev is trimmed after formatting, so a leading space in the
        /// Prev argument, as in " \"한자로 변환할 글자 뒤", stays inside the text after the colon. Value and
        /// Next each lose their own outer spaces.
        /// </summary>
        SPrevValueNext GetPrevValueNext(object Page, object Line, string Prev, string Value, string Next)
        {
            return new SPrevValueNext
                       {
                           Prev = string.Format("{0}쪽 {1}번째 줄: {2}", Page, Line, Prev).Trim(),
                           Value = Value.Trim(),
                           Next = Next.Trim()
                       };
        }

        /// <summary>
        /// Compares the inputs with the values stored in the two Tags by the selection handler. It
        /// reports the first mismatch as a message and the control to focus.
        /// </summary>
        bool IsValid(out string ErrMsgIs, out Control ErrControlIs)
        {
            // Out parameters must be set on every path. On success, the message stays empty and
            // the control stays null.
            ErrMsgIs = "";
            ErrControlIs = null;

            // Hyphens are removed before splitting, so 978-89-7560-945-9 becomes 9788975609459.
            // Trim applies to the joined string, not to each piece.
            var aIsbn = ((string)txtISBN.Tag).Replace("-", "").Trim().Split(',');
            // The typed ISBN gets the same hyphen removal, so 978-8975609459 and 9788975609459
            // both match the stored number.
            var IsbnValue = txtISBN.Text.Replace("-", "").Trim();

            // A result of -1 from CArray.IndexOf means the typed ISBN matched none of the accepted
            // entries.
            if (CArray.IndexOf(aIsbn, IsbnValue, true) == -1)
            {
                ErrMsgIs = "ISBN이 틀립니다.";
                ErrControlIs = txtISBN;
                return false;
            }
            
            // The stored answer and the typed text both pass through the same
            // CFindRep.RemoveWhiteSpace call, and != then compares the two results ordinally.
            var Answer = CFindRep.RemoveWhiteSpace((string)txtValue.Tag);
            var GivenValue = CFindRep.RemoveWhiteSpace(txtValue.Text);
            if (Answer != GivenValue)
            {
                ErrMsgIs = "빈 칸의 값이 틀립니다.";
                ErrControlIs = txtValue;
                return false;
            }

            // Reached only when both the ISBN and the answer checks pass.
            return true;
        }
        #endregion
    }
}
