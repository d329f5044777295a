using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.IO;
using System.Diagnostics;
using System.Management;
using System.Collections.Generic;
using System.Collections.Specialized;

using JalbeZa;
using JalbeZa.Encryption;

using AutoUpdateUtil;

namespace AutoUpdate
{
	/// <summary>
	/// CCommon에 대한 요약 설명입니다.
	/// </summary>
	public class CCommon
	{        
        public struct Const
        {    
            public const int DefaultPortMessageSyncToConnect = 9003;            
            public const int SecondsReceiveTimeout = 30;
            public const int ConnectionTryCount = 3;
            public const int FileReceiveTryCount = 5;
            public const int TocReceiveTryCount = 2;

            public const int WaitSecondsIfHasAd = 1;            
        }
        public static CLog Log = new CLog();

		public CCommon()
		{
		}        

        public static void GetConfigAndRunForm(string[] args)
        {
            string XmlFullPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "AutoUpdateConfig.xml");            

            CUpdateConfig aConfig_fromXml = GetConfigFromXml(XmlFullPath);
            CUpdateConfig aConfig_fromCmd = GetConfigFromCmd(args);

            CUpdateConfig aConfig = null;
            if (aConfig_fromXml != null && aConfig_fromCmd != null)
            {
                if (aConfig_fromCmd != null && aConfig_fromCmd.IgnoreXml)
                {
                    aConfig = aConfig_fromCmd;
                }
                else
                {
                    aConfig = aConfig_fromXml;
                }
            }
            else if (aConfig_fromXml != null)
            {
                aConfig = aConfig_fromXml;
            }
            else if (aConfig_fromCmd != null)
            {
                aConfig = aConfig_fromCmd;
            }
            else
            {                
                string aPrompt_For_Cmd = CPath.GetFileName(Application.ExecutablePath) + " /UpdateUrl http://www.yourserver.com/update /MainProgramFullPath MainProgram.exe";
                string ErrorMsg = "명령줄 인수에 /UpdateUrl이나 /MainProgramFullPath이 없습니다.\n" +
                                        "예: " + aPrompt_For_Cmd + ")\n\n" +
                                        "만약 XML 파일을 읽는 경우이면 " + XmlFullPath + " 파일에 값이 있어야 합니다.)";
                throw new Exception(ErrorMsg);
            }            


            if (!String.IsNullOrEmpty(aConfig.MainProgramFullPath) && aConfig.MainProgramFullPath.IndexOf("\\") == -1)
            {
                aConfig.MainProgramFullPath = CPath.GetFolderName(Application.ExecutablePath) + "\\" + aConfig.MainProgramFullPath;
            }
            frmUpdate aFrm = new frmUpdate(aConfig);
            Application.Run(aFrm);
        }

        public static Process[] GetAutoUpdateProc()
        {
            List<Process> listProc = new List<Process>();

            Process[] aProcs_1 = Process.GetProcessesByName(CUpdate.AppNameNoExtension);
            if (aProcs_1 != null && aProcs_1.Length > 0)
            {
                listProc.AddRange(aProcs_1);
            }

            Process[] aProcs_2 = Process.GetProcessesByName(CUpdate.AppNameTempNoExtension);
            if (aProcs_2 != null && aProcs_2.Length > 0)
            {
                listProc.AddRange(aProcs_2);
            }           

            return listProc.ToArray();
        }


