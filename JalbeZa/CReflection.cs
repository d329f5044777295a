/*
 * Reads and writes members by reflection. It lists an enum's members with descriptions and lists
 * an object's public instance fields and properties with their values and declared types. It also
 * parses enum names and sets one field or property by name, trying fields before properties.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace JalbeZa
{
    public class CReflection
    {
        /// <summary>
        /// 열거형의 모든 멤버의 값, 이름, 설명(Description 특성, 없으면 이름)
        /// </summary>
        public static List<CEnumValueNameDescription> GetAllEnumValueNameDescription(Type EnumType)
        {
            var List = new List<CEnumValueNameDescription>();
            // Enum members are public static fields, and the field that holds the underlying value
            // is an instance field, so the Static flag leaves it out.
            foreach (FieldInfo Field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                Enum Value = (Enum)Field.GetValue(null);
                List.Add(new CEnumValueNameDescription(Value, Field.Name, CEnum.GetDescriptionByValue(Value)));
            }

            return List;
        }

        /// <summary>
        /// public 인스턴스 필드와 속성의 이름, 값, 선언된 형식(필드 먼저, 선언 순서대로)
        /// </summary>
        public static List<CValueNameType> GetAllFieldOrPropertyNameValueList(object Obj)
        {
            var List = new List<CValueNameType>();
            Type ObjType = Obj.GetType();
            foreach (FieldInfo Field in ObjType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // The declared field type is recorded, not the runtime type of the value, so a
                // null value still carries a type.
                List.Add(new CValueNameType(Field.GetValue(Obj), Field.Name, Field.FieldType));
            }
            foreach (PropertyInfo Prop in ObjType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Write-only properties cannot be read, and indexers would need index arguments
                // for GetValue, so both are skipped.
                if (Prop.CanRead && Prop.GetIndexParameters().Length == 0)
                {
                    List.Add(new CValueNameType(Prop.GetValue(Obj, null), Prop.Name, Prop.PropertyType));
                }
            }

            return List;
        }

        public static Enum GetEnumValueByName(Type EnumType, string Name)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown name;
            // numeric strings are also accepted.
            return (Enum)Enum.Parse(EnumType, Name);
        }

        /// <summary>
        /// 이름에 해당하는 public 필드나 속성에 값을 넣는다. 없으면 예외
        /// </summary>
        public static void SetFieldOrPropertyValue(object Obj, string Name, object Value)
        {
            Type ObjType = Obj.GetType();
            FieldInfo Field = ObjType.GetField(Name, BindingFlags.Public | BindingFlags.Instance);
            if (Field != null)
            {
                Field.SetValue(Obj, Value);
                return;
            }

            PropertyInfo Prop = ObjType.GetProperty(Name, BindingFlags.Public | BindingFlags.Instance);
            if (Prop == null)
                throw new MissingMemberException(ObjType.FullName, Name);

            Prop.SetValue(Obj, Value, null);
        }
    }
}
