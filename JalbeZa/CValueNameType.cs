using System;

namespace JalbeZa
{
    /// <summary>
    /// 필드나 속성 하나의 이름, 값, 형식
    /// </summary>
    public class CValueNameType
    {
        public object Value;
        public string Name;
        public Type Type;

        public CValueNameType(object Value, string Name, Type Type)
        {
            this.Value = Value;
            this.Name = Name;
            this.Type = Type;
        }
    }
}
