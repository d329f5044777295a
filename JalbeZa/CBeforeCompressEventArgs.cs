using System;

namespace JalbeZa
{
    /// <summary>
    /// 압축하기 전에 발생한다. Cancel을 true로 하면 그 파일은 넣지 않는다.
    /// </summary>
    public class CBeforeCompressEventArgs : EventArgs
    {
        public string FullPathSrc;
        public bool Cancel;
    }
}
