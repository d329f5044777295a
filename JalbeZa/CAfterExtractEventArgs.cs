using System;

namespace JalbeZa
{
    /// <summary>
    /// 파일 하나를 압축 해제한 다음에 발생한다.
    /// </summary>
    public class CAfterExtractEventArgs : EventArgs
    {
        public string FullPath;
        public string FileName;
    }
}
