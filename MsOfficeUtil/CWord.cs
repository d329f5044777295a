/*
 * Opens an existing file read-only in a new, visible Word instance and hands the application and
 * document back through out parameters, and draws thin single black borders on every outer edge
 * and inner gridline of a table. Each failure is rethrown as a plain Exception whose Korean
 * message includes the original error text.
 */
using System;
using System.IO;
using System.Reflection;

using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;

namespace MsOfficeUtil
{
  public class CWord
  {
    /// <summary>
    /// Word 문서를 열고 핸들값을 out 파라미터로 넘겨줍니다.
    /// </summary>
    public static void GetAppAndDocument(string FullPath, out Word.Application AppWordIs, out Word.Document DocIs)
    {
      AppWordIs = null;
      DocIs = null;

      // The path is checked before Word is started, so a missing file throws without creating a
      // Word process.
      if (!File.Exists(FullPath))
      {
        throw new Exception(string.Format("'{0}' 경로에 파일이 존재하지 않습니다.", FullPath));
      }

      try
      {
        AppWordIs = new Word.Application();
        AppWordIs.Visible = true;
      }
      catch (Exception ex)
      {
        // DCOM permission steps are added to the message because creating the COM object can fail
        // when this runs under a web server account.
        string DcomSetupHint = "\r\n웹서버에서 실행하는 것이면 다음 작업을 실행하세요."
        + "\r\n\r\ndcomcnfg /32"
        + "\r\n콘솔 루트 - 구성 요소 서비스 - 컴퓨터 - 내 컴퓨터 - DCOM 구성 - Microsoft Excel Application - 속성"
        + "\r\n보안 탭 - 3개 권한에 모두 Network Service 추가"
        + "\r\nID 탭 - 대화형 사용자";

        throw new Exception(string.Format("Application 개체를 생성 중 다음 에러가 발생했습니다.\r\n\r\n{0}\r\n\r\n{1}", ex.Message, DcomSetupHint));
      }

      try
      {
        // Documents.Open takes every argument by ref as object, so each one needs its own local,
        // and Missing.Value leaves Word's default for that option.
        object filename = FullPath;
        object confirmConversions = false;
        // The document opens read-only and with no format conversion prompt.
        object readOnly = true;
        object addToRecentFiles = Type.Missing;
        object passwordDocument = Missing.Value;
        object passwordTemplate = Missing.Value;
        object revert = Missing.Value;
        object writePasswordDocument = Missing.Value;
        object writePasswordTemplate = Missing.Value;
        object format = Missing.Value;
        object encoding = Missing.Value;
        object visible = Missing.Value;
        object openConflictDocument = Missing.Value;
        object openAndRepair = Missing.Value;
        object documentDirection = Missing.Value;
        object noEncodingDialog = Missing.Value;

        DocIs = AppWordIs.Documents.Open(ref filename,
          ref confirmConversions, ref readOnly, ref addToRecentFiles,
          ref passwordDocument, ref passwordTemplate, ref revert,
          ref writePasswordDocument, ref writePasswordTemplate, ref format,
          ref encoding, ref visible, ref openConflictDocument, ref openAndRepair,
          ref documentDirection, ref noEncodingDialog);
      }
      catch (Exception ex)
      {
        throw new Exception(string.Format("{0} 파일을 여는 중 다음 에러가 발생했습니다.\r\n'{1}'", FullPath, ex.Message));
      }
    }

    /// <summary>
    /// 테이블에 모든 테두리를 긋습니다.
    /// </summary>
    /// <param name="table">테이블</param>
    public static void DrawAllTableBorder(Table table)
    {
      // Horizontal and Vertical are the inner lines between rows and columns, and the other four
      // are the outer edges.
      WdBorderType[] BorderDirections = {WdBorderType.wdBorderBottom,
                                        WdBorderType.wdBorderHorizontal,   
                                        WdBorderType.wdBorderLeft,
                                        WdBorderType.wdBorderRight,
                                        WdBorderType.wdBorderTop,
                                        WdBorderType.wdBorderVertical };

      foreach (WdBorderType BorderDirection in BorderDirections)
      {
        // All six border types get the same 0.25 pt single black line.
        table.Borders[BorderDirection].LineStyle = WdLineStyle.wdLineStyleSingle;
        table.Borders[BorderDirection].LineWidth = Word.WdLineWidth.wdLineWidth025pt;
        table.Borders[BorderDirection].Color = WdColor.wdColorBlack;
      }
    }
  }
}
