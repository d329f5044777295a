namespace TcpUtil
{
    /// <summary>
    /// 로그 파일 이름의 날짜 형식. 멤버 이름이 곧 형식이다.
    /// </summary>
    public enum LogFileNameType
    {
        yyyyMMddHH
    }
}
