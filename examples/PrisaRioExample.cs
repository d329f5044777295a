using System.Data;
using JalbeZa;
using PrisaRio;

namespace Examples
{
    public class PrisaRioExample
    {
        /// <summary>
        /// Keeps a procedure's result in the cache database beside the program and reads it back.
        /// </summary>
        public static DataTable CacheGoodList(DataTable GoodList)
        {
            CCacheToAccess Cache = new CCacheToAccess(CAssembly.GetFolder() + @"\App_Data\CacheToAccess\Cache.mdb", false);
            Cache.SaveDataByProcToCache(CPrisaRio.Const.DbNameWeb, "uspGoodList", "7", GoodList);
            return (DataTable)Cache.GetCachedData(CPrisaRio.Const.DbNameWeb, "uspGoodList", "7");
        }
    }
}
