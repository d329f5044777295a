namespace TcpUtil
{
    /// <summary>
    /// TCP 로그의 종류. 로그 파일 이름의 앞부분이 된다.
    /// </summary>
    public enum LogTypes
    {
        TcpXmlSend,
        TcpXmlReceive,
        TcpError
    }
}
