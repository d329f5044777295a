namespace JalbeZa.Encryption
{
    public class CEncrypt
    {
        /// <summary>
        /// 실행 인수를 그대로 돌려준다. 감춘 인수를 푸는 복호화는 이 저장소에 없다.
        /// </summary>
        public static string DecryptForExecutableArguments(string Value)
        {
            return Value;
        }
    }
}
