namespace JalbeZa
{
    public class CInfo
    {
        /// <summary>
        /// 디버그 빌드이면 true
        /// </summary>
        public static bool IsDebugMode
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }
    }
}
