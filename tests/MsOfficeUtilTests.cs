/*
 * Tests for the MsOfficeUtil helpers, driving Excel, Word and Access through their interop types
 * and checking the results. COrganization builds an Item tree, either from DataTable rows or by
 * hand, and DrawToExcel lays it out level by level in a new visible Excel instance. The layout
 * tests find that instance as the one Excel application present after the call and absent before
 * it, then read back every shape. CWord, CAccess and COffice are checked on opening, borders,
 * version mapping, quitting and version names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using MsOfficeUtil;
using Xunit;
using Access = Microsoft.Office.Interop.Access;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace Tests
{
    public class MsOfficeUtilTests
    {
        [Fact]
        public void COrganization_from_a_DataTable_builds_the_tree_from_the_row_with_parent_code_0()
        {
            // The rows are added out of order, with a child before its parent and the root third,
            // so the tree must be built from the ParentCode links and not from row order.
            DataTable dt = new DataTable();
            dt.Columns.Add("Code");
            dt.Columns.Add("ParentCode");
            dt.Columns.Add("Text");
            dt.Rows.Add("3", "1", "영업부");
            dt.Rows.Add("4", "3", "영업1팀");
            dt.Rows.Add("1", "0", "사장");
            dt.Rows.Add("2", "1", "총무부");

            // The row whose ParentCode is "0" becomes Root; the other rows hang under the row
            // whose Code matches their ParentCode.
            Item Root = new COrganization(dt, "Code", "ParentCode", "Text").Root;

            Assert.Equal("사장", Root.Caption);
            // Children keep the order of their rows in the table: code 3 was added before code 2,
            // so it is child 0.
            Assert.Equal(new[] { "영업부", "총무부" }, new[] { Root.GetChild(0).Caption, Root.GetChild(1).Caption });
            Assert.Equal("영업1팀", Root.GetChild(0).GetChild(0).Caption);
            Assert.Equal(0, Root.GetChild(1).ChildCount);
        }

        /// <summary>
        /// Root over A (a leaf) and B; B over D and E; D over G. B, centred over D and E, would
        /// overlap A, so B moves right and D, E and G with it.
        /// </summary>
        [Fact]
        public void COrganization_lays_out_level_by_level_and_DrawToExcel_draws_boxes_and_elbow_connectors()
        {
            Item Root = new Item("Root");
            Root.AddChild(new Item("A"));
            Item B = Root.AddChild(new Item("B"));
            B.AddChild(new Item("D")).AddChild(new Item("G"));
            B.AddChild(new Item("E"));
            Excel.Application[] Before = Excel.Application.Running;

            new COrganization(Root).DrawToExcel();

            Excel.Application App = Excel.Application.Running.Except(Before).Single();
            Assert.True(App.Visible);
            List<Excel.Shape> Shapes = App.Workbooks[1].Worksheets[1].Shapes.Cast<Excel.Shape>().ToList();
            // Boxes are the shapes without a ConnectorFormat, keyed by their text, so each caption
            // must be unique in the tree.
            Dictionary<string, Excel.Shape> Boxes = Shapes.Where(shp => shp.ConnectorFormat == null)
                .ToDictionary(shp => shp.TextFrame.Characters().Text);
            // Boxes are 70 wide and 30 high, so columns step by 80 (a gap of 10) and rows by 45 (a
            // gap of 15). A sits at 0 and B at 80. D and E are centred under B at 80 - 40 and 80 +
            // 40. G sits under D at 40. Root is centred over A and B at (0 + 80) / 2 = 40.
            var Expected = new Dictionary<string, float[]>
            {
                { "Root", new float[] { 40, 0 } }, { "A", new float[] { 0, 45 } }, { "B", new float[] { 80, 45 } },
                { "D", new float[] { 40, 90 } }, { "E", new float[] { 120, 90 } }, { "G", new float[] { 40, 135 } }
            };
            Assert.Equal(Expected.Keys.OrderBy(k => k), Boxes.Keys.OrderBy(k => k));
            foreach (var Pair in Expected)
            {
                Excel.Shape Box = Boxes[Pair.Key];
                Assert.Equal(Pair.Value, new[] { Box.Left, Box.Top });
                Assert.Equal(new float[] { 70, 30 }, new[] { Box.Width, Box.Height });
                Assert.Equal(MsoAutoShapeType.msoShapeFlowchartAlternateProcess, Box.AutoShapeType);
                Assert.Equal("굴림", Box.TextFrame.Characters().Font.Name);
                Assert.Equal(11, Box.TextFrame.Characters().Font.Size);
                Assert.Equal(Excel.XlHAlign.xlHAlignCenter, Box.TextFrame.HorizontalAlignment);
                Assert.Equal(Excel.XlVAlign.xlVAlignCenter, Box.TextFrame.VerticalAlignment);
            }

            var Connectors = Shapes.Where(shp => shp.ConnectorFormat != null).ToList();
            // One connector per parent-child pair, named by the captions at its begin and end
            // shapes. The begin shape is always the parent.
            Assert.Equal(new[] { "B-D", "B-E", "D-G", "Root-A", "Root-B" },
                Connectors.Select(shp => shp.ConnectorFormat.BeginConnectedShape.TextFrame.Characters().Text + "-"
                    + shp.ConnectorFormat.EndConnectedShape.TextFrame.Characters().Text).OrderBy(s => s));
            foreach (Excel.Shape Connector in Connectors)
            {
                Assert.Equal(MsoConnectorType.msoConnectorElbow, Connector.ConnectorFormat.Type);
                // Every connector leaves its parent at site 3 and enters its child at site 1.
                Assert.Equal(new[] { 3, 1 }, new[] { Connector.ConnectorFormat.BeginConnectionSite, Connector.ConnectorFormat.EndConnectionSite });
                Assert.Equal(2, Connector.Line.Weight);
            }
        }

        /// <summary>
        /// Root over A (a leaf), P and Q; P over P1; Q over Q1, Q2 and Q3. P moves right of A with P1,
        /// and Q's children move as far, so that none of them lands on P1.
        /// </summary>
        [Fact]
        public void COrganization_moves_the_children_of_the_parents_after_a_moved_one_so_that_no_boxes_overlap()
        {
            Item Root = new Item("Root");
            Root.AddChild(new Item("A"));
            Root.AddChild(new Item("P")).AddChild(new Item("P1"));
            Item Q = Root.AddChild(new Item("Q"));
            Q.AddChild(new Item("Q1"));
            Q.AddChild(new Item("Q2"));
            Q.AddChild(new Item("Q3"));
            Excel.Application[] Before = Excel.Application.Running;

            new COrganization(Root).DrawToExcel();

            Excel.Application App = Excel.Application.Running.Except(Before).Single();
            // Boxes are grouped into rows by Top, so every box on one level must share the same
            // Top.
            var Rows = App.Workbooks[1].Worksheets[1].Shapes.Cast<Excel.Shape>().Where(shp => shp.ConnectorFormat == null).GroupBy(shp => shp.Top);
            foreach (var Row in Rows)
            {
                float[] Lefts = Row.Select(shp => shp.Left).OrderBy(Left => Left).ToArray();
                for (int i = 1; i < Lefts.Length; i++)
                    Assert.True(Lefts[i] - Lefts[i - 1] >= 80, "boxes at " + Lefts[i - 1] + " and " + Lefts[i] + " on row " + Row.Key);
            }
        }

        [Fact]
        public void CWord_GetAppAndDocument_opens_the_document_read_only_and_refuses_a_missing_file()
        {
            string FullPath = Path.Combine(ProgramRunner.NewFolder(), "문서.doc");
            File.WriteAllText(FullPath, "doc");
            Word.Application App;
            Word.Document Doc;

            // Opens the document through the name the test itself wrote, which also checks that a
            // non-ASCII path reaches Word unchanged.
            CWord.GetAppAndDocument(FullPath, out App, out Doc);

            Assert.True(App.Visible);
            Assert.Same(Doc, App.Documents[1]);
            Assert.Equal(FullPath, Doc.FullName);
            Assert.True(Doc.ReadOnly);

            string Missing = FullPath + ".none";
            // A missing file raises a plain Exception whose message quotes the path. App comes
            // back null, so no Word instance is handed out for it.
            Exception ex = Assert.Throws<Exception>(() => CWord.GetAppAndDocument(Missing, out App, out Doc));
            Assert.Equal("'" + Missing + "' 경로에 파일이 존재하지 않습니다.", ex.Message);
            Assert.Null(App);
        }

        [Fact]
        public void CWord_DrawAllTableBorder_gives_six_single_quarter_point_black_borders()
        {
            Word.Table Table = new Word.Table();

            CWord.DrawAllTableBorder(Table);

            // Every value of WdBorderType is checked, not only the outer edges.
            foreach (Word.WdBorderType Side in Enum.GetValues(typeof(Word.WdBorderType)))
            {
                Assert.Equal(Word.WdLineStyle.wdLineStyleSingle, Table.Borders[Side].LineStyle);
                Assert.Equal(Word.WdLineWidth.wdLineWidth025pt, Table.Borders[Side].LineWidth);
                Assert.Equal(Word.WdColor.wdColorBlack, Table.Borders[Side].Color);
            }
        }

        [Fact]
        public void CAccess_GetVersion_maps_the_version_and_falls_back_by_VBE()
        {
            Access.Application App = new Access.Application();

            // Version "12.0" maps directly to the 2007 value.
            App.Version = "12.0";
            Assert.Equal(OfficeVersion._12_2007, CAccess.GetVersion(App));

            App.Version = "15.0";
            // A version with no mapping of its own gives _09_2000 while VBE is set.
            Assert.Equal(OfficeVersion._09_2000, CAccess.GetVersion(App));

            // With VBE null, the same unmapped version falls back further to _08_97.
            App.VBE = null;
            Assert.Equal(OfficeVersion._08_97, CAccess.GetVersion(App));
        }

        [Fact]
        public void CAccess_QuitWithoutSaving_closes_the_database_and_quits()
        {
            string Mdb = Path.Combine(ProgramRunner.NewFolder(), "db.mdb");
            File.WriteAllText(Mdb, "");
            Access.Application App = new Access.Application();
            App.OpenCurrentDatabase(Mdb);

            CAccess.QuitWithoutSaving(App);

            // The database is closed (CurrentProject is null) and the application no longer
            // appears among the running instances.
            Assert.Null(App.CurrentProject);
            Assert.DoesNotContain(App, Access.Application.Running);
        }

        [Fact]
        public void COffice_GetOfficeVersionName_gives_the_description()
        {
            // The names come back in the declaration order of OfficeVersion, one per value.
            Assert.Equal(new[] { "97", "2000", "2002", "2003", "2007", "2010" },
                Enum.GetValues(typeof(OfficeVersion)).Cast<OfficeVersion>().Select(COffice.GetOfficeVersionName));
        }
    }
}
