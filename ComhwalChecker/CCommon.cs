/*
 * Provides static helpers for an exam grading tool. The IO helpers resolve a per-series data
 * folder beside the executable, or a fixed fallback folder, and copy the exam data into a folder
 * at the Windows drive root. The Office helpers check that Excel exposes its VBA project, that
 * cells report the Korean general number format, that 2007 builds are at least SP2, and that ADO
 * and the Jet provider can open an mdb. Each check returns false and sets a user-facing message
 * instead of throwing.
 */
using JalbeZa;
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Reflection;
using MsOfficeUtil;

namespace ComhwalChecker
{
	public class CCommon
	{
		/// <summary>
		/// Shared configuration; nothing in this class assigns it, so it stays null until set
		/// elsewhere.
		/// </summary>
		public static CConfig Config;

		#region String

		public struct Const
		{
			/// <summary>
			/// Name of the destination folder at the drive root; the window caption pattern used
			/// when copying ends with the same text.
			/// </summary>
			public const string Folder컴활문제 = "컴활 문제";
		}

		#endregion

		#region IO

		public static string GetConfigFullPath()
		{
			// Config.xml is expected in the folder of the executing assembly.
			return Path.Combine(CAssembly.GetFolder(System.Reflection.Assembly.GetExecutingAssembly()), "Config.xml");
		}

		/// <summary>
		/// Maps a server-side data path to the same relative path under the local series folder,
		/// then copies that subtree into an emptied destination folder and returns the destination
		/// path. Throws when the path lacks the user/series segment.
		/// </summary>
		public static string GetDataFolderCreatedForExam(int SeriesSeq, string DataFolderFromServer)
		{
			// For SeriesSeq 5 and a server path "X\User\5\Excel\A", the segment "\User\5" is 7
			// characters long. The skip in the next steps leaves the relative path "Excel\A".
			string sSubPathToSearch = "\\User\\" + SeriesSeq;

			int iIndex = DataFolderFromServer.IndexOf(sSubPathToSearch);
			if(iIndex == -1) throw new Exception(string.Format("'{0}'에서 '{1}' 폴더를 찾을 수 없습니다.",DataFolderFromServer,sSubPathToSearch));

			// Skips the matched segment plus the following separator so Substring yields a
			// relative path; Path.Combine would discard the base if the remainder started with a
			// backslash. A path that ends with the segment gives the series folder itself.
			iIndex = Math.Min(iIndex + sSubPathToSearch.Length + 1, DataFolderFromServer.Length);

			string sUserSeriesFolder = GetUserSeriesFolder(SeriesSeq);
			string sDataFolderFrom = Path.Combine(sUserSeriesFolder, DataFolderFromServer.Substring(iIndex));

			// The destination is always the fixed folder at the root of the Windows drive, so
			// every call replaces what the previous call copied there.
			string sDataFolderTo = GetFolderTo();

			if(Directory.Exists(sDataFolderTo))
			{
				CFile.EmptyFolder(sDataFolderTo);
			}
			else
			{
				Directory.CreateDirectory(sDataFolderTo);
			}

			// Closes an open window whose caption ends with the destination folder name before
			// copying into that folder.
			IntPtr hwnd = CWnd.GetHandleByWindowCaptionLike("*컴활 문제");
			if(hwnd != IntPtr.Zero)
			{
				CWnd.CloseWindow(hwnd);
			}

			CFile file = new CFile();
			file.CopyDirectory(sDataFolderFrom, sDataFolderTo);
			return sDataFolderTo;
		}
		/// <summary>
		/// Prefers the User\{SeriesSeq} folder beside the executable. When that folder does not
		/// exist, it returns a fixed absolute folder without checking whether that folder exists.
		/// </summary>
		public static string GetUserSeriesFolder(int SeriesSeq)
		{
			string sUserSeriesFolder = Path.Combine(CAssembly.GetFolder(System.Reflection.Assembly.GetExecutingAssembly()), "User", SeriesSeq.ToString());
			if(!Directory.Exists(sUserSeriesFolder))
			{
				sUserSeriesFolder = "D:\\My\\Data\\TestInternet\\User\\" + SeriesSeq;
			}

			return sUserSeriesFolder;
		}

		public static bool GetCheckAllowed(int SeriesSeq, DBTypes DBType)
		{
			// Checking is allowed only when the series folder has a subfolder named after the enum
			// member, as produced by DBType.ToString().
			string sPath = Path.Combine(GetUserSeriesFolder(SeriesSeq), DBType.ToString());
			return Directory.Exists(sPath);
		}

