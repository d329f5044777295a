// Stand-in for Excel's Shapes collection: the shapes drawn on a worksheet in drawing order, found
// by name or by number from 1.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shapes : IEnumerable
    {
        readonly List<Shape> _List = new List<Shape>();

        public int Count
        {
            get { return _List.Count; }
        }

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
        {
            return Add(new Shape(Type, null, Left, Top, Width, Height));
        }

        /// <summary>
        /// A connector from (BeginX, BeginY) to (EndX, EndY); its ends move to the shapes it is connected to.
        /// </summary>
        public Shape AddConnector(MsoConnectorType Type, float BeginX, float BeginY, float EndX, float EndY)
        {
            Shape shp = new Shape(null, Type, 0, 0, 0, 0);
            shp.ConnectorFormat.Place(BeginX, BeginY, EndX, EndY);
            return Add(shp);
        }

        Shape Add(Shape shp)
        {
            _List.Add(shp);
            shp.Name = "Shape " + _List.Count;
            return shp;
        }

        public Shape Item(object Index)
        {
            if (!(Index is string))
                return _List[Convert.ToInt32(Index) - 1];

            Shape Found = _List.Find(shp => shp.Name == (string)Index);
            if (Found == null)
                throw new ArgumentException("The item with the specified name wasn't found.");

            return Found;
        }

        public IEnumerator GetEnumerator()
        {
            return _List.GetEnumerator();
        }
    }
}
