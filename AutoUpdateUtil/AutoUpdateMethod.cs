namespace AutoUpdateUtil
{
    /// <summary>
    /// 업데이트 파일을 받는 방법
    /// </summary>
    public enum AutoUpdateMethod
    {
        Http,
        Tcp,
        File
    }
}