		private static string GetFolderTo()
		{
			string sWindowsFolder = CFile.GetWindowsFolder();
			// For a Windows folder on drive C this yields "C:\", so the destination sits directly
			// at the drive root.
			string sPathRoot = Path.GetPathRoot(sWindowsFolder);
			return Path.Combine(sPathRoot, Const.Folder컴활문제);
		}

		public static CLog Log = new CLog();

		#endregion

		#region 오피스 버전 체크
		/// <summary>
		/// Adds a workbook, then reads App.VBE. If the read succeeds it returns true. If it throws,
		/// the method builds version-specific steps for enabling access to the VBA project.
		/// Versions matched by none of the branches get only the first step. A failing
		/// Workbooks.Add returns false with its own message.
		/// </summary>
		static private bool HasAccessibilityToVBProject(Excel.Application App, OfficeVersion ExcelVersion, out string ErrMsgIs)
		{
			ErrMsgIs = "";
			

			try
			{
				App.Workbooks.Add();
			}
			catch(Exception x)
			{
				ErrMsgIs = "App.Workbooks.Add 실패\r\n" + x.Message;
				return false;
			}

			string sErr2 = "";
			try
			{
				// Only the exception matters here; the VBE object itself is discarded.
				dynamic vbe = App.VBE;
			}
			catch(Exception x)
			{
				sErr2 = x.Message;
			}

			if(string.IsNullOrEmpty(sErr2))
			{
				return true;
			}

			string sOfficeName = "Microsoft Office Excel " + COffice.GetOfficeVersionName(ExcelVersion);
			ErrMsgIs = sErr2 + "\r\n다음과 같이 변경해야 작업이 가능합니다.\r\n\r\n1. " + sOfficeName + "을 실행합니다.";
			if(ExcelVersion == OfficeVersion._09_2000)
			{
				ErrMsgIs += "\r\n\r\n2. [도구] - [매크로] - [Visual Basic Editor] 메뉴를 선택할 수 없다면(희미하게 표시) 채점이 불가능합니다. 정품 버전을 설치하세요.\r\n\r\n3. [Visual Basic Editor] 메뉴가 선택 가능하다면 다음 과정을 계속하십시요."
					+ "\r\n\r\n4. [도구] - [매크로] - [보안] 메뉴를 선택합니다.\r\n\r\n5. [신뢰할 수 있는 원본] 탭을 선택합니다.\r\n\r\n6. [설치된 모든 추가 기능과 서식 파일은 안전한 것으로 신뢰함]을 체크하고 [확인] 단추를 선택합니다.\r\n\r\n7. " + sOfficeName + "을 종료합니다.";
			}
			else if(ExcelVersion == OfficeVersion._10_2002 || ExcelVersion == OfficeVersion._11_2003)
			{
				ErrMsgIs += "\r\n\r\n2. [도구] - [매크로] - [Visual Basic Editor] 메뉴를 선택할 수 없다면(희미하게 표시) 채점이 불가능합니다. 정품 버전을 설치하세요.\r\n\r\n3. [Visual Basic Editor] 메뉴가 선택 가능하다면 다음 과정을 계속하십시요."
					+ "\r\n\r\n4. [도구] - [매크로] - [보안] 메뉴를 선택합니다.\r\n\r\n5. [신뢰할 수 있는 게시자] 탭을 선택합니다.\r\n\r\n6. [Visual Basic 프로젝트에 안전하게 액세스할 수 있음]을 체크하고 [확인] 단추를 선택합니다."
					+ "\r\n\r\n7. " + sOfficeName + "을 종료합니다.";
			}
			else if(ExcelVersion == OfficeVersion._12_2007)
			{
				ErrMsgIs += "\r\n\r\n2. [Alt] 키를 누른 상태에서 [F11] 키를 눌러 [Microsoft Visual Basic] 창이 뜨는지 확인해 보세요.\r\n    [Microsoft Visual Basic] 창이 뜨지 않는 것은 오피스 프로그램의 VBA가 설치되어 있지 않기 때문이며, 이 경우 채점이 불가능합니다.\r\n    (오피스를 전체 설치 옵션으로 재설치하면 문제가 해결됩니다.)"
					+ "\r\n\r\n3. [Alt] 키를 누른 상태에서 Q 키를 눌러 " + sOfficeName + " 창으로 돌아옵니다."
					+ "\r\n\r\n4. 왼쪽 위의 크고 동그란 Office 단추를 선택합니다.\r\n\r\n5. 메뉴가 펼쳐지면 오른쪽 아래의 [Excel 옵션] 단추를 선택합니다.\r\n\r\n6. Excel 옵션 창이 뜨면 [보안 센터] 탭을 선택합니다.\r\n\r\n7. [보안 센터 설정] 단추를 선택합니다.\r\n\r\n8. 보안 센터 창이 뜨면 [매크로 설정] 탭을 선택합니다.\r\n\r\n9. [VBA 프로젝트 개체 모델에 안전하게 액세스할 수 있음]을 체크하고 [확인] 단추를 선택합니다."
					+ "\r\n\r\n10. Excel 옵션 창에서 다시 [확인] 단추를 선택합니다.\r\n\r\n11. " + sOfficeName + "을 종료합니다.";
			}
			else if(ExcelVersion >= OfficeVersion._14_2010)
			{
				ErrMsgIs += "\r\n\r\n2. [Alt] 키를 누른 상태에서 [F11] 키를 눌러 [Microsoft Visual Basic] 창이 뜨는지 확인해 보세요.\r\n    [Microsoft Visual Basic] 창이 뜨지 않는 것은 오피스 프로그램의 VBA가 설치되어 있지 않기 때문이며, 이 경우 채점이 불가능합니다.\r\n    (오피스를 전체 설치 옵션으로 재설치하면 문제가 해결됩니다.)"
					+ "\r\n\r\n3. [Alt] 키를 누른 상태에서 Q 키를 눌러 " + sOfficeName + " 창으로 돌아옵니다."
					+ "\r\n\r\n4. [파일] - [옵션] 메뉴를 선택합니다."
					+ "\r\n\r\n5. Excel 옵션 창이 뜨면 [보안 센터] 탭을 선택합니다.\r\n\r\n6. [보안 센터 설정] 단추를 선택합니다.\r\n\r\n7. 보안 센터 창이 뜨면 [매크로 설정] 탭을 선택합니다.\r\n\r\n8. [VBA 프로젝트 개체 모델에 안전하게 액세스할 수 있음]을 체크하고 [확인] 단추를 선택합니다."
					+ "\r\n\r\n9. Excel 옵션 창에서 다시 [확인] 단추를 선택합니다.\r\n\r\n10. " + sOfficeName + "을 종료합니다.";
			}

			return false;
		}

