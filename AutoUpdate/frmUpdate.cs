/*
 * Runs one update pass behind a small progress window. After the form loads, a timer starts a
 * worker thread that fetches a table of contents (TOC) over HTTP, TCP or a local zip, then asks
 * CUpdate which files need updating. CUpdate then calls back into this form's handlers to fetch
 * each file, and afterwards the main program is launched and the form closes. TOC and file fetches
 * are retried using counts from CUpdateConfig, and a TOC that cannot be fetched still leads to
 * launching the main program. The worker and the UI share one CUpdate instance whose IsStop flag
 * is the stop signal; caption, progress and closing are marshalled to the UI thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using AutoUpdateUtil;
using JalbeZa;

namespace AutoUpdate
{
    /// <summary>
    /// Window that drives one update run: it picks the transport and retries the TOC and each file
    /// download, while CUpdate decides what to update and raises events back into this form.
    /// </summary>
    public class frmUpdate : Form
    {
        private System.ComponentModel.IContainer components = null;

        private Label lblMsg;
        private ProgressBar prg;
        /// <summary>
        /// Shared by the UI thread and the worker thread; IsStop is set by closing, by CloseForm
        /// and on failure, and is checked by the TOC loop, the download retry loop and after
        /// UpdateFile.
        /// </summary>
        private CUpdate _Update = new CUpdate();
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread; Load sets
        /// its delay and the Elapsed handler disables it, so only one update thread is started.
        /// </summary>
        private System.Timers.Timer _tmrStartUpdate = new System.Timers.Timer();
        private Label lblProgress;
        private LinkLabel lnkAd;
        /// <summary>
        /// Caption captured after the worker sets "Updating..."; Update_MsgChanged appends per-file
        /// progress to it.
        /// </summary>
        private string mCaptionOld;
        /// <summary>
        /// Supplies the transport, addresses, retry counts and main-program path; read by the
        /// worker thread throughout the run.
        /// </summary>
        private CUpdateConfig _UpdateConfig;

        public frmUpdate(CUpdateConfig UpdateConfig)
        {
            InitializeComponent();

            _UpdateConfig = UpdateConfig;
            // Only the handler is wired here; the timer is not started until Load, so the update
            // never begins before the form exists.
            _tmrStartUpdate.Elapsed += _tmrStartUpdate_Elapsed;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpdate));
            this.lblMsg = new System.Windows.Forms.Label();
            this.prg = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.lnkAd = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.AutoEllipsis = true;
            this.lblMsg.Location = new System.Drawing.Point(10, 73);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(445, 37);
            this.lblMsg.TabIndex = 3;
            this.lblMsg.Text = "업데이트 준비 중입니다. 잠깐만 기다리세요.";
            // 
            // prg
            // 
            this.prg.Location = new System.Drawing.Point(10, 14);
            this.prg.Name = "prg";
            this.prg.Size = new System.Drawing.Size(445, 15);
            this.prg.TabIndex = 2;
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(10, 42);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(445, 18);
            this.lblProgress.TabIndex = 4;
            this.lblProgress.Text = "0 / 0";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lnkAd
            // 
            this.lnkAd.Location = new System.Drawing.Point(10, 124);
            this.lnkAd.Name = "lnkAd";
            this.lnkAd.Size = new System.Drawing.Size(445, 15);
            this.lnkAd.TabIndex = 5;
            this.lnkAd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(466, 149);
            this.Controls.Add(this.lnkAd);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.prg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Auto Updating Now...";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmUpdate_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmUpdate_FormClosed);
            this.Load += new System.EventHandler(this.frmUpdate_Load);
            this.ResumeLayout(false);
        }

        private void frmUpdate_Load(object sender, EventArgs e)
        {
            // When an ad is shown the update starts after 1000 ms, otherwise after 300 ms; in both
            // cases it starts on the timer's thread.
            if (ShowAdIfXmlFileHasAd())
            {
                _tmrStartUpdate.Interval = 1000;
            }
            else
            {
                _tmrStartUpdate.Interval = 300;
            }
            _tmrStartUpdate.Start();

        }

        private void frmUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopping the timer keeps a pending Elapsed from starting a worker after close, and
            // setting IsStop makes the worker's retry loops stop at their next check.
            if (_tmrStartUpdate != null)
            {
                _tmrStartUpdate.Stop();
            }
            _Update.IsStop = true;
        }

        private void frmUpdate_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void _tmrStartUpdate_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Disabling first keeps the auto-resetting timer from firing again and starting a
            // second update thread; the work runs on its own thread so the timer thread is
            // released at once.
            _tmrStartUpdate.Enabled = false;
            Thread th = new Thread(UpdateThread);
            th.Start();
        }

        private void CloseForm()
        {
            // IsStop is set before the thread check so the worker sees the stop request even
            // before the UI thread runs Close.
            _Update.IsStop = true;
            if (this.InvokeRequired)
            {
                // Called from the worker and from event handlers; Invoke re-enters this method on
                // the UI thread, where InvokeRequired is false and Close runs.
                this.Invoke((DelegateVoid)(() =>
                {
                    CloseForm();
                }));
                return;
            }

            this.Close();
        }

        private bool ShowAdIfXmlFileHasAd()
        {
            // Scans the XML files in the executable's folder; the first one whose AdText and AdUrl
            // are both non-empty supplies the link text and target, and later files are not read.
            string Folder = Path.GetDirectoryName(Application.ExecutablePath);
            string Pattern = "*.xml";
            FileInfo[] Files = CFile.FindFiles(Folder, Pattern, false);
            foreach (FileInfo File in Files)
            {
                var Xml = new CXmlConfig(File.FullName);
                string AdText = Xml.GetSetting("AdText", "");
                string AdUrl = Xml.GetSetting("AdUrl", "");
                if (!string.IsNullOrEmpty(AdText) && !string.IsNullOrEmpty(AdUrl))
                {
                    lnkAd.Text = AdText;
                    lnkAd.LinkClicked += (sender2, e2) =>
                    {
                        Process.Start(CPath.PrefixHttp(AdUrl));
                    };
                    return true;
                }
            }
            return false;
        }

        private void ShowText(string Text)
        {
            // Invoke waits for the UI thread to finish, so the caption is already set when the
            // worker continues.
            if (this.InvokeRequired)
            {
                this.Invoke((DelegateVoid)(() =>
                {
                    ShowText(Text);
                }));
                return;
            }
            this.Text = Text;
        }

        private void UpdateThread()
        {
            this.ShowText("Updating...");

            // Relies on ShowText being synchronous: mCaptionOld holds "Updating..." here and is
            // the base for every later caption from Update_MsgChanged.
            mCaptionOld = this.Text;

            string TocText = "";
            string FolderForUpdate = "";

            Exception TocEx = null;
            // Each pass clears TocEx, tries the configured transport, and breaks out if TocEx is
            // still null. With a count of 3 and three failures, the third pass (nTry 2, 2 + 1 ==
            // 3) reports the error and launches the main program anyway.
            for (int nTry = 0; nTry < _UpdateConfig.TocReceiveTryCount; nTry++)
            {
                // A close during the retries leaves the loop with whatever TOC it has, which may
                // be empty.
                if (_Update.IsStop) break;
                TocEx = null;

                if (_UpdateConfig.UpdateMethod == AutoUpdateMethod.Http)
                {
                    try
                    {
                        if (!CNet.GetInternetConnected())
                        {
                            throw new Exception("인터넷이 연결되지 않았습니다.");
                        }
                        string ErrMsg;
                        // Besides the TOC text this fills FolderForUpdate, which GetUpdateInfo
                        // needs later; an empty TOC is turned into an exception carrying ErrMsg so
                        // the retry logic handles it.
                        TocText = AutoUpdateUtil.CUpdate.GetTocFromUrl(_UpdateConfig.aUpdateUrl, CUpdate.Const.AspxNameForUpdate, out FolderForUpdate, out ErrMsg);
                        if (string.IsNullOrEmpty(TocText))
                        {
                            throw new Exception(ErrMsg);
                        }
                    }
                    catch (Exception ex)
                    {
                        CCommon.Log.WriteLog(string.Format("nTry:{0}", nTry), ex);
                        TocEx = ex;
                    }
                }
                else if (_UpdateConfig.UpdateMethod == AutoUpdateMethod.Tcp)
                {
                    // For TCP the first configured address is the server host, and it also becomes
                    // FolderForUpdate for GetUpdateInfo.
                    FolderForUpdate = _UpdateConfig.aUpdateUrl[0];
                    try
                    {
                        using (var tcpClient = new TcpUtil.CTcpClientSync(FolderForUpdate, _UpdateConfig.PortMessageSyncToConnect, _UpdateConfig.SecondsReceiveTimeout))
                        {
                            var SendXml = new TcpUtil.CTcpXml(TcpUtil.MessageType.RequestTocForUpdate3);
                            // The server-side folder comes from the config, separate from the host
                            // address held in FolderForUpdate.
                            SendXml.Folder = _UpdateConfig.FolderForUpdate;
                            tcpClient.Connect(_UpdateConfig.ConnectionTryCount);
                            using (Stream ReceivedStream = tcpClient.SendMessage(SendXml)[0])
                            {
                                var ReceivedXml = TcpUtil.CTcpCommon.ReceiveAsTcpXmlSingle(ReceivedStream);
                                // An explicit failure response throws; any other response type
                                // leaves TocText unchanged and raises no exception, which the loop
                                // treats as success.
                                if ((TcpUtil.MessageType)ReceivedXml.Type == TcpUtil.MessageType.ResponseTocForUpdateFailed3)
                                {
                                    throw new Exception(ReceivedXml.ErrMsg);
                                }
                                else if ((TcpUtil.MessageType)ReceivedXml.Type == TcpUtil.MessageType.ResponseTocForUpdate3)
                                {
                                    TocText = ReceivedXml.Toc;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CCommon.Log.WriteLog(string.Format("nTry:{0}", nTry), ex);
                        TocEx = ex;
                    }
                }
                else if (_UpdateConfig.UpdateMethod == AutoUpdateMethod.File)
                {
                    // For File the first address is a folder holding the update zip; the zip is
                    // extracted in place and TOC.xml is read from that same folder.
                    FolderForUpdate = _UpdateConfig.aUpdateUrl[0];
                    try
                    {
                        // 압축이 된 파일에서 TOC를 읽어 들인다.
                        string UpdateZipPath = FolderForUpdate;
                        string UpdateZipFullPath = Path.Combine(UpdateZipPath, CUpdate.Const.ZipNameForUpdate);
                        if (!File.Exists(UpdateZipFullPath))
                        {
                            throw new Exception(string.Format("UpdateZipFullPath:{0}이 존재하지 않습니다.", UpdateZipFullPath));
                        }
                        CSharpZipHelper ZipHelper = new CSharpZipHelper();
                        // Extraction must come before GetToc, because TOC.xml is produced by
                        // extracting the zip into UpdateZipPath.
                        ZipHelper.ExtractZip(UpdateZipFullPath, UpdateZipPath);
                        string ErrMsg;
                        TocText = AutoUpdateUtil.CUpdate.GetToc(Path.Combine(UpdateZipPath, "TOC.xml"), out ErrMsg);
                        if (string.IsNullOrEmpty(TocText))
                        {
                            throw new Exception(ErrMsg);
                        }
                    }
                    catch (Exception ex)
                    {
                        CCommon.Log.WriteLog(string.Format("nTry:{0}", nTry), ex);
                        TocEx = ex;
                    }
                }

                if (TocEx == null)
                {
                    break;
                }
                else if (nTry + 1 == _UpdateConfig.TocReceiveTryCount)
                {
                    string msg = TocEx.Message;
                    string arg = "";
                    // Only for the TCP transport with a main program ending in that client
                    // executable name, the message becomes a connection notice and the program is
                    // started with /ShowClientSetting 1 instead of the default arguments.
                    if (_UpdateConfig.MainProgramFullPath.EndsWith(@"LannolinClient.exe")
                        && _UpdateConfig.UpdateMethod == AutoUpdateMethod.Tcp)
                    {
                        msg = "미들서버와 연결이 되지 않았습니다.\r\n"
                            + "환경 설정을 확인해 주세요.";
                        arg = "/ShowClientSetting 1";
                    }
                    CCommon.Log.MessageAndLog(msg, TocEx);
                    // An empty path and group folder make ExecuteMainUnloadForm fall back to the
                    // configured main program, so a TOC failure does not block starting it.
                    ExecuteMainUnloadForm("", arg, "");
                    return;
                }
            }

            try
            {
                // 업데이트할  파일이 있는가?
                List<CUpdateInfo> UpdateList = AutoUpdateUtil.CUpdate.GetUpdateInfo(FolderForUpdate, _UpdateConfig.MainProgramFullPath, TocText);
                // With no files to update, the main program starts at once with the default /auto
                // arguments.
                if (UpdateList.Count == 0)
                {
                    ExecuteMainUnloadForm("", "", "");
                    return;
                }

                // Handlers are attached just before UpdateFile, so downloading, caption text and
                // failure reporting for this run go through this form.
                _Update.DownloadForUpdateRequest += new EventHandler<CDownloadForUpdateRequestEventArgs>(Update_DownloadForUpdateRequest);
                _Update.MsgChanged += Update_MsgChanged;
                _Update.FailedToUpdate += new EventHandler<CDownloadForUpdateErrorEventArgs>(Update_FailedToUpdate);
                string FullPathToRun;
                string Argument;
                string GroupFolderToOpen;
                _Update.UpdateFile(_UpdateConfig.MainProgramFullPath, _UpdateConfig.MainProgramArguments, UpdateList,
                    out FullPathToRun, out Argument, out GroupFolderToOpen);
                // IsStop here means the user closed the form or Update_FailedToUpdate already
                // closed it, so nothing is launched.
                if (_Update.IsStop)
                {
                    return;
                }
                // UpdateFile's outputs choose what to start and which folder to open; empty values
                // fall back to the main program and default arguments.
                this.ExecuteMainUnloadForm(FullPathToRun, Argument, GroupFolderToOpen);
            }
            catch (Exception ex)
            {
                // Any error from GetUpdateInfo or UpdateFile is shown and logged, then the form
                // closes without starting the main program.
                CCommon.Log.MessageAndLog(ex.Message, ex);
                CloseForm();
                return;
            }
        }

        void Update_DownloadForUpdateRequest(object sender, CDownloadForUpdateRequestEventArgs e)
        {
            // Retries one file up to FileReceiveTryCount times and reports the outcome through
            // e.Exception, where null means the file was written. Returns as soon as an attempt
            // succeeds or IsStop is set.
            for (int nTry = 0; nTry < _UpdateConfig.FileReceiveTryCount; nTry++)
            {
                if (_Update.IsStop)
                {
                    return;
                }
                // Cleared on every pass so an error from an earlier attempt is not reported after
                // a later attempt succeeds.
                e.Exception = null;

                if (_UpdateConfig.UpdateMethod == AutoUpdateMethod.Http)
                {
                    var WebUtil = new CNet();
                    string FullUrlToDownload = "";
                    try
                    {
                        WebUtil.DownloadProgress += new EventHandler<CDownloadProgressChangedEventArgs>(Update_DownloadProgress);
                        // ↓소스는 웹의 경로가 /를 포함했을 때 처리방식이 다릅니다.
                        if (e.UpdateInfo.UpdateFolder.StartsWith("/"))
                        {
                            // A leading slash makes the folder relative to the server part of
                            // UpdateUrl rather than to UpdateUrl itself: folder "/pub" is trimmed
                            // to "pub" and joined to the result of CPath.GetServerUrl.
                            string ServerUrl = CPath.GetServerUrl(e.UpdateInfo.UpdateUrl);
                            string UpdateFolder = e.UpdateInfo.UpdateFolder.TrimStart('/');
                            FullUrlToDownload = CPath.CombineUrl(ServerUrl, UpdateFolder, e.UpdateInfo.FileName);
                        }
                        else
                        {
                            FullUrlToDownload = CPath.CombineUrl(e.UpdateInfo.UpdateUrl, e.UpdateInfo.UpdateFolder, e.UpdateInfo.FileName);
                        }
                        WebUtil.DownloadFile(FullUrlToDownload, e.UpdateInfo.FullPathToUpdate, true);
                    }
                    catch (IOException ex)
                    {
                        // IOException is caught ahead of the general handler so that an executable
                        // which cannot be overwritten gets a second chance.
                        CCommon.Log.WriteLog(ex);
                        e.Exception = ex;
                        // EXE 파일을 덮어쓸 수 없으면 번호가 붙은 파일명으로 다운로드를 시도한다.
                        if (e.UpdateInfo.FileName.EndsWith(".exe"))
                        {
                            try
                            {
                                // Downloads to the path from CPath.GetNumberedFullPath; success
                                // there clears the error, while a failure leaves the original
                                // IOException in e.Exception.
                                WebUtil.DownloadFile(FullUrlToDownload, CPath.GetNumberedFullPath(e.UpdateInfo.FullPathToUpdate), true);
                                e.Exception = null;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CCommon.Log.WriteLog(ex);
                        e.Exception = ex;
                    }
                }
                else if (_UpdateConfig.UpdateMethod == AutoUpdateMethod.Tcp)
                {
                    try
                    {
                        // Each attempt opens a new connection to the first configured address and
                        // requests a single file by folder and name.
                        using (var tcpClient = new TcpUtil.CTcpClientSync(_UpdateConfig.aUpdateUrl[0], _UpdateConfig.PortMessageSyncToConnect, _UpdateConfig.SecondsReceiveTimeout))
                        {
                            var SendXml = new TcpUtil.CTcpXml(TcpUtil.MessageType.RequestFileForUpdate2);
                            // The requested folder joins the configured server folder with the
                            // file's UpdateFolder from the TOC.
                            SendXml.Folder = Path.Combine(_UpdateConfig.FolderForUpdate, e.UpdateInfo.UpdateFolder);
                            SendXml.FileName = e.UpdateInfo.FileName;
                            tcpClient.Connect(_UpdateConfig.ConnectionTryCount);
                            using (Stream ReceivedStream = tcpClient.SendMessage(SendXml)[0])
                            {
                                var FileUtil = new CFile();
                                FileUtil.DownloadProgress += new EventHandler<CDownloadProgressChangedEventArgs>(Update_DownloadProgress);
                                FileUtil.WriteFileFromStream(ReceivedStream, e.UpdateInfo.FullPathToUpdate, e.UpdateInfo.FileSize);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CCommon.Log.WriteLog(ex);
                        e.Exception = ex;
                    }
                }
                else if (_UpdateConfig.UpdateMethod == AutoUpdateMethod.File)
                {
                    CFile FileUtil = new CFile();
                    try
                    {
                        FileUtil.DownloadProgress += new EventHandler<CDownloadProgressChangedEventArgs>(Update_DownloadProgress);
                        // The source is UpdateUrl, UpdateFolder and FileName joined as a
                        // file-system path; CopyFile reports progress through the same handler as
                        // the network transports.
                        string FilePathToUpdate = Path.Combine(e.UpdateInfo.UpdateUrl, e.UpdateInfo.UpdateFolder, e.UpdateInfo.FileName);
                        FileUtil.CopyFile(FilePathToUpdate, e.UpdateInfo.FullPathToUpdate);
                    }
                    catch (Exception ex)
                    {
                        CCommon.Log.WriteLog(ex);
                        e.Exception = ex;
                    }
                }

                if (e.Exception == null)
                {
                    return;
                }
                else if (nTry + 1 == _UpdateConfig.FileReceiveTryCount)
                {
                    string msg = e.UpdateInfo.FileName + " 파일을 다운로드 중 에러가 발생했습니다. 재시도할까요?";
                    DialogResult Result = MessageBox.Show(this, msg, "확인", MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);
                    if (Result == DialogResult.Retry)
                    {
                        nTry--;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the caption on top of mCaptionOld: with names shown, Msg "a.dll", Current 2 and
        /// Total 5 give "Updating... a.dll(2 / 5)"; with HideDownloadFileName only the counts
        /// appear.
        /// </summary>
        void Update_MsgChanged(string Msg, int Current, int Total)
        {
            string body = "";
            if (!_UpdateConfig.HideDownloadFileName)
            {
                body = Msg + "(" + Current + " / " + Total + ")";
            }
            else
            {
                body = "총 " + Total + "개 중 " + Current + "번째";
            }
            this.ShowText(mCaptionOld + " " + body);
        }

        void Update_DownloadProgress(object sender, CDownloadProgressChangedEventArgs e)
        {
            // The controls are updated through Invoke when the event is raised off the UI thread,
            // as it is by the worker's downloads.
            if (this.InvokeRequired)
            {
                this.Invoke((DelegateVoid)(() =>
                {
                    lblMsg.Text = (_UpdateConfig.HideDownloadFileName ? "" : e.FullPath) + " 다운로드 중...";
                    // Sizes are whole kilobytes from integer division, so 1,536,000 bytes shows as
                    // "1,500 KB".
                    lblProgress.Text = (e.BytesReceived / 1024).ToString("#,##0") + " KB / "
                        + (e.TotalBytesToReceive / 1024).ToString("#,##0") + " KB";
                    // ProgressPercentage goes straight into the bar, whose range is the default 0
                    // to 100.
                    prg.Value = e.ProgressPercentage;
                }));
            }
        }

        void Update_FailedToUpdate(object sender, CDownloadForUpdateErrorEventArgs e)
        {
            // After the error is shown, Cancel is set on the args and CloseForm sets IsStop, so
            // UpdateThread returns after UpdateFile without launching anything.
            SetError(e.GetException());
            e.Cancel = true;
            CloseForm();
        }

        private void SetError(Exception ex)
        {
            // The message box has no owner and blocks the calling thread until dismissed; logging
            // happens after it closes.
            MessageBox.Show(ex.Message, "에러", MessageBoxButtons.OK, MessageBoxIcon.Error);
            CCommon.Log.WriteLog(ex);
        }

        private void ExecuteMainUnloadForm(string FullPathToRun, string Argument,
            string GroupFolderToOpen)
        {
            try
            {
                // The folder named by UpdateFile, if any, is opened first through Process.Start.
                if (!string.IsNullOrEmpty(GroupFolderToOpen))
                {
                    Process.Start(GroupFolderToOpen);
                }
                // An empty path falls back to the configured main program only if that file
                // exists; otherwise nothing starts, but the form still closes.
                if (string.IsNullOrEmpty(FullPathToRun) && File.Exists(_UpdateConfig.MainProgramFullPath))
                {
                    FullPathToRun = _UpdateConfig.MainProgramFullPath;
                }
                // Empty arguments become "/auto " plus the configured arguments, so
                // MainProgramArguments "x" yields "/auto x".
                if (string.IsNullOrEmpty(Argument))
                {
                    Argument = "/auto " + _UpdateConfig.MainProgramArguments;
                }

                if (FullPathToRun != "")
                {
                    if (FullPathToRun.EndsWith(".exe"))
                    {
                        try
                        {
                            // If starting the executable throws, the file is treated as invalid:
                            // it is deleted if possible and the user is told to run the program
                            // again.
                            CProc.StartExecutableWithoutShellExecute(FullPathToRun, Argument, false);
                        }
                        catch (Exception)
                        {
                            try
                            {
                                File.Delete(FullPathToRun);
                            }
                            catch (Exception)
                            {
                            }
                            string msg = FullPathToRun + "은 잘못된 형식이므로 삭제되었습니다.\n"
                                       + "다시 프로그램을 실행하십시오.";
                            MessageBox.Show(msg, "알림", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // 임시폴더에서 실행했던 것을 삭제해야 합니다.
                        if (CAssembly.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly()) 
                            != CUpdate.AppNameTempNoExtension)
                        {
                            // When the running updater is not the temporary copy, the temporary
                            // copy named CUpdate.AppNameTempNoExtension + ".exe" in the same
                            // folder is deleted, and a failed delete is ignored.
                            string AutoUpdateFullPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath)
                                                     , CUpdate.AppNameTempNoExtension + ".exe");
                            if (File.Exists(AutoUpdateFullPath))
                            {
                                try
                                {
                                    File.Delete(AutoUpdateFullPath);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        // Targets that are not executables start with no arguments, and Argument
                        // is not used.
                        CProc.StartExecutableWithoutShellExecute(FullPathToRun, "", false);
                    }
                }
                // Reached after every launch path, including when nothing was started; an
                // exception before this point skips CloseForm and is shown instead.
                CloseForm();

            }
            catch (Exception ex)
            {
                CCommon.ShowMsg(ex);
            }
        }
    }
}
