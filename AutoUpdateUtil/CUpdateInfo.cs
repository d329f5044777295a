/*
 * A plain data record for one update item: IsShortcut decides whether the shortcut fields or the
 * file fields describe it, and nothing here enforces that split.
 */
namespace AutoUpdateUtil
{
    /// <summary>
    /// 업데이트할 파일이나 바로가기 하나
    /// </summary>
    public class CUpdateInfo
    {
        /// <summary>
        /// Every member is a public field left at its default (false, zero or null) until a caller
        /// sets it.
        /// </summary>
        public bool IsShortcut;
        public string FileName;
        public long FileSize;
        public string FullPathToUpdate;

        #region 바로가기
        public string TargetPath;
        public string IconLocation;
        public string Arguments;
        public string Description;
        #endregion

        #region 파일
        public string UpdateUrl;
        public string UpdateFolder;
        public bool IsSelfUpdate;
        public bool Register;
        public string OverwriteBy;
        public string YYYYMMDDHHNNSS;
        public bool RunAfter;
        public bool AskBeforeRun;
        public string MsgBeforeRun;
        public bool IsZip;
        public bool AskBeforeDownload;
        public string MsgBeforeDownload;
        #endregion
    }
}
