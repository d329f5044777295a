using System;
using ComhwalChecker;
using MsOfficeUtil;

namespace ComhwalCheckerExample
{
	class Program
	{
		/// <summary>
		/// 시리즈의 캐시 데이터베이스를 ADO로 열 수 있는지, 엑셀 채점이 허용되는지 보여줍니다.
		/// </summary>
		static void Main(string[] args)
		{
			int SeriesSeq = args.Length > 0 ? int.Parse(args[0]) : 7;
			CConfig Config = new CConfig(SeriesSeq);

			string ErrMsg;
			if(!CCommon.IsRecordsetUsable(Config.CacheMdbFullPath, OfficeVersion._12_2007, out ErrMsg))
				Console.WriteLine(ErrMsg);

			Console.WriteLine("Excel 채점: " + CCommon.GetCheckAllowed(SeriesSeq, DBTypes.Excel));
		}
	}
}
