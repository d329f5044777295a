namespace TcpUtil
{
    /// <summary>
    /// 서버 쪽에서 본 클라이언트 연결
    /// </summary>
    public class CTcpClientAsyncForServer
    {
    }
}
