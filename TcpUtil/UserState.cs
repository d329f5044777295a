namespace TcpUtil
{
    /// <summary>
    /// 사용자의 상태
    /// </summary>
    public enum UserState
    {
    }
}
