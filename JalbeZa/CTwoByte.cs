namespace JalbeZa
{
    public class CTwoByte
    {
        /// <summary>
        /// 모든 문자가 1바이트 문자(ASCII)이면 true
        /// </summary>
        public static bool IsAll1ByteChar(string Value)
        {
            foreach (char c in Value)
            {
                if (c > 0x7F)
                    return false;
            }

            return true;
        }
    }
}
