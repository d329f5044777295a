/*
 * Lays out a tree of captioned items as an organization chart and draws it on a new Excel
 * worksheet as boxes joined by elbow connectors. The tree is either given directly or built from a
 * DataTable by parent codes. Either way, SetInfo stores the root, flattens the tree into FlatItems
 * in pre-order, and then computes every item's position from the bottom level up. DrawToExcel
 * relies on that layout: ShowBox draws one shape per flat item and records its shape name in
 * Item.Tag, and ShowConnector then reads those names to join each parent to its children.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Microsoft.Office.Core;

namespace MsOfficeUtil
{
    public class COrganization
    {
        /// <summary>
        /// Layout sizes are passed to Excel's AddShape as points. Each level is ItemHeight plus
        /// MarginVertical, so 45 points, below the one above it.
        /// </summary>
        const int MarginHorizontal = 10;
        const int MarginVertical = 15;
        const int ItemWidth = 70;
        const int ItemHeight = 30;
        const string FontName = "굴림";
        const int FontSize = 11;

        public Item Root;
        /// <summary>
        /// Holds every item in pre-order, so within one level the items appear in left-to-right
        /// sibling order; SetLeftTop depends on that order.
        /// </summary>
        Items FlatItems = new Items();
        private string CodeFieldName = "";
        private string ParentCodeFieldName = "";
        private string TextFieldName = "";

        public COrganization(Item Root)
        {
            SetInfo(Root);
        }

        public COrganization(DataTable dt, string CodeFieldName,
            string ParentCodeFieldName, string TextFieldName)
        {
            this.CodeFieldName = CodeFieldName;
            this.ParentCodeFieldName = ParentCodeFieldName;
            this.TextFieldName = TextFieldName;

            // Only the first row whose parent code is '0' becomes the root. An empty result makes
            // dr[0] throw, and any other rows with parent '0' are left out of the tree.
            DataRow[] dr = dt.Select(ParentCodeFieldName + " = '0'");
            DataRow TopRoot = dr[0];
            Item Root = new Item(TopRoot[TextFieldName].ToString());

            SetItemByDataTable(dt, Root, TopRoot[CodeFieldName].ToString());
            SetInfo(Root);
        }

        private void SetInfo(Item Root)
        {
            this.Root = Root;
            SetFlatItems(Root);
            SetLeftTop();
        }

        /// <summary>
        /// Scans every row for each parent, so children keep table row order; each matching row's
        /// own code becomes the parent code for the level below it.
        /// </summary>
        private void SetItemByDataTable(DataTable dt, Item Root, string ParentCode)
        {
            foreach (DataRow dr in dt.Rows)
            {
                if (dr[ParentCodeFieldName].ToString() == ParentCode)
                {
                    Item TempItem = Root.AddChild(new Item(dr[TextFieldName].ToString()));
                    SetItemByDataTable(dt, TempItem, dr[CodeFieldName].ToString());
                }
            }
        }

        public void DrawToExcel()
        {
            // Missing.Value fills the optional COM arguments that are left at Excel's defaults.
            Object Nothing = Missing.Value;

            Microsoft.Office.Interop.Excel.Application app = new Microsoft.Office.Interop.Excel.Application();
            ((Microsoft.Office.Interop.Excel._Application)(app)).Visible = true;

            Microsoft.Office.Interop.Excel.Workbook wb = app.Workbooks.Add(Nothing);
            // Excel collections are 1-based, so this is the first sheet.
            Microsoft.Office.Interop.Excel.Worksheet sht = (Microsoft.Office.Interop.Excel.Worksheet)wb.Worksheets[1];

            // Boxes have to exist first, because connectors look shapes up by the names ShowBox
            // stores in Tag.
            ShowBox(sht);
            ShowConnector(sht);

        }

        private void ShowBox(Microsoft.Office.Interop.Excel.Worksheet sht)
        {
            Object Nothing = Missing.Value;

            for (int i = 0, i_max = FlatItems.Count; i < i_max; i++)
            {
                Item Item = FlatItems[i];
                Microsoft.Office.Interop.Excel.Shape shp =
                    sht.Shapes.AddShape(MsoAutoShapeType.msoShapeFlowchartAlternateProcess,
                        Item.Left, Item.Top, Item.Width, Item.Height);

                // The name "shp" plus the flat index is unique per item and lets ShowConnector
                // find this shape through Item.Tag.
                Item.Tag = "shp" + i.ToString();
                shp.Name = Item.Tag.ToString();

                // Calling Characters with both arguments missing covers the whole text frame.
                shp.TextFrame.Characters(Nothing, Nothing).Text = Item.Caption;
                shp.TextFrame.Characters(Nothing, Nothing).Font.Name = FontName;
                shp.TextFrame.Characters(Nothing, Nothing).Font.Size = FontSize;
                shp.TextFrame.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                shp.TextFrame.VerticalAlignment = XlVAlign.xlVAlignCenter;
            }
        }

        private void ShowConnector(Microsoft.Office.Interop.Excel.Worksheet sht)
        {
            for (int i = 0, i_max = FlatItems.Count; i < i_max; i++)
            {
                Item Item = FlatItems[i];
                for (int j = 0, j_max = Item.ChildCount; j < j_max; j++)
                {
                    Item Child = Item.GetChild(j);
                    string strObjName1 = Item.Tag.ToString();
                    string strObjName2 = Child.Tag.ToString();
                    ConnectTwoShapes(sht, sht.Shapes.Item(strObjName1), sht.Shapes.Item(strObjName2));
                }
            }
        }

        private void ConnectTwoShapes(Microsoft.Office.Interop.Excel.Worksheet sht,
            Microsoft.Office.Interop.Excel.Shape shpParent, Microsoft.Office.Interop.Excel.Shape shpChild)
        {
            // BeginConnect and EndConnect below attach the ends to connection site 3 on the parent
            // and site 1 on the child, so the zero coordinates only create the connector.
            Microsoft.Office.Interop.Excel.Shape shpConnector = sht.Shapes.AddConnector(
                    MsoConnectorType.msoConnectorElbow, 0, 0, 0, 0);

            shpConnector.Line.Weight = 2;
            shpConnector.ConnectorFormat.BeginConnect(shpParent, 3);
            shpConnector.ConnectorFormat.EndConnect(shpChild, 1);
        }

        /// <summary>
        /// Places levels from the deepest up, so each parent is placed after its children and can
        /// be centered over them. Within a level, a leaf goes right after the previous item, with
        /// the first at 0. A parent is centered between its first and last child; if that would
        /// overlap the previous item, it is pushed right together with its whole subtree.
        /// </summary>
        private void SetLeftTop()
        {
            for (int i = FlatItems.DeepestLevel, i_min = 0; i >= i_min; i--) //최하위 Level 에서 부터 왼쪽 위치 설정
            {
                Items FilteredItems = FlatItems.FilterByLevel(i);
                int NewLeft = 0;
                // Starting at -80 makes the first LimitLeft -80 + 70 + 10 = 0, so for the first
                // item on a level only a negative centered position gets pushed, up to 0.
                int Left = -80;
                // How far the subtrees of the parents before on this level have moved right.
                int OffsetBefore = 0;

                for (int j = 0, j_max = FilteredItems.Count; j < j_max; j++)
                {
                    Item Item = FilteredItems[j];
                    Item.Width = COrganization.ItemWidth;
                    Item.Height = COrganization.ItemHeight;

                    if (Item.ChildCount > 0) // 하위 항목이 있는 경우 하위 항목의 중간에 배치
                    {
                        // Its children were placed beside those of the parents before it, so they
                        // move as far as those did.
                        OffsetChildLeft(Item, OffsetBefore);
                        int ChildLeft = Item.GetChild(0).Left;
                        int ChildRight = Item.GetChild(Item.ChildCount - 1).Left + ItemWidth;
                        int ChildrenWidth = ChildRight - ChildLeft;

                        // Example: children at 0 and 80 give ChildRight 150 and ChildrenWidth 150,
                        // so NewLeft = 0 + (150 - 70) / 2 = 40.
                        NewLeft = ChildLeft + (ChildrenWidth - ItemWidth) / 2;

                        int LimitLeft = Left + ItemWidth + MarginHorizontal;
                        int Offset = 0;
                        if (NewLeft < LimitLeft) //이전 항목과 겹치는 경우 하위 항목을 이동
                        {
                            // Example: with the previous item at 100, LimitLeft is 180; a centered
                            // 40 becomes 180, and the subtree moves by 140, which later parents on
                            // this level also apply to their children.
                            Offset = LimitLeft - NewLeft;
                            NewLeft = LimitLeft;
                            OffsetChildLeft(Item, Offset);
                            OffsetBefore += Offset;
                        }
                    }
                    else // 하위 항목이 없는 경우 이전 항목 우측에 배치
                    {
                        // Uses the previous item's final Left, after any push applied to it.
                        NewLeft = (j == 0 ? 0 : FilteredItems[j - 1].Left + ItemWidth + MarginHorizontal);
                    }

                    Item.Left = NewLeft;
                    // Top depends only on level; for example, level 2 sits at 90.
                    Item.Top = (ItemHeight + MarginVertical) * i;
                    Left = NewLeft;
                }
            }
        }

        /// <summary>
        /// Shifts every descendant of itm by Offset, at all depths, but leaves itm itself
        /// unchanged.
        /// </summary>
        private void OffsetChildLeft(Item itm, int Offset)
        {
            for (int i = 0, i_max = itm.ChildCount; i < i_max; i++)
            {
                Item Item = itm.GetChild(i);
                Item.Left = Item.Left + Offset;

                if (Item.ChildCount > 0)
                {
                    OffsetChildLeft(Item, Offset);
                }
            }
        }



        /// <summary>
        /// Pre-order walk: the root is added only when its Level is 0, then each child is added
        /// before its own children.
        /// </summary>
        private void SetFlatItems(Item Root)
        {
            if (Root.Level == 0)
            {
                FlatItems.Add(Root);
            }

            for (int i = 0, i_max = Root.ChildCount; i < i_max; i++)
            {
                Item Item = Root.GetChild(i);
                FlatItems.Add(Item);

                if (Root.ChildCount > 0)
                {
                    SetFlatItems(Item);
                }
            }

        }

    }

    /// <summary>
    /// Keeps items in insertion order while also indexing them by Id: KeyIndex supplies the order
    /// and htItem the lookup.
    /// </summary>
    public class Items
    {
        Hashtable htItem = new Hashtable();
        List<string> KeyIndex = new List<string>();
        /// <summary>
        /// The largest Level added so far; it starts at 0 and never decreases.
        /// </summary>
        int mDeepestLevel;

        public Item this[int Index]
        {
            get
            {
                string Key = KeyIndex[Index];
                return (Item)htItem[Key];
            }
        }

        public Item this[string Key]
        {
            // An unknown key returns null, as Hashtable does.
            get { return (Item)htItem[Key]; }
        }

        public int DeepestLevel
        {
            get { return mDeepestLevel; }
        }

        public int Count
        {
            get { return htItem.Count; }
        }

        public Item Add(Item Item)
        {
            // Hashtable.Add throws on a duplicate Id, so the same Item can be added only once per
            // collection.
            htItem.Add(Item.Id, Item);
            KeyIndex.Add(Item.Id);

            if (Item.Level > mDeepestLevel)
            {
                mDeepestLevel = Item.Level;
            }

            return Item;
        }

        /// <summary>
        /// Returns a new collection holding the same Item objects that are at that level, in this
        /// collection's order.
        /// </summary>
        public Items FilterByLevel(int Level)
        {
            Items FilteredItems = new Items();

            for (int i = 0, i_max = this.Count; i < i_max; i++)
            {
                if (this[i].Level == Level)
                {
                    FilteredItems.Add(this[i]);
                }
            }
            return FilteredItems;
        }

    }

    public class Item
    {
        public readonly string Id = "";
        public string Caption = "";
        List<Item> mChildren = new List<Item>();
        public Item Parent;
        public object Tag;
        /// <summary>
        /// Depth from the root, set by AddChild; an item never added as a child keeps 0.
        /// </summary>
        internal int Level;
        /// <summary>
        /// Filled in by COrganization.SetLeftTop and read by ShowBox.
        /// </summary>
        internal int Left;
        internal int Top;
        internal int Width;
        internal int Height;

        public Item(string Caption)
        {
            // A fresh GUID for each instance gives Items a unique key.
            Id = Guid.NewGuid().ToString();
            this.Caption = Caption;
        }

        public int ChildCount
        {
            get { return mChildren.Count; }
        }

        public Item GetChild(int Index)
        {
            return mChildren[Index];
        }

        public Item AddChild(Item Child)
        {
            // Only Child's own Level is set, so any children attached to Child beforehand keep
            // their old levels.
            Child.Level = this.Level + 1;
            mChildren.Add(Child);
            Child.Parent = this;
            return Child;
        }

    }
}
