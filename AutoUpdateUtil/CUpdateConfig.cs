namespace AutoUpdateUtil
{
    /// <summary>
    /// 명령줄이나 AutoUpdateConfig.xml에서 읽은 업데이트 설정
    /// </summary>
    public class CUpdateConfig
    {
        public AutoUpdateMethod UpdateMethod;
        /// <summary>
        /// ;로 나뉜 업데이트 주소(Tcp이면 호스트, File이면 폴더)
        /// </summary>
        public string[] aUpdateUrl;
        public string MainProgramFullPath;
        public string MainProgramArguments;
        public bool HideDownloadFileName;
        /// <summary>
        /// XML 파일이 있어도 명령줄을 쓴다.
        /// </summary>
        public bool IgnoreXml;
        public int PortMessageSyncToConnect;
        public string FolderForUpdate;
        public int ConnectionTryCount;
        public int FileReceiveTryCount;
        public int TocReceiveTryCount;
        public int SecondsReceiveTimeout;
    }
}
