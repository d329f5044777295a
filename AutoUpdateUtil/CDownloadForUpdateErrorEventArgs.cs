using System;

namespace AutoUpdateUtil
{
    /// <summary>
    /// 업데이트 중 오류. Cancel을 true로 하면 남은 파일의 업데이트를 멈춘다.
    /// </summary>
    public class CDownloadForUpdateErrorEventArgs : EventArgs
    {
        private Exception _Exception;

        public bool Cancel;

        public CDownloadForUpdateErrorEventArgs(Exception ex)
        {
            _Exception = ex;
        }

        public Exception GetException()
        {
            return _Exception;
        }
    }
}
