using System;
using System.ComponentModel;

namespace JalbeZa
{
    public class CEnum
    {
        /// <summary>
        /// 이름에 해당하는 멤버. 이름이 없거나 맞지 않으면 Default
        /// </summary>
        public static T GetValueByName<T>(string Name, T Default) where T : struct
        {
            T Value;
            if (!string.IsNullOrEmpty(Name) && Enum.TryParse<T>(Name, true, out Value) && Enum.IsDefined(typeof(T), Value))
                return Value;

            return Default;
        }

        /// <summary>
        /// 정수 값에 해당하는 멤버. 해당하는 멤버가 없으면 예외
        /// </summary>
        public static T GetValueByInt32<T>(int Value)
        {
            if (!Enum.IsDefined(typeof(T), Value))
                throw new ArgumentException(typeof(T).Name + "에 " + Value + " 값이 없습니다.");

            return (T)Enum.ToObject(typeof(T), Value);
        }

        /// <summary>
        /// 멤버에 붙은 Description 특성의 값. 없으면 멤버 이름
        /// </summary>
        public static string GetDescriptionByValue<T>(T Value)
        {
            var Field = Value.GetType().GetField(Value.ToString());
            if (Field == null)
                return Value.ToString();

            var aAttr = (DescriptionAttribute[])Field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return aAttr.Length > 0 ? aAttr[0].Description : Value.ToString();
        }
    }
}
