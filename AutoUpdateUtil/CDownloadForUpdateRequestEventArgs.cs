using System;

namespace AutoUpdateUtil
{
    /// <summary>
    /// 파일 하나를 받아 달라는 요청. 받지 못하면 처리기가 Exception을 채운다.
    /// </summary>
    public class CDownloadForUpdateRequestEventArgs : EventArgs
    {
        public CUpdateInfo UpdateInfo;
        public Exception Exception;
    }
}
