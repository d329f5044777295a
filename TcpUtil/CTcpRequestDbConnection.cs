using System;
using System.Data.Common;
using System.Data.OracleClient;
using System.Data.SqlClient;

using JalbeZa;

namespace TcpUtil
{
    /// <summary>
    /// 조기 OCI.dll 이 없어도 서버는 실행 되어야 한다. 특정 클라이언트는 안될 수 있다.
    /// </summary>
    public class CTcpRequestDbConnection : EventArgs
    {
        /// <summary>
        /// &gt;0:DbServerList.xml 파일의 Index 번호, 0:해당 프로그램의 배치파일에서 서버에 접속한다, -1:그 외의 방법으로 접속한다
        /// </summary>
        public DbServerType DbServerType;
        /// <summary>
        /// Pairs with DbServerType to pick which database to connect to.
        /// </summary>
        public string DbName;
        /// <summary>
        /// 응답, 확인 목적으로 갖고 있는 것
        /// </summary>
        public DbConnection ConnectionIs;
    }
}
