/*
 * Builds and reads an XML table of contents (TOC) that drives file auto-updates. On the server
 * side, GetToc reads a source TOC and passes each element through GetElemList. That expands each
 * element into per-file elements stamped with a date or version and a size, zipping files or
 * folders through GetZipped and CreateZip when asked. On the client side, GetTocFromUrl fetches
 * TOC text from the first base URL that answers properly. GetUpdateInfo then turns it into
 * CUpdateInfo items, keeping only those GetIsUpdateRequired flags. UpdateFile processes the items
 * in order: prompting, unregistering, creating shortcuts or raising DownloadForUpdateRequest,
 * extracting, registering, stamping dates, running, and handing off a self-update. The caller can
 * stop it between items through IsStop.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Web;
using JalbeZa;

namespace AutoUpdateUtil
{
	/// <summary>
	/// 업데이트 제어 클래스
	/// </summary>
	public class CUpdate
	{
		/// <summary>
		/// 상수
		/// </summary>
		public struct Const
		{
			/// <summary>
			/// 업데이트를 구현한 aspx 페이지 명
			/// </summary>
			public const string AspxNameForUpdate = "UpdateXml.aspx";

			/// <summary>
			/// 업데이트 압축 파일 명
			/// </summary>
			public const string ZipNameForUpdate = "Update.zip";

			/// <summary>
			/// 사이트의 시퀀스 보정 상수
			/// </summary>
			public const int SiteSeqMinus1 = -1;

			/// <summary>
			/// 그룹의 시퀀스 보정 상수
			/// </summary>
			public const int GroupSeqMinus1 = -1;

			/// <summary>
			/// 업데이트 압축 파일의 접두어
			/// </summary>
			public const string _AU_PrefixForZip = "_AU_";
		}

		/// <summary>
		/// 취소 여부
		/// </summary>
		private bool _IsStop = false;

		/// <summary>
		/// 취소 여부
		/// </summary>
		public bool IsStop
		{
			get { return _IsStop; }
			set { _IsStop = value; }
		}

		/// <summary>
		/// 업데이트 메세지 변경 시 호출
		/// </summary>
		public MsgChangedEventHandler MsgChanged;

		/// <summary>
		/// 업데이트 메세지 변경 대리자
		/// </summary>
		/// <param name="Msg"></param>
		/// <param name="Current"></param>
		/// <param name="Total"></param>
		public delegate void MsgChangedEventHandler(string Msg, int Current, int Total);

		/// <summary>
		/// DownloadForUpdateRequest 이벤트 핸들러
		/// </summary>
		public event EventHandler<CDownloadForUpdateRequestEventArgs> DownloadForUpdateRequest;

		/// <summary>
		/// FailToUpdate 이벤트 핸들러
		/// </summary>
		public event EventHandler<CDownloadForUpdateErrorEventArgs> FailedToUpdate;

		/// <summary>
		/// 현재 프로그램의 파일명(확장자 이전)을 구한다.
		/// </summary>
		public static string AppNameNoExtension
		{
			get
			{
				return GetAppNameNoExtension(false);
			}
		}

		/// <summary>
		/// 현재 프로그램의 Temp 파일명(확장자 이전)을 구한다.
		/// </summary>
		public static string AppNameTempNoExtension
		{
			get
			{
				return GetAppNameNoExtension(true);
			}
		}

		/// <summary>
		/// Strips a trailing "-Temp" first, so both the normal and the temp executable map to the
		/// same base name. For example, "App-Temp" gives "App", or "App-Temp" again when IsTemp is
		/// true; "App" with IsTemp true gives "App-Temp".
		/// </summary>
		private static string GetAppNameNoExtension(bool IsTemp)
		{
			string AppName = Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
			if (AppName.EndsWith("-Temp"))
			{
				AppName = AppName.Substring(0, AppName.Length - "-Temp".Length);
			}

			if (IsTemp)
			{
				AppName += "-Temp";
			}
			return AppName;
		}

		/// <summary>
		/// 매개변수 배열에 들어 있는 업데이트 경로 중 하나에서라도 파일을 다운로드 받으면, 그 결과를 주고 완료된다.
		/// 오류 메세지가 있으면 그 내용을 ErrMsgIs에 넣어준다.
		/// </summary>
		/// <param name="aUpdateUrl"></param>
		/// <param name="AspxNameForUpdate"></param>
		/// <param name="UpdateUrlIs"></param>
		/// <param name="ErrMsgIs"></param>
		/// <returns></returns>
		public static string GetTocFromUrl(string[] aUpdateUrl, string AspxNameForUpdate, out string UpdateUrlIs, out string ErrMsgIs)
		{
			// Tries each base URL in array order and returns the first response that is non-empty
			// and contains no error marker; it also records that base URL. ErrMsgIs keeps only the
			// last failure's message. When every URL fails, or the array is empty, the result is
			// "".
			UpdateUrlIs = "";
			ErrMsgIs = "";

			for (int i = 0, Total = aUpdateUrl.Length; i < Total; i++)
			{
				string sResult = "";
				string sUrl = CPath.CombineUrl(new string[] { aUpdateUrl[i], AspxNameForUpdate });

				try
				{
					sResult = CNet.GetTextFromUrl(sUrl, Encoding.UTF8);
				}
				catch (Exception ex)
				{
					ErrMsgIs = ex.Message;
					// A network exception only moves on to the next URL; it never ends the search.
					continue;
				}

				if (sResult == "")
				{
					ErrMsgIs = "서버의 " + sUrl + " 파일을 읽을 수 없으므로 최신 버전이 아닙니다. 다음의 경우인 지 확인하십시오.\r\n\r\n1. 인터넷 연결이 끊어진 경우. -> 인터넷에 다시 연결 후 실행하십시오.\r\n\r\n2. 서버가 다운된 경우. -> 관리자에게 문의하십시오.";
				}
				else if (sResult.ToUpper().IndexOf("%ERROR%") != -1)
				{
					// The message is the text after the first space, for example "%ERROR% disk
					// full" gives "disk full". With no space, IndexOf gives -1 and the whole text
					// is kept.
					ErrMsgIs = sResult.Substring(sResult.IndexOf(" ") + 1);
				}
				else if (sResult.IndexOf("컴파일 오류") != -1 || sResult.IndexOf("Compilation Error") != -1)
				{
					ErrMsgIs = "서버의 " + sUrl + " 파일에서 다음 오류가 발생했으므로 최신 버전이 아닙니다. 관리자에게 문의하십시오.\r\n\r\n" + sResult;
				}
				else
				{
					UpdateUrlIs = aUpdateUrl[i];
					return sResult;
				}
			}

			return "";
		}

		/// <summary>
		/// 업데이트 뷰 파일의 다운로드 주소에 접근해서 얻은 Toc를 "업데이트 객체" 목록으로 만들어 준다.
		/// 값의 출처를 특정 사이트에서 찾을 때 사용한다.
		/// </summary>
		/// <param name="UpdateUrl"></param>
		/// <param name="MainProgramFullPath"></param>
		/// <param name="Toc"></param>
		/// <returns></returns>
		public static List<CUpdateInfo> GetUpdateInfo(string UpdateUrl, string MainProgramFullPath, string Toc)
		{
			List<CUpdateInfo> aUI = new List<CUpdateInfo>();

			// XML 파일 분석
			if (Toc == "")
			{
				// An empty TOC, such as the "" returned when every URL failed, yields an empty
				// list without parsing.
				return aUI;
			}

			XmlDocument Doc = new XmlDocument();
			// A null resolver stops the XML parser from fetching external DTDs or entities
			// referenced by the downloaded text.
			Doc.XmlResolver = null;
			Doc.LoadXml(Toc);
			XmlElement ElemRoot = Doc.DocumentElement;

			for (int i = 0, Total = ElemRoot.ChildNodes.Count; i < Total; i++)
			{
				// Every child of the root is cast to XmlElement, so the TOC must contain only
				// elements; GetToc writes it that way.
				XmlElement ElemChild = (XmlElement)ElemRoot.ChildNodes[i];

				bool IsShortcut = (ElemChild.GetAttribute("type") ?? "") == "shortcut";
				bool IsFolder = (ElemChild.GetAttribute("type") ?? "") == "folder";
				string sFileName = ElemChild.GetAttribute("filename");
				Int64 iFileSizeSrc = CFindRep.IfNotNumberThen0(ElemChild.GetAttribute("filesize"));
				string sMainProgramDir = Path.GetDirectoryName(MainProgramFullPath);
				// The path attribute is resolved against the main program's folder. The trailing
				// backslash is trimmed so that the join at FullPathToUpdate produces exactly one
				// separator.
				string sFolder = CPath.GetVariableReplacedFolder(ElemChild.GetAttribute("path"), sMainProgramDir, sFileName);
				sFolder = sFolder.TrimEnd(new char[] { '\\' });

				// 사용
				string sTarget_Path = "";
				string sIcon_Location = "";
				string sArguments = "";
				string sDescription = "";

				string sOverwriteBy = "";

				bool Register = false;
				bool RunAfter = false;
				bool AskBeforeRun = false;
				bool IsSelfUpdate = false;
				string sMsgBeforeRun = "";

				// for file only
				// start
				string sVersion_Src = "";
				string sYYYYMMDDHHNNSS_Src = "";
				bool IsZip = false;
				bool AskBeforeDownload = false;
				string sMsgBeforeDownload = "";
				// end

				if (IsShortcut)
				{
					sTarget_Path = CPath.GetVariableReplacedFolder(ElemChild.GetAttribute("target_path"), sMainProgramDir, "");
					sIcon_Location = CPath.GetVariableReplacedFolder(ElemChild.GetAttribute("icon_location"), sMainProgramDir, "");
					sArguments = ElemChild.GetAttribute("arguments");
					sDescription = ElemChild.GetAttribute("description");
				}
				else
				{
					// overwriting
					sOverwriteBy = ElemChild.GetAttribute("overwriteby");
					// These flags are true only for the exact value "1"; any other value or a
					// missing attribute means false.
					Register = ElemChild.GetAttribute("register") == "1";
					RunAfter = ElemChild.GetAttribute("runafter") == "1";
					AskBeforeRun = ElemChild.GetAttribute("askbeforerun") == "1";
					sMsgBeforeRun = ElemChild.GetAttribute("msgbeforerun");

					// for file
					IsZip = (ElemChild.GetAttribute("zip") ?? "") == "1";
					AskBeforeDownload = ElemChild.GetAttribute("askbeforedownload") == "1";
					sMsgBeforeDownload = ElemChild.GetAttribute("msgbeforedownload") ?? "";
				}

				string sFolderToOpen = "";
				// The folder attribute is kept only for unzipped files, with any trailing '/'
				// removed; a zip entry never carries a folder to open.
				if (!IsZip && !string.IsNullOrEmpty(ElemChild.GetAttribute("folder")))
				{
					sFolderToOpen = ElemChild.GetAttribute("folder").TrimEnd(new char[] { '/' });
				}

				string FullPathToUpdate = sFolder + "\\" + sFileName;
				bool IsUpdateRequired = false;

				if (IsShortcut)
				{
					// 무조건 true
					IsUpdateRequired = true;
				}
				else
				{
					// GetAttribute returns "" for a missing attribute. An empty or unrecognised
					// overwriteby therefore matches no case, and the file entry is dropped from
					// the result.
					if (sOverwriteBy != null)
					{
						switch (sOverwriteBy)
						{
							case "version":
								sVersion_Src = ElemChild.GetAttribute("version");
								IsUpdateRequired = CUpdate.GetIsUpdateRequired(
									sOverwriteBy,
									sVersion_Src,
									sYYYYMMDDHHNNSS_Src,
									iFileSizeSrc,
									FullPathToUpdate,
									sFolder, IsZip);
								break;

							case "date":
								sYYYYMMDDHHNNSS_Src = ElemChild.GetAttribute("yyyymmddhhnnss");
								IsUpdateRequired = CUpdate.GetIsUpdateRequired(
									sOverwriteBy,
									sVersion_Src,
									sYYYYMMDDHHNNSS_Src,
									iFileSizeSrc,
									FullPathToUpdate,
									sFolder, IsZip);
								break;

							// "always" skips the local comparison entirely, so the file is
							// downloaded on every run.
							case "always": // 무조건 항상 덮어씀
								IsUpdateRequired = true;
								break;
						}
					}

					string sExt = CPath.GetExtFromFileExt(sFileName);
					// The comparison ignores case. A match means the entry would replace the
					// executable that is currently running.
					IsSelfUpdate = (FullPathToUpdate.ToLower() == System.Reflection.Assembly.GetExecutingAssembly().Location.ToLower());

					if (IsSelfUpdate)
					{
						// Self-updates are written to the "-Temp" executable beside the running
						// one; UpdateFile later hands that path back to be run.
						FullPathToUpdate = sFolder + "\\" + CUpdate.AppNameTempNoExtension + ".exe";
					}
				}

				// Only entries that need work are returned, so callers never see files that are
				// already up to date.
				if (IsUpdateRequired)
				{
					CUpdateInfo vTemp = new CUpdateInfo();
					vTemp.IsShortcut = IsShortcut;
					vTemp.FileName = sFileName;
					vTemp.FileSize = iFileSizeSrc;
					vTemp.FullPathToUpdate = FullPathToUpdate;

					if (IsShortcut)
					{
						vTemp.TargetPath = sTarget_Path;
						vTemp.IconLocation = sIcon_Location;
						vTemp.Arguments = sArguments;
						vTemp.Description = sDescription;
					}
					else
					{
						// Download, run and registration fields are filled only for file entries;
						// shortcut items keep their defaults.
						vTemp.UpdateUrl = UpdateUrl;
						vTemp.UpdateFolder = sFolderToOpen;
						vTemp.IsSelfUpdate = IsSelfUpdate;
						vTemp.Register = Register;
						vTemp.OverwriteBy = sOverwriteBy;
						vTemp.YYYYMMDDHHNNSS = sYYYYMMDDHHNNSS_Src;
						vTemp.RunAfter = RunAfter;
						vTemp.AskBeforeRun = AskBeforeRun;
						vTemp.MsgBeforeRun = sMsgBeforeRun;
						vTemp.IsZip = IsZip;
						vTemp.AskBeforeDownload = AskBeforeDownload;
						vTemp.MsgBeforeDownload = sMsgBeforeDownload;
					}

					aUI.Add(vTemp);
				}
			}

			// 업데이트할 자료 리턴
			return aUI;
		}

		/// <summary>
		/// 실제로 파일을 업데이트한다. 업데이트할 파일은 update.xml을 트리 형태로 쿼리해서 가져오기 때문에, 늘 최신 버전만 가져오게 된다.
		/// </summary>
		/// <param name="MainProgramFullPath">현재 실행중인 메인 프로그램의 절대경로를 넘겨준다.</param>
		/// <param name="aUI"></param>
		/// <param name="FullPathToRunIs">업데이트를 모두 완료한 후에, 실행해야 할 별도의 프로그램 절대 경로</param>
		/// <param name="ArgumentIs">업데이트를 모두 완료한 후에, 실행해야 할 별도의 프로그램의 인수</param>
		/// <param name="GroupFolderToOpenIs">업데이트를 모두 완료한 후에, 실행해야 할 별도의 폴더 출처</param>
		public void UpdateFile(string MainProgramFullPath, string MainProgramArguments, List<CUpdateInfo> aUI, out string FullPathToRunIs, out string ArgumentIs, out string GroupFolderToOpenIs)
		{
			// The "do not prompt" choice is stored under a value name built from this executable's
			// file name, with one entry per target path.
			string DoNotPromptDownloadRegName = Path.GetFileName(System.Windows.Forms.Application.ExecutablePath) + ".DoNotPromptDownload";

			FullPathToRunIs = "";
			ArgumentIs = "";
			GroupFolderToOpenIs = "";

			CUpdateInfo vUItemCur = null;

			int Total = aUI.Count;

			// Items are processed strictly in list order. A self-update item ends the loop, so any
			// items after it are left for the next run.
			for (int j = 0, Total2 = Total; j < Total2; j++)
			{
				// IsStop is checked only before each item, so an item already in progress always
				// finishes.
				if (_IsStop)
				{
					return;
				}

				// Each item runs in its own try, so one failure is reported through FailedToUpdate
				// and the loop moves on to the next item unless the handler sets Cancel.
				try // 다음 File 전송을 방해하지 않기 위해 사용
				{
					vUItemCur = aUI[j];
					int Current = j + 1;
					string sExt = CPath.GetExtFromFileExt(vUItemCur.FileName);

					Path.GetDirectoryName(vUItemCur.FullPathToUpdate);

					// 실행 묻기(질문 금지 설정한 경우는 안만들어진다.)
					bool RunIt = true;
					if (vUItemCur.AskBeforeDownload)
					{
						// A stored "1" means the user asked never to be prompted for this target,
						// and the item is then skipped without asking.
						bool DoNotPromptDownload = (string)CRegistry.GetSetting(DoNotPromptDownloadRegName, vUItemCur.FullPathToUpdate, "0") == "1";
						if (DoNotPromptDownload)
						{
							RunIt = false;
						}
						else
						{
							string sMsg = vUItemCur.MsgBeforeDownload;
							if (string.IsNullOrEmpty(sMsg))
							{
								sMsg = "파일을 다운 받겠습니까?";
							}
							sMsg = sMsg + "\r\n\r\n대상 파일: " + vUItemCur.FullPathToUpdate;
							sMsg += "\r\n\r\n\r\n[예]\t대상 파일을 다운 받습니다.";
							sMsg += "\r\n\r\n[아니요]\t대상 파일을 지금은 다운 받지 않습니다.";
							sMsg += "\r\n\r\n[취소]\t대상 파일을 다운 받지 않으며 앞으로 이 메세지를 표시하지 않습니다.";

							// Yes downloads the file; No skips it this time; Cancel skips it and
							// then offers to store the never-ask choice.
							DialogResult vdr = MessageBox.Show(sMsg, "확인", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
							RunIt = (vdr == DialogResult.Yes);

							if (vdr == DialogResult.Cancel) // 다시 이런 메세지를 표시하지 않음.
							{
								sMsg = "정말로 다운로드 여부를 묻는 메세지를 표시하지 않겠습니까?";
								sMsg += "\r\n\r\n중요한 파일을 업데이트하지 않은 경우엔 프로그램이 작동하지 않을 수도 있습니다.";
								vdr = MessageBox.Show(sMsg, "확인", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								if (vdr == DialogResult.Yes)
								{
									CRegistry.SaveSetting(DoNotPromptDownloadRegName, vUItemCur.FullPathToUpdate, "1");
								}
							}
						}
					}

					// A skipped item does nothing at all: no unregistering, download, extraction
					// or run.
					if (!RunIt)
					{
						continue;
					}

					// 다운로드 폴더가 없을 경우에만 폴더 생성
					if (!Directory.Exists(Path.GetDirectoryName(vUItemCur.FullPathToUpdate)))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(vUItemCur.FullPathToUpdate));
					}

					// for zip
					string FullPathToUpdateOld = "";

					// zip 내 파일리스트는 파일목록일 뿐 경로는 포함되어 있지 않다.
					// 사용자PC에 압축되어 있을 FullPathToUpdate는 FullPathToUpdateOld가 된다.
					// 그리고 사용자PC에 FullPathToUpdate로 다운로드받고 그것을 압축 해제하게 된다.
					if (vUItemCur.IsZip)
					{
						// For a zip, the local zip path is kept aside and the download goes to a
						// temporary path derived by CPath.GetNumberedFullPath. This item's
						// FullPathToUpdate is changed in place until extraction succeeds.
						FullPathToUpdateOld = vUItemCur.FullPathToUpdate;
						vUItemCur.FullPathToUpdate = CPath.GetNumberedFullPath(FullPathToUpdateOld + ".tmp");
					}

					// 레지스트리 파일 삭제(tlb는 강제적으로 넣지만,삭제할 필요는 없으므로 예외 처리함..별 문제없이 자동 대체되므로..)
					if (vUItemCur.Register && vUItemCur.FullPathToUpdate != "" && sExt.ToLower() != "tlb")
					{
						if (MsgChanged != null)
						{
							MsgChanged(vUItemCur.FileName + " 레지스트리에서 삭제 중...", Current, Total);
						}

						try
						{
							// Unregistering uses the path of the file being replaced. A failure
							// only shows a message box and does not stop the item.
							CRegComponent.Unregister(vUItemCur.FullPathToUpdate);
						}
						catch (Exception ex)
						{
							string sMsg = vUItemCur.FullPathToUpdate + "가(이) 다음 이유로 레지스트리에서 삭제되지 못했습니다.\n\n" + ex.Message;
							MessageBox.Show(sMsg, "알림", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}

					// Download Or Make Shortcut
					if (vUItemCur.IsShortcut)
					{
						// After several shortcuts, this holds the folder of the last one
						// processed.
						GroupFolderToOpenIs = Path.GetDirectoryName(vUItemCur.FullPathToUpdate);

						if (MsgChanged != null)
						{
							MsgChanged(vUItemCur.FileName + " 바로가기 생성 중...", Current, Total);
						}

						string sMsg = "";

						// A failed shortcut becomes an exception that the per-item catch reports
						// through FailedToUpdate.
						if (!CWsh.CreateShortcutDetail(
							 vUItemCur.FullPathToUpdate,
							 vUItemCur.TargetPath,
							 vUItemCur.IconLocation,
							 vUItemCur.Arguments,
							 vUItemCur.Description,
							 out sMsg))
						{
							sMsg = "다음 에러 때문에 " + vUItemCur.FullPathToUpdate + " 바로가기가 생성되지 않았습니다.\r\n\r\n" + sMsg;
							throw new Exception(sMsg);
						}
					}
					else
					{
						if (MsgChanged != null)
						{
							MsgChanged(vUItemCur.FileName + " 다운로드 중...(" + vUItemCur.FullPathToUpdate + ") ", Current, Total);
						}

						CDownloadForUpdateRequestEventArgs vdfquea = new CDownloadForUpdateRequestEventArgs();
						vdfquea.UpdateInfo = vUItemCur;
						// The download itself happens in the DownloadForUpdateRequest handler,
						// which UpdateFile expects to be attached. The handler reports failure
						// through the Exception property rather than by throwing.
						DownloadForUpdateRequest(this, vdfquea);
						if (vdfquea.Exception != null)
						{
							throw new Exception(vdfquea.Exception.Message, vdfquea.Exception);
						}
					}

					// Extract
					if (vUItemCur.IsZip)
					{
						if (MsgChanged != null)
						{
							MsgChanged(vUItemCur.FileName + " 압축 해제 중...", Current, Total);
						}

						try
						{
							// The zip is extracted into the folder that holds the temporary
							// download, which is also the folder of the old local zip.
							string sDirectoryName = Path.GetDirectoryName(vUItemCur.FullPathToUpdate);
							CSharpZipHelper vZipHelper = new CSharpZipHelper();
							vZipHelper.AfterExtract += delegate (object sender2, CAfterExtractEventArgs e2)
							{
								// For zips, each extracted file is registered as it comes out. A
								// Register exception thrown here is caught below and rethrown as
								// an extraction failure.
								if (vUItemCur.Register)
								{
									// 라이브러리 등록(강제 삽입)
									Register(e2.FullPath, e2.FileName, Current, Total);
								}
							};
							vZipHelper.ExtractZip(vUItemCur.FullPathToUpdate, sDirectoryName);

							// The old zip is then replaced by the new one and the item's path
							// restored. The local zip stays as the copy that GetIsUpdateRequired
							// compares against on the next run.
							if (File.Exists(FullPathToUpdateOld))
							{
								File.Delete(FullPathToUpdateOld);
							}
							File.Move(vUItemCur.FullPathToUpdate, FullPathToUpdateOld);
							vUItemCur.FullPathToUpdate = FullPathToUpdateOld;
						}
						catch (Exception exExtract)
						{
							string sMsg = vUItemCur.FullPathToUpdate + " 파일이 압축 해제되지 못했습니다.\r\n" + exExtract.Message;
							throw new Exception(sMsg);
						}
					}

					// Register-Reg
					if (sExt.ToLower() == "reg")
					{
						if (MsgChanged != null)
						{
							MsgChanged(vUItemCur.FileName + " 레지스트리 파일 등록 중...", Current, Total);
						}

						// A .reg file is imported by starting RegEdit.exe with the quoted file
						// path as its argument.
						CProc.StartExecutableWithoutShellExecute("RegEdit.exe", "\"" + vUItemCur.FullPathToUpdate + "\"", true);
					}

					// FileDateChange
					if (vUItemCur.OverwriteBy == "date")
					{
						if (MsgChanged != null)
						{
							MsgChanged(vUItemCur.FileName + " 파일의 날짜 변경 중...", Current, Total);
						}

						// The file's write time is set to the TOC timestamp so that the next date
						// comparison sees a match. For zips, this stamps the restored local zip.
						File.SetLastWriteTime(vUItemCur.FullPathToUpdate, CDateTime.GetDateFrom_yyyyMMddHHmmss(vUItemCur.YYYYMMDDHHNNSS));
					}

					// Register-Others
					if (vUItemCur.Register && sExt.ToLower() != "tlb" && !vUItemCur.IsZip)
					{
						// Zip인 경우에는, Zip 파일 자체를 등록할 수 없기 때문에, 위에서 강제 삽입.
						Register(vUItemCur.FullPathToUpdate, vUItemCur.FileName, Current, Total);
					}

					// RunAfter
					if (vUItemCur.RunAfter)
					{
						DialogResult vdr = DialogResult.Yes;
						if (vUItemCur.AskBeforeRun)
						{
							// Without AskBeforeRun, the answer stays Yes and the file is run
							// unconditionally.
							vdr = MessageBox.Show(vUItemCur.MsgBeforeRun, "확인", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						}

						if (vdr == DialogResult.Yes)
						{
							// The updated file is started with no arguments.
							JalbeZa.CProc.StartExecutableWithoutShellExecute(vUItemCur.FullPathToUpdate, "", false);
						}
					}

					// EXE파일인 경우 - AfterRun
					if (vUItemCur.IsSelfUpdate)
					{
						if (MsgChanged != null)
						{
							MsgChanged(vUItemCur.FullPathToUpdate + " 파일의 생성을 기다리는 중...", Current, Total);
						}

						// Waits until the "-Temp" executable exists before handing it back.
						CFile.WaitForFileCreation(vUItemCur.FullPathToUpdate);

						FullPathToRunIs = vUItemCur.FullPathToUpdate;
						// For example, with URL u, path p and arguments a, the result is:
						// /UpdateUrl "u" /MainProgramFullPath "p" /MainProgramArguments "a".
						ArgumentIs = "/UpdateUrl \"" + vUItemCur.UpdateUrl + "\" /MainProgramFullPath \"" + MainProgramFullPath + "\" /MainProgramArguments \"" + MainProgramArguments + "\"";
						break;
					}
				}
				catch (Exception exc)
				{
					// The reported exception's message lists the current item's fields, and the
					// original exception is kept as the inner exception.
					string sMiniLog = exc.Message + "\r\n";
					if (vUItemCur != null)
					{
						sMiniLog += "Arguments: " + vUItemCur.Arguments + "\r\n";
						sMiniLog += "AskBeforeRun: " + vUItemCur.AskBeforeRun + "\r\n";
						sMiniLog += "Description: " + vUItemCur.Description + "\r\n";
						sMiniLog += "FileName: " + vUItemCur.FileName + "\r\n";
						sMiniLog += "IconLocation: " + vUItemCur.IconLocation + "\r\n";
						sMiniLog += "IsSelfUpdate: " + vUItemCur.IsSelfUpdate + "\r\n";
						sMiniLog += "IsShortcut: " + vUItemCur.IsShortcut + "\r\n";
						sMiniLog += "MsgBeforeRun: " + vUItemCur.MsgBeforeRun + "\r\n";
						sMiniLog += "OverwriteBy: " + vUItemCur.OverwriteBy + "\r\n";
						sMiniLog += "FullPathToUpdate: " + vUItemCur.FullPathToUpdate + "\r\n";
						sMiniLog += "Register: " + vUItemCur.Register + "\r\n";
						sMiniLog += "RunAfter: " + vUItemCur.RunAfter + "\r\n";
						sMiniLog += "TargetPath: " + vUItemCur.TargetPath + "\r\n";
						sMiniLog += "UpdateUrl: " + vUItemCur.UpdateUrl + "\r\n";
						sMiniLog += "UpdateFolder: " + vUItemCur.UpdateFolder + "\r\n";
						sMiniLog += "YYYYMMDDHHNNSS: " + vUItemCur.YYYYMMDDHHNNSS + "\r\n";
					}
					CDownloadForUpdateErrorEventArgs vdfuea = new CDownloadForUpdateErrorEventArgs(new Exception(sMiniLog, exc));
					// Like DownloadForUpdateRequest, this event is raised directly; setting Cancel
					// in its handler ends processing of the remaining items.
					FailedToUpdate(this, vdfuea);
					if (vdfuea.Cancel)
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Reports progress, then registers the component. Any failure is rethrown with the path in
		/// the message, so the caller's catch reports which file failed.
		/// </summary>
		private void Register(string FullPath, string FileName, int Current, int Total)
		{
			if (MsgChanged != null)
			{
				MsgChanged(FileName + " 레지스트리에 등록 중...", Current, Total);
			}

			try
			{
				CRegComponent.Register(FullPath);
			}
			catch (Exception ex)
			{
				string sMsg = FullPath + "가 다음 이유로 레지스트리에 등록되지 못했습니다.\r\n" + ex.Message;
				throw new Exception(sMsg);
			}
		}

		/// <summary>
		/// 서버에 있는 파일이 로컬 디스크에 다운로드된 파일과 다를 때만 true
		/// </summary>
		/// <param name="OverwriteBy"></param>
		/// <param name="VersionSrc"></param>
		/// <param name="YYYYMMDDHHNNSSSrc"></param>
		/// <param name="SizeSrc"></param>
		/// <param name="PathFileToUpdate"></param>
		/// <param name="Folder"></param>
		/// <param name="IsZip"></param>
		/// <returns></returns>
		private static bool GetIsUpdateRequired(
			string OverwriteBy,
			string VersionSrc,
			string YYYYMMDDHHNNSSSrc,
			long SizeSrc,
			string PathFileToUpdate,
			string Folder,
			bool IsZip)
		{
			// Only "version" and "date" reach this method from GetUpdateInfo; any other value
			// throws.
			bool IsUpdateRequired = false;

			switch (OverwriteBy.ToLower())
			{
				case "version":
					string VersionTarget = "";

					// 파일이 존재하는 경우에만 버전 체크 수행
					if (!File.Exists(PathFileToUpdate))
					{
						VersionTarget = "0.0.0.0";
					}
					else
					{
						System.Diagnostics.FileVersionInfo fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(PathFileToUpdate);
						VersionTarget = fv.ProductMajorPart + "." + fv.ProductMinorPart + "." + fv.ProductBuildPart + "." + fv.ProductPrivatePart;
					}

					long lnVersionSrc = CFindRep.GetNumberFromVersionInfo(VersionSrc);
					long lnVersionTarget = CFindRep.GetNumberFromVersionInfo(VersionTarget);

					// Strictly greater is required: equal versions, or a local version newer than
					// the source, give false.
					IsUpdateRequired = (lnVersionSrc > lnVersionTarget);
					break;

				case "date":
					DateTime fileDateTimeSrc = CDateTime.GetDateFrom_yyyyMMddHHmmss(YYYYMMDDHHNNSSSrc);
					// With no local file, the target defaults to one day before the source date
					// and size 0, which always exceeds the one-second tolerance.
					DateTime fileDateTimeTarget = fileDateTimeSrc.AddDays(-1);

					long iSizeTarget = 0;

					if (File.Exists(PathFileToUpdate))
					{
						FileInfo fi = new FileInfo(PathFileToUpdate);
						fileDateTimeTarget = fi.LastWriteTime;
						iSizeTarget = fi.Length;
					}

					// An update is needed when the write times differ by more than one second by
					// CDateTime.DateDiff, or when the sizes differ. For example, 1 second apart
					// with equal sizes gives false, and 2 seconds apart gives true.
					IsUpdateRequired =
						Math.Abs(CDateTime.DateDiff(DateInterval.Second, fileDateTimeSrc, fileDateTimeTarget)) > 1 ||
						(SizeSrc != iSizeTarget); // 파일 크기가 다르면, 날짜가 같아도 다운로드
					break;

				default:
					throw new Exception("OverwriteBy 값이 잘못되었습니다.");
			}

			if (!IsUpdateRequired)
			{
				// Even when the stamp matches, a zip is downloaded again if ContainsAllFile
				// reports that the target folder does not match the local zip.
				if (IsZip)
				{
					// 내용물에 다른 점이 있다면 Overwrite해야 한다.
					IsUpdateRequired = !CSharpZipHelper.ContainsAllFile(PathFileToUpdate, Folder, "", true, true);
				}
			}

			return IsUpdateRequired;
		}

		/// <summary>
		/// 입력받은 TOC 원본 파일로부터 업데이트용 XML 문자열을 만든다.
		/// Toc 만들기
		/// </summary>
		/// <param name="TocFullPath">만들고자 하는 TOC 파일</param>
		/// <param name="ErrMsgIs">오류난 경우, 오류 메세지</param>
		/// <returns></returns>
		public static string GetToc(string TocFullPath, out string ErrMsgIs)
		{
			// Builds the <body> wrapper as plain text and appends each element GetElemList
			// produces, one per line. Because GetElemList is lazy, its exceptions surface inside
			// this try and become ErrMsgIs with a "" result.
			ErrMsgIs = "";

			try
			{
				string Folder = Path.GetDirectoryName(TocFullPath);

				string Doc = "";
				Doc += "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n";
				Doc += "<body>\r\n";

				XmlDocument vDoc = new XmlDocument();
				vDoc.XmlResolver = null;
				// External DTDs and entities are not resolved because XmlResolver is null.
				vDoc.Load(TocFullPath);

				XmlElement ElemRoot = vDoc.DocumentElement;

				for (int i = 0, Total = ElemRoot.ChildNodes.Count; i < Total; i++)
				{
					// 주석처럼 요소가 아닌 노드는 건너뛴다.
					XmlElement ElemChild = ElemRoot.ChildNodes[i] as XmlElement;
					if (ElemChild == null)
					{
						continue;
					}

					// Elements are changed in place on this document before their OuterXml is
					// written.
					foreach (XmlElement ElemLast in GetElemList(Folder, ElemChild))
					{
						Doc += ElemLast.OuterXml + "\r\n";
					}
				}

				Doc += "</body>\r\n";

				return Doc;
			}
			catch (Exception ex)
			{
				ErrMsgIs = ex.Message;
				return "";
			}
		}

		/// <summary>
		/// 입력한 폴더 트리 중에 우리가 붙일 최하위 노드 목록을 만들어서 반환한다.
		/// </summary>
		/// <param name="CurrentFolder"></param>
		/// <param name="ElemChild"></param>
		/// <returns></returns>
		private static IEnumerable<XmlElement> GetElemList(string CurrentFolder, XmlElement ElemChild)
		{
			// Yields zero or more finished elements for one source element: one per allowed file,
			// one per zip, or the shortcut unchanged. A break inside this iterator simply ends the
			// sequence.
			string Type = ElemChild.GetAttribute("type");
			bool IsZip = ElemChild.GetAttribute("zip") == "1";
			string sOverwriteBy = ElemChild.GetAttribute("overwriteby");
			// Zipped entries are always compared by date, because the zip is stamped with its own
			// write time.
			if (IsZip && sOverwriteBy == "version")
			{
				sOverwriteBy = "date";
			}
			bool IsOverwriteByDate = sOverwriteBy == "date";

			string sDisallowedFileList = ElemChild.GetAttribute("disallowed_file_list");
			string[] aDisallowedFile = null;
			if (!string.IsNullOrEmpty(sDisallowedFileList))
			{
				// The list is split on ';' and empty pieces are dropped, so "a;;b;" gives two
				// entries.
				aDisallowedFile = sDisallowedFileList.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			}

			switch (Type.ToLower())
			{
				case "file":
					string FileName = ElemChild.GetAttribute("filename");
					// During a web request, the name is resolved with Server.MapPath; otherwise it
					// is resolved against the source TOC's folder.
					string FullPath = (HttpContext.Current != null) ? HttpContext.Current.Server.MapPath(FileName) : Path.Combine(CurrentFolder, FileName);

					// A missing or disallowed file produces nothing.
					if (!GetAllowedForUpdate(FullPath, aDisallowedFile))
					{
						break;
					}

					FileInfo fi = new FileInfo(FullPath);

					if (IsZip)
					{
						// The file was already checked, so no disallowed list is passed here; the
						// element then describes the zip instead of the file.
						fi = GetZipped(CurrentFolder, fi, false, true, null);
						ElemChild.SetAttribute("overwriteby", sOverwriteBy);
						ElemChild = SetOverwriteBy(fi, ElemChild, true);
					}
					else
					{
						// For an unzipped file, folder is set to the folder part of the filename
						// attribute using '/' separators.
						ElemChild.SetAttribute("folder", CPath.GetFolderName(FileName, '/'));
						ElemChild = SetOverwriteBy(fi, ElemChild, IsOverwriteByDate);
					}

					// filename is reduced to the bare name (the zip name for zips). Size is
					// written as both size and filesize; GetUpdateInfo reads filesize.
					ElemChild.SetAttribute("filename", fi.Name);
					ElemChild.SetAttribute("size", fi.Length.ToString());
					ElemChild.SetAttribute("filesize", fi.Length.ToString());
					yield return ElemChild;
					break;

				case "folder":
					string FolderToMake = (HttpContext.Current != null) ? HttpContext.Current.Server.MapPath(ElemChild.GetAttribute("folder")) : Path.Combine(CurrentFolder, ElemChild.GetAttribute("folder"));

					#region 폴더 압축 경우
					if (IsZip)
					{
						// The folder becomes one zip stamped with its newest write time and
						// filtered by the disallowed list.
						FileInfo fiFolder = CUpdate.GetZipped(CurrentFolder, new FileInfo(FolderToMake), true, true, aDisallowedFile);
						if (fiFolder == null)
						{
							break;
						}

						#region 압축된 폴더는 파일처럼 보이므로, 파일처럼 인식되도록 조정
						// Rewritten as a file entry so that clients treat the zip as a single
						// download.
						ElemChild.SetAttribute("type", "file");
						ElemChild.SetAttribute("overwriteby", sOverwriteBy);
						ElemChild.SetAttribute("filename", fiFolder.Name);
						ElemChild.SetAttribute("size", fiFolder.Length.ToString());
						ElemChild.SetAttribute("filesize", fiFolder.Length.ToString());
						ElemChild = SetOverwriteBy(fiFolder, ElemChild, true);
						#endregion

						yield return ElemChild;
					}
					#endregion

					#region 폴더 압축이 아닌 경우
					else
					{
						DirectoryInfo diFolderToMake = new DirectoryInfo(FolderToMake);
						if (!diFolderToMake.Exists)
						{
							break;
						}

						string sTopFolderToMake = diFolderToMake.FullName;

						// Every file below the folder, at any depth, becomes its own element.
						foreach (FileInfo fiFolder in diFolderToMake.GetFiles("*", SearchOption.AllDirectories))
						{
							string MyFullPath = fiFolder.FullName;
							if (!GetAllowedForUpdate(MyFullPath, aDisallowedFile))
							{
								continue;
							}

							// A deep clone is made for each file, so every yielded element starts
							// from the unchanged source attributes.
							XmlElement ElemChildClone = (XmlElement)ElemChild.CloneNode(true);
							// For example, top folder "...\lib" and file "...\lib\x\y\a.dll" give
							// "\x\y\a.dll", then "\x\y", then "x\y" after trimming.
							string SubFolder = Path.GetDirectoryName(MyFullPath.Substring(sTopFolderToMake.Length)).TrimStart(new char[] { '\\' });

							ElemChildClone = SetOverwriteBy(fiFolder, ElemChildClone, IsOverwriteByDate);
							// The subfolder is appended to folder with '/' (giving "x/y") and to
							// path with '\\' (giving "x\y"), so the local layout mirrors the
							// server layout.
							ElemChildClone.SetAttribute("folder", CPath.CombineUrl(new string[] { ElemChildClone.GetAttribute("folder"), SubFolder.Replace('\\', '/') }));
							ElemChildClone.SetAttribute("filename", fiFolder.Name);
							ElemChildClone.SetAttribute("size", fiFolder.Length.ToString());
							ElemChildClone.SetAttribute("filesize", fiFolder.Length.ToString());
							ElemChildClone.SetAttribute("path", CPath.Combine(ElemChildClone.GetAttribute("path"), SubFolder, '\\'));
							yield return ElemChildClone;
						}
					}
					#endregion
					break;

				case "shortcut":
					yield return ElemChild;
					break;
			}
		}

		/// <summary>
		/// 원치 않는 파일을 업데이트 대상에서 제외시킨다.
		/// </summary>
		/// <param name="FullPath"></param>
		/// <param name="aDisallowedFile"></param>
		/// <returns></returns>
		private static bool GetAllowedForUpdate(string FullPath, string[] aDisallowedFile)
		{
			// A missing file is never allowed. With no list, every existing file is allowed.
			if (!File.Exists(FullPath))
			{
				return false;
			}

			if (aDisallowedFile == null)
			{
				return true;
			}

			for (int i = 0, Total = aDisallowedFile.Length; i < Total; i++)
			{
				string FileNameNoExtension = Path.GetFileNameWithoutExtension(FullPath);
				// Each entry is matched as a case-insensitive substring of the name without its
				// extension. For example, "test" excludes both "MyTest.dll" and "test.config".
				int iFound = FileNameNoExtension.IndexOf(aDisallowedFile[i], 0, StringComparison.CurrentCultureIgnoreCase);

				if (iFound != -1)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 파일의 날짜 또는 버전을 요소의 속성에 기록한다.
		/// </summary>
		/// <param name="fi"></param>
		/// <param name="Elem"></param>
		/// <param name="IsOverwriteByDate"></param>
		/// <returns></returns>
		private static XmlElement SetOverwriteBy(FileInfo fi, XmlElement Elem, bool IsOverwriteByDate)
		{
			// Date mode writes the last write time as yyyyMMddHHmmss into yyyymmddhhnnss. Version
			// mode writes the product version parts joined by dots into version.
			if (IsOverwriteByDate)
			{
				DateTime dtVersion = fi.LastWriteTime;
				string OverwriteBy = dtVersion.ToString("yyyyMMddHHmmss");
				Elem.SetAttribute("yyyymmddhhnnss", OverwriteBy);
			}
			else
			{
				System.Diagnostics.FileVersionInfo fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(fi.FullName);
				string OverwriteBy = fv.ProductMajorPart + "." + fv.ProductMinorPart + "." + fv.ProductBuildPart + "." + fv.ProductPrivatePart;

				Elem.SetAttribute("version", OverwriteBy);
			}

			return Elem;
		}

		/// <summary>
		/// 압축된 파일/폴더에 접근한다.
		/// 폴더라면, 폴더를 압축해서, 업데이트 하고자 하는 폴더/_AU_폴더명.버전.zip을 준다.
		/// 한번 만들어진 파일은 계속 사용한다. 일단 만들어지면 지우지 않는다.
		/// 파일이라면, 파일을 압축해서, 업데이트 하고자 하는 폴더/_AU_파일명.버전.zip을 준다.
		/// _AU_는 Anything_Update의 약자이다.
		/// </summary>
		/// <param name="CurrentFolder"></param>
		/// <param name="fi"></param>
		/// <param name="IsFolder"></param>
		/// <param name="IsOverwriteByDate"></param>
		/// <param name="aDisallowedFile"> </param>
		/// <returns></returns>
		private static FileInfo GetZipped(string CurrentFolder, FileInfo fi, bool IsFolder, bool IsOverwriteByDate, string[] aDisallowedFile)
		{
			// Names the zip "_AU_" + name without extension + "." + stamp + ".zip" in the current
			// folder. An existing zip with that name is reused, so a new stamp yields a new zip
			// while older ones remain.
			bool IsWeb = (HttpContext.Current != null);

			string sOverwriteBy = "";

			if (IsFolder)
			{
				// A folder's stamp comes from all of its files found recursively: either the
				// newest write time or the largest numeric product version. An empty folder keeps
				// the starting value.
				FileInfo[] fia = CFile.FindFiles(fi.FullName, "*.*", true);
				if (IsOverwriteByDate)
				{
					DateTime dtVersion = new DateTime(1900, 1, 1);
					foreach (FileInfo fiFolder in fia)
					{
						if (fiFolder.LastWriteTime > dtVersion)
						{
							dtVersion = fiFolder.LastWriteTime;
						}
					}

					sOverwriteBy = dtVersion.ToString("yyyyMMddHHmmss");
				}
				else
				{
					long lnVersion = 0;
					foreach (FileInfo fiFolder in fia)
					{
						long lnVersionCur = CFindRep.GetNumberFromVersionInfo(System.Diagnostics.FileVersionInfo.GetVersionInfo(fiFolder.FullName).ProductVersion);
						if (lnVersionCur > lnVersion)
						{
							lnVersion = lnVersionCur;
						}
					}

					sOverwriteBy = lnVersion.ToString();
				}
			}
			else
			{
				// A single disallowed file gives null, and no zip is made.
				if (!GetAllowedForUpdate(fi.FullName, aDisallowedFile))
				{
					return null;
				}

				if (IsOverwriteByDate)
				{
					DateTime dtVersion = fi.LastWriteTime;
					sOverwriteBy = dtVersion.ToString("yyyyMMddHHmmss");
				}
				else
				{
					long lnVersion = CFindRep.GetNumberFromVersionInfo(System.Diagnostics.FileVersionInfo.GetVersionInfo(fi.FullName).ProductVersion);
					sOverwriteBy = lnVersion.ToString();
				}
			}

			// Only the last extension is removed, so a folder named "my.lib" contributes "my".
			string ZipFileName = CUpdate.Const._AU_PrefixForZip + Path.GetFileNameWithoutExtension(fi.FullName) + "." + sOverwriteBy + ".zip";
			string ZipFullPath = (IsWeb) ? HttpContext.Current.Server.MapPath(ZipFileName) : Path.Combine(CurrentFolder, ZipFileName);

			if (File.Exists(ZipFullPath))
			{
				return new FileInfo(ZipFullPath);
			}
			else
			{
				// The zip is built under a ".tmp" name and moved into place at the end, so the
				// final name never refers to a half-written zip.
				string ZipFullPathTemp = ZipFullPath + ".tmp";

				// An existing ".tmp" means another build is in progress, so this call waits, with
				// 20 passed as the limit, for the final zip. If the zip still does not appear, it
				// builds the zip itself.
				if (File.Exists(ZipFullPathTemp))
				{
					CFile.WaitForFileCreation(ZipFullPath, 20); // 20초만 기다림
					if (File.Exists(ZipFullPath))
					{
						return new FileInfo(ZipFullPath);
					}
				}

				if (IsFolder)
				{
					// A folder is zipped with all files at any depth; a single file is zipped from
					// its own folder, matching only its name.
					CreateZip(ZipFullPathTemp, fi.FullName, "*", SearchOption.AllDirectories, aDisallowedFile);
				}
				else
				{
					CreateZip(ZipFullPathTemp, Path.GetDirectoryName(fi.FullName), fi.Name, SearchOption.TopDirectoryOnly, aDisallowedFile);
				}

				File.Move(ZipFullPathTemp, ZipFullPath);

				return new FileInfo(ZipFullPath);
			}
		}

		/// <summary>
		/// 미압축 자료 대상으로 업데이트 금지 파일 제외
		/// </summary>
		/// <param name="ZipFullPath"></param>
		/// <param name="SourceFolder"></param>
		/// <param name="SearchPattern"></param>
		/// <param name="SearchOption"></param>
		/// <param name="aDisallowedFile"></param>
		private static void CreateZip(string ZipFullPath, string SourceFolder, string SearchPattern, SearchOption SearchOption, string[] aDisallowedFile)
		{
			CSharpZipHelper vZipHelper = new CSharpZipHelper();
			// Each candidate file is checked just before compression, and disallowed ones are
			// cancelled so they never enter the zip.
			vZipHelper.BeforeCompress += delegate (object sender, CBeforeCompressEventArgs e)
			{
				if (!GetAllowedForUpdate(e.FullPathSrc, aDisallowedFile))
				{
					e.Cancel = true;
				}
			};
			vZipHelper.CreateZip(ZipFullPath, SearchPattern, SearchOption, SourceFolder);
		}
	}
}
