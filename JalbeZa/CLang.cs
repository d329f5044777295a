using System;

namespace JalbeZa
{
    public class CLang
    {
        /// <summary>
        /// From 이상 To 이하이면 true
        /// </summary>
        public static bool Between(long Value, long From, long To)
        {
            return (Value >= From) && (Value <= To);
        }

        /// <summary>
        /// 플래그 값이 목록의 플래그 중 하나라도 가지면 true
        /// </summary>
        public static bool InX<T>(T Value, T[] List)
        {
            long Flags = Convert.ToInt64(Value);
            foreach (T Item in List)
            {
                if ((Flags & Convert.ToInt64(Item)) != 0)
                    return true;
            }

            return false;
        }
    }
}
