/*
 * Caches stored-procedure results, parameter sets and downloaded files as blobs in the table Cache
 * of a Jet (Access) database file whose path is given to the constructor. Every save writes the
 * data to a temp file and then stores that file's bytes in the Content field of the row whose Key
 * matches. The temp file holds either an ADO recordset persisted as XML or DataTable XML with
 * schema, chosen by the UseAdo flag. Reads reverse this through a temp file. Procedure keys are
 * built as DbName@ProcName@ParamList, so the same three strings must be used to save, read and
 * remove an entry. Each database access opens its own connection and closes it before returning.
 */
namespace PrisaRio
{
    using JalbeZa;
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    public class CCacheToAccess
    {
        private const int drUnitForFile100 = 100;
        /// <summary>
        /// Checked by CheckValid before every database access; it must name an existing file or
        /// each call throws.
        /// </summary>
        private string mCacheMdbFullPath;
        /// <summary>
        /// Decides the format both when saving and when parsing stored bytes back, so it should
        /// match the setting that was in effect when an entry was written.
        /// </summary>
        private bool mUseAdo;

        /// <summary>
        /// Turns the parameter array into a one-row table with one column per parameter, in the
        /// current format, and stores it under Key.
        /// </summary>
        public void SaveParamByProcToCache(string Key, SqlParameter[] aParamToSave)
        {
            object dataToSave = null;
            if (this.mUseAdo)
            {
                dataToSave = this.ConvertToAdoRecordset(aParamToSave);
            }
            else
            {
                dataToSave = this.ConvertToDataTable(aParamToSave);
            }
            this.SaveDataByProcToCache(Key, dataToSave);
        }

        public void SaveParamByProcToCache(string DbName, string ProcName, string ParamList, SqlParameter[] aParamToSave)
        {
            // For example, DbName "Web", ProcName "P" and ParamList "1,2" give the key
            // "Web@P@1,2".
            string key = DbName + "@" + ProcName + "@" + ParamList;
            this.SaveParamByProcToCache(key, aParamToSave);
        }

        /// <summary>
        /// DataToSave must be a Recordset when mUseAdo is set and a DataTable otherwise; the `as`
        /// casts give null on a mismatch, and the following call then throws a
        /// NullReferenceException.
        /// </summary>
        public void SaveDataByProcToCache(string Key, object DataToSave)
        {
            string localFullPath = CFile.GetTempFileName();
            if (this.mUseAdo)
            {
                ADODB.Recordset recordset = DataToSave as ADODB.Recordset;
                recordset.Save(localFullPath, ADODB.PersistFormatEnum.adPersistXML);
            }
            else
            {
                DataTable table = DataToSave as DataTable;
                // This renames the caller's table in place, not a copy.
                table.TableName = "Content";
                // A standalone table is written with its hierarchy; a table inside a DataSet
                // causes the whole DataSet to be written, including any other tables it holds.
                if (table.DataSet == null)
                {
                    table.WriteXml(localFullPath, XmlWriteMode.WriteSchema, true);
                }
                else
                {
                    table.DataSet.WriteXml(localFullPath, XmlWriteMode.WriteSchema);
                }
            }
            this.SaveToCacheMdb(Key, localFullPath);
            // The temp file is removed only after its bytes are stored; if SaveToCacheMdb throws,
            // the file stays on disk.
            File.Delete(localFullPath);
        }

        public void SaveDataByProcToCache(string DbName, string ProcName, string ParamList, object DataToSave)
        {
            string key = DbName + "@" + ProcName + "@" + ParamList;
            this.SaveDataByProcToCache(key, DataToSave);
        }

        /// <summary>
        /// The URL itself is the cache key, so a later download of the same URL replaces the stored
        /// bytes when they differ.
        /// </summary>
        public void SaveInternetFileToCache(string Url)
        {
            string localFullPath = CFile.GetTempFileName();
            JalbeZa.CNet net = new JalbeZa.CNet();
            net.DownloadFile(Url, localFullPath, true);
            this.SaveToCacheMdb(Url, localFullPath);
            File.Delete(localFullPath);
        }

        /// <summary>
        /// Returns the path of a fresh temp file holding the cached bytes, or "" when the URL is
        /// not cached; this method does not delete that file.
        /// </summary>
        public string GetCachedInternetFullPath(string Url)
        {
            return this.GetFullPathCacheContent(Url);
        }

        /// <summary>
        /// Returns null when no row has this key; otherwise it loads the stored bytes into a
        /// Recordset or DataTable and deletes the temp file.
        /// </summary>
        public object GetCachedData(string Key)
        {
            string fullPathCacheContent = this.GetFullPathCacheContent(Key);
            if (fullPathCacheContent == "")
            {
                return null;
            }
            if (this.mUseAdo)
            {
                ADODB.Recordset recordset = new ADODB.RecordsetClass();
                recordset.Open(fullPathCacheContent, Missing.Value, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockPessimistic, -1);
                File.Delete(fullPathCacheContent);
                return recordset;
            }

            DataTable table = CDataTable.ReadXml(fullPathCacheContent);
            File.Delete(fullPathCacheContent);
            return table;
        }

        public object GetCachedData(string DbName, string ProcName, string ParamList)
        {
            string key = DbName + "@" + ProcName + "@" + ParamList;
            return this.GetCachedData(key);
        }

        /// <summary>
        /// Returns null when the key is not cached; otherwise it rebuilds one SqlParameter per
        /// stored column from the single saved row.
        /// </summary>
        public SqlParameter[] GetCachedParam(string Key)
        {
            SqlParameter[] parameterArray = null;
            if (this.mUseAdo)
            {
                ADODB.Recordset DataToConvert = (ADODB.Recordset)this.GetCachedData(Key);
                if (DataToConvert == null)
                {
                    return null;
                }
                parameterArray = this.ConvertRsToSqlParameter(DataToConvert);
                // The recordset is closed here because only the copied values are returned.
                DataToConvert.Close();
            }
            else
            {
                DataTable table = (DataTable)this.GetCachedData(Key);
                if (table == null)
                {
                    return null;
                }
                parameterArray = this.ConvertDtToSqlParameter(table);
            }
            return parameterArray;
        }

        public SqlParameter[] GetCachedParam(string DbName, string ProcName, string ParamList)
        {
            string key = DbName + "@" + ProcName + "@" + ParamList;
            return this.GetCachedParam(key);
        }

        /// <summary>
        /// Throws when no row has the key, closing the recordset and connection first; otherwise it
        /// deletes the found row.
        /// </summary>
        public void Remove(string Key)
        {
            // Single quotes are doubled so a key containing ' still forms a valid Find criterion,
            // e.g. O'K becomes 'O''K'.
            string Filter = "Key = '" + Key.Replace("'", "''") + "'";
            ADODB.Connection conn = new ADODB.ConnectionClass();
            ADODB.Recordset rsCache = this.GetRsCache(conn);
            rsCache.Find(Filter, 0, ADODB.SearchDirectionEnum.adSearchForward, Missing.Value);
            if (rsCache.EOF)
            {
                rsCache.Close();
                conn.Close();
                throw new Exception(Filter + " 조건에 해당하는 행이 없습니다.");
            }
            rsCache.Delete(ADODB.AffectEnum.adAffectCurrent);
            rsCache.Close();
            rsCache = null;
            conn.Close();
            conn = null;
        }

        public void Remove(string DbName, string ProcName, string ParamList)
        {
            string Key = DbName + "@" + ProcName + "@" + ParamList;
            this.Remove(Key);
        }

        /// <summary>
        /// Builds a disconnected recordset: all fields are appended before Open, and then exactly
        /// one row is added, so field i always holds parameter i.
        /// </summary>
        private ADODB.Recordset ConvertToAdoRecordset(SqlParameter[] aParam)
        {
            ADODB.Recordset recordset = new ADODB.RecordsetClass();
            int index = 0;
            while (index < aParam.Length)
            {
                SqlParameter parameter = aParam[index];
                string name = parameter.ParameterName;
                // The leading @ is dropped, so "@Id" becomes the field "Id"; parameters rebuilt
                // from the cache therefore have names without @.
                if (name.StartsWith("@"))
                {
                    name = name.Substring(1);
                }
                ADODB.DataTypeEnum type = CAdo.ConvertSqlDbTypeToAdoType(parameter.SqlDbType);
                switch (type)
                {
                    case ADODB.DataTypeEnum.adChar:
                    case ADODB.DataTypeEnum.adVarChar:
                    case ADODB.DataTypeEnum.adVarWChar:
                    case ADODB.DataTypeEnum.adWChar:
                        // Character types get a defined size of 4000, and every other type gets
                        // -1; ConvertRsToSqlParameter applies the same 4000 size when reading
                        // back.
                        recordset.Fields.Append(name, type, 4000, ADODB.FieldAttributeEnum.adFldIsNullable, null);
                        break;

                    default:
                        recordset.Fields.Append(name, type, -1, ADODB.FieldAttributeEnum.adFldIsNullable, null);
                        break;
                }
                index++;
            }
            recordset.Open(Missing.Value, Missing.Value, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockPessimistic, -1);
            recordset.AddNew(Missing.Value, Missing.Value);
            int length = aParam.Length;
            int i = 0;
            while (i < length)
            {
                recordset.Fields[i].Value = aParam[i].Value;
                i++;
            }
            return recordset;
        }

        /// <summary>
        /// Reads the recordset's current record and makes one parameter per field, typed by mapping
        /// the ADO type back to SqlDbType.
        /// </summary>
        private SqlParameter[] ConvertRsToSqlParameter(ADODB.Recordset Rs)
        {
            SqlParameter[] aParam = new SqlParameter[Rs.Fields.Count];
            int count = Rs.Fields.Count;
            for (int i = 0; i < count; i++)
            {
                SqlDbType type = CAdo.ConvertAdoTypeToSqlDbType(Rs.Fields[i].Type);
                if (((type == SqlDbType.Char) || (type == SqlDbType.NChar)) || ((type == SqlDbType.NVarChar) || (type == SqlDbType.VarChar)))
                {
                    aParam[i] = new SqlParameter(Rs.Fields[i].Name, type, 4000);
                }
                else
                {
                    aParam[i] = new SqlParameter(Rs.Fields[i].Name, type);
                }
                aParam[i].Value = Rs.Fields[i].Value;
            }
            return aParam;
        }

        /// <summary>
        /// Uses only Rows[0], so a table with no rows throws; column order and names become
        /// parameter order and names.
        /// </summary>
        private SqlParameter[] ConvertDtToSqlParameter(DataTable dt)
        {
            SqlParameter[] aParam = new SqlParameter[dt.Columns.Count];
            int count = dt.Columns.Count;
            for (int i = 0; i < count; i++)
            {
                SqlDbType type = CType.ConvertDotNetTypeToSqlDbType(dt.Columns[i].DataType);
                if (((type == SqlDbType.Char) || (type == SqlDbType.NChar)) || ((type == SqlDbType.NVarChar) || (type == SqlDbType.VarChar)))
                {
                    aParam[i] = new SqlParameter(dt.Columns[i].ColumnName, type, 4000);
                }
                else
                {
                    aParam[i] = new SqlParameter(dt.Columns[i].ColumnName, type);
                }
                aParam[i].Value = dt.Rows[0][i];
            }
            return aParam;
        }

        private DataTable ConvertToDataTable(SqlParameter[] aParam)
        {
            DataTable table = new DataTable();
            int index = 0;
            while(index < aParam.Length)
            {
                SqlParameter parameter = aParam[index];
                string name = parameter.ParameterName;
                if (name.StartsWith("@"))
                {
                    name = name.Substring(1);
                }
                Type type = CType.ConvertSqlDbTypeToDotNetType(parameter.SqlDbType);
                table.Columns.Add(name, type);
                index++;
            }
            DataRow row = table.NewRow();
            int length = aParam.Length;
            int i = 0;
            while (i < length)
            {
                row[i] = aParam[i].Value;
                i++;
            }
            table.Rows.Add(row);
            return table;
        }


        /// <summary>
        /// Inserts a new row for an unknown key; for a known key it reads the whole stored blob and
        /// writes only when the bytes differ, so an identical save skips the update.
        /// </summary>
        private void SaveToCacheMdb(string Key, string FullPathToSave)
        {
            ADODB.Connection conn = new ADODB.ConnectionClass();
            ADODB.Recordset rs = this.GetRsCache(conn);
            string filter = "Key = '" + Key.Replace("'", "''") + "'";
            rs.Find(filter, 0, ADODB.SearchDirectionEnum.adSearchForward, Missing.Value);
            byte[] contentToSave = CFile.GetByteFromFile(FullPathToSave);
            if (!rs.EOF)
            {
                // ActualSize gives the stored length, so GetChunk returns the entire blob for the
                // SequenceEqual comparison.
                byte[] contentSaved = (byte[])rs.Fields["Content"].GetChunk(rs.Fields["Content"].ActualSize);
                if (!contentToSave.SequenceEqual(contentSaved))
                {
                    rs.Fields["Content"].AppendChunk(contentToSave);
                    rs.Update(Missing.Value, Missing.Value);
                }
            }
            else
            {
                rs.AddNew(Missing.Value, Missing.Value);
                rs.Fields["Key"].Value = Key;
                rs.Fields["Content"].AppendChunk(contentToSave);
                rs.Update(Missing.Value, Missing.Value);
            }
            rs.Close();
            rs = null;
            conn.Close();
            conn = null;
        }

        /// <summary>
        /// Copies the matching row's Content into a new temp file and returns its path, or returns
        /// "" when the key is absent; callers compare against "" to detect a miss.
        /// </summary>
        private string GetFullPathCacheContent(string Key)
        {
            ADODB.Connection conn = new ADODB.ConnectionClass();
            ADODB.Recordset rs = this.GetRsCache(conn);
            string filter = "Key = '" + Key.Replace("'", "''") + "'";
            rs.Find(filter, 0, ADODB.SearchDirectionEnum.adSearchForward, Missing.Value);
            if (rs.EOF)
            {
                rs.Close();
                rs = null;
                conn.Close();
                conn = null;
                return "";
            }
            string tempFileName = CFile.GetTempFileName();
            CAdo.GetFileFromField(rs.Fields["Content"], tempFileName);
            rs.Close();
            rs = null;
            conn.Close();
            conn = null;
            return tempFileName;
        }

        /// <summary>
        /// Opens the caller's connection to the Jet file in share-deny-none mode and the whole
        /// Cache table as a static, pessimistically locked recordset; the caller must close both.
        /// </summary>
        private ADODB.Recordset GetRsCache(ADODB.Connection conn)
        {
            this.CheckValid();
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Data Source=" + this.mCacheMdbFullPath + ";Mode=Share Deny None;Persist Security Info=False;";
            conn.Open(connectionString, "", "", 0);
            ADODB.Recordset recordset = new ADODB.RecordsetClass();
            recordset.Open("Cache", conn, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockPessimistic, 2);
            return recordset;
        }

        private void CheckValid()
        {
            // Guards against a null or empty path before any Jet connection string is built from
            // it.
            if (string.IsNullOrEmpty(this.mCacheMdbFullPath))
            {
                throw new Exception("CacheMdbFullPath 값이 없습니다.");
            }
            if (!File.Exists(this.mCacheMdbFullPath))
            {
                throw new Exception(this.mCacheMdbFullPath + " 파일이 존재하지 않습니다.");
            }
        }

        public CCacheToAccess(string CacheMdbFullPath, bool UseAdo)
        {
            this.mCacheMdbFullPath = CacheMdbFullPath;
            this.mUseAdo = UseAdo;
        }
    }
}
