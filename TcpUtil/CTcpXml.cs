/*
 * Converts message objects to and from XML text made of a single "body" element whose attributes
 * hold member values. On the way out, ClassToXmlString records the runtime class name and WriteXml
 * writes one attribute per reflected member, using GetValueForXmlAttribute. On the way in,
 * XmlToClass collects the attributes and resolves the class and enum types by name through the
 * cached GetTypeByFullName. It then builds the object, assigns every remaining attribute with
 * SetFieldOrPropertyValue, and checks the required fields. The writer and reader converters must
 * stay symmetric, and a static counter shared by all threads gives each new or cloned object its
 * own Seq.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using JalbeZa;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Data.SqlTypes;
using System.Threading;
using System.Security;
using System.Security.Permissions;
using System.Data.SqlClient;

namespace TcpUtil
{// http://msdn.microsoft.com/ko-kr/library/system.xml.xmlwriter.writer.aspx
    /// <summary>
    /// Subclasses rebuilt by XmlToClass must be concrete and must offer a public constructor taking
    /// (Enum, int, int), because Activator.CreateInstance calls exactly that signature.
    /// </summary>
    public class CTcpXml
    {
        /// <summary>
        /// Process-wide counter shared by every instance. It is only changed through Interlocked,
        /// so concurrent constructors get distinct values, starting at 1 and wrapping to
        /// int.MinValue after int.MaxValue.
        /// </summary>
        private static int _SeqStatic;
        /// <summary>
        /// Set on construction and cloning; during XmlToClass the constructor's value is then
        /// overwritten by the Seq attribute if the sender wrote one.
        /// </summary>
        public int Seq = 0;

        /// <summary>
        /// Filled by ClassToXmlString so the receiver can create the same subclass; XmlToClass
        /// removes this attribute before assigning fields, so it stays null on a rebuilt object.
        /// </summary>
        public string ClassFullName;
        /// <summary>
        /// Written as "EnumFullName|MemberName"; the MessageTypeAttribute found for this value
        /// decides which fields IsAllRequiredValueAssigned checks.
        /// </summary>
        public Enum Type;
        public int SiteSeq = 0;
        public int GroupSeq = 0;

        public string DbName;
        public string ErrMsg;
        public string Folder;
        public string FromId;
        public string FromKey;
        public string HostList;
        public string IdList;
        public string KeyList;
        public string PortFileToListenList;
        public string SpName;
        public string Sql;
        public string StateList;
        public string Tag;
        public string ToKeyList;
        public string Toc;
        public string Value;
        public string Xml;

        public bool? RemoveSameOldUser; // CheckSameConnected() 함수 호출 유무
        public bool? ResponseRequired; // 응답 필요하면 true
        public int PortFileToListen = 0; // 파일 전송후 수신하는 포트, 기본값은 0
        public int OriginalSeq = 0;

        public long FileSize;
        public DateTime? FileLastWriteTime;
        public string FileName;
        public CFileInfoForTcpXml[] FileInfoList;

        public long ByteSize = 0;

        public DbServerType? DbServerType;
        public UserState? State;
        public TcpResponseType? ResponseType;

        public SqlParameter[] aParamIn;
        public SqlParameter[] aParamOut;
        
        public struct Const
        {
            public const string UserIdMustChange = "<<UserIdMustChange>>";
        }

        /// <summary>
        /// Passes SiteSeq and GroupSeq as 0, and the writer omits non-nullable zero ints, so those
        /// attributes do not appear in the XML.
        /// </summary>
        public CTcpXml(Enum Type) : this(Type, 0, 0)
        {
        }

        public CTcpXml(Enum Type, int SiteSeq, int GroupSeq)
        {
            // Every construction consumes one counter value, including the ones XmlToClass makes
            // before it overwrites Seq from the XML.
            Seq = GetSeqIncremented();
            this.Type = Type;
            this.SiteSeq = SiteSeq;
            this.GroupSeq = GroupSeq;
        }

        public CTcpXml CloneWithNewSeq()
        {
            // MemberwiseClone is shallow, so arrays such as aParamIn, aParamOut and FileInfoList
            // are shared with the original object; only Seq differs.
            CTcpXml Cloned = (CTcpXml)this.MemberwiseClone();
            Cloned.Seq = GetSeqIncremented();
            return Cloned;
        }

        private int GetSeqIncremented()
        {
            return Interlocked.Increment(ref _SeqStatic);
        }
        #region Xml to TcpXml
        public static CTcpXml XmlToClass(byte[] b)
        {
            // The bytes become a string through CFile.GetStringFromByte and are then parsed like
            // any XML string.
            string sReceivedMessage = CFile.GetStringFromByte(b);
            return XmlToClass(sReceivedMessage);
        }
        public static CTcpXml XmlToClass(string Xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(Xml)))
            {
                return XmlToClass(reader);
                // reader is closed and disposed here
            }
        }
        static CTcpXml XmlToClass(StreamReader sr)
        {
            using (XmlReader reader = XmlReader.Create(sr))
            {
                return XmlToClass(reader);
                // reader is closed and disposed here
            }
        }
        static CTcpXml XmlToClass(XmlReader xr)
        {
            NameValueCollection InfoFromXml = new NameValueCollection();

            // Reads the whole document; the attributes of every element named "body" are
            // collected, and NameValueCollection joins the values of a repeated name with commas.
            while (xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "body")
                {
                    while (xr.MoveToNextAttribute())
                    {
                        var Value = xr.Value;
                        var Key = xr.Name;
                        InfoFromXml.Add(Key, Value);
                    }
                }
            }

            var ClassFullName = InfoFromXml["ClassFullName"];
            Type TypeForAssignClass = GetTypeByFullName(ClassFullName);
            if (TypeForAssignClass == null) // null이면 처리할 수 없는 메시지라는 의미임
            {
                return null;
            }
            // A name that resolves to a type outside the CTcpXml hierarchy, or to an abstract one,
            // gives null rather than an exception.
            if (!typeof(CTcpXml).IsAssignableFrom(TypeForAssignClass) || TypeForAssignClass.IsAbstract)
            {
                return null;
            }

            // The Type attribute uses the same "EnumFullName|MemberName" form; an enum type that
            // cannot be found here turns the whole message into null.
            var eType = GetEnumValue(InfoFromXml["Type"]);
            if (eType == null) // 하위 버전이면 메시지를 처리할 수 없다.
            {
                return null;
            }

            // Convert.ToInt32 of a missing attribute (null) returns 0, which matches the writer's
            // habit of omitting zero values.
            int SiteSeq = Convert.ToInt32(InfoFromXml["SiteSeq"]);
            int GroupSeq = Convert.ToInt32(InfoFromXml["GroupSeq"]);
            CTcpXml TcpXmlCur = (CTcpXml)Activator.CreateInstance(TypeForAssignClass, eType, SiteSeq, GroupSeq);
            // These attributes have already been used to build the object, so they are removed to
            // keep the loop below from assigning them again. UseXmlByteSize is dropped so it is
            // never looked up as a field.
            InfoFromXml.Remove("ClassFullName");
            InfoFromXml.Remove("Type");
            InfoFromXml.Remove("SiteSeq");
            InfoFromXml.Remove("GroupSeq");
            InfoFromXml.Remove("UseXmlByteSize");

            // Each remaining attribute name is treated as a public field name, including Seq,
            // which replaces the constructor's counter value.
            foreach (string NameCur in InfoFromXml.Keys)
            {
                string ValueCur = InfoFromXml[NameCur];

                SetFieldOrPropertyValue(TcpXmlCur, NameCur, ValueCur);
            }

            string ErrMsg;
            // An unknown message type gives null, but a known type with missing required values
            // throws, carrying the first missing field's message.
            if (!IsAllRequiredValueAssigned(TcpXmlCur, out ErrMsg))
            {
                throw new Exception(ErrMsg);
            }

            return TcpXmlCur;
        }

        /// <summary>
        /// 알맞는 타입으로 변환해서 값을 부여한다.
        /// </summary>
        /// <param name="TcpXml"></param>
        /// <param name="NameCur"></param>
        /// <param name="ValueCur"></param>
        public static void SetFieldOrPropertyValue(CTcpXml TcpXml, string NameCur, string ValueCur)
        {
             // Only public instance fields are found by GetField. Nullable<T> is unwrapped so
             // that, for example, bool? and bool share the same branch below.
             var fi =  TcpXml.GetType().GetField(NameCur);

             Type TypeOfFieldNullable;
             if (Nullable.GetUnderlyingType(fi.FieldType) != null)
             {
                 TypeOfFieldNullable = Nullable.GetUnderlyingType(fi.FieldType);
             }
             else
             {
                 TypeOfFieldNullable = fi.FieldType;
             }

             // Matches both members declared as plain Enum (like Type) and members of a concrete
             // enum type.
             if (TypeOfFieldNullable == typeof(Enum) || TypeOfFieldNullable.BaseType == typeof(Enum))
             {
                 Enum eValueCur = GetEnumValue(ValueCur);
                 CReflection.SetFieldOrPropertyValue(TcpXml, NameCur, eValueCur);
             }
             else if (TypeOfFieldNullable == typeof(SqlParameter[])) // 메소드명, 파라미터, Input인지 Output인지의 정보가 들어간 sql server 인자
             {
                 bool IsOut = GetIsOut(NameCur);
                 // 실제 var aSqlParam = CReflection.GetFieldOrPropertyValue(TcpXml, NameCur); 는 Null이 될 수 밖에 없음. 파라미터를 넣으려면 CSqlServer의 함수를 호출해야 하기 때문에. 그래서 null을 할당함.
                 var aSqlParam = CXmlClient.GetSqlParam(ValueCur, IsOut);
                 CReflection.SetFieldOrPropertyValue(TcpXml, NameCur, aSqlParam);
             }
             else if (TypeOfFieldNullable == typeof(CFileInfoForTcpXml[]))
             {
                 var aFileInfo = GetFileInfo(ValueCur);
                 CReflection.SetFieldOrPropertyValue(TcpXml, NameCur, aFileInfo);
             }
             else if (TypeOfFieldNullable == typeof(int))
             {
                 // Convert.ToInt32 throws FormatException on non-numeric text, and that exception
                 // propagates out of XmlToClass.
                 CReflection.SetFieldOrPropertyValue(TcpXml, NameCur, Convert.ToInt32(ValueCur));
             }
             else if (TypeOfFieldNullable == typeof(Int64))
             {
                 CReflection.SetFieldOrPropertyValue(TcpXml, NameCur, Convert.ToInt64(ValueCur));
             }
             else if (TypeOfFieldNullable == typeof(bool))
             {
                 // Only the exact text "1" gives true; "0", "true" or any other text gives false,
                 // even for a bool? field.
                 CReflection.SetFieldOrPropertyValue(TcpXml, NameCur, (ValueCur == "1") ? true : false);
             }
             else if (TypeOfFieldNullable == typeof(string))
             {
                 CReflection.SetFieldOrPropertyValue(TcpXml, NameCur, ValueCur);
             }
             else if (TypeOfFieldNullable == typeof(DateTime))
             {
                 // Convert.ToDateTime parses with the current culture. The writer's format keeps
                 // milliseconds, so sub-millisecond ticks and the original DateTimeKind are lost
                 // in a round trip.
                 CReflection.SetFieldOrPropertyValue(TcpXml, NameCur, Convert.ToDateTime(ValueCur));
             }
             else
             {
                 // Any field type without a branch here, such as double, makes deserialization
                 // fail with this message.
                 throw new Exception(string.Format("Wrong Type:{0}, Name:{1}, Value:{2}", TypeOfFieldNullable, NameCur, ValueCur));
             }
        }

        /// <summary>
        /// Splits on '\n' and drops empty entries, so "" gives an empty array and a trailing
        /// newline adds nothing. For example, "a\nb" gives two items, each parsed by
        /// CFileInfoForTcpXml.ToClass.
        /// </summary>
        static CFileInfoForTcpXml[] GetFileInfo(string FileInfoString)
        {
            //c:\a.txt
            //|70;c:\b.txt

            var aLine = FileInfoString.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            CFileInfoForTcpXml[] aFileInfo = new CFileInfoForTcpXml[aLine.Length];

            for (int i = 0; i < aFileInfo.Length; i++)
            {
                aFileInfo[i] = CFileInfoForTcpXml.ToClass(aLine[i]);
            }

            return aFileInfo;
        }

        /// <summary>
        /// Inverse of GetFileInfo: each item's ToString is joined with '\n', so an item's text must
        /// not contain '\n' itself. An empty array gives "", which is still written and reads back
        /// as an empty array.
        /// </summary>
        static string GetFileInfoString(CFileInfoForTcpXml[] aFileInfo)
        {
            //c:\a.txt
            //|70;c:\b.txt

            string[] ResultList = new string[aFileInfo.Length];

            for (int i = 0; i < aFileInfo.Length; i++)
            {
                ResultList[i] = aFileInfo[i].ToString();
            }
            return string.Join('\n'.ToString(), ResultList);
        }
  
        /// <summary>
        /// Expects the "EnumFullName|MemberName" text made by GetValueForXmlAttribute. For example,
        /// "N.E|X" looks up type N.E and then member X; parts after the second are ignored.
        /// </summary>
        static Enum GetEnumValue(string Value)
        {
            string[] aValue = Value.Split('|');
            string FullName = aValue[0];
            string Name = aValue[1];

            Type type = GetTypeByFullName(FullName);
            if (type == null || !type.IsEnum)
            {
                // 하위 버전이면 메시지를 처리할 수 없게된다.
                return null;
            }
            else
            {
                return CReflection.GetEnumValueByName(type, Name);
            }
        }

        /// <summary>
        /// Cache lookup and assembly probing run under one lock, so concurrent callers never touch
        /// the Dictionary at once. Only successful resolutions are cached, so an unresolvable name
        /// repeats the disk probing on every call.
        /// </summary>
        static Type GetTypeByFullName(string FullName)
        {
            lock (_dicFullNameAndType)
            {
                if (_dicFullNameAndType.ContainsKey(FullName))
                {
                    return _dicFullNameAndType[FullName];
                }
                else
                {
                    string ClassFullName4TcpXmlType;
                    string sEtc;
                    // The part that CArray.SplitToVariable puts into ClassFullName4TcpXmlType is
                    // used as a DLL file name in this assembly's folder.
                    CArray.SplitToVariable(FullName, '.', out ClassFullName4TcpXmlType, out sEtc);
                    string sFolder = CAssembly.GetFolder(Assembly.GetExecutingAssembly());
                    var sFileName = ClassFullName4TcpXmlType + ".dll";

                    var aFileToFindAssembly = new List<string>();
                    // The executing assembly is tried first. A sibling DLL is added only when the
                    // name is non-empty, has no invalid file-name characters and has no directory
                    // part, so probing stays in this folder.
                    aFileToFindAssembly.Add(Assembly.GetExecutingAssembly().Location);
                    if (!string.IsNullOrEmpty(ClassFullName4TcpXmlType)
                        && ClassFullName4TcpXmlType.IndexOfAny(Path.GetInvalidFileNameChars()) == -1
                        && Path.GetFileName(sFileName) == sFileName)
                    {
                        aFileToFindAssembly.Add(Path.Combine(sFolder, sFileName));
                    }

                    Type Result = null;
                    foreach (var fCur in aFileToFindAssembly)
                    {
                        try
                        {
                            // GetAssemblyName throws for a missing or non-assembly file. That
                            // exception, like the one thrown when Type.GetType returns null, is
                            // swallowed so the next candidate is tried.
                            AssemblyName an = AssemblyName.GetAssemblyName(fCur);

                            var AssemblyQualifiedName = FullName + ", " + an.FullName; // Namespace.TypeName, Assembly, Version=#.#.#.#, Culture=en-us, PublicKeyToken=abcdef0123456789
                            Result = System.Type.GetType(AssemblyQualifiedName);
                            if (Result == null)
                            {
                                throw new Exception("AssemblyQualifiedName: " + AssemblyQualifiedName + " cannot create.");
                            }
                            // The key cannot already be present, because the ContainsKey check
                            // above and this insert run under the same lock.
                            _dicFullNameAndType.Add(FullName, Result);
                            return Result;
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // 이 버전에 없는 타입이면 null: 처리할 수 없는 메시지이다.
                    return null;
                }
            }

        }
        /// <summary>
        /// 누락된 속성명을 알려줌
        /// </summary>
        /// <param name="TcpXml"></param>
        /// <param name="ErrMsgIs"></param>
        /// <returns></returns>
        public static bool IsAllRequiredValueAssigned(CTcpXml TcpXml, out string ErrMsgIs)
        {
            // Stops at the first failing field, so ErrMsgIs names only one field; it stays empty
            // when the method returns true.
            ErrMsgIs = "";
            var RequiredFieldList = MessageTypeAttribute.GetAttribute(TcpXml.Type).RequiredFieldList.ToList();

            var FieldForByteSize = MessageTypeAttribute.GetAttribute(TcpXml.Type).FieldForByteSize;
            // The field named by FieldForByteSize is exempt from the required check even if it is
            // listed.
            if (RequiredFieldList.IndexOf(FieldForByteSize) != -1)
            {
                RequiredFieldList.Remove(FieldForByteSize);
            }

            // Required names are matched against the reflected member names by exact,
            // case-sensitive comparison.
            var vntList = CReflection.GetAllFieldOrPropertyNameValueList(TcpXml).ToList();

            foreach (var Field in RequiredFieldList)
            {
                var vnt = vntList.FirstOrDefault(delegate(CValueNameType Cur) { return Cur.Name == Field; });
                if (vnt == null)
                {
                    ErrMsgIs = Field + "는 없는 속성입니다.";
                    return false;
                }

                Type TypeOfPropOrField;
                // A nullable member counts as missing only when null, so a bool? set to false or
                // an int? set to 0 passes.
                bool IsNullable = (Nullable.GetUnderlyingType(vnt.Type) != null);
                if (IsNullable)
                {
                    TypeOfPropOrField = Nullable.GetUnderlyingType(vnt.Type);
                    if (vnt.Value == null)
                    {
                        ErrMsgIs = Field + " 값을 지정하지 않았습니다.";
                        return false;
                    }
                }
                else
                {
                    TypeOfPropOrField = vnt.Type;

                    if (TypeOfPropOrField == typeof(Enum) || TypeOfPropOrField.BaseType == typeof(Enum))
                    {
                        if (vnt.Value == null)
                        {
                            ErrMsgIs = Field + " 값을 지정하지 않았습니다.";
                            return false;
                        }
                    }
                    else if (TypeOfPropOrField == typeof(int))
                    {
                        // A non-nullable int or long counts as missing when it is 0, in line with
                        // the writer omitting zeros. Non-nullable bool, DateTime and array members
                        // have no branch here and always pass.
                        if ((int)vnt.Value == 0)
                        {
                            ErrMsgIs = Field + " 값을 지정하지 않았습니다.";
                            return false;
                        }
                    }
                    else if (TypeOfPropOrField == typeof(Int64))
                    {
                        if ((Int64)vnt.Value == 0)
                        {
                            ErrMsgIs = Field + " 값을 지정하지 않았습니다.";
                            return false;
                        }
                    }
                    else if (TypeOfPropOrField == typeof(string))
                    {
                        if (vnt.Value == null)
                        {
                            ErrMsgIs = Field + " 값을 지정하지 않았습니다.";
                            return false;
                        }
                    }
                }
            }

            return true;
        }
        #endregion Xml to TcpXml

        #region TcpXml to Xml


        public string ClassToXmlString(bool IsAppendEndOfMessage)
        {
            // Set before reflection runs, so the class name is itself written as an attribute.
            ClassFullName = this.GetType().FullName;

            MemoryStream ms = new MemoryStream();

            XmlWriterSettings xws = new XmlWriterSettings();
            // UTF8Encoding(false) writes no byte-order mark, so the string read back starts with
            // the XML declaration and not with a BOM character.
            xws.Encoding = new UTF8Encoding(false);

            try
            {
                // Disposing the writer flushes its buffered output into ms; reading the stream
                // earlier could return a truncated document.
                using (XmlWriter xw = XmlWriter.Create(ms, xws))
                {
                    WriteXml(xw);
                }

                ms.Position = 0;
                var sr = new StreamReader(ms, Encoding.UTF8);

                var ResultString = sr.ReadToEnd();
                // When requested, one U+0004 character is appended after the closing tag, outside
                // the XML document itself.
                return ResultString + (IsAppendEndOfMessage ? '\u0004'.ToString() : "");

            }
            catch (Exception ex)
            {
                CTcpCommon.Log.WriteLog(ex);
                // The failure is logged first and then rethrown with the same message, keeping the
                // original as InnerException.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Writes the XML declaration and one body element. Attributes follow the order of the
        /// reflected member list, and members whose converted value is null are left out.
        /// </summary>
        void WriteXml(XmlWriter xw)
        {
            xw.WriteStartDocument();

            xw.WriteStartElement("body");

            foreach (var vntCur in CReflection.GetAllFieldOrPropertyNameValueList(this))
            {
                var Value = GetValueForXmlAttribute(vntCur);
                if (Value != null)
                {
                    xw.WriteAttributeString(vntCur.Name, Value);
                }
            }

            xw.WriteEndElement();
            xw.WriteEndDocument();
        }

        public static string GetValueForXmlAttribute(CValueNameType Vnt)
        {
            // Returning null means "omit this attribute", which the reader turns into the member's
            // default value.
            if (Vnt.Value == null)
            {
                return null;
            }
            Type TypeOfPropOrField;
            bool IsNullable = (Nullable.GetUnderlyingType(Vnt.Type) != null);
            if (IsNullable)
            {
                TypeOfPropOrField = Nullable.GetUnderlyingType(Vnt.Type);
            }
            else
            {
                TypeOfPropOrField = Vnt.Type;
            }

            if (TypeOfPropOrField == typeof(Enum) || TypeOfPropOrField.BaseType == typeof(Enum))
            {
                var eItem = (Enum)Vnt.Value;
                // For example, value X of enum N.E is written as "N.E|X", the form GetEnumValue
                // splits on '|'.
                return eItem.GetType().FullName + "|" + eItem.ToString();
            }
            else if (TypeOfPropOrField == typeof(SqlParameter[])) // 파라미터 명, 파라미터, Input인지 Output인지의 정보가 들어간 sql server 인자
            {
                var aParam = (SqlParameter[])Vnt.Value;
                bool IsOut = GetIsOut(Vnt.Name);
                // Only the member named aParamOut is converted as output parameters; aParamIn and
                // any other SqlParameter[] member are handled as input.
                return CXmlClient.GetParamXmlInString(aParam, IsOut);
            }
            else if (TypeOfPropOrField == typeof(CFileInfoForTcpXml[]))
            {
                var aFileInfo = (CFileInfoForTcpXml[])Vnt.Value;
                return GetFileInfoString(aFileInfo);
            }
            else if (TypeOfPropOrField == typeof(int))
            {
                // A non-nullable 0 is skipped, while an int? holding 0 is written as "0". So an
                // int? 0 survives the round trip, whereas a plain 0 is simply re-created as the
                // default.
                if ((IsNullable) || (!IsNullable && (int)Vnt.Value != 0))
                {
                    return Vnt.Value.ToString();
                }
            }
            else if (TypeOfPropOrField == typeof(Int64))
            {
                if ((IsNullable) || (!IsNullable && (Int64)Vnt.Value != 0))
                {
                    return Vnt.Value.ToString();
                }
            }
            else if (TypeOfPropOrField == typeof(bool))
            {
                // Pairs with the reader, which treats only "1" as true.
                return CFindRep.IfTrueThen1FalseThen0((bool)Vnt.Value);
            }
            else if (TypeOfPropOrField == typeof(string))
            {
                return (string)Vnt.Value;
            }
            else if (TypeOfPropOrField == typeof(DateTime))
            {
                if (Vnt.Value != null)
                {
                    return ((DateTime)Vnt.Value).ToString("yyyy-MM-dd HH:mm:ss.fff");
                }
            }
            else
            {
                // Adding a member of an unsupported type to any subclass makes every serialization
                // of that subclass throw here.
                throw new Exception(string.Format("Wrong Type:{0}, Name:{1}, Value:{2}", Vnt.Type, Vnt.Name, Vnt.Value));
            }

            return null;
        }

        /// <summary>
        /// Decides the output flag for both directions, so the reader and the writer agree on which
        /// array holds output parameters.
        /// </summary>
        static bool GetIsOut(string Name)
        {
            return Name.In(new string[] { "aParamOut" });
        }

        #endregion TcpXml to Xml

        /// <summary>
        /// Shared by all threads and locked on itself in GetTypeByFullName; it is keyed by the type
        /// full name without any assembly part.
        /// </summary>
        static Dictionary<string, Type> _dicFullNameAndType = new Dictionary<string, Type>();

        public override string ToString()
        {
            // Always includes SiteSeq, GroupSeq, Seq and Type; SpName and Xml are appended below
            // only when they are non-empty.
            var s =
                "SiteSeq: " + SiteSeq + ", "
              + "GroupSeq: " + GroupSeq + ", "
              + "Seq: " + Seq + ", "
              + "Type: " + Type;

            if (!string.IsNullOrEmpty(SpName))
            {
                s += ", SpName: " + SpName;
            }

            if (!string.IsNullOrEmpty(Xml))
            {
                s += ", Xml: " + Xml;
            }

            return s;
        }
    }


}
