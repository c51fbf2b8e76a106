/*
 * Holds one grid cell's position, a main colour, a separate fill colour and an Avail flag, all
 * readable and writable through properties.
 */
using System.Drawing;

namespace FallingBlocks
{
    internal class Cell
    {
        private Point _point;
        private Color _color = Color.Black;
        /// <summary>
        /// The fill colour stays black until it is set, because the constructor sets only the point
        /// and the main colour.
        /// </summary>
        private Color _fillcolor = Color.Black;
        /// <summary>
        /// Every new cell starts with Avail true.
        /// </summary>
        private bool _avail = true;

        internal Cell(Point point, Color color)
        {
            _point = point;
            _color = color;
        }

        internal bool Avail
        {
            get { return _avail; }
            set { _avail = value; }
        }

        internal Point CellPoint
        {
            get { return _point; }
            set { _point = value; }
        }

        internal Color CellColor
        {
            get { return _color; }
            set { _color = value; }
        }

        internal Color CellFillColor
        {
            get { return _fillcolor; }
            set { _fillcolor = value; }
        }
    }
}
