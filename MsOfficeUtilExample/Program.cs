/*
 * Builds a three-level organization tree under one root item and draws it into Excel through
 * COrganization. It then prints a name for the Office 2010 version value.
 */
using System;
using MsOfficeUtil;

namespace MsOfficeUtilExample
{
    class Program
    {
        /// <summary>
        /// 조직도를 엑셀에 그리고 오피스 버전 이름을 보여줍니다.
        /// </summary>
        static void Main()
        {
            Item Root = new Item("사장");
            Root.AddChild(new Item("총무부"));
            Root.AddChild(new Item("영업부")).AddChild(new Item("영업1팀"));

            new COrganization(Root).DrawToExcel();
            Console.WriteLine("Excel " + COffice.GetOfficeVersionName(OfficeVersion._14_2010));
        }
    }
}
