/*
 * Hosts a falling-blocks puzzle as a Windows Forms panel. Settled blocks live in the _cells grid,
 * indexed [column, row], while the moving piece _ts is a child FallingBlocksShape control
 * positioned in pixels, and _preview holds the piece that comes next. Key presses reach the board
 * through the hidden textBox1. timer1 moves the piece one row per tick; in smooth mode it hands
 * off to timer2, which moves the piece one pixel per tick and returns control to timer1 at each
 * row boundary. When a piece can go no lower, TestRemoveShape pastes it into _cells, CheckLines
 * animates and removes full rows, and LaunchNextPiece promotes the preview; a new piece with no
 * room leads to game over on the next timer1 tick. Drawing uses three images, and DrawBoard
 * rebuilds _baseimage from the scaled clean background before copying it onto BackgroundImage and
 * painting the cells.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Particles;
using System.Collections.Generic;

namespace FallingBlocks
{
	/// <summary>
	/// Game board control for the falling blocks game.
	/// </summary>
	public class FallingBlocksBoard : System.Windows.Forms.Panel
	{
        #region Fields
        /// <summary>
        /// Grid of board cells indexed [column, row], sized from _size by initBoard. A cell whose
        /// Avail is false holds a settled block with its colours. RemoveRow moves entries down and
        /// renumbers their CellPoint, so CellPoint keeps matching the slot a cell sits in.
        /// </summary>
        private Cell[,] _cells;
        /// <summary>
        /// Board dimensions in cells, Width columns by Height rows. The row and column setters keep
        /// it in step with _rows and _cols, and every pixel size here is these counts times
        /// _blocksize.
        /// </summary>
        private Size _size;
        private int _score = 0;
        /// <summary>
        /// Edge length of one cell in pixels. Piece positions are pixel coordinates, so dividing by
        /// this value turns them into grid indices, as AboutToHitBottom, PasteShape and
        /// IsValidPosition do.
        /// </summary>
        private int _blocksize = 25;
        /// <summary>
        /// Drop delay in milliseconds. timer1 gets three halves of it when the property is set and
        /// two thirds of it after each tick; timer2's interval is also derived from it in the
        /// FallingBlocksDelay setter.
        /// </summary>
        private int _delay = 800;
        private Color _textcolor = Color.Yellow;
        /// <summary>
        /// Working background. DrawBoard rebuilds it from _cleanbase plus grid lines and score, and
        /// the row animations copy from it to erase the cells they have drawn over.
        /// </summary>
        private Image _baseimage = null;
        /// <summary>
        /// Scaled background with no grid or score, the starting point for each DrawBoard.
        /// </summary>
        private Image _cleanbase = null;
        /// <summary>
        /// The background as it was supplied, before scaling, kept so initBoard can rescale it
        /// whenever the grid or block size changes.
        /// </summary>
        private Image _unscaledbase = null;
        /// <summary>
        /// Game state flags. A running game has _gameactive true, EndGame and a piece that no
        /// longer fits set _gameover, and _gamepaused only changes while a game is active and
        /// decides whether DrawBoard adds the pause caption.
        /// </summary>
        private bool _gameover = false;
        private bool _gamepaused = false;
        private bool _gameactive = false;
        /// <summary>
        /// Set by OnCreateControl; until then initBoard only rebuilds the grid and the control
        /// size.
        /// </summary>
        private bool _created = false;
        /// <summary>
        /// True until the first initBoard after creation, which then picks a fresh preview shape
        /// instead of rebuilding _preview from the preview control.
        /// </summary>
        private bool _justloaded = true;
        /// <summary>
        /// When set, initBoard scatters obstacle shapes onto the freshly cleared grid.
        /// </summary>
        private bool _tocreateobstacles=false;
        /// <summary>
        /// How many obstacle shapes CreateObstacles places. CheckLines raises it by one each time
        /// all obstacle cells are cleared, and it returns to 1 on game over or when
        /// ToCreateObstacles is set.
        /// </summary>
        private int _obstaclenum = 1;
        /// <summary>
        /// True until the first StartGame, which loads the sound players once; later starts fade
        /// out the blocks left from the previous game.
        /// </summary>
        private bool _firstrun = true;
        /// <summary>
        /// In smooth mode timer2 moves the piece one pixel per tick instead of timer1 moving it one
        /// row.
        /// </summary>
        private bool _smoothanimation = false;
        private bool _showgrid = false;
        private bool _playsound= false;
        /// <summary>
        /// Key bindings. textBox1_KeyDown compares the name of each binding with the name of the
        /// pressed key's code, so a binding matches only a key code with the same name.
        /// </summary>
        private FallingBlocksKeys _leftkey = FallingBlocksKeys.Left;
        private FallingBlocksKeys _rightkey = FallingBlocksKeys.Right;
        private FallingBlocksKeys _downkey = FallingBlocksKeys.Down;
        private FallingBlocksKeys _rotatekey = FallingBlocksKeys.Up;
        private FallingBlocksKeys _pausekey = FallingBlocksKeys.Space;
        private FallingBlocksKeys _endkey = FallingBlocksKeys.E;
        private FallingBlocksKeys _startkey = FallingBlocksKeys.S;
        /// <summary>
        /// Outline used for every cell and shape, passed to FallingBlocksShape.UpdatePath and
        /// CreateShape.
        /// </summary>
        private CellShapeType _cellshape = CellShapeType.Square;
        /// <summary>
        /// Row removal effect used by CheckLines; with Random a different concrete effect is picked
        /// for each removed row.
        /// </summary>
        private RowRemovalAnimationType _rowremovalanimation = RowRemovalAnimationType.SlideOff;
        /// <summary>
        /// FallingBlocksShape children found by OnCreateControl. When it is not empty, NewShape
        /// picks new pieces from these templates instead of from all shape types.
        /// </summary>
        ArrayList arrShape = new ArrayList();
        /// <summary>
        /// Optional control outside the board that shows the next piece; it receives the shape type
        /// and colour of _preview.
        /// </summary>
        private FallingBlocksShape _previewcontrol = null;
        /// <summary>
        /// One entry per AnimationType, built on the first StartGame and searched by
        /// GetSoundPlayer.
        /// </summary>
        List<FallingBlocksSoundPlayer> _sndplayers = new List<FallingBlocksSoundPlayer>();
        #endregion
        #region Ctor
        /// <summary>
        /// Default board: 8 columns by 18 rows with 25-pixel cells.
        /// </summary>
        public FallingBlocksBoard() : this(new Size(8,18),25)
		{
		}

        /// <summary>
        /// InitializeComponent must run before initBoard and the property setters, because it
        /// creates the timers and textBox1 they use. _created is still false here, so initBoard
        /// only allocates the grid and sizes the control.
        /// </summary>
        public FallingBlocksBoard(Size size,int blocksize) 
		{
            // The board paints itself with double buffering, so the frequent Refresh calls during
            // animations show whole frames.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor |  ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer,true);
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            _size = size;
            _blocksize = blocksize;
            // _rows and _cols mirror _size so the row and column properties can report them.
            _rows = _size.Height;
            _cols = _size.Width;
            this.BorderStyle = BorderStyle.FixedSingle;
            initBoard();
		}
        #endregion
        #region Properties
        /// <summary>
        /// Score property
        /// </summary>
        [Browsable(false)]
        public int Score
        {
            get
            {
                return _score;
            }
            set
            {
                // Changing the score does not redraw; the new value appears at the next DrawBoard.
                _score = value;
            }
        }
        /// <summary>
        /// Start Key : FallingBlocksKeys
        /// </summary>
        [Category("FallingBlocks Keys"), Description("Keyboard key to start game")]
        public FallingBlocksKeys StartKey
        {
            get
            {
                return _startkey;
            }
            
            set
            {
                _startkey = value;
            }
        }

        /// <summary>
        /// End Key : FallingBlocksKeys
        /// </summary>
        [Category("FallingBlocks Keys"), Description("Keyboard key to end game")]
        public FallingBlocksKeys EndKey
        {
            get
            {
                return _endkey;
            }

            set
            {
                _endkey = value;
            }
        }

        /// <summary>
        /// Pause Key : FallingBlocksKeys
        /// </summary>
        [Category("FallingBlocks Keys"), Description("Keyboard key to toggle pausing game")]
        public FallingBlocksKeys PauseKey
        {
            get
            {
                return _pausekey;
            }

            set
            {
                _pausekey = value;
            }
        }
        /// <summary>
        /// Left Key : FallingBlocksKeys
        /// </summary>
        [Category("FallingBlocks Keys"), Description("Keyboard key to move piece to left")]
        public FallingBlocksKeys LeftKey
        {
            get
            {
                return _leftkey;
            }

            set
            {
                _leftkey = value;
            }
        }

        /// <summary>
        /// Right Key : FallingBlocksKeys
        /// </summary>
        [Category("FallingBlocks Keys"), Description("Keyboard key to move piece to right")]
        public FallingBlocksKeys RightKey
        {
            get
            {
                return _rightkey;
            }

            set
            {
                _rightkey = value;
            }
        }
        /// <summary>
        /// Rotate Key : FallingBlocksKeys
        /// </summary>
        [Category("FallingBlocks Keys"), Description("Keyboard key to rotate piece")]
        public FallingBlocksKeys RotateKey
        {
            get
            {
                return _rotatekey;
            }

            set
            {
                _rotatekey = value;
            }
        }
        /// <summary>
        /// Down Key : FallingBlocksKeys
        /// </summary>
        [Category("FallingBlocks Keys"), Description("Keyboard key to move piece down fast")]
        public FallingBlocksKeys DownKey
        {
            get
            {
                return _downkey;
            }

            set
            {
                _downkey = value;
            }
        }
        /// <summary>
        /// RowRemovalAnimation : RowRemovalAnimationType
        /// </summary>
        [Category("FallingBlocks"), Description("Row removal animation")]
        public RowRemovalAnimationType RowRemovalAnimation
        {
            get
            {
                return _rowremovalanimation;
            }

            set
            {
                // Read by CheckLines each time rows are removed, so a change applies from the next
                // full row.
                _rowremovalanimation = value;
            }
        }
        /// <summary>
        /// Play sound on this boardcontrol
        /// </summary>
        [Category("FallingBlocks"), Description("Sound On")]
        public bool SoundOn
        {
            get
            {
                return _playsound;
            }
            set
            {
                // Checked before each sound. A sound whose file was missing at the first StartGame
                // stays silent even when this is on.
                _playsound = value;
            }
        }

        /// <summary>
        /// Smooth current piece animation
        /// </summary>
        [Category("FallingBlocks"), Description("Use smooth animation")]
        public bool SmoothAnimation
        {
            get
            {
                return _smoothanimation;
            }
            set
            {
                // Read at timer ticks and in the FallingBlocksDelay setter; timer1's current
                // interval is not changed here.
                _smoothanimation = value;
            }
        }
        /// <summary>
        /// Shape of each cell on the board
        /// </summary>
        [Category("FallingBlocks"), Description("Shape of cell")]
        public CellShapeType CellShape
        {
            get
            {
                return _cellshape;
            }

            set
            {
                // Pushes the new cell shape to the preview control and to every child
                // FallingBlocksShape, including the falling piece. The settled cells are repainted
                // only when a game is running, paused or over, since at other times there is
                // nothing on the board to redraw.
                _cellshape = value;
                if (_previewcontrol != null)
                {
                    _previewcontrol._blockshape = _cellshape;
                    _previewcontrol.Refresh();
                }
                foreach (Control d in this.Controls)
                {
                    // Matches the exact type only, so a subclass of FallingBlocksShape is not
                    // updated.
                    if (d.GetType().Equals(typeof(FallingBlocksShape)))
                    {
                        ((FallingBlocksShape)d)._blockshape = _cellshape;
                        ((FallingBlocksShape)d).Refresh();
                    }
                }
                if (_gameactive || _gameover || _gamepaused) DrawBoard();
            }
        }
        /// <summary>
        /// Intialize when game starts as obstacles
        /// </summary>
        [Category("FallingBlocks"), Description("Create obstacles on the board?")]
        public bool ToCreateObstacles
        {
            get
            {
                return _tocreateobstacles;
            }

            set
            {
                // Setting this does not touch the current board; obstacles appear at the next
                // initBoard, which StartGame calls. The obstacle count restarts at one.
                _tocreateobstacles = value;
                _obstaclenum = 1;
            }
        }
        /// <summary>
        /// Show gridlines
        /// </summary>
        [Category("FallingBlocks"), Description("Show Grid Lines?")]
        public bool GridLines
        {
            get
            {
                return _showgrid;
            }

            set
            {
                // Redraws at once only after creation and during a game; otherwise the grid shows
                // at the next DrawBoard.
                _showgrid = value;
                if (_created && _gameactive)
                {
                    DrawBoard();
                }
            }
        }
        /// <summary>
        /// Back Color
        /// </summary>
        [Category("FallingBlocks"), Description("Back Color of Board")]
        public override Color BackColor
        {
            get
            {
                return (base.BackColor);
            }

            set
            {
                // Replaces the background with a solid board-sized bitmap in the new colour and
                // resets all three working images from it, so any background image set earlier is
                // dropped. Unlike the BackgroundImage setter it does not call initBoard, so the
                // settled blocks are kept.
                base.BackColor = value;
                base.BackgroundImage = new Bitmap(_size.Width * _blocksize, _size.Height * _blocksize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(base.BackgroundImage);
                SolidBrush brush = new SolidBrush(this.BackColor);
                g.FillRectangle(brush
                        , 0, 0, _size.Width * _blocksize, _size.Height * _blocksize);
                brush.Dispose();
                g.Dispose();
                _baseimage = (Image)base.BackgroundImage.Clone();
                _unscaledbase = (Image)_baseimage.Clone();
                _cleanbase = (Image)_baseimage.Clone();
            }
        }
        /// <summary>
        /// Falling Blocks Shape for previewing next piece
        /// </summary>
        [Category("FallingBlocks"), Description("To assign a FallingBlocks Shape for preview")]
        public FallingBlocksShape PreviewFallingBlocksShape
        {
            get
            {
                return _previewcontrol;
            }

            set
            {
                // The preview control takes the board's cell shape now; its shape type and colour
                // are set at the next change of preview.
                _previewcontrol = value;
                if (_previewcontrol != null)
                {
                    _previewcontrol._blockshape = _cellshape;
                    _previewcontrol.Refresh();
                }
            }
        }
        /// <summary>
        /// Background image:
        ///         If set,this stretch to fit to size of control,if not
        ///         any image is being set,the BackColor is used
        /// </summary>
        [Category("FallingBlocks"), Description("Background Image")]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }

            set
            {
                // _baseimage must hold the raw image before ResizeImage runs, because ResizeImage
                // reads its source from _baseimage and returns a new board-sized bitmap cropped to
                // the board's aspect ratio.
                if (value != null)
                {
                    _unscaledbase = (Image)value.Clone();
                    _baseimage = (Image)value.Clone();
                    _baseimage = ResizeImage();
                    _cleanbase = (Image)_baseimage.Clone();
                    base.BackgroundImage = (Image)_baseimage.Clone();
                }
                else
                {
                    // With no image, a solid BackColor bitmap of board size replaces it, as in the
                    // BackColor setter.
                    base.BackgroundImage = new Bitmap(_size.Width * _blocksize, _size.Height * _blocksize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    Graphics g = Graphics.FromImage(base.BackgroundImage);
                    SolidBrush brush = new SolidBrush(this.BackColor);
                    g.FillRectangle(brush
                        , 0, 0, _size.Width * _blocksize, _size.Height * _blocksize);
                    brush.Dispose();
                    g.Dispose();
                    _baseimage = (Image)base.BackgroundImage.Clone();
                    _unscaledbase = (Image)_baseimage.Clone();
                    _cleanbase = (Image)_baseimage.Clone();
                    
                }
                // initBoard clears the grid and, once the control is created, rescales from
                // _unscaledbase again.
                this.initBoard();
            }
        }
        /// <summary>
        /// Text Color
        /// </summary>
        [Category("FallingBlocks"), Description("Text Color(ms)")]
        public Color FallingBlocksTextColor
        {
            get
            {
                return _textcolor;
            }

            set
            {
                // Used by DrawBoard for the score and for the pause and game over captions.
                _textcolor = value;
            }
        }
        /// <summary>
        /// FallingBlocksDelay in milliseconds
        /// </summary>
        [Category("FallingBlocks"), Description("FallingBlocks Drop Delay(ms)")]
        public int FallingBlocksDelay
        {
            get
            {
                return _delay;
            }

            set
            {
                _delay = value;
                // The delay is clamped to between 100 and 1000. A value of 100 or less becomes
                // 100, and a value of 1000 or more becomes 1000.
                if (value <= 100)
                    _delay = 100;
                else if (value >= 1000)
                    _delay = 1000;
                // timer1 gets 1 ms in smooth mode and otherwise three halves of the delay, so 800
                // ms gives 1200 ms; timer1_Tick later replaces this with two thirds of the delay.
                if (_smoothanimation) timer1.Interval = 1;
                else
                    timer1.Interval = _delay * 3 / 2;
                // Integer arithmetic. 800 gives 800 / 200 = 4, times 10 = 40 ms per pixel step,
                // and 1000 gives 50 ms. Any delay under 200, including the clamped minimum of 100,
                // gives 0, which is raised to 1 ms.
                int i = _delay / 200*10;
                if (i <= 0)
                    i = 1;
                timer2.Interval = i;
            }
        }
        /// <summary>
        /// Number of rows
        /// </summary>
        [Category("FallingBlocks"), Description("FallingBlocks Rows")]
        public int FallingBlocksRows
        {
            get
            {
                return _rows;
            }

            set
            {
                
                // Values below 5 become 10 and values above 30 become 30, so 4 gives 10, 31 gives
                // 30 and 20 stays 20. initBoard then rebuilds the grid, which clears every settled
                // block.
                if (value < 5)
                    _rows = 10;
                else    
                    if (value > 30)
                        _rows = 30;
                    else
                        _rows = value;
                _size.Height = _rows;
                initBoard();
            }
        }
        /// <summary>
        /// Row and column counts reported by the properties; _size holds the same numbers.
        /// </summary>
        int _rows;
        int _cols;
        /// <summary>
        /// Number of columns
        /// </summary>
        [Category("FallingBlocks"), Description("FallingBlocks Columns")]
        public int FallingBlocksColumns
        {
            get
            {
                return _cols;
            }

            set
            {
                // Same limits as the row setter: below 5 becomes 10, above 30 becomes 30.
                if (value < 5)
                    _cols = 10;
                else
                    if (value > 30)
                    _cols = 30;
                else
                    _cols = value;
                
                _size.Width = _cols;
                initBoard();
            }
        }
        /// <summary>
        /// Size of single block
        /// </summary>
        [Category("FallingBlocks"), Description("FallingBlocks Block Size")]
        public int FallingBlocksBlockSize
        {
            get
            {
                return _blocksize;
            }

            set
            {
                
                // Clamped to 15 to 40 pixels and pushed to the preview control and to every child
                // shape. initBoard then resizes the control and rescales the background to the new
                // cell size.
                if (value < 15)
                    _blocksize = 15;
                else
                    if (value > 40)
                    _blocksize = 40;
                else
                    _blocksize = value;
                if (_previewcontrol != null)
                {
                    _previewcontrol.BlockSize = _blocksize;
                    _previewcontrol.Refresh();
                }
                foreach (Control d in this.Controls)
                {
                    if (d.GetType().Equals(typeof(FallingBlocksShape)))
                    {
                        ((FallingBlocksShape)d).BlockSize = _blocksize;
                        ((FallingBlocksShape)d).Refresh();
                    }
                }
                initBoard();
            }
        }
        #endregion
        #region Events
        [Category("FallingBlocksEvent"), Description("Game Over Event Handler")]
        public event System.EventHandler GameOver
        {
            // Handlers are stored in onGameOver and called by OnGameOver.
            add
            {
                onGameOver += value;
            }
            remove
            {
                onGameOver -= value;
            }
        }
        /// <summary>
        /// Raised from OnGameOver, which EndGame and timer1_Tick call when a game ends.
        /// </summary>
        private System.EventHandler onGameOver;

        #endregion
        #region Methods
        /// <summary>
        /// Every FallingBlocksShape added as a child takes the board's cell shape and block size
        /// here, including each falling piece added by StartGame, FallingBlocksRotate and
        /// LaunchNextPiece. A shape that NewShape created with a block size of 25 is brought to the
        /// board's size this way.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            
            if (e.Control.GetType().Equals(typeof(FallingBlocksShape)))
            {
                ((FallingBlocksShape)e.Control)._blockshape = _cellshape;
                ((FallingBlocksShape)e.Control).BlockSize = _blocksize;
                ((FallingBlocksShape)e.Control).Refresh();
            }
            base.OnControlAdded(e);
        }
        /// <summary>
        /// Create the control
        /// </summary>
        protected override void OnCreateControl()
        {
            // Collects the FallingBlocksShape children present at creation into arrShape, which
            // NewShape uses as templates.
            IEnumerator controls = Controls.GetEnumerator();
            arrShape.Clear();
            while (controls.MoveNext())
            {
                if (controls.Current.GetType().Equals(typeof(FallingBlocksShape)))
                {
                    arrShape.Add(controls.Current);
                }
            }
            // If no background was set by this point, a solid BackColor bitmap of board size is
            // made and copied into all three working images.
            if (_baseimage == null)
            {
                _baseimage = new Bitmap(_size.Width * _blocksize, _size.Height * _blocksize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(_baseimage);
                SolidBrush brush = new SolidBrush(BackColor);
                g.FillRectangle(brush
                        , 0, 0, _size.Width * _blocksize, _size.Height * _blocksize);
                brush.Dispose();
                g.Dispose();
                base.BackgroundImage = _baseimage.Clone() as Bitmap;
                _unscaledbase = (Image)_baseimage.Clone();
                _cleanbase = (Image)_baseimage.Clone();
            }
            // _created must be set before initBoard so that it places obstacles, rescales the
            // background and prepares the preview.
            _created = true;
            base.OnCreateControl();
            this.initBoard();
        }
        /// <summary>
        /// Set focus to this control so as to receive keyboard events
        /// </summary>
        public void FallingBlocksSetFocus()
        {
            // Keys are handled by textBox1's KeyDown, so the focus must be on that box for the
            // board to respond.
            this.textBox1.Focus();
        }
        /// <summary>
        /// Find appropriate SoundPlayer based on animationtype
        /// </summary>
        /// <param name="animationtype">AnimationType</param>
        /// <returns>null, if not found,matching SoundPlayer otherwise</returns>
        MciPlayer GetSoundPlayer(AnimationType animationtype)
        {
            // Returns the player of the first entry whose type matches. It returns null when there
            // is no entry, as before the first StartGame, or when that entry's sound file was
            // missing.
            MciPlayer player = null;
            foreach (FallingBlocksSoundPlayer sndplayer in _sndplayers)
            {
                if (sndplayer.Animationtype == animationtype)
                {
                    player = sndplayer.Player;
                    break;
                }
            }
            return player;
               
            
            
        }
        /// <summary>
        /// Start a new game by creating a new shape
        /// </summary>
        public void StartGame()
        {
            // The sound list is built once. For each AnimationType, a file named after it is
            // looked for in the application's startup directory; a missing file leaves that
            // entry's Player null.
            if (_firstrun)
            {
                //Initialize Soundplayers
                string path = System.Windows.Forms.Application.StartupPath;
                AnimationType[] animtypes = (AnimationType[])Enum.GetValues(typeof(AnimationType));
                for (int i = 0; i < animtypes.Length; i++)
                {
                    FallingBlocksSoundPlayer player = new FallingBlocksSoundPlayer();
                    switch (animtypes[i])
                    {
                        case AnimationType.Blink:
                            player.Animationtype = AnimationType.Blink;
                            if (File.Exists(path + "\\Blink.mp3"))
                                player.Player = new MciPlayer(path + "\\Blink.mp3", "Blink");
                            break;
                        case AnimationType.Explode:
                            player.Animationtype = AnimationType.Explode;
                            if (File.Exists(path + "\\Explode.mp3"))
                                player.Player = new MciPlayer(path + "\\Explode.mp3", "Explode");
                            break;
                        case AnimationType.FadeOut:
                            player.Animationtype = AnimationType.FadeOut;
                            if (File.Exists(path + "\\FadeOut.mp3"))
                                player.Player = new MciPlayer(path + "\\FadeOut.mp3", "FadeOut");
                            break;
                        case AnimationType.SinkIn:
                            player.Animationtype = AnimationType.SinkIn;
                            if(File.Exists(path+"\\SinkIn.mp3"))
                                player.Player = new MciPlayer(path + "\\SinkIn.mp3", "SinkIn");
                            break;
                        case AnimationType.SlideOff:
                            player.Animationtype = AnimationType.SlideOff;
                            if(File.Exists(path+"\\SlideOff.mp3"))
                                player.Player = new MciPlayer(path + "\\SlideOff.mp3", "SlideOff");
                            break;
                        case AnimationType.SuckIn:
                            player.Animationtype = AnimationType.SuckIn;
                            if(File.Exists(path+"\\SuckIn.mp3"))
                                player.Player = new MciPlayer(path + "\\SuckIn.mp3", "SuckIn");
                            break;
                        case AnimationType.Left:
                            player.Animationtype = AnimationType.Left;
                            if (File.Exists(path + "\\Left.wav"))
                                player.Player = new MciPlayer(path + "\\Left.wav", "Left");
                            break;
                        case AnimationType.Right:
                            player.Animationtype = AnimationType.Right;
                            if (File.Exists(path + "\\Right.wav"))
                                player.Player = new MciPlayer(path + "\\Right.wav", "Right");
                            break;
                        case AnimationType.Rotate:
                            player.Animationtype = AnimationType.Rotate;
                            if (File.Exists(path + "\\Rotate.wav"))
                                player.Player = new MciPlayer(path + "\\Rotate.wav", "Rotate");
                            break;
                        case AnimationType.FastDown:
                            player.Animationtype = AnimationType.FastDown;
                            if (File.Exists(path + "\\FastDown.wav"))
                                player.Player = new MciPlayer(path + "\\FastDown.wav", "FastDown");
                            break;
                        case AnimationType.EndGame:
                            player.Animationtype = AnimationType.EndGame;
                            if (File.Exists(path + "\\EndGame.mp3"))
                                player.Player = new MciPlayer(path + "\\EndGame.mp3", "EndGame");
                            break;
                        case AnimationType.Pause:
                            player.Animationtype = AnimationType.Pause;
                            if (File.Exists(path + "\\Pause.mp3"))
                                player.Player = new MciPlayer(path + "\\Pause.mp3", "Pause");
                            break;
                        case AnimationType.Error:
                            player.Animationtype = AnimationType.Error;
                            if (File.Exists(path + "\\Error.mp3"))
                                player.Player = new MciPlayer(path + "\\Error.mp3", "Error");
                            break;
                    }
                    _sndplayers.Add(player);
                }

            }
            // From the second game on, blocks left from the last game are faded out together (-1
            // means all rows) and shown for a second before the grid is cleared. _gameover is
            // cleared first so DrawBoard does not draw the game over caption over them.
            if (!_firstrun && this.GetNumCellsOccupied(-1) > 0)
            {
                _gameover = false;
                DrawBoard();
                this.Refresh();
                this.FadeOff(-1);
                Thread.Sleep(1000);
            }
            _firstrun = false;
            textBox1.Focus();
            // initBoard clears the grid and, after the first load with a preview control set,
            // rebuilds _preview from that control. That preview becomes the first piece, and a
            // fresh preview is picked after it.
            this.initBoard();
            _score = 0;
            if (_preview != null)
                _ts = _preview;
            else
                _ts = NewShape();
            _preview = GetNextPreviewShape();
            if (_previewcontrol != null)
            {
                _previewcontrol.Visible = true;
                _previewcontrol.ShapeType = _preview.ShapeType;
                _previewcontrol.FallingBlocksColor = _preview.FallingBlocksColor;
                _previewcontrol.Refresh();
            }
            _gameactive = true;
            _gameover = false;
            _gamepaused = false;
            // Adding the piece as a child marks it as the active piece; the movement methods, the
            // key handler and the timers check Controls.Contains(_ts).
            this.Controls.Add(_ts);
            DrawBoard();
            _ts.DrawShape(_blocksize);
            this.Refresh();
            // timer1 starts the drop, and its first tick comes after its current interval.
            timer1.Enabled = true;
        }
        /// <summary>
        /// End the current game
        /// </summary>
        public void EndGame()
        {
            // Timers stop first so no tick moves the piece while it is being settled.
            timer1.Enabled = false;
            timer2.Enabled = false;
            _gameover = true;
            _gameactive = false;
            _gamepaused = false;
            // DrawBoard runs before the piece is pasted, so the piece is drawn with the game over
            // caption. The piece then goes into the grid and leaves the child controls, and shows
            // as settled blocks on the next redraw.
            this.DrawBoard();
            if (_ts != null && this.Controls.Contains(_ts))
            {
                PasteShape(_ts);
                this.Controls.Remove(_ts);
            }
            OnGameOver(null);
        }
        /// <summary>
        /// Toggle pausing the game
        /// </summary>
        public void TogglePauseGame()
        {
            // The pause sound plays on every call, even with no game running; the pause state
            // itself only changes during a game.
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.Pause);
                if (player!=null)
                    player.PlayFromStart();
            }
            if (_gameactive)
            {
                _gamepaused = !_gamepaused;
                // In smooth mode only timer2 is switched, otherwise only timer1. DrawBoard then
                // adds or removes the pause caption.
                if (_smoothanimation) timer2.Enabled = !_gamepaused;
                else
                    timer1.Enabled = !_gamepaused;
                this.DrawBoard();
            }
        }

        /// <summary>
        /// Move current shape to moveleft, when paused does nothing
        /// </summary>
        public void FallingBlocksMoveLeft()
        {
            // Ignored unless a game runs unpaused and the piece is still a child. MoveLeft returns
            // the same shape when the move is blocked, so Left then stays as it was.
            if (!_gameactive || _gamepaused)
                return;
            if (_ts != null && this.Controls.Contains(_ts))
            {
                _ts.EraseShape(_blocksize);
                // Only Left is copied from the moved clone; the clone itself is not kept.
                _ts.Left = MoveLeft(_ts).Left;
                _ts.DrawShape(_blocksize);
            }
        }

        /// <summary>
        /// Move current shape to move right, when paused does not work
        /// </summary>
        public void FallingBlocksMoveRight()
        {
            if (!_gameactive || _gamepaused)
                return;
            if (_ts != null && this.Controls.Contains(_ts))
            {
                _ts.EraseShape(_blocksize);
                _ts.Left = MoveRight(_ts).Left;
                _ts.DrawShape(_blocksize);
            }
        }
        /// <summary>
        ///  Move shape to bottom which moves the current shape faster, 
        ///  when paused does nothing
        /// </summary>
        public void FallingBlocksLandDown()
        {
            if (!_gameactive || _gamepaused)
                return;
            // Both timers stop so no tick moves the piece while it drops to its landing position.
            // timer1 then restarts with two thirds of the delay, 533 ms for 800, and on that tick
            // TestRemoveShape finds the piece at the bottom and settles it.
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.FastDown);
                if (player != null)
                    player.PlayFromStart();
            }
            if (_ts != null && this.Controls.Contains(_ts))
            {
                this.timer1.Enabled = false;
                this.timer2.Enabled = false;
                _ts.EraseShape(_blocksize);
                _ts.Top = LandShape(_ts).Top;
                _ts.DrawShape(_blocksize);
                this.timer1.Interval = _delay * 2 / 3;
                this.timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Rotate the current shape, when paused does nothing
        /// </summary>
        public void FallingBlocksRotate()
        {
            if (!_gameactive || _gamepaused)
                return;
            if (_ts != null && this.Controls.Contains(_ts))
            {
                // Rotate returns a new clone when the rotation fits and the same shape otherwise.
                // Either way the old piece is removed and the result added, so OnControlAdded
                // applies the cell shape and block size to it.
                _ts.EraseShape(_blocksize);
                FallingBlocksShape ts = Rotate(_ts);
                this.Controls.Remove(_ts);
                _ts = ts;
                this.Controls.Add(_ts);
                _ts.DrawShape(_blocksize);
            }
        }
        /// <summary>
        /// Exposed for animation class
        /// </summary>
        internal Image StoredImage
        {
            get
            {
                // Each call returns a new copy, which the caller owns.
                return (Image)_baseimage.Clone();
            }
        }

        /// <summary>
        /// Called when game is over
        /// </summary>
        /// <param name="e">Event Args</param>
        protected virtual void OnGameOver(System.EventArgs e)
        {
            // Plays the end sound, resets the obstacle count to one for the next game and raises
            // GameOver with the given arguments, which both callers pass as null.
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.EndGame);
                if (player != null)
                    player.PlayFromStart();
            }
            _obstaclenum = 1;
            if (onGameOver != null)
                this.onGameOver(this, e);
        }

        /// <summary>
        /// Determines the number of occupied cells in a particular row;
        /// </summary>
        /// <param name="rowno">Row number to compute,-1 to compute all the rows</param>
        /// <returns>Number of cells occupied</returns>
        private int GetNumCellsOccupied(int rowno)
        {
            // With -1, cells on every row are counted.
            int retval = 0;
            // The whole grid is scanned even when a single row is asked for; cells on other rows
            // are skipped by the row test. A row holding 6 blocks out of 8 gives 6.
            for (int y = 0; y < _size.Height; y++)
            {
                for (int x = 0; x < _size.Width; x++)
                    if (!_cells[x, y].Avail)
                        if (rowno == -1 || rowno == y)
                        {
                            retval++;
                        }
            }
            return retval;
        }

        private int NumObstaclesCellsLeft()
        {
            // Counts occupied cells whose colour equals Color.White, the colour CreateObstacles
            // gives obstacle shapes. CheckLines takes zero as the sign that all obstacles are
            // cleared.
            int retval = 0;
            for (int y = 0; y < _size.Height; y++)
            {
                for (int x = 0; x < _size.Width; x++)
                    if (!_cells[x, y].Avail && _cells[x, y].CellColor == Color.White)
                        retval++;
            }
            return retval;
        }
        private void CreateObstacles()
        {
            // Places _obstaclenum random shapes straight into the grid as white settled blocks;
            // they are never children and never fall.
            Random rnd = new Random();
            int length = 0;
            int index = 0;
            int n = _obstaclenum;
            FallingBlocksShapeType[] shapes = (FallingBlocksShapeType[])Enum.GetValues(typeof(FallingBlocksShapeType));
            FallingBlocksShape fbs = null;
            for (int i = 0; i < n; i++)
            {
                length = shapes.GetLength(0);
                index = rnd.Next(1000) % length;
                fbs = FallingBlocksShape.CreateShape(shapes[index], _blocksize, this.CellShape);
                // Column from 1 to Width - 4, for example 1 to 4 on an 8-column board, the same
                // range NewShape uses for new pieces.
                int x = rnd.Next(1000) % (_size.Width - 4) + 1;
                // Keeps obstacles between row 8 and row height - 4. For example, with 18 rows y is
                // between 8 and 14, which keeps the top rows clear for new pieces. A board of 11
                // rows or fewer clears fewer top rows, so the range keeps at least one row.
                int top = Math.Min(7, _size.Height - 5);
                int y = rnd.Next(1000) % (_size.Height - top - 4) + 1 + top;
                // NumObstaclesCellsLeft counts this colour, so obstacles must stay Color.White for
                // the clearing bonus in CheckLines.
                fbs._color = Color.White;
                fbs._fillcolor = Color.FromArgb(200, 200, 200, 200);
                // Location and Size are set in pixels because PasteShape divides Location by
                // _blocksize to find the grid cells.
                fbs.Location = new Point(_blocksize * x, _blocksize * y);
                fbs.Size = new Size(fbs.FallingBlocksShapeSize.Width * _blocksize, fbs.FallingBlocksShapeSize.Height * _blocksize);
                PasteShape(fbs);
            }
        }
        /// <summary>
        /// Initialize the cell array with cell available to true
        /// </summary>
        private void initBoard()
        {
            // A new grid replaces the old one, so every settled block is lost; each cell starts
            // available, with black as its colour.
            _cells = new Cell[_size.Width, _size.Height];
            for (int i = 0; i < _size.Width; i++)
            {
                for (int j = 0; j < _size.Height; j++)
                    _cells[i, j] = new Cell(new Point(i, j), Color.Black);
            }
            // The control is one pixel wider and taller than the cells, so 8 by 18 cells of 25
            // pixels gives 201 by 451.
            this.Size = new Size(_size.Width * _blocksize + 1, _size.Height * _blocksize + 1);
            // Obstacles go onto the cleared grid only after creation, so a board still being built
            // stays empty.
            if (_created && _tocreateobstacles)
            {
                CreateObstacles();
            }
            // The scaled images are rebuilt from the unscaled original, so repeated size changes
            // never rescale an already scaled copy. _baseimage is set to that original first
            // because ResizeImage reads from _baseimage.
            if (_created && this._baseimage != null && _unscaledbase!=null)
            {
                _baseimage = (Image)_unscaledbase.Clone();
                _baseimage = ResizeImage();
                _cleanbase = (Image)_baseimage.Clone();
                base.BackgroundImage = _baseimage.Clone() as Image;
            }
            if (_created)
            {
                // After the first load, a preview control's shape type and colour decide the
                // preview: _preview is rebuilt from them with the current cell shape, keeping its
                // old Left.
                if (this.PreviewFallingBlocksShape != null && !_justloaded)
                {
                    int oldleft = 0;
                    if (_preview != null)
                    {
                         oldleft = _preview.Left;
                    }
                    _preview = FallingBlocksShape.CreateShape(_previewcontrol.ShapeType, _preview.BlockSize,this.CellShape);
                    _preview.FallingBlocksColor = _previewcontrol.FallingBlocksColor;
                    if (_preview != null)
                    {
                        _preview.Left = oldleft;
                    }
                }
                else
                {
                    // On the first load, or with no preview control, a new random preview is
                    // picked and shown.
                    _preview = GetNextPreviewShape();
                    if (_previewcontrol != null)
                    {
                        _previewcontrol.ShapeType = _preview.ShapeType;
                        _previewcontrol.FallingBlocksColor = _preview.FallingBlocksColor;
                        _previewcontrol.Refresh();
                    }
                }
                _justloaded = false;
                this.textBox1.Focus();
            }
        }
        /// <summary>
        /// Draw gridlines
        /// </summary>
        /// <param name="g1">Graphics</param>
        /// <param name="width">Width</param>
        /// <param name="height">Height</param>
        /// <param name="intervalx">Horizontal Interval</param>
        /// <param name="intervaly">Vertical Interval</param>
        private void DrawGridLines(Graphics g1, int width, int height, int intervalx, int intervaly)
        {
            // Draws dashed grey lines every interval pixels starting at 0. No line is drawn at the
            // far edges because the loops stop before width and height; a 200-pixel board gets x =
            // 0, 25, ..., 175.
            if (_showgrid)
            {
                float[] dashValues = { 1, 2, 1, 2 };
                Pen gridPen = new Pen(Color.Gray, 1);
                gridPen.DashPattern = dashValues;
                for (int x = 0; x < width; x = x + intervalx)
                    g1.DrawLine(gridPen, x, 0, x, height);
                for (int y = 0; y < height; y = y + intervaly)
                    g1.DrawLine(gridPen, 0, y, width, y);
                gridPen.Dispose();
            }
        }
        /// <summary>
        /// Check if the current position is valid
        /// </summary>
        /// <param name="ts">FallingBlocksShape</param>
        /// <returns>true, if cannot place,else false</returns>
        private bool CheckGameOver(FallingBlocksShape ts)
        {
            // True when the piece overlaps a settled cell or lies outside the grid; this is how a
            // new piece that LaunchNextPiece pasted for lack of room becomes game over.
            return !IsValidPosition(ts);
        }

        /// <summary>
        /// Move current shape to left by one column, if cannot move leftwards,
        /// do nothing
        /// </summary>
        /// <param name="ts">Shape to move</param>
        /// <returns>Original shape if cannot move, else shape moved left by one column</returns>
        private FallingBlocksShape MoveLeft(FallingBlocksShape ts)
        {
            // Works on a clone so the live piece is untouched when the move is invalid; the sound
            // plays only when the move succeeds.
            FallingBlocksShape temp = ts.Clone();
            temp.Left -= _blocksize;
            if (!IsValidPosition(temp)) 
                return ts;
            else
            {
                if (SoundOn)
                {
                    MciPlayer player = GetSoundPlayer(AnimationType.Left);
                    if (player != null)
                        player.PlayFromStart();
                }
            }
            return temp;
        }

        /// <summary>
        /// Move current shape to right, if cannot move rightwards,
        /// do nothing
        /// </summary>
        /// <param name="ts">Shape to move</param>
        /// <returns>Original shape if cannot move, else shape moved right by one column</returns>
        private FallingBlocksShape MoveRight(FallingBlocksShape ts)
        {
            // Same as MoveLeft, one column to the right.
            FallingBlocksShape temp = ts.Clone();
            temp.Left += _blocksize;
            if (!IsValidPosition(temp)) 
                return ts;
            else
            {
                if (SoundOn)
                {
                    MciPlayer player = GetSoundPlayer(AnimationType.Right);
                    if (player != null)
                        player.PlayFromStart();
                }
            }
            return temp;
        }
        /// <summary>
        /// Move, the shape down by 1 pixel used for smooth scrolling
        /// </summary>
        /// <param name="ts">Shape to move</param>
        /// <returns>Original shape if cannot move, else shape moved down by one pixel</returns>
        private FallingBlocksShape MoveDownByOne(FallingBlocksShape ts)
        {
            // Moves a clone one pixel for smooth mode. Because IsValidPosition rounds the row up,
            // the first pixel past a row boundary is tested against the next row.
            FallingBlocksShape temp = ts.Clone();
            temp.Top += 1;
            if (!IsValidPosition(temp))
                return ts;
            else
                return temp;
        }

        /// <summary>
        /// Move current shape to down by one row, if cannot move downwards,
        /// do nothing
        /// </summary>
        /// <param name="ts">Shape to move</param>
        /// <returns>Original shape if cannot move, else shape moved down by one row</returns>
        private FallingBlocksShape MoveDown(FallingBlocksShape ts)
        {
            // Moves a clone one full row; timer1_Tick copies only its Top.
            FallingBlocksShape temp = ts.Clone();
            temp.Top += _blocksize;
            if (!IsValidPosition(temp))
                return ts;
            else 
                return temp;
        }
        /// <summary>
        /// Move to shape to most bottom possible in a loop
        /// </summary>
        /// <param name="ts">Shape to move down</param>
        /// <returns>Shape moved to bottom</returns>
        private FallingBlocksShape LandShape(FallingBlocksShape ts)
        {
            // A shape that is not a child is not the active piece and is returned as it is.
            if (!this.Controls.Contains(ts))
                return ts;
            FallingBlocksShape temp = ts.Clone();
            // Steps a clone down until AboutToHitBottom is true, which rounds Top down to a row.
            // In smooth mode the loop stops at the first pixel of the landing row: a one-block
            // piece at Top 30 with 25-pixel cells and row 3 filled stops at Top 50, on row 2.
            while (!AboutToHitBottom(temp))
            {
                if (_smoothanimation) temp.Top += 1;
                else
                    temp.Top += _blocksize;
            }
            return temp;
        }

        /// <summary>
        /// Rotate current shape, no wall kicking is done
        /// </summary>
        /// <param name="ts">Shape to rotate</param>
        /// <returns>Rotated shape if can rotate, else the original shape</returns>
        private FallingBlocksShape Rotate(FallingBlocksShape ts)
        {
            // Shapes with no pivot do not rotate.
            if (ts.FallingBlocksPivot == FallingBlocksShape.NoPivot)
                return ts;
           
            // Each block turns a quarter turn about the pivot: offset (dx, dy) from the pivot
            // becomes (dy, -dx). For a bar with blocks (0,0), (1,0), (2,0) and pivot (1,0), the
            // offsets (-1,0), (0,0), (1,0) become the points (1,1), (1,0), (1,-1).
            Point[] pointsoffset = new Point[ts.FallingBlocksPoints.Length];
            
            for (int i = 0; i < ts.FallingBlocksPoints.Length; i++)
            {
                pointsoffset[i] = new Point(ts.FallingBlocksPoints[i].X - ts.FallingBlocksPivot.X,
                    ts.FallingBlocksPoints[i].Y - ts.FallingBlocksPivot.Y);
            }
            
            Point[] unclippedpoints = new Point[pointsoffset.Length];
            for (int i = 0; i < pointsoffset.Length; i++)
            {
                unclippedpoints[i] = new Point(pointsoffset[i].Y + ts.FallingBlocksPivot.X,
                    -pointsoffset[i].X + ts.FallingBlocksPivot.Y);
            }
            //clip
            int minx = unclippedpoints[0].X;
            // Bounding box of the turned points; in the bar example x spans 1 to 1 and y spans -1
            // to 1.
            int maxx = minx;
            int miny = unclippedpoints[0].Y;
            int maxy = miny;
            for (int i = 1; i < unclippedpoints.Length; i++)
            {
                if (unclippedpoints[i].X < minx)
                    minx = unclippedpoints[i].X;
                if (unclippedpoints[i].X > maxx)
                    maxx = unclippedpoints[i].X;
                if (unclippedpoints[i].Y < miny)
                    miny = unclippedpoints[i].Y;
                if (unclippedpoints[i].Y > maxy)
                    maxy = unclippedpoints[i].Y;
            }
            // The points are shifted so the smallest x and y are 0, and the location and pivot
            // move by the same amounts. In the bar example the shape becomes 1 by 3 cells and
            // moves one column right and one row up, with pivot (0,1) and points (0,2), (0,1),
            // (0,0).
            Size newsize = new Size((maxx - minx + 1) * _blocksize, (maxy - miny + 1) * _blocksize);
            Point newlocation = new Point(ts.Location.X + minx * _blocksize, ts.Location.Y + miny * _blocksize);
            Point newpivot = new Point(ts.FallingBlocksPivot.X - minx, ts.FallingBlocksPivot.Y - miny);
            for (int i = 0; i < unclippedpoints.Length; i++)
            {
                unclippedpoints[i].X = unclippedpoints[i].X - minx;
                unclippedpoints[i].Y = unclippedpoints[i].Y - miny;
            }
            //final adjustment
            FallingBlocksShape tsfinalvalue = ts.Clone();
            tsfinalvalue.FallingBlocksPivot = newpivot;
            tsfinalvalue.FallingBlocksPoints = unclippedpoints;
            tsfinalvalue.Location = newlocation;
            tsfinalvalue.Size = newsize;
            tsfinalvalue._shapesize = new Size(newsize.Width / _blocksize, newsize.Height / _blocksize);
            // No wall kick is tried. If the turned piece leaves the grid or overlaps a block, as
            // the bar on row 0 would by moving up a row, the unrotated piece is returned.
            if (this.IsValidPosition(tsfinalvalue))
            {
                if (SoundOn)
                {
                    MciPlayer player = GetSoundPlayer(AnimationType.Rotate);
                    if (player != null)
                        player.PlayFromStart();
                }
                return tsfinalvalue;
            }
            return ts;
        }

        /// <summary>
        /// Determines the row number to remove
        /// </summary>
        /// <returns>Row number lowest row to remove,-1 if not found</returns>
        private int CheckRow()
        {
            // Scans from the bottom row up and returns the first full row found, which is the
            // lowest one. It returns -1 when no row is full, including on an empty grid.
            int retval = -1;
            for (int y = _size.Height - 1; y >= 0; y--)
            {
                bool full = true;
                for (int x = 0; x < _size.Width; x++)
                {
                    if (_cells[x, y].Avail)
                    {
                        full = false;
                        break;
                    }
                }
                if (full)
                {
                    retval = y;
                    return retval;
                }
            }
            return retval;
        }
        /// <summary>
        /// Remove row,from top to rowno
        /// </summary>
        /// <param name="rowno">Row to remove</param>
        private void RemoveRow(int rowno)
        {
            
            // Each row from rowno up to row 1 takes the cells of the row above, with CellPoint
            // renumbered to the new row, and row 0 then gets fresh empty cells. With rowno 0 the
            // loop does not run and only row 0 is cleared.
            for (int y = rowno; y >= 1; y--)
            {
                for (int x = 0; x < _size.Width; x++)
                {
                    _cells[x, y] = _cells[x, y - 1];
                    _cells[x, y].CellPoint = new Point(x, y);
                }
            }
            for (int x = 0; x < _size.Width; x++)
                _cells[x, 0] = new Cell(new Point(x, 0), Color.Black);
        }
        /// <summary>
        /// Remove current shape if about to bottom and check for completed lines
        /// </summary>
        /// <param name="ts">Current Shape</param>
        /// <returns>True if removed and check lines, else false</returns>
        private bool TestRemoveShape(FallingBlocksShape ts)
        {

            // The order matters. The piece is pasted into the grid before CheckLines looks for
            // full rows, and it is removed from the children so it no longer counts as active.
            // LaunchNextPiece then makes the preview the new current piece.
            if (AboutToHitBottom(ts))
            {
                PasteShape(ts);
                this.Controls.Remove(ts);
                CheckLines(ts);
                LaunchNextPiece();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the rectangles and cell colors for the required row
        /// </summary>
        /// <param name="cells">Cells collection</param>
        /// <param name="rects">Rectangles collection</param>
        /// <param name="rowno">Row number to compute rectangles</param>
        internal void GetCellRects(ref Cell[] cells,ref Rectangle[] rects, int rowno)
        {
            // Fills both arrays in row-major order with each occupied cell of the row, or of all
            // rows for -1, and the pixel rectangle it covers; the arrays stay index-aligned.
            Rectangle rect;
            int count = 0;
            for (int y = 0; y < _size.Height; y++)
            {
                for (int x = 0; x < _size.Width; x++)
                {
                    Cell cell = _cells[x, y];

                    if (!cell.Avail)
                        if (rowno == -1 || rowno == y)
                        {
                            rect = new Rectangle(cell.CellPoint.X * _blocksize, cell.CellPoint.Y * _blocksize, _blocksize, _blocksize);
                            // The arrays must be sized to GetNumCellsOccupied for the same row, or
                            // the writes here run past the end.
                            rects[count] = rect;
                            cells[count] = cell;
                            count++;
                        }
                }
            }
           
        }
        /// <summary>
        /// Paint a row from an image
        /// </summary>
        /// <param name="g">Graphics to use</param>
        /// <param name="img">Image to use</param>
        /// <param name="rowno">row to paint</param>
        internal void PaintRowImage(Graphics g, Image img, int rowno)
        {
            // Copies one full-width row strip from img to the same place on g. Rows outside the
            // grid are ignored, which lets Explode pass the rows above and below the first or last
            // row.
            if (rowno >= _rows || rowno < 0)
                return;
            g.DrawImage(img, new Rectangle(new Point(0, rowno * _blocksize), new Size(_size.Width * _blocksize, _blocksize)),
                        new Rectangle(new Point(0, rowno * _blocksize), new Size(_size.Width * _blocksize, _blocksize)), GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Paint a rectangle from an image
        /// </summary>
        /// <param name="g">Graphics to use</param>
        /// <param name="img">Image to use</param>
        /// <param name="rects">Rectangle collection to copy</param>
        /// <param name="n">No of rects actually used</param>
        internal void PaintRectangles(Graphics g, Image img, Rectangle[] rects, int n)
        {
            for (int i = 0; i < n; i++)
            {
                // Restores each listed cell area from _baseimage, erasing whatever an animation
                // frame drew there.
                g.DrawImage(this._baseimage, rects[i], rects[i], GraphicsUnit.Pixel);
            }
           
        }
        /// <summary>
        /// Draw cells with a specific alpha and color delta
        /// </summary>
        /// <param name="g">Graphics to use</param>
        /// <param name="sx"> x offset</param>
        /// <param name="sy"> y offset</param>
        /// <param name="cells">Cells to draw</param>
        /// <param name="n">No of cells actually used</param>
        /// <param name="alpha">Alpha blending factor</param>
        /// <param name="delta">Color offset factor</param>
        internal void PaintCells(Graphics g, int sx, int sy, Cell[] cells, int n, int alpha, int delta)
        {
            // Draws each cell at its grid place, offset by sx and sy pixels, filled with a
            // gradient from CellColor at the centre to CellFillColor at the edge, both with the
            // given alpha.
            for (int i = 0; i < n; i++)
            {
                GraphicsPath gp = new GraphicsPath();
                Cell cell = cells[i];
                // delta changes the drawn size to _blocksize + delta, kept at 2 pixels or more:
                // with 25-pixel cells, a delta of -30 becomes -23 and draws 2 pixels.
                if (_blocksize + delta <= 2)
                    delta = 2 - _blocksize;
                FallingBlocksShape.UpdatePath(ref gp, sx, sy, cell.CellPoint.X, cell.CellPoint.Y, _cellshape, _blocksize, _blocksize + delta);
                PathGradientBrush pathgrad = new PathGradientBrush(gp);
                pathgrad.CenterColor = Color.FromArgb(alpha, cell.CellColor.R, cell.CellColor.G, cell.CellColor.B);
                pathgrad.SurroundColors = new Color[] { Color.FromArgb(alpha, cell.CellFillColor.R, cell.CellFillColor.G, cell.CellFillColor.B) };
                g.FillPath(pathgrad, gp);
                g.DrawPath(new Pen(Color.FromArgb(alpha, cell.CellFillColor.R, cell.CellFillColor.G, cell.CellFillColor.B), 1), gp);
                pathgrad.Dispose();
                gp.Dispose();
            }
        }
        /// <summary>
        /// Sink a row into the empty cells from a rolling shutter
        /// </summary>
        /// <param name="rowno">Row to Sink</param>
        /// <param name="speed">Speed factor of animation</param>
        private void SinkIn(int rowno, int speed)
        {
            // Returns at once for an empty row, so the arrays below always have at least one
            // element.
            int n = GetNumCellsOccupied(rowno);
            if (n <= 0)
                return;
            // Snapshot of the board before the animation. Each frame repaints the row below from
            // it, covering the cells as they move down so they seem to sink behind that row.
            Image img = this.BackgroundImage.Clone() as Image;
            Rectangle[] rects = new Rectangle[n];
            Cell[] cells = new Cell[n];
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            GetCellRects(ref  cells,ref  rects, rowno);
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.SinkIn);
                if (player != null)
                    player.PlayFromStart();
            }
            // With speed 1 this runs _blocksize frames, shifting the cells down one pixel per
            // frame. The thread sleeps 10 ms between frames, so the board handles no input until
            // the loop ends.
            for (int i = 0; i < _blocksize; i += speed)
            {
                PaintRowImage(g, this._baseimage, rowno);
                PaintCells(g, 0, i, cells, n,255,0);
                if (rowno < _size.Height - 1)
                    PaintRowImage(g, img, rowno + 1);
                this.Refresh();
                Thread.Sleep(10);
            }
            // The last frame leaves the row showing only the background, ready for RemoveRow.
            PaintRowImage(g, this._baseimage, rowno);
            if (rowno < _size.Height - 1)
                PaintRowImage(g, img, rowno + 1);
            this.Refresh();
            g.Dispose();
            img.Dispose();
        }
        /// <summary>
        /// Remove a row by sliding it to the left
        /// </summary>
        /// <param name="rowno">Row to remove</param>
        /// <param name="speed">Speed factor of animation</param>
        private void SlideOff(int rowno, int speed)
        {
            int n = GetNumCellsOccupied(rowno);
            if (n <= 0)
                return;
            Rectangle[] rects = new Rectangle[n];
            Cell[] cells = new Cell[n];
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.SlideOff);
                if (player != null)
                    player.PlayFromStart();
            }
            GetCellRects(ref cells,ref  rects, rowno);
            // Shifts the cells sideways by speed pixels per frame across the full board width;
            // with speed 5 on a 200-pixel board that is 40 frames.
            for (int i = 0; i < _size.Width * _blocksize; i+=speed)
            {
                PaintRowImage(g, this._baseimage, rowno);
                PaintCells(g, i, 0, cells, n, 255, 0);
                this.Refresh();
                Thread.Sleep(10);
            }
            PaintRowImage(g, this._baseimage, rowno);
            this.Refresh();
            g.Dispose();
        }
        /// <summary>
        /// Remove a  row by exploding it
        /// </summary>
        /// <param name="rowno">Row to remove</param>
        private void Explode(int rowno)
        {
            int n = GetNumCellsOccupied(rowno);
            if (n <= 0)
                return;
            Rectangle[] rects = new Rectangle[n];
            Cell[] cells = new Cell[n];
            // Snapshot used to restore the neighbouring rows each frame, wiping particles that
            // drift over them.
            Image img = this.BackgroundImage.Clone()as Image;
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            GetCellRects(ref cells,ref  rects, rowno);
            ParticlesSystem[] psystems = new ParticlesSystem[n];
            // One particle system per block, centred on the block and in the block's colour.
            for (int i = 0; i < n; i++)
            {
                psystems[i] = new PSExplosion(new Vector(rects[i].X + _blocksize / 2
                    ,rects[i].Y + _blocksize / 2, 100),cells[i].CellColor);
                
            }
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.Explode);
                if (player != null)
                    player.PlayFromStart();
            }
            // Twenty frames: erase the blocks, restore the rows above and below, then update each
            // particle system and draw those whose Update returns true.
            for (int k = 0; k < 20; k++)
            {
                PaintRectangles(g, this._baseimage, rects,n);
                PaintRowImage(g, img, rowno - 1);
                PaintRowImage(g, img, rowno + 1);
                for (int i = 0; i < n; i++)
                    if (psystems[i].Update())
                        psystems[i].Draw(g);
                this.Refresh();
                Thread.Sleep(10);
            }
            g.Dispose();
            img.Dispose();
        }

        /// <summary>
        /// Remove a  row by implosion
        /// </summary>
        /// <param name="rowno">Row to remove</param>
        private void SuckIn(int rowno)
        {
            int n = GetNumCellsOccupied(rowno);
            if (n <= 0)
                return;
            Rectangle[] rects = new Rectangle[n];
            Cell[] cells = new Cell[n];
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            GetCellRects(ref cells,ref  rects, rowno);
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.SuckIn);
                if (player != null)
                    player.PlayFromStart();
            }
            // Each frame redraws the blocks k pixels smaller, shrinking from full size down to 3
            // pixels; with 25-pixel cells that is 23 frames of 20 ms.
            for (int k = 0; k < _blocksize - 2; k++)
            {
                PaintRectangles(g, this._baseimage, rects, n);
                PaintCells(g, 0, 0, cells, n, 255, -1*k);
                this.Refresh();
                Thread.Sleep(20);
            }
            g.Dispose();
            
        }

        /// <summary>
        /// Remove a row with a fadeout animation
        /// </summary>
        /// <param name="rowno">Row to remove</param>
        private void FadeOff(int rowno)
        {
            int n = GetNumCellsOccupied(rowno);
            if (n <= 0)
                return;
            Rectangle[] rects = new Rectangle[n];
            Cell[] cells = new Cell[n];
            GetCellRects(ref cells,ref  rects, rowno);
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.FadeOut);
                if (player != null)
                    player.PlayFromStart();
            }
            // Alpha falls from 200 to 0 in steps of 5, giving 41 frames. Each frame erases the
            // blocks first, so the fainter copy is not drawn over the previous one.
            for (int alpha = 200; alpha >= 0; alpha -= 5)
            {
                PaintRectangles(g, this._baseimage, rects, n);
                PaintCells(g, 0, 0, cells, n, alpha, 0);
                this.Refresh();
                Thread.Sleep(10);
            }
            g.Dispose();
        }

        /// <summary>
        /// Remove a row by blinking animation
        /// </summary>
        /// <param name="row">Row to remove</param>
        private void BlinkRow(int row)
        {
            if (!(GetNumCellsOccupied(row) > 0))
                return;
            // Snapshot with the row visible. Three cycles swap the bare background row and this
            // snapshot, 100 ms each, and the row is left empty at the end.
            Image img = this.BackgroundImage.Clone() as Image;
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            if (SoundOn)
            {
                MciPlayer player = GetSoundPlayer(AnimationType.Blink);
                if (player != null)
                    player.PlayFromStart();
            }
            for (int i = 0; i < 3; i++)
            {
                PaintRowImage(g, this._baseimage, row);
                this.Refresh();
                Thread.Sleep(100);
                PaintRowImage(g, img, row);
                this.Refresh();
                Thread.Sleep(100);
            }
            PaintRowImage(g, this._baseimage, row);
            this.Refresh();
            g.Dispose();
            img.Dispose();
        }
        /// <summary>
        ///  Check for completed lines, does the appropriate drawing animations for removing the lines
        /// </summary>
        /// <param name="ts">Current Shape</param>
        private void CheckLines(FallingBlocksShape ts)
        {
            int index = -1;
            int count = 0;
            RowRemovalAnimationType animtype = _rowremovalanimation;
            // CheckRow is called again after every removal, because RemoveRow shifts the rows
            // above down and a shifted row may itself be full.
            while ((index = CheckRow()) >= 0)
            {
                switch (animtype)
                {
                    // Random picks any other effect, and continue reruns the loop so the same row
                    // is removed with that effect. animtype is reset after each row, so every row
                    // gets its own pick.
                    case RowRemovalAnimationType.Random:
                        RowRemovalAnimationType[] animtypes = (RowRemovalAnimationType[])Enum.GetValues(typeof(RowRemovalAnimationType));
                        Random rnd = new Random();
                        int index1 = rnd.Next(animtypes.Length);
                        while (animtypes[index1].Equals(RowRemovalAnimationType.Random))
                            index1 = rnd.Next(animtypes.Length);
                        animtype = animtypes[index1];
                        continue;
                    case RowRemovalAnimationType.Blink:
                        BlinkRow(index);
                        break;
                    case RowRemovalAnimationType.FadeOut:
                        FadeOff(index);
                        break;
                    case RowRemovalAnimationType.SinkIn:
                        SinkIn(index, 1);
                        break;
                    case RowRemovalAnimationType.SlideOff:
                        SlideOff(index, 5);
                        break;

                    case RowRemovalAnimationType.SuckIn:
                        SuckIn(index);
                        break;
                    case RowRemovalAnimationType.Explode:
                        Explode(index);
                        break;
                    default:
                         break;
                }
                animtype = _rowremovalanimation;
                RemoveRow(index);
                // Each removed row scores one point, and DrawBoard repaints the shifted grid so
                // the next row's animation starts from the current picture.
                _score++;
                DrawBoard();
                count++;
            }
            // With obstacle mode on and no white cell left, the score gains 10 times the obstacle
            // count: 10 for the first set, 20 for the second. A new board with one more obstacle
            // then starts, and initBoard clears every block still on the grid.
            if (_tocreateobstacles && NumObstaclesCellsLeft() == 0)
            {
                _score += 10 * _obstaclenum;
                _obstaclenum++;
                initBoard();
                this.DrawBoard();
            }
        }
        /// <summary>
        ///  Check if the current shape is about to hit the bottom and can pasted into the cells array
        /// </summary>
        /// <param name="ts"></param>
        /// <returns>True, if it is about to hit else false</returns>
        private bool AboutToHitBottom(FallingBlocksShape ts)
        {
            // Rounds the pixel position down to a cell and checks, for each block, the cell just
            // below it. It returns true when that cell is past the last row or occupied. Column
            // indices must already be inside the grid.
            int cx = ts.Location.X / _blocksize;
            int cy = ts.Location.Y / _blocksize;
            foreach (Point p in ts.FallingBlocksPoints)
            {
                if (p.Y + cy + 1 >= _size.Height)
                    return true;
                if (!_cells[p.X + cx, p.Y + cy + 1].Avail)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Paste the shape into the cells array with cell not available
        /// </summary>
        /// <param name="ts">Shape to paste</param>
        private void PasteShape(FallingBlocksShape ts)
        {
            // Rounds the pixel position down to a cell and marks each block's cell occupied with
            // the shape's colours; the blocks must lie inside the grid.
            int cx = ts.Location.X / _blocksize;
            int cy = ts.Location.Y / _blocksize;
            foreach (Point p in ts.FallingBlocksPoints)
            {
                _cells[p.X + cx, p.Y + cy].Avail = false;
                _cells[p.X + cx, p.Y + cy].CellColor = ts.FallingBlocksColor;
                _cells[p.X + cx, p.Y + cy].CellFillColor = ts.FallingBlocksFillColor;
            }
        }

        /// <summary>
        /// Check if the current shape is valid to place
        /// </summary>
        /// <param name="ts">Shape to check</param>
        /// <returns>True if valid place else false</returns>
        private bool IsValidPosition(FallingBlocksShape ts)
        {
            // Negative positions are rejected before dividing, because integer division rounds
            // toward zero: X = -10 with 25-pixel cells would give (-10 + 24) / 25 = 0 and pass as
            // column 0.
            if (ts.Location.X < 0 || ts.Location.Y < 0)
                return false;
            // Rounds up, so a piece partway between rows is tested against the lower row it is
            // entering: Top 30 with 25-pixel cells gives (30 + 24) / 25 = 2. This stops a
            // smooth-moving piece before it overlaps a block.
            int cx = (ts.Location.X + _blocksize - 1) / _blocksize;
            int cy = (ts.Location.Y + _blocksize - 1) / _blocksize;
            if (cx < 0 || cy < 0)
                return false;
            
            // Every block must be inside the grid and on an available cell.
            foreach (Point p in ts.FallingBlocksPoints)
            {
                if (p.X + cx >= _size.Width)
                    return false;
                if (p.X + cx < 0)
                    return false;
                if (p.Y + cy >= _size.Height)
                    return false;
                if (p.Y + cy < 0)
                    return false;
                if (!_cells[p.X + cx, p.Y + cy].Avail)
                    return false;
            }
            return true;
        }
        #endregion
        #region Initialize
        /// <summary>
        /// Drop timer. It moves the piece one row per tick, or in smooth mode settles it between
        /// pixel runs. timer1_Tick disables it on entry, and each path there decides whether it
        /// runs again.
        /// </summary>
        System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Smooth-mode timer that moves the piece one pixel per tick; its interval is set in
        /// InitializeComponent and in the FallingBlocksDelay setter.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        private IContainer components;
        /// <summary>
        /// Zero-width text box that takes the focus and the key presses for the board.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;

    	#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //timer1
            timer1.Tick += new System.EventHandler(this.timer1_Tick);
            //textBox1
            this.textBox1.Location = new System.Drawing.Point(100, 17);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(0, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            //timer2
            timer2.Interval = 1;
            timer2.Tick += new System.EventHandler(this.timer2_Tick);
           
            Controls.Add(textBox1);
            this.Click += new System.EventHandler(this.FallingBlocksBoard_Click);
            this.Resize += new System.EventHandler(this.FallingBlocksBoard_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
        #endregion
        #region Drawing
        /// <summary>
        ///  Resize the image to fit to form
        /// </summary>
        /// <returns>Resized Image</returns>
        private Image ResizeImage()
        {
            // The target is the grid size in pixels.
            int newwidth = _size.Width * _blocksize;
            int newheight = _size.Height * _blocksize;
            Bitmap bRet = new Bitmap(newwidth, newheight);
            int newresizedwidth = newwidth;
            int newresizedheight = newheight;
            Graphics g = Graphics.FromImage(bRet);
            Image img = null;
            float srcdestratio = 1, 
                srcorigratio = 1, 
                newratio = 1;
            int offsetx = 0, 
                offsety = 0;
            try
            {
                img = this._baseimage;
                newratio = (float)img.Width / (float)img.Height;
                srcdestratio = (float)newwidth / (float)newheight;
               // Crops the source to the board's aspect ratio around its centre, then stretches
               // the crop over the board. An 800 by 600 image on a 200 by 450 board takes the else
               // branch: scale 600 / 450 = 1.33, crop width 1.33 * 200 = 266, offset (800 - 266) /
               // 2 = 266, so the middle 266 by 600 strip is used.
               if (srcdestratio > newratio)
                {
                    // When the board's ratio is wider than the image's, the image keeps its full
                    // width and loses equal amounts from top and bottom.
                    srcorigratio = (float)img.Width / (float)newwidth;
                    newresizedheight = (int)(srcorigratio * newheight);
                    newresizedwidth = img.Width;
                    offsety = (int)((img.Height - (srcorigratio * newheight)) / 2);
                    offsetx = 0;
                }
                else
                {
                    srcorigratio = (float)img.Height / (float)newheight;
                    newresizedheight = img.Height;
                    newresizedwidth = (int)(srcorigratio * newwidth);
                    offsetx = (int)((img.Width - (srcorigratio * newwidth)) / 2);
                    offsety = 0;
                }
            }
            catch (Exception)
            {
            }

            // With no _baseimage, reading its width throws, the catch leaves img null, and a blank
            // bitmap of board size is returned.
            if (img!=null)
            {
                g.DrawImage(img, new Rectangle(0, 0, newwidth, newheight), new Rectangle(offsetx, offsety
                    , newresizedwidth, newresizedheight), GraphicsUnit.Pixel);
            }
            
            if (g != null)
                g.Dispose();
            return bRet;
        }

       
        /// <summary>
        /// Draw the Background
        /// </summary>
        private void DrawPicture()
        {
            // Fills the control area with BackColor and copies _baseimage over it at full size, so
            // BackgroundImage then shows the background with grid and score but no cells.
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.FillRectangle(new SolidBrush(this.BackColor)
                        , 0, 0, this.Width, this.Height);
           
            if (this._baseimage != null)
            {
                g.DrawImage(_baseimage, new Rectangle(0, 0, _baseimage.Width, _baseimage.Height),
                    new Rectangle(0, 0, _baseimage.Width, _baseimage.Height), GraphicsUnit.Pixel);
            }
            if (g != null)
                g.Dispose();
            
        }

        /// <summary>
        /// Redraw an area on the surface
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <param name="w">width</param>
        /// <param name="h">height</param>
        private void ReDrawArea(int x, int y, int w, int h)
        {
            // x and y are pixels but w and h count cells. The loops repaint each occupied cell in
            // that block of cells and skip indices outside the grid; timer2_Tick passes the
            // piece's location and shape size.
            int cellx = x / _blocksize;
            int celly = y / _blocksize;
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            for (int i = cellx; i < cellx + w; i++)
            {
                for (int j = celly; j < celly + h; j++)
                {
                    if (i < _size.Width && i >= 0)
                        if (j < _size.Height && j >= 0)
                        {
                            Cell c = _cells[i, j];
                            if (!c.Avail)
                            {
                                GraphicsPath gp = new GraphicsPath();

                                FallingBlocksShape.UpdatePath(ref gp, 0, 0, c.CellPoint.X, c.CellPoint.Y, _cellshape, _blocksize, _blocksize);
                                PathGradientBrush pathgrad = new PathGradientBrush(gp);
                                pathgrad.CenterColor = c.CellColor;
                                pathgrad.SurroundColors=new Color[]{ c.CellFillColor};
                                g.FillPath(pathgrad, gp);
                                g.DrawPath(new Pen(c.CellFillColor, 1), gp);
                                pathgrad.Dispose();
                                gp.Dispose();
                            }
                        }
                }
            }
            g.Dispose();
        }
        /// <summary>
        /// Redraw the complete board
        /// </summary>
        private void DrawBoard()
        {
           
             // Each redraw starts from the clean background, so the grid and score never pile up
             // over earlier frames; the previous frame's image is released.
             _baseimage.Dispose();
             _baseimage = (Image)_cleanbase.Clone();
            Font scorefont = new Font("Arial", 12, FontStyle.Bold);
            Font titlefont = new Font("Arial", 14, FontStyle.Bold);
            SolidBrush textbrush = new SolidBrush(_textcolor);
            Graphics g1 = Graphics.FromImage(_baseimage);
               // Grid and score go into _baseimage rather than straight onto the screen image, so
               // animations that restore from _baseimage keep them.
               DrawGridLines(g1,_baseimage.Width,_baseimage.Height,_blocksize,_blocksize);
                g1.SmoothingMode = SmoothingMode.AntiAlias;
                g1.DrawString("Score:" + _score, scorefont, textbrush, new Point(5, 5));
                g1.Dispose();
            // DrawPicture copies the new _baseimage to BackgroundImage, and the settled cells are
            // then painted on top.
            DrawPicture();
            Graphics g = Graphics.FromImage(this.BackgroundImage);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (Cell c in _cells)
            {
                if (!c.Avail)
                {
                    GraphicsPath gp = new GraphicsPath();
                    FallingBlocksShape.UpdatePath(ref gp, 0, 0, c.CellPoint.X, c.CellPoint.Y, _cellshape,_blocksize,_blocksize);
                    PathGradientBrush pathgrad = new PathGradientBrush(gp);
                    pathgrad.CenterColor=c.CellColor;
                    pathgrad.SurroundColors = new Color[] { c.CellFillColor };
                    g.FillPath(pathgrad, gp);
                    Pen pen = new Pen(c.CellFillColor, 1);
                    g.DrawPath(pen, gp);
                    pen.Dispose();
                    pathgrad.Dispose();
                    gp.Dispose();
                }
            }
            // The pause and game over captions are drawn only on BackgroundImage, centred over the
            // board, with the score drawn again on top of them.
            if (_gamepaused)
            {
                StringFormat stf = new StringFormat();
                stf.Alignment = StringAlignment.Center;
                stf.LineAlignment = StringAlignment.Center;
                if (_ts != null && this.Controls.Contains(_ts))
                    _ts.DrawShape(_blocksize);
                g.DrawString("Game Paused", titlefont, textbrush, new Rectangle(new Point(0, 0), this.Size), stf);
                
                g.DrawString("Score:" + _score, scorefont, textbrush, new Point(5, 5));
                g.Dispose();
                this.Refresh();
            }
            if (_gameover)
            {
                if (_ts != null && this.Controls.Contains(_ts))
                {
                    _ts.DrawShape(_blocksize);
                }
                StringFormat stf = new StringFormat();
                stf.Alignment = StringAlignment.Center;
                stf.LineAlignment = StringAlignment.Center;
                g.DrawString("Game Over", titlefont, textbrush, new Rectangle(new Point(0, 0), this.Size), stf);
                
                g.DrawString("Score:" + _score, scorefont, textbrush, new Point(5, 5));
                this.Refresh();
            }
            g.Dispose();
            scorefont.Dispose();
            titlefont.Dispose();
            textbrush.Dispose();
            

        }
        #endregion
        #region Launch New Shape
        /// <summary>
        /// Gets the next shape to preview
        /// </summary>
        /// <returns></returns>
        private FallingBlocksShape GetNextPreviewShape()
        {
            // Each preview is an independent random pick from NewShape.
            return NewShape();
        }
        /// <summary>
        /// Create a new shape either from existing ones or create a new one
        /// </summary>
        /// <returns>Shape randomly created</returns>
        private FallingBlocksShape NewShape()
        {
            FallingBlocksShape retval;
            Random rnd = new Random();
            int i = 0,j=0;
            // With no template children, a random shape type is created at block size 25;
            // OnControlAdded gives it the board's block size once it is added as a child.
            if (arrShape.Count == 0)
            {
                FallingBlocksShapeType[] shapes = (FallingBlocksShapeType[])Enum.GetValues(typeof(FallingBlocksShapeType));
                i = shapes.GetLength(0);
                j = rnd.Next(1000) % i;
                retval = FallingBlocksShape.CreateShape(shapes[j], 25,this.CellShape);
            }
            else
            {
                // With templates, a random template lends its shape type, block size and colour.
                i = arrShape.Count;
                j = rnd.Next(1000) % i;
                FallingBlocksShape fbs=(FallingBlocksShape) arrShape.ToArray()[j];
                retval = FallingBlocksShape.CreateShape(fbs.ShapeType, fbs.BlockSize, this.CellShape);
                retval.FallingBlocksColor = fbs.FallingBlocksColor; 
            }
            // New pieces start on row 0 in a random column from 1 to Width - 4, which is 1 to 4 on
            // an 8-column board. The size is set in pixels from the shape's size in cells.
            int x = rnd.Next(1000) % (_size.Width - 4) + 1;

            retval.Location = new Point(_blocksize * x, 0);
            retval.Size = new Size(retval.FallingBlocksShapeSize.Width * _blocksize, retval.FallingBlocksShapeSize.Height * _blocksize);
            return retval;
        }
        /// <summary>
        /// Launch the next piece to board
        /// </summary>
        private void LaunchNextPiece()
        {
              // Short pause between pieces on the calling thread.
              System.Threading.Thread.Sleep(100);
            _ts = _preview;
            _preview = GetNextPreviewShape();
            if (this.PreviewFallingBlocksShape != null)
            {
                _previewcontrol.Visible = true;
                _previewcontrol.ShapeType = _preview.ShapeType;
                _previewcontrol.FallingBlocksColor = _preview.FallingBlocksColor;
                _previewcontrol.Refresh();
            }
            // A new piece with room becomes the active child. One without room is pasted into the
            // grid instead and never added, so on the next timer1 tick CheckGameOver finds it
            // overlapping and the game ends.
            if (IsValidPosition(_ts))
            {
                this.Controls.Add(_ts);
                _ts.DrawShape(_blocksize);
            }
            else
            {
                PasteShape(_ts);
            }
            // timer1 restarts either way; in smooth mode timer1_Tick restarts timer2.
            timer1.Enabled = true;
        }
        #endregion
        #region Events
        /// <summary>
        /// Next piece, shown in the preview control and promoted by LaunchNextPiece or StartGame.
        /// </summary>
        FallingBlocksShape _preview;
        /// <summary>
        /// Current piece; it counts as active only while it is in Controls.
        /// </summary>
        FallingBlocksShape _ts;
        private void timer1_Tick(System.Object sender, System.EventArgs e)
        {
            // Disabled on entry; each path below decides whether it runs again.
            timer1.Enabled = false;
            // After this tick the interval is 1 ms in smooth mode, otherwise two thirds of the
            // delay, which is 533 ms for 800.
            if (this._smoothanimation) timer1.Interval = 1;
            else
                timer1.Interval = _delay*2/3;
            if (_gameover)
            {
                timer1.Enabled = false;
                timer2.Enabled = false;
            }
            else if (CheckGameOver(_ts))
            {
                // The current piece does not fit, so the game ends here without the piece being
                // pasted or removed, and timer1 stays stopped.
                _gameover = true;
                _gameactive = false;
                _gamepaused = false;
                DrawBoard();
                this.Refresh();
                OnGameOver(null);
            }
            else
            {
                if (this._smoothanimation)
                {
                    // In smooth mode this tick only settles a piece that is at the bottom. timer2
                    // then runs and restarts timer1 at the next row boundary or when the piece
                    // lands.
                    this.timer2.Enabled = false;
                    TestRemoveShape(_ts);
                    this.timer2.Enabled = true;
                }
                else
                {
                    // Settles the piece if it cannot go lower; otherwise moves it down a row,
                    // copying only Top from MoveDown's result.
                    if (!TestRemoveShape(_ts))
                        if (this.Controls.Contains(_ts))
                        {
                            _ts.EraseShape(_blocksize);
                            _ts.Top = MoveDown(_ts).Top;
                            _ts.DrawShape(_blocksize);
                        }
                    timer1.Enabled = true;
                }


            }
        }

        private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Start and end keys work at any time; the others need an active piece. Bindings are
            // matched by key name, and when several bindings share one key they all fire.
            if (e.KeyCode.ToString().Equals(StartKey.ToString()))
                if (!_gameactive)
                    StartGame();
            if (e.KeyCode.ToString().Equals(EndKey.ToString()))
                if (_gameactive)
                    EndGame();
            // With no active piece, the pause, move and rotate keys are ignored, so pausing needs
            // a piece on the board.
            if (!this.Controls.Contains(_ts))
                return;
            if (e.KeyCode.ToString().Equals(PauseKey.ToString()))
            {
                this.TogglePauseGame();
            }
            if (e.KeyCode.ToString().Equals(LeftKey.ToString()))
            {
                this.FallingBlocksMoveLeft();
            }
            if (e.KeyCode.ToString().Equals(RightKey.ToString()))
            {
                this.FallingBlocksMoveRight();
            }
            if (e.KeyCode.ToString().Equals(DownKey.ToString()))
            {
                this.FallingBlocksLandDown();
            }
            if (e.KeyCode.ToString().Equals(RotateKey.ToString()))
            {
                FallingBlocksRotate();
            }
        }

        private void FallingBlocksBoard_Click(object sender, System.EventArgs e)
        {
            // A click starts a game when none is running and ends the current one otherwise.
            if (!_gameactive)
            {
                StartGame();
            }

            else
            {
                EndGame();
            }
        }

        private void FallingBlocksBoard_Resize(object sender, System.EventArgs e)
        {
            // Any resize is undone: the size is set back to the grid size plus one pixel, as
            // initBoard sets it.
            this.Size = new System.Drawing.Size(_size.Width * _blocksize + 1, _size.Height * _blocksize + 1);
        }

        private void timer2_Tick(object sender, System.EventArgs e)
        {
            // Disabled on entry. Each path below restarts either this timer or timer1, except when
            // the piece is not active, in which case neither restarts.
            timer2.Enabled = false;
                if (this.Controls.Contains(_ts))
                    if (!AboutToHitBottom(_ts))
                    {

                        // One pixel step: the settled cells in the piece's area are painted again
                        // after EraseShape, and the piece then moves down a pixel if that position
                        // is valid.
                        _ts.EraseShape(_blocksize);
                        this.ReDrawArea(_ts.Location.X, _ts.Location.Y, _ts.FallingBlocksShapeSize.Width, _ts.FallingBlocksShapeSize.Height);
                        _ts.Top = MoveDownByOne(_ts).Top;
                        _ts.DrawShape(_blocksize);
                        // At a row boundary, control returns to timer1, which checks landing and
                        // game over. With 25-pixel cells, a piece moving from Top 25 hands back
                        // after 25 ticks, at Top 50.
                        if (_ts.Top % _blocksize == 0)
                        {
                            timer1.Enabled = true;
                        }
                        else
                            timer2.Enabled = true;

                    }
                    else
                    {
                        // The piece is at the bottom, so timer1 settles it on its next tick.
                        timer1.Enabled = true;
                    }

            
        }
        #endregion
    }
}
