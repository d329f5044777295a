namespace TcpUtil
{
    /// <summary>
    /// 응답의 결과
    /// </summary>
    public enum TcpResponseType
    {
        Success
    }
}