		/// <summary>
		/// Reads cell A1 of the first sheet of the first open workbook, so at least one workbook
		/// must already be open, such as the one HasAccessibilityToVBProject adds. A failed read
		/// means the Cells property is unusable.
		/// </summary>
		static bool IsNormalCellsProperty(Excel.Application AppCur, out string ErrMsgIs)
		{
			ErrMsgIs = "";

			Excel.Range cell = null;
			try
			{
				cell = AppCur.Workbooks[1].Worksheets[1].Cells[1, 1];
			}
			catch(Exception)
			{
				ErrMsgIs = "바이러스나 다른 프로그램과의 충돌 때문에 Cells 속성을 제대로 읽을 수 없습니다.\r\n\r\nOffice 프로그램 전체를 제거 후, 다시 설치해 보세요.\r\n\r\n\r\n그래도 이 메세지가 나온다면 컴퓨터를 포맷 후, Office와 채점 프로그램을 설치해야 합니다.\r\n\r\n";
				return false;
			}

			// NumberFormatLocal gives the general format name in the user's locale; any non-Korean
			// locale returns a different name and fails here.
			if(cell.NumberFormatLocal != "G/표준")
			{
				ErrMsgIs = "현재 언어 설정이 한국어가 아닙니다. 다음과 같이 한국어로 변경하세요.\r\n\r\n\r\nWindows XP인 경우: 제어판 - 국가 및 언어 옵션 - 국가별 옵션 - 표준 및 형식 - 한국어 선택\r\n\r\n\r\nWindow 7인 경우: 제어판 - 시계, 언어 및 국가별 옵션 - 국가 및 언어 - 형식 - 한국어 선택";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Checks Excel first and then Access, and only for 2007 installs. The first install whose
		/// file version is below the SP2 build fills the message, and the loop stops. Sp2UrlIs is
		/// set even when the check passes.
		/// </summary>
		public static bool IsValidOfficeVersion(OfficeVersion ExcelVersion, OfficeVersion AccessVersion, string ExcelFullPath, string AccessFullPath, out string ErrMsgIs, out string Sp2UrlIs)
		{
			ErrMsgIs = "";
			Sp2UrlIs = "http://www.microsoft.com/downloads/details.aspx?displaylang=ko&FamilyID=b444bf18-79ea-46c6-8a81-9db49b4ab6e5";

			bool bErr = false;
			for(int c = 0; c < 2; c++)
			{
				OfficeVersion tOfVer = (c == 0 ? ExcelVersion : AccessVersion);
				if(tOfVer == OfficeVersion._12_2007)
				{
					string sFullPath = (c == 0 ? ExcelFullPath : AccessFullPath);
					// GetVersionInfo throws when the file at the given path does not exist, so
					// both paths must be valid whenever the matching version is 2007.
					string sCurVer = System.Diagnostics.FileVersionInfo.GetVersionInfo(sFullPath).FileVersion;

					long lCurVer = CFindRep.GetNumberFromVersionString(sCurVer);
					string sSp2Ver = "12.0.6423.0";
					long lSp2Ver = CFindRep.GetNumberFromVersionString(sSp2Ver);
					// Both version strings go through the same CFindRep conversion, so the
					// comparison orders builds the way that conversion orders them.
					if(lCurVer < lSp2Ver)
					{
						ErrMsgIs = string.Format("{0} 2007(경로: {1})의 버전({2})이 SP2({3})보다 낮습니다.\r\n다음 사이트에서 SP2를 다운 받은 후 설치해야 합니다.\r\n\r\n{4}\r\n\r\n[예]:\t해당 사이트로 이동합니다.\r\n[아니오]:\t이 창을 닫습니다.",
							c == 0 ? "엑셀" : "액세스",
							sFullPath,
							sCurVer,
							sSp2Ver,
							Sp2UrlIs);
						bErr = true;
						break;
					}
				}
			}

			if(bErr) return false;

			return true;
		}

		/// <summary>
		/// Checks in order that ADO objects can be created, that a disconnected recordset opens,
		/// and that the Jet provider opens the given mdb; the first failure sets the message and
		/// returns false. The recordset and connection are closed again.
		/// </summary>
		public static bool IsRecordsetUsable(string CacheMdbFullPath, OfficeVersion AccessVersion, out string ErrMsgIs)
		{
			ErrMsgIs = "";
			string sErrMsg = "ADO 관련 DLL에 오류가 있으며 아직까지 해결책을 찾을 수 없는 상태입니다.\r\n컴퓨터를 포맷하거나 마이크로소프트사에 문의하시기 바랍니다.";
			ADODB.Connection Conn = null;
			ADODB.Recordset rs = null;
			try
			{
				Conn = new ADODB.Connection();
			}
			catch(Exception)
			{
				ErrMsgIs = "ADODB.Connection 개체를 생성할 수 없으므로 채점이 불가능합니다.\n\n" + sErrMsg;
				return false;
			}
			try
			{
				rs = new ADODB.Recordset();
			}
			catch(Exception)
			{
				ErrMsgIs = "ADODB.Recordset 개체를 생성할 수 없으므로 채점이 불가능합니다.\n\n" + sErrMsg;
				return false;
			}

			try
			{
				// Appending a field before Open with no source creates an in-memory, disconnected
				// recordset. This tests Open without needing any database.
				rs.Fields.Append("f", ADODB.DataTypeEnum.adInteger);
				rs.Open();
			}
			catch(Exception)
			{
				ErrMsgIs = "ADODB.Recordset 개체의 Open 메쏘드를 사용할 수 없으므로 채점이 불가능합니다.\n\n" + sErrMsg;
				return false;
			}


			var sConnStr = "";
			try
			{
				// Share Deny None opens the mdb without locking out other processes that may have
				// it open.
				sConnStr = "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Data Source=" + CacheMdbFullPath + ";Mode=Share Deny None;Persist Security Info=False;";
				Conn.Open(sConnStr);
			}
			catch(Exception)
			{
				// The recordset was already opened, so it is closed here; the connection never
				// opened, so there is nothing to close.
				rs.Close();
				ErrMsgIs = "Access 파일을 열기 위해 다음 Connection String을 사용했으나 실패했으므로 채점이 불가능합니다.\n\n" + sConnStr + "\n\n" + sErrMsg;
				return false;
			}

			rs.Close();
			Conn.Close();
			return true;
		}
		#endregion
	}
}
