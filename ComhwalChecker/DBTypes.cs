/*
 * Names two database kinds; Excel has underlying value 0 and Access 1.
 */
using JalbeZa;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Access;
using Microsoft.Vbe.Interop;
using MsOfficeUtil;

namespace ComhwalChecker
{
    public enum DBTypes
    {
        Excel

        , Access
    }
}
