// Stand-in for Excel's Shapes collection: the shapes drawn on a worksheet in drawing order, found
// by name.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shapes : IEnumerable
    {
        readonly List<Shape> _List = new List<Shape>();

        public Shape AddShape(MsoAutoShapeType Type, float Left, float Top, float Width, float Height)
        {
            return Add(new Shape(Type, null, Left, Top, Width, Height));
        }

        /// <summary>
        /// A connector from (BeginX, BeginY) to (EndX, EndY).
        /// </summary>
        public Shape AddConnector(MsoConnectorType Type, float BeginX, float BeginY, float EndX, float EndY)
        {
            return Add(new Shape(null, Type, Math.Min(BeginX, EndX), Math.Min(BeginY, EndY), Math.Abs(EndX - BeginX), Math.Abs(EndY - BeginY)));
        }

        Shape Add(Shape shp)
        {
            _List.Add(shp);
            shp.Name = "Shape " + _List.Count;
            return shp;
        }

        public Shape Item(object Index)
        {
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
