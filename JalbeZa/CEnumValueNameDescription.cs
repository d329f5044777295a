/*
 * Holds one enum member's value, name and description for display, fixed at construction because
 * the setters are private.
 */
using System;

namespace JalbeZa
{
    /// <summary>
    /// 열거형 멤버 하나의 값, 이름, 설명(ComboBox에 바인딩된다)
    /// </summary>
    public class CEnumValueNameDescription
    {
        public CEnumValueNameDescription(Enum Value, string Name, string Description)
        {
            this.Value = Value;
            this.Name = Name;
            this.Description = Description;
        }

        public Enum Value { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        public int ValueInt32
        {
            // Converts through the enum's underlying value, so a member of a long-based enum
            // beyond int range throws OverflowException.
            get { return Convert.ToInt32(Value); }
        }
    }
}
