namespace TcpUtil
{
    /// <summary>
    /// 접속할 DB 서버의 종류
    /// </summary>
    public enum DbServerType
    {
    }
}
