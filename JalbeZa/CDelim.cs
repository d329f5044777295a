using System.Collections.Specialized;

namespace JalbeZa
{
    public class CDelim
    {
        /// <summary>
        /// "/Name 값" 형식의 명령줄 인수를 이름과 값으로 나눈다. 이름 다음 인수는 /로 시작해도 값이다.
        /// </summary>
        public static NameValueCollection GetCommandParameter(string[] args, string Prefix)
        {
            NameValueCollection nv = new NameValueCollection();
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith(Prefix) || args[i].Length == Prefix.Length)
                    continue;

                string Name = args[i].Substring(Prefix.Length);
                nv[Name] = (i + 1 < args.Length) ? args[++i] : "";
            }

            return nv;
        }
    }
}
