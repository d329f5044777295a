using System;
using System.Reflection;

namespace TcpUtil
{
    /// <summary>
    /// MessageType의 각 멤버에 붙어, 받을 때 꼭 있어야 할 필드와 XML 뒤에 따로 오는 필드를 알려준다.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MessageTypeAttribute : Attribute
    {
        private string _FieldForByteSize;
        private bool _IsForOldAutoUpdate;
        private string[] _RequiredFieldList;

        public MessageTypeAttribute(string FieldForByteSize, bool IsForOldAutoUpdate, params string[] RequiredFieldList)
        {
            _FieldForByteSize = FieldForByteSize;
            _IsForOldAutoUpdate = IsForOldAutoUpdate;
            _RequiredFieldList = RequiredFieldList;
        }

        /// <summary>
        /// 값이 XML이 아니라 그 뒤에 ByteSize 바이트로 오는 필드. 없으면 빈 문자열
        /// </summary>
        public string FieldForByteSize
        {
            get { return _FieldForByteSize; }
        }

        public bool IsForOldAutoUpdate
        {
            get { return _IsForOldAutoUpdate; }
        }

        public string[] RequiredFieldList
        {
            get { return _RequiredFieldList; }
        }

        public static MessageTypeAttribute GetAttribute(Enum Item)
        {
            FieldInfo Field = Item.GetType().GetField(Item.ToString());
            MessageTypeAttribute[] aAttr = (MessageTypeAttribute[])Field.GetCustomAttributes(typeof(MessageTypeAttribute), false);
            return aAttr[0];
        }
    }
}