        public static CUpdateConfig GetConfigFromXml(string XmlFullPath)
        {
            CUpdateConfig pConfig = new CUpdateConfig();

            if (!File.Exists(XmlFullPath))
            {
                return null;
            }

            CXmlConfig XmlConfig = new CXmlConfig(XmlFullPath);

            pConfig.UpdateMethod = CEnum.GetValueByName<AutoUpdateUtil.AutoUpdateMethod>(
                XmlConfig.GetSetting("UpdateMethod", "Http"), AutoUpdateMethod.Http);


            string aUpdateUrl_OneString = XmlConfig.GetSetting("UpdateUrl", "");

            if (aUpdateUrl_OneString == "")
                return null;

            pConfig.aUpdateUrl = GetUpdateUrl(aUpdateUrl_OneString, pConfig.UpdateMethod);

            pConfig.MainProgramFullPath = XmlConfig.GetSetting("MainProgramFullPath", "");
            if (string.IsNullOrEmpty(pConfig.MainProgramFullPath))
                return null;


            pConfig.MainProgramArguments = CEncrypt.DecryptForExecutableArguments(
                XmlConfig.GetSetting("MainProgramArguments", ""));

            pConfig.HideDownloadFileName = XmlConfig.GetSetting("HideDownloadFileName", "0") == "1";
            
            pConfig.PortMessageSyncToConnect = Convert.ToInt32(
                XmlConfig.GetSetting("PortMessageSyncToConnect", Const.DefaultPortMessageSyncToConnect));

            pConfig.FolderForUpdate = XmlConfig.GetSetting("FolderForUpdate", "");

            pConfig.ConnectionTryCount = Convert.ToInt32(
                XmlConfig.GetSetting("ConnectionTryCount", Const.ConnectionTryCount));
            
            pConfig.FileReceiveTryCount = Convert.ToInt32(
                XmlConfig.GetSetting("FileReceiveTryCount", Const.FileReceiveTryCount));

            pConfig.TocReceiveTryCount = Convert.ToInt32(
                XmlConfig.GetSetting("TocReceiveTryCount", Const.TocReceiveTryCount));
            
            pConfig.SecondsReceiveTimeout = Convert.ToInt32(
                XmlConfig.GetSetting("SecondsReceiveTimeout", Const.SecondsReceiveTimeout));

            return pConfig;
        }
        public static CUpdateConfig GetConfigFromCmd(string[] args)
        {
            CUpdateConfig pConfig = new CUpdateConfig();

            NameValueCollection nv = CDelim.GetCommandParameter(args, "/");

            if (nv.Count == 0)
            {
                return null;
            }

            pConfig.UpdateMethod = CEnum.GetValueByName<AutoUpdateUtil.AutoUpdateMethod>(nv["UpdateMethod"], AutoUpdateMethod.Http);

            string aUpdateUrl_OneString = CEncrypt.DecryptForExecutableArguments(
                CFindRep.IfNullOrEmptyThen(
                    nv["u"],
                    nv["UpdateUrl"]
                    ));

            if (string.IsNullOrEmpty(aUpdateUrl_OneString))
                return null;
            
            pConfig.aUpdateUrl = GetUpdateUrl(aUpdateUrl_OneString, pConfig.UpdateMethod);

            pConfig.MainProgramFullPath = CEncrypt.DecryptForExecutableArguments(
                CFindRep.IfNullOrEmptyThen(
                    nv["m"],
                    nv["MainProgramFullPath"]
                    ));

            if (string.IsNullOrEmpty(pConfig.MainProgramFullPath))
                return null;


            pConfig.MainProgramArguments = CEncrypt.DecryptForExecutableArguments(
                CFindRep.IfNullOrEmptyThen(
                    nv["a"],
                    nv["MainProgramArguments"]
                    ));


            pConfig.HideDownloadFileName = CFindRep.IfNullOrEmptyThen(
                nv["h"],
                nv["HideDownloadFileName"]
                ) == "1";
            
            pConfig.IgnoreXml = CFindRep.IfNullOrEmptyThen(
                nv["i"],
                nv["IgnoreXml"]
                ) == "1";            

            pConfig.PortMessageSyncToConnect = CFindRep.IfNotNumberThen(nv["PortMessageSyncToConnect"], Const.DefaultPortMessageSyncToConnect);

            pConfig.FolderForUpdate = nv["FolderForUpdate"];

            pConfig.ConnectionTryCount = CFindRep.IfNotNumberThen(nv["ConnectionTryCount"], Const.ConnectionTryCount);
            pConfig.FileReceiveTryCount = CFindRep.IfNotNumberThen(nv["FileReceiveTryCount"], Const.FileReceiveTryCount);
            pConfig.TocReceiveTryCount = CFindRep.IfNotNumberThen(nv["TocReceiveTryCount"], Const.TocReceiveTryCount);
            pConfig.SecondsReceiveTimeout = CFindRep.IfNotNumberThen(nv["SecondsReceiveTimeout"], Const.SecondsReceiveTimeout);


            return pConfig;
        }

        private static string[] GetUpdateUrl(string UpdateUrl, AutoUpdateMethod UpdateMethod)
        {
            string[] strSplitMulti = UpdateUrl.Split( ';' );

            for (int i = 0, j = strSplitMulti.Length; i < j; i++ )
            {
                string UpdateUrl_Single = strSplitMulti[i];
                if (UpdateMethod == AutoUpdateMethod.Http)
                {
                    UpdateUrl_Single = CPath.PrefixHttp(UpdateUrl_Single);
                }
                else if (UpdateMethod ==  AutoUpdateMethod.Tcp)
                {
                    UpdateUrl_Single = CFindRep.TrimStartSpecific(UpdateUrl_Single, "http://", StringComparison.CurrentCultureIgnoreCase);
                }

                strSplitMulti[i] = UpdateUrl_Single;
            }

            return strSplitMulti;
        }

        public static void ShowMsg(Exception ex)
        {
            string aMsg = "Message:\r\n" + ex.Message + "\r\n\r\n" +
                        "Source:\r\n" + ex.Source + "\r\n" +
                        "TargetSite:\r\n" + ex.TargetSite.ToString() + "\r\n" +
                        "StackTrace:\r\n" + ex.StackTrace;

            MessageBox.Show(aMsg, "알림", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static bool IsDebugMode
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif

            }
        }     
    }
}
