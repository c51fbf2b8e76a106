/*
 * Holds one falling piece as a Windows Forms control: cell coordinates in block units, a pivot
 * point, a main and a fill color, and a cell drawing style. CreateShape builds a template piece
 * for each shape type. The public constructor and the ShapeType setter copy the template's points,
 * pivot and cell extent, while Clone uses the private constructor directly. The control paints
 * itself through PaintShape in its own coordinates, and DrawShape and EraseShape paint or restore
 * the same cells in the parent board's background image at the control's Location. The pixel Size
 * is kept at block size times the cell extent.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Design;

namespace FallingBlocks
{
	#region FallingBlocksShape Class

	[Serializable]
    public class FallingBlocksShape : PictureBox
	{
		/// <summary>
		/// Builds a new point on each read; the Square case passes it in place of a real pivot.
		/// </summary>
		internal static Point NoPivot { get { return new Point( -99, -99); } }
		/// <summary>
		/// Cell coordinates relative to the control's top-left; for example, cell (2,1) at block
		/// size 25 is drawn at pixel (50,25).
		/// </summary>
		private Point[] _points;
		private Point _pivot;

		/// <summary>
		/// Width and height of the piece in cells, taken from the bounding box of _points by
		/// recalculate_size.
		/// </summary>
		internal Size _shapesize;
		private FallingBlocksShapeType _shapetype;
        [Browsable(false)]
        public override Color BackColor
        {
            get 
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }		
        }
		#region FallingBlocksShape Properties

		[Category("FallingBlocks"), Description("Size of each block")]
		public int BlockSize
		{
			get { return _blocksize; }
			set
			{
                // When the direct parent is a FallingBlocksBoard, the board's block size replaces
                // the given value; otherwise the value is clamped, so 10 becomes 15 and 50 becomes
                // 40.
                if (((this.Parent!=null))&&(this.Parent.GetType().Equals(typeof(FallingBlocksBoard))))
                {
                    _blocksize = ((FallingBlocksBoard)this.Parent).FallingBlocksBlockSize;
                }
                else
                {

                    if (value < 15) value = 15;
                    if (value > 40) value = 40;

                    _blocksize = value;
                }
                // The extent is recomputed before resizing, so a 3x2 piece at block size 20
                // becomes 60x40 pixels.
                recalculate_size();
				this.Size = new Size(_blocksize * _shapesize.Width, _blocksize * _shapesize.Height );
				this.Refresh();
			}
		}
		
		[Category("FallingBlocks"), Description("Shape of the FallingBlocks piece")]
		public FallingBlocksShapeType ShapeType
		{
			get { return _shapetype; }
			set
			{
				_shapetype = value;
				// A throwaway template supplies the geometry for the new type; its color is not
				// copied, so the current colors stay.
				FallingBlocksShape fbc = FallingBlocksShape.CreateShape(_shapetype, _blocksize, _blockshape);
			
				_points = fbc._points;
				_pivot = fbc._pivot;
				_shapesize = fbc._shapesize;
				this.Size = new Size(_blocksize * _shapesize.Width, _blocksize * _shapesize.Height );
				this.Refresh();
			}
		}
		
		internal Color _color = Color.Black;
		internal Color _fillcolor = Color.Black;
		private int _blocksize = 25;
		internal CellShapeType _blockshape = CellShapeType.Square;
		[Category("FallingBlocks"), Description("Color of the cells")]
		public Color FallingBlocksColor
		{
			get { return _color; }
			set
			{
				// White is refused with a message, and the previous colors are kept.
				if (value.Equals(Color.White))
				{
					MessageBox.Show("Please use other color than White");
				}
				else
				{
					_color = value;

					int r, g, b;

					// ToArgb packs the channels as AARRGGBB, so each shift followed by a byte cast
					// isolates one channel.
					int icolor = _color.ToArgb();
					r = (byte) (icolor >> 16);
					g = (byte) (icolor >> 8);
					b = (byte) icolor;

					// The fill is the main color scaled to 80% per channel with alpha 200; for
					// example, (255,0,0) becomes (204,0,0) at alpha 200.
					r = (int) ( r * 0.8);
					g = (int) ( g * 0.8);
					b = (int) ( b * 0.8);

					_fillcolor = Color.FromArgb( 200, r, g, b );
					this.Refresh();
				}
			}
		}

		internal Size FallingBlocksShapeSize { get { return _shapesize; } }

		internal Color FallingBlocksFillColor { get { return _fillcolor; } }

		internal Point[] FallingBlocksPoints
		{
			get { return _points; }
			// Only repaints; _shapesize and Size are left as they were, so a caller that changes
			// the extent must resize separately.
			set { _points = value; this.Invalidate(); }
		}

		internal Point FallingBlocksPivot
		{
			get { return _pivot; }
			set { _pivot = value; }
		}
		#endregion

		#region FallingBlocksShapeConstructors
		
		public FallingBlocksShape()
		{
			this.Visible = false;

			Random rnd = new Random();
			// The type is picked at random, and the modulo maps into the enum's index range; with
			// 8 values, Next(1000) % 8 gives 0 to 7.
			FallingBlocksShapeType[] fbval = (FallingBlocksShapeType[])Enum.GetValues(typeof(FallingBlocksShapeType));
			int total  = fbval.GetLength(0);

			int next = rnd.Next(1000)%total;

			FallingBlocksShape fbc = FallingBlocksShape.CreateShape(fbval[next], _blocksize, _blockshape);
			_shapetype = fbval[next];

			_shapesize = fbc._shapesize;
			this.Size = new Size(_blocksize * _shapesize.Width, _blocksize * _shapesize.Height );

			// The color goes through the property setter so that _fillcolor is derived as well; no
			// template color is White, so the setter accepts it.
			this.FallingBlocksColor = fbc.FallingBlocksColor;

			_points = fbc._points;
			_pivot = fbc._pivot;
			this.BackColor = Color.Transparent;

			// Attaches the Resize handler that holds Size to the cell-derived value.
			InitializeComponent();
		}

		/// <summary>
		/// Used by CreateShape and Clone. It stores the points and pivot, sets the color through
		/// the property, and derives _shapesize. Size and _shapetype are left to the caller.
		/// </summary>
		private FallingBlocksShape( Point[] points, Point pivot, Color color, int _blocksize, CellShapeType _blockshape)
		{
			this.Visible = false;

			_points = points;
			_pivot = pivot;
			this.FallingBlocksColor = color;
			this._blocksize = _blocksize;
			this._blockshape = _blockshape;
			
			recalculate_size();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();
		}

		#endregion

		#region FallingBlocks Shape Methods

		internal FallingBlocksShape Clone()
		{
			// The clone receives this control's points array itself, so both share it until one
			// assigns a new array through FallingBlocksPoints.
			FallingBlocksShape aux = new FallingBlocksShape( this.FallingBlocksPoints, this.FallingBlocksPivot, this.FallingBlocksColor, _blocksize, _blockshape);
			aux.Location = this.Location;
			aux.Visible = this.Visible;
			return aux;
		}

		/// <summary>
		/// Each case fixes the cells, pivot and color for one type; IShape and SlashShape have
		/// three cells and the rest four. A value not matched by any case returns null.
		/// </summary>
		static internal FallingBlocksShape CreateShape(FallingBlocksShapeType st, int _blocksize, CellShapeType _blockshape)
		{
			FallingBlocksShape myshape = null;
			
			switch (st)
			{
				case FallingBlocksShapeType.IShape:
				{
					Point[] pts = new Point[3];

					pts[0] = new Point(0,0);
					pts[1] = new Point(1,0);
					pts[2] = new Point(2,0);

					myshape = new FallingBlocksShape(pts, new Point(1,0), Color.Lime, _blocksize, _blockshape);
				}
					break;
				case FallingBlocksShapeType.LLShape:
				{
					Point[] pts = new Point[4];

					pts[0] = new Point(0,0);
					pts[1] = new Point(0,1);
					pts[2] = new Point(1,1);
					pts[3] = new Point(2,1);
					myshape = new FallingBlocksShape(pts, new Point(1,1), Color.LightBlue, _blocksize, _blockshape);
				}
					break;
				case FallingBlocksShapeType.LShape:
				{
					Point[] pts = new Point[4];

					pts[0] = new Point(0,1);
					pts[1] = new Point(1,1);
					pts[2] = new Point(2,1);
					pts[3] = new Point(2,0);
					myshape = new FallingBlocksShape(pts, new Point(1,1), Color.Red, _blocksize, _blockshape);
				}
					break;
				case FallingBlocksShapeType.Square:
				{
					Point[] pts = new Point[4];

					pts[0] = new Point(0,0);
					pts[1] = new Point(0,1);
					pts[2] = new Point(1,1);
					pts[3] = new Point(1,0);
					myshape = new FallingBlocksShape(pts, NoPivot, Color.Blue, _blocksize, _blockshape);
				}
					break;
				case FallingBlocksShapeType.TShape:
				{
					Point[] pts = new Point[4];

					pts[0] = new Point(1,0);
					pts[1] = new Point(1,1);
					pts[2] = new Point(0,1);
					pts[3] = new Point(2,1);
                        
					myshape = new FallingBlocksShape(pts, new Point(1,1), Color.Gold, _blocksize, _blockshape);
				}
					break;
				case FallingBlocksShapeType.ZShape:
				{
					Point[] pts = new Point[4];

					pts[0] = new Point(0,0);
					pts[1] = new Point(1,0);
					pts[2] = new Point(1,1);
					pts[3] = new Point(2,1);
                        
					myshape = new FallingBlocksShape(pts, new Point(1,1), Color.Khaki, _blocksize, _blockshape);
				}
					break;
				case FallingBlocksShapeType.ZZShape:
				{
					Point[] pts = new Point[4];

					pts[0] = new Point(0,1);
					pts[1] = new Point(1,1);
					pts[2] = new Point(1,0);
					pts[3] = new Point(2,0);
                        
					myshape = new FallingBlocksShape(pts, new Point(1,1), Color.LightPink, _blocksize, _blockshape);
				}
					break;
				case FallingBlocksShapeType.SlashShape:
				{
					Point[] pts = new Point[3];

					pts[0] = new Point(0,0);
					pts[1] = new Point(1,1);
					pts[2] = new Point(2,2);
                        
					myshape = new FallingBlocksShape(pts, new Point(1,1), Color.Orange, _blocksize, _blockshape);
				}
					break;
			}

			// The private constructor does not set the type, so it is recorded here.
			if (myshape!=null)
				myshape._shapetype = st;

			return myshape;
		}

		/// <summary>
		/// Restores each cell's square of the board's background image from its stored image, at
		/// the same pixel position. For example, cell (1,0) at Location (100,50) with block size 25
		/// copies the 25x25 square at (125,50). The parent must be a FallingBlocksBoard, or the
		/// cast throws.
		/// </summary>
		internal void EraseShape(int _blocksize)
		{
			Image backgroundimage = ((FallingBlocksBoard)this.Parent).BackgroundImage;
			Image storedimage = ((FallingBlocksBoard)this.Parent).StoredImage;

			Graphics g = Graphics.FromImage(backgroundimage);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			foreach(Point pt in _points)
			{
				g.DrawImage(storedimage, pt.X * _blocksize  + this.Location.X,
					pt.Y * _blocksize + this.Location.Y,
					new Rectangle(new Point(pt.X * _blocksize + this.Location.X, pt.Y * _blocksize + this.Location.Y), new Size(_blocksize, _blocksize)),
					GraphicsUnit.Pixel);
			}
			g.Dispose();
		}

		/// <summary>
		/// Adds one cell outline to p with its origin at (sx + x*blocksize, sy + y*blocksize). The
		/// outline is centered by offset = (blocksize - cellsize)/2, so block 25 with cell 21 gives
		/// offset 2. A cell type not listed adds nothing.
		/// </summary>
		internal static void UpdatePath(ref System.Drawing.Drawing2D.GraphicsPath p, int sx, int sy, int x, int y, CellShapeType _cellshapetype, int _blocksize, int cellsize)
		{
			int offset = (_blocksize - cellsize) / 2;
			switch(_cellshapetype)
			{
				case CellShapeType.Ball:
					p.AddEllipse( x * _blocksize + sx + offset, y * _blocksize + sy + offset, cellsize -2, cellsize -2);
					break;
				case CellShapeType.Square:
					p.AddRectangle(new Rectangle(x * _blocksize + sx + offset, y * _blocksize + sy + offset, cellsize -2, cellsize -2));
					break;
				// Four points at the left, top, right and bottom midpoints of the cell, each
				// pulled in by one pixel.
				case CellShapeType.Diamond:
					p.AddPolygon( new PointF[] 
					{ new PointF( x * _blocksize + sx+1 + offset, y * _blocksize + sy + cellsize / 2f  + offset),
						 new PointF( x*_blocksize + sx + cellsize/2f +offset , y * _blocksize + sy + 1 + offset),
						 new PointF( x * _blocksize + sx + (cellsize - 1) + offset, y * _blocksize + sy + cellsize/2f +offset),
						 new PointF(x*_blocksize +sx + cellsize/2f +offset, y  * _blocksize + sy + (cellsize -1) + offset) });
					break;
				// The base runs along the cell's bottom edge, and the apex sits at the top center.
				case CellShapeType.Triangle:
					p.AddPolygon( new Point[]
					{ new Point( x * _blocksize + sx +1 + offset, y * _blocksize + sy + cellsize - 1 + offset),
						 new Point( x * _blocksize + sx +(cellsize-1) + offset, y * _blocksize + sy + (cellsize-1) + offset),
						 new Point( x * _blocksize + sx + cellsize/2 +offset, y * _blocksize + sy + 1 + offset) });
					break;
			}
		}

		/// <summary>
		/// For each cell, builds a path and a gradient brush running from _color at the center to
		/// _fillcolor at the edge, fills, draws a one-pixel outline, and disposes all three
		/// objects. Because the cell size passed equals the block size, the offset is zero.
		/// </summary>
		private void PaintShape( Point[] pts, int sx, int sy, Graphics g)
		{
			foreach (Point p in pts)
			{
				// create a graphics path
				System.Drawing.Drawing2D.GraphicsPath cellpath = new System.Drawing.Drawing2D.GraphicsPath();

				FallingBlocksShape.UpdatePath( ref cellpath, sx, sy, p.X, p.Y, _blockshape, _blocksize, _blocksize);

				// and use it to create a pathgradientbrush
				System.Drawing.Drawing2D.PathGradientBrush pgb = new System.Drawing.Drawing2D.PathGradientBrush( cellpath );
				pgb.CenterColor = _color;
				pgb.SurroundColors = new Color[] {_fillcolor};
				
				// use it to fill then outline the path
				g.FillPath(pgb,cellpath);
				System.Drawing.Pen pen = new System.Drawing.Pen(_fillcolor,1f);
				g.DrawPath(pen, cellpath);

				// clean up
				pen.Dispose();
				pgb.Dispose();
				cellpath.Dispose();
			}
		}

		/// <summary>
		/// Paints the cells into the board's background image at the control's Location, then
		/// refreshes the board so the change appears.
		/// </summary>
		internal void DrawShape(int _blocksize)
		{
			Image backgroundimage = ((FallingBlocksBoard)this.Parent).BackgroundImage;

			Graphics g = Graphics.FromImage(backgroundimage);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			
			PaintShape(_points, this.Location.X, this.Location.Y, g);

			g.Dispose();

			((FallingBlocksBoard)this.Parent).Refresh();
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Takes the bounding box of the points; for example, TShape spans x 0..2 and y 0..1,
		/// giving 3x2. It reads _points[0], so at least one point is required.
		/// </summary>
		private void recalculate_size()
		{
			int min_x = _points[0].X,max_x = min_x;
			int min_y = _points[0].Y, max_y = min_y;
		
			for ( int i = 0; i < _points.Length; i++ )
			{
				if( _points[i].X < min_x ) min_x = _points[i].X;
				if( _points[i].X > max_x ) max_x = _points[i].X;
				if( _points[i].Y < min_y ) min_y = _points[i].Y;
				if( _points[i].Y > max_y ) max_y = _points[i].Y;
			}

			_shapesize = new Size( max_x - min_x + 1, max_y - min_y + 1);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.Resize += new System.EventHandler(this.FallingBlocksShape_Resize);
		}

		/// <summary>
		/// Any outside resize is replaced by the size derived from the cells.
		/// </summary>
		private void FallingBlocksShape_Resize(object sender, System.EventArgs e)
		{
			this.Size = new Size(_blocksize * _shapesize.Width, 
				_blocksize * _shapesize.Height );
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				Graphics g = e.Graphics;
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				// Paints from origin (0,0) because the Graphics is in the control's own
				// coordinates; any exception is shown in a message box instead of propagating.
				this.PaintShape(_points, 0, 0, g);
			}
			catch (Exception x)
			{
				MessageBox.Show(x.ToString());
			}
			// Runs after the cells are drawn, so Paint event handlers draw on top of them.
			base.OnPaint (e);
		}
	}
	#endregion

}
