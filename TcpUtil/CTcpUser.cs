namespace TcpUtil
{
    /// <summary>
    /// 접속한 사용자. 사이트, 그룹, 키가 모두 같으면 같은 사용자이다.
    /// </summary>
    public class CTcpUser
    {
        public int SiteSeq;
        public int GroupSeq;
        public string Key;
    }
}
