namespace JalbeZa
{
    /// <summary>
    /// 인수와 반환값이 없는 대리자
    /// </summary>
    public delegate void DelegateVoid();
}
