/*
 * Hosts a Halcon window inside a WinForms control, shows one inspection image with result
 * overlays, and turns mouse and key input into zooming, panning and region editing. The visible
 * part lives in _renderRect as fractions of the image size; the wheel, panning and
 * SetShowImageType change it, and SetHImage turns it into a Halcon part and redraws the image with
 * every overlay. Each mouse handler maps the cursor through _renderRect to an image pixel, and
 * ignores points outside the image or any input before SetHImage has supplied an image. Mode flags
 * decide what presses, moves and releases do, and results leave through events.
 */
using HalconDotNet;
using Sense.Algorithm.Silicon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ViewWindow;

namespace Sense.Algorithm.Silicon
{
    /// <summary>
    /// Offered in the designer toolbox. The control owns a child HWindowControl that fills it, all
    /// drawing goes to that Halcon window, and all input arrives through that window's mouse and
    /// key events.
    /// </summary>
    [ToolboxItem(true)]
    public class FormSuperRender : UserControl
    {
        /// <summary>
        /// Raised with the brush region when a left press starts painting, and again on every move
        /// while Shift is held during a stroke. The move handler disposes the previous paint region
        /// before building the next one, so a handler must copy any region it wants to keep.
        /// </summary>
        public PaintEventHandler PaintEvent;
        /// <summary>
        /// Looked up from the global configuration by the selected product id on every access, so
        /// it follows changes to setProductID without caching; it can be null, which RefreshRegions
        /// checks.
        /// </summary>
        public ProductInfo CurrProduct
        {
            get
            {
                return AppCfg.Cfg.GetProduct(AppCfg.Cfg.setProductID);
            }
        }
        /// <summary>
        /// The child Halcon control created in the constructor; the mouse and key subscriptions
        /// stay on that original instance if another control is assigned here.
        /// </summary>
        public HWindowControl HWin { get => _hWin; set => _hWin = value; }
        /// <summary>
        /// Sets the ROI being drawn, the same field as DrawROI. A left press creates it at the
        /// click if it is not yet created. A drag within 5 image pixels of one of its handles moves
        /// that handle. Every full redraw draws it last, and a right release passes its region to
        /// DrawUp.
        /// </summary>
        public void SetROI(ROI roi)
        {
            this.drawROI = roi;
        }
        public bool CanMove { get; set; } //是否能移动
        public bool CanWheel { get; set; } //是否能缩放
        public bool CanPaint { get; set; } //是否启动画笔

        public bool NeedRestore{ get; set; } //是否需要恢复

        public bool IsReducing { get; set; } //橡皮擦

        public bool IsSubbing { get; set; } //屏蔽
        /// <summary>
        /// Enables Ctrl-drag editing of the connected parts of tempRegion: Ctrl plus a left press
        /// picks a part, Ctrl plus a move drags it, and the left release merges it back. A right
        /// press clears the flag and raises TranslateEvent.
        /// </summary>
        public bool canTranslate = false; //能被移动
        /// <summary>
        /// Half-size of the eraser and shield brush: the circle radius, or the half edge of the
        /// square when IsRect is set, so the brush spans about twice this value across.
        /// </summary>
        public double ReduceRadius { get; set; } = 2;//橡皮擦/画笔半径
        /// <summary>
        /// The same geometry, used only by the paint brush.
        /// </summary>
        public double PaintRadius { get; set; } = 2;//橡皮擦/画笔半径
        
        /// <summary>
        /// Set by a left press in eraser mode and cleared by any mouse release; ReduceDown fires on
        /// moves only while this flag and Shift are both on.
        /// </summary>
        public bool CanReduce { get; set; }
        /// <summary>
        /// Same rule for shielding: set by a left press in shield mode, cleared on release, and
        /// gates SubDown on Shift-held moves.
        /// </summary>
        public bool CanSub { get; set; } //屏蔽
        public bool IsRect { get; set; } = false;//是否是矩形
        
        /// <summary>
        /// Fill stretches the image over the whole window, and OriginSizeRate keeps its aspect
        /// ratio; SetShowImageType sets it and OnResize refits with it.
        /// </summary>
        public ShowImageType ShowImageType { get; set; }//显示类型

        /// <summary>
        /// One-based channel number: SpaceImages and ModelContours are read at index imgChannel -
        /// 1, so it must be at least 1 for those lookups.
        /// </summary>
        public int imgChannel { get; set; } = 1;//当前图片通道

        /// <summary>
        /// While true, a right press does not open the context menu; DrawRectangle1 sets it around
        /// Halcon's interactive drawing.
        /// </summary>
        public bool IsDrawing { get; set; } //是否正在设置检测区域 创建ROI

        public List<HImage> Imgs { get; set; } = new List<HImage>();//边缘拼接传入的Imgs

        /// <summary>
        /// Raised from the mouse handlers. MagicDown gets the pixel and false on a left release in
        /// magic mode, and 1, 1 and true on every right press. ReduceDown and SubDown get the pixel
        /// on the left press and on Shift-held moves. PaintUp fires on a right release that ends
        /// the eraser, shield or brush. DrawUp gets the ROI region on a right release, and ProcUp
        /// gets a product from the process menu.
        /// </summary>
        public event MagicMouseDown MagicDown;
        public event ReduceMouseDown ReduceDown;
        public event SubMouseDown SubDown;
        public event PaintMouseUp PaintUp;
        public event DrawManualUp DrawUp;
        public event ProcMouseUp ProcUp;

        private HWindowControl _hWin;//执行窗口控件
        /// <summary>
        /// True from a left press in brush mode until the next release; Shift-held moves raise
        /// PaintEvent only while it is set, and DispObj draws the brush over its object in that
        /// state.
        /// </summary>
        private bool _IsPaint { get; set; } = false;
        /// <summary>
        /// Camera-setup box placed by a left release when IsCamCfg is on. It starts as an empty
        /// region, and SetHImage draws its border in yellow only when its area is positive.
        /// </summary>
        private HRegion rectRegion;
        public HRegion RectRegion { get => rectRegion; set => rectRegion = value; }

        /// <summary>
        /// Image currently shown. SetHImage stores the caller's object without cloning, so
        /// DisposeObj leaves it alone; _oImage and _sImage are clones taken on request and released
        /// there.
        /// </summary>
        private HImage _hImage;//执行图像控件
        private HImage _oImage;
        private HImage _sImage;

        private bool isCamCfg;
        private bool isMagic;
        private bool isSelectSmall;
        /// <summary>
        /// Brush region of the paint tool, rebuilt at each press and at each move while the brush
        /// is on.
        /// </summary>
        private HRegion paint = null;

        private int magicSize;

        private double grayValue;
        /// <summary>
        /// Half edge of the camera-setup box; 20 gives a square reaching 20 pixels each way from
        /// the click.
        /// </summary>
        private double _ROIGraySize;

        /// <summary>
        /// Channel, transform and defect selectors written by the submenu click handlers.
        /// </summary>
        private int regionTransID;
        private int regionChannelID;
        private int regionDefectID;

        #region Show

        public bool IsCamCfg
        {
            get { return isCamCfg; }
            set { isCamCfg = value; }
        }
        /// <summary>
        /// When on, the cursor becomes a hand over the image and a left release sends the pixel to
        /// MagicDown; a right press turns it off.
        /// </summary>
        public bool IsMagic
        {
            get => isMagic;
            set => isMagic = value;
        }

        public int MagicSize
        {
            get => magicSize;
            set => magicSize = value;
        }

        public double GrayValue
        {
            get => grayValue;
            set => grayValue = value;
        }

        /// <summary>
        /// When on, full redraws skip the product overlays (mark boxes, defects, particles,
        /// highlights, AI boxes) and Ctrl-click hit testing is skipped. The region items of the
        /// context menu are not updated, and in Match mode the model contour of the current channel
        /// is drawn.
        /// </summary>
        public bool IsSelectSmall
        {
            get => isSelectSmall;
            set => isSelectSmall = value;
        }
        /// <summary>
        /// Outer list per channel, inner list per color space; SpaceItem_Click reads entry tag - 1,
        /// so tags 1 to 7 need seven images per channel.
        /// </summary>
        public List<List<HImage>> SpaceImages { get => spaceImages; set => spaceImages = value; }
        /// <summary>
        /// Boxes drawn in magenta on full redraws, read as x, y for the top-left corner with width
        /// w and height h.
        /// </summary>
        public List<AIDetectInfo> AiDetects { get => aiDetects; set => aiDetects = value; }

        public SmallInfo SmallMark { get => smallMark; set => smallMark = value; }

        /// <summary>
        /// Chooses which results a full redraw overlays and which list a Ctrl-click tests.
        /// DefectRegion draws and tests DefectResults, and Particle draws and tests
        /// Result.ParticleResults.
        /// </summary>
        public ShowRegionType DefaultShowRegionType { get => _defaultShowRegionType; set => _defaultShowRegionType = value; }

        public ROI DrawROI { get => drawROI; set => drawROI = value; }

        /// <summary>
        /// Overlay objects drawn on every full redraw, each with its own color and draw mode.
        /// Parameterless SetHImage sets the list to null, so it must be assigned again before later
        /// redraws show overlays.
        /// </summary>
        private List<ObjectItem> _lstGraphics = new List<ObjectItem>();
        public List<ObjectItem> LstGraphics
        {
            get => _lstGraphics; set => _lstGraphics = value;
        }
        /// <summary>
        /// 显示文字集合
        /// </summary>
        public List<TextItem> TextList { get; set; }

        /// <summary>
        /// Zoom steps applied to the base view rectangle. Index 18 is 1.0 (DEFAULT_SCALE_INDEX), so
        /// the 46 entries give 18 steps in and 27 steps out of the fitted view.
        /// </summary>
        float[] _scale_level = new float[]
        {
            0.01f,0.02f,0.03f,0.04f,0.05f,0.06f,0.07f,0.08f,0.09f,0.1f,0.2f,0.3f,0.4f,0.5f,0.6f,0.7f,0.8f,0.9f,1f,1.1f,1.2f,1.3f,1.4f,1.5f,1.6f,1.7f,1.8f,1.9f,2f,2.1f,2.2f,2.3f,2.4f,2.5f,2.6f,2.7f,2.8f,2.9f,3f,4f,5f,6f,7f,8f,9f,10f
        };
        /// <summary>
        /// SetShowImageType resets _scale_index to this step whenever it forces the level, so a
        /// fresh fit always starts at 1.0.
        /// </summary>
        const int DEFAULT_SCALE_INDEX = 18;
        /// <summary>
        /// Must equal the length of _scale_level; the wheel handler clamps the index to
        /// 0..SCALE_MAX_COUNT-1 and indexes the array with it.
        /// </summary>
        const int SCALE_MAX_COUNT = 46;
        /// <summary>
        /// Current zoom step into _scale_level; each wheel notch moves it by one.
        /// </summary>
        int _scale_index = DEFAULT_SCALE_INDEX;

        bool _isMove = false;
        private bool _moveDraw = false;
        public bool MoveDraw { get => _moveDraw; set => _moveDraw = value; }//是否具备移动的可能性
        /// <summary>
        /// Held from the left press to the left release; while panning, a pressed button near an
        /// ROI handle drags the handle instead of the view.
        /// </summary>
        private bool mousePressed = false;
        private bool _isFirst = true;
        public bool IsFirst { get => _isFirst; set => _isFirst = value; }//控件是否是初始化首次显示，该值决定了是否强制刷新内部变量

        private bool _mouseInter = false;

        /// <summary>
        /// Cursor position and visible part captured at the left press that starts a pan. Each move
        /// offsets the view from these, so the offset is always the total since the press rather
        /// than a sum of small steps.
        /// </summary>
        private PointF _oldPoint;
        private RectangleF _oldRect;
        /// <summary>
        /// Visible part as fractions of the image: X and Y are the left and top edges, and Width
        /// and Height are the span, so (0,0,1,1) shows exactly the whole image. Negative edges or
        /// spans beyond 1 show empty margin, and SetHImage multiplies these fractions by the image
        /// size to set the Halcon part.
        /// </summary>
        private RectangleF _renderRect;
        /// <summary>
        /// The fitted view at zoom 1.0, computed by SetShowImageType; the wheel scales its width
        /// and height by _scale_level.
        /// </summary>
        private RectangleF _renderBaseRect;
        private ShowImageType _defaultShowImageType;
        private ShowRegionType _defaultShowRegionType;

        private bool isShiftKey = false;//拖画时，是否按下了shift键
        private bool isKeyCtrl = false;//鼠标按下了ctrl键
        /// <summary>
        /// 当前绘画中的ROI
        /// </summary>
        private ROI drawROI;
        /// <summary>
        /// Model contours per channel, shown only in select-small Match mode at index imgChannel -
        /// 1.
        /// </summary>
        private List<HXLDCont> ModelContours;
        #endregion

        /// <summary>
        /// Builds the child Halcon window in code, sets it to outline drawing with 12 cycling
        /// colors and a size-18 default font, and hooks its mouse and key events; sizing is left to
        /// OnResize.
        /// </summary>
        public FormSuperRender()
        {
            isKeyCtrl = false;
            isShiftKey = false;
            InitializeComponent();
            _hWin = new HWindowControl();
            _hWin.HalconWindow.SetFont("default-Normal-18");
            _hWin.Parent = this;
            _hWin.HMouseDown += _hWin_HMouseDown;
            _hWin.HMouseWheel += HWindowControl_HMouseWheel;
            _hWin.HMouseMove += _hWin_HMouseMove;
            _hWin.HMouseUp += _hWin_HMouseUp;
            _hWin.MouseLeave += _hWin_MouseLeave;
            _hWin.HalconWindow.SetDraw("margin");
            _hWin.HalconWindow.SetColored(12);
            _hWin.KeyDown += _hWin_KeyDown;
            _hWin.KeyUp += _hWin_KeyUp;

            #region show 
            isCamCfg = false;
            isMagic = false;
            magicSize = 0;
            rectRegion = null;
            // An empty region rather than null, so the area test in SetHImage sees zero until a
            // box is placed.
            rectRegion = new HRegion();
            rectRegion.GenEmptyRegion();
            grayValue = 0;
            // Unit rectangles until the first image arrives; SetShowImageType replaces both.
            _renderRect = new RectangleF(0, 0, 1, 1);
            _renderBaseRect = new RectangleF(0, 0, 1, 1);
            CanMove = true;
            CanWheel = true;
            ShowImageType = ShowImageType.OriginSizeRate;
            NeedRestore = false;
            _defaultShowImageType = ShowImageType.OriginSizeRate;
            _ROIGraySize = 20;
            _defaultShowRegionType = ShowRegionType.DefectRegion;
            IsReducing = false;
            IsSubbing = false;
            regionTransID = 0;
            regionChannelID = 0;
            regionDefectID = 0;
            CanPaint = false;//默认画笔为关闭状态
            RoughRegion.Clear();
            #endregion
        }

        public double ROIGraySize
        {
            get { return _ROIGraySize; }
            set { _ROIGraySize = value; }
        }

        /// <summary>
        /// 释放图片
        /// </summary>
        public void DisposeObj()
        {
            // Releases the Halcon objects the control keeps for redraws: the brush, stored clones,
            // overlay objects, the retained region and contour, highlights and defect results.
            // Each is checked for null first, so a repeated call finds nothing left to release.
            if (paint != null) { paint.Dispose(); paint = null; }
            if (_oImage != null)
            {
                _oImage.Dispose();
                _oImage = null;
            }
            if (_sImage != null)
            {
                _sImage.Dispose();
                _sImage = null;
            }
            // Items are set to null rather than removed, so the list keeps its count; the redraw
            // loop skips null items.
            if (_lstGraphics != null && _lstGraphics.Count > 0)
            {
                for (int i = 0; i < _lstGraphics.Count; i++)
                {
                    if (_lstGraphics[i] != null)
                    {
                        if (_lstGraphics[i].Object != null)
                        {
                            _lstGraphics[i].Object.Dispose();
                            _lstGraphics[i].Object = null;
                        }
                        _lstGraphics[i] = null;
                    }
                    
                }
            }
            // After this rectRegion is null; a later camera-setup release recreates it with ??=,
            // and SetHImage checks it for null.
            if (rectRegion != null)
            {
                rectRegion.Dispose();
                rectRegion = null;
            }
            if (tempRegion != null)
            {
                tempRegion.Dispose();
                tempRegion = null;
            }
            if (tempXLD != null)
            {
                tempXLD.Dispose();
                tempXLD = null;
            }
            if (RoughRegion != null && RoughRegion.Count > 0)
            {
                for (int i = 0; i < RoughRegion.Count; i++)
                {
                    RoughRegion[i]?.Dispose();
                }
                RoughRegion.Clear();
                // RoughRegion itself becomes null; the Ctrl hit test assigns a new list before
                // adding to it, and the redraw tests for null.
                RoughRegion = null;
            }
            // AI boxes are only cleared, while defect results are disposed one by one before the
            // list is cleared.
            if (aiDetects != null && aiDetects.Count > 0)
            {
                aiDetects.Clear();
            }
            if (DefectResults != null && DefectResults.Count > 0)
            {
                foreach (var item in DefectResults)
                {
                    item?.Dispose();
                }
                DefectResults.Clear();
            }

        }


        /// <summary>
        /// Any key release drops both modifier flags and re-enables panning, even if another key is
        /// still held.
        /// </summary>
        private void _hWin_KeyUp(object sender, KeyEventArgs e)
        {
            isKeyCtrl = false; isShiftKey = false;
            CanMove = true;
        }
        /// <summary>
        /// Ctrl enables hit testing on release and the dragging of components; Shift turns off
        /// panning and makes moves paint, erase or shield continuously.
        /// </summary>
        private void _hWin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
            {
                isKeyCtrl = true;
            }
            else if (e.KeyCode == Keys.ShiftKey)
            {
                CanMove = false;
                isShiftKey = true;
            }
        }
        #region ShowRect

        /// <summary>
        /// Leaving the window ends a pan, so later moves no longer shift the view from the old
        /// anchor.
        /// </summary>
        private void _hWin_MouseLeave(object sender, EventArgs e)
        {

            _isMove = false;

        }

        public bool ShowResult { get => showResult; set => showResult = value; }

        public int CurPos { get => curPos; set => curPos = value; }

        #endregion

        #region WinEvent

        public ResultInfo Result { get; set; }
        public List<DefectResult> DefectResults { get; set; } = new List<DefectResult>();
      
        public List<SmallInfo> MarkSmall
        {
            get; set;
        }

        private void _hWin_HMouseUp(object sender, HalconDotNet.HMouseEventArgs e)
        {

            // Nothing happens until an image is set.
            if (_hImage == null || !_hImage.IsInitialized()) return;
            // A release of any button ends a pan.
            if (_isMove)
            {
                _isMove = false;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                mousePressed = false;
                int wndWidth = _hWin.WindowSize.Width;
                int wndHeight = _hWin.WindowSize.Height; //获取窗体宽高

                // Uses the current cursor position, mapped from window pixels through _renderRect.
                // Example: window 800x400, _renderRect (-0.5, 0, 2, 1), cursor at (400, 200). The
                // ratios 0.5 and 0.5 become -0.5 + 2 × 0.5 = 0.5 and 0 + 1 × 0.5 = 0.5, which on a
                // 1000x1000 image is row 500, column 500.
                Point p = Cursor.Position;
                Point p1 = _hWin.PointToClient(p);
                double row = p1.Y;
                double col = p1.X;

                double ratioX = col / wndWidth;
                double ratioY = row / wndHeight; //获取比例
                ratioX = _renderRect.X + _renderRect.Width * ratioX;
                ratioY = _renderRect.Y + _renderRect.Height * ratioY;
                // Points in the margin map below 0 or above 1 and are ignored; with the view
                // above, x = 100 gives -0.5 + 2 × 0.125 = -0.25.
                if (ratioX < 0 || ratioX > 1 || ratioY < 0 || ratioY > 1) //图像显示区域结束到窗体长宽x高的区域
                {
                    return;
                }
                _hImage.GetImageSize(out int imgWidth, out int imgHeight); //获取图片宽高

                // Truncation toward zero; a ratio of exactly 1 gives imgWidth or imgHeight, one
                // past the last pixel.
                int imgRow = (int)(ratioY * imgHeight);
                int imgCol = (int)(ratioX * imgWidth); //将窗体下鼠标点击位置转换成在图片中的实际区域
                if (isCamCfg || IsMagic)
                {
                    // Camera setup takes precedence over magic: the box is placed and MagicDown is
                    // not raised.
                    if (isCamCfg)
                    {
                        rectRegion ??= new HRegion();
                        // Box with half edges _ROIGraySize, centered on the release point and
                        // replacing the previous box; it appears on the next full redraw.
                        rectRegion.GenRectangle2(imgRow, imgCol, 0, _ROIGraySize, _ROIGraySize);

                    }
                    else if (isMagic)
                    {
                        if (MagicDown != null)
                        {
                            MagicDown(imgRow, imgCol, false);
                        }
                    }
                }
                if (!isSelectSmall)
                {
                    if (isKeyCtrl)
                    {
                        // Ctrl-click test on defects. Each iteration disposes and empties the
                        // highlight list before testing, so the list ends holding only the first
                        // defect that contains the point, or nothing. A hit opens a fresh feature
                        // window with the defect's data, clears the Ctrl flag so the next release
                        // does not test again, and outlines a clone of the region in orange red at
                        // width 3.
                        if (_defaultShowRegionType == ShowRegionType.DefectRegion)
                        {
                            if (DefectResults != null && DefectResults.Count > 0)
                            {
                                for (int i = 0; i < DefectResults.Count; i++)
                                {
                                    DefectResult defect = DefectResults[i];

                                    if (RoughRegion != null)
                                    {
                                        foreach (HRegion region in RoughRegion)
                                        {
                                            if (region == null) continue;
                                            region.Dispose();
                                        }
                                        RoughRegion?.Clear();
                                    }

                                    RoughRegion = new List<HRegion>();
                                    // GetRegionIndex gives the indices of the regions in
                                    // defect.Region that contain the pixel; an empty tuple means
                                    // no hit.
                                    HOperatorSet.GetRegionIndex(defect.Region, imgRow, imgCol, out HTuple tuple);
                                    if (tuple.TupleLength() >= 1)
                                    {
                                        if (features != null)
                                        {
                                            features.Close();
                                        }
                                        features = new FFeatures();
                                        features.Text = "检出瑕疵";
                                        features.RefreshData(defect.FlawInfo);
                                        features.Show();
                                        isKeyCtrl = false;
                                        tuple.Dispose();

                                        // The highlight holds a clone, so disposing it does not
                                        // touch the defect result.
                                        RoughRegion.Add(defect.Region.Clone());
                                        if (RoughRegion != null && RoughRegion.Count > 0)
                                        {
                                            HWin.HalconWindow.SetLineWidth(3);
                                            HWin.HalconWindow.SetColor("orange red");
                                            foreach (HRegion region in RoughRegion)
                                            {
                                                if (region != null)
                                                {
                                                    HWin.HalconWindow.DispObj(region);
                                                }
                                                HWin.HalconWindow.SetLineWidth(1);
                                                HWin.HalconWindow.SetColored(12);
                                            }
                                        }
                                        tuple.Dispose();
                                        break;
                                    }
                                    tuple.Dispose();

                                }
                            }

                        }
                        else if (_defaultShowRegionType == ShowRegionType.Particle)
                        {
                            // Same hit test against Result.ParticleResults, opening the feature
                            // window with the particle item itself.
                            if (Result != null)
                            {
                                foreach (var item in Result.ParticleResults)
                                {


                                    if (RoughRegion != null)
                                    {
                                        foreach (HRegion region in RoughRegion)
                                        {
                                            if (region == null) continue;
                                            region.Dispose();
                                        }
                                        RoughRegion?.Clear();
                                    }

                                    RoughRegion = new List<HRegion>();
                                    HOperatorSet.GetRegionIndex(item.HRegion, imgRow, imgCol, out HTuple tuple);
                                    if (tuple.TupleLength() >= 1)
                                    {
                                        if (features != null)
                                        {
                                            features.Close();
                                        }
                                        features = new FFeatures();
                                        features.Text = "检出瑕疵";
                                        features.RefreshData(item);
                                        features.Show();
                                        isKeyCtrl = false;
                                        tuple.Dispose();

                                        RoughRegion.Add(item.HRegion.Clone());
                                        if (RoughRegion != null && RoughRegion.Count > 0)
                                        {
                                            HWin.HalconWindow.SetLineWidth(3);
                                            HWin.HalconWindow.SetColor("orange red");
                                            foreach (HRegion region in RoughRegion)
                                            {
                                                if (region != null)
                                                {
                                                    HWin.HalconWindow.DispObj(region);
                                                }
                                                HWin.HalconWindow.SetLineWidth(1);
                                                HWin.HalconWindow.SetColored(12);
                                            }
                                        }
                                        tuple.Dispose();
                                        break;
                                    }


                                }
                            }
                        }
                    }
                }

                // A left release ends any brush, eraser or shield stroke; the modes themselves
                // stay on until a right release.
                if (_IsPaint)
                {
                    _IsPaint = false;
                }

                if (CanReduce)
                {
                    CanReduce = false;
                }

                if (CanSub)
                {
                    CanSub = false;
                }

                #region translate
                // Finishes a drag: the dragged part replaces component oldIndex of tempRegion's
                // connected components, and the union becomes tempRegion again, so touching parts
                // merge. selRegion is emptied and translate mode stays off until the next Ctrl
                // press selects a part.
                if (isTranslate)
                {
                    if (canTranslate)
                    {
                        if (selRegion != null)
                        {
                            HRegion allRegion = tempRegion.Connection();
                            tempRegion = allRegion.RemoveObj(oldIndex).ConcatObj(selRegion).Union1();
                            selRegion.GenEmptyRegion();
                            isTranslate = false;
                        }
                        // A full redraw, so tempRegion shows the moved part in place of the thick
                        // selection outline.
                        SetHImage(_hImage, false, false);
                    }
                }

                #endregion
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)//右键结束
            {
                // A right release ends the eraser, shield and brush modes and re-enables panning
                // for the first two. It reports each ended mode through PaintUp, so PaintUp can
                // fire more than once if several modes were on.
                if (IsReducing)
                {
                    IsReducing = false;
                    CanMove = true;

                    if (PaintUp != null)
                    {
                        PaintUp();
                    }

                }

                if (IsSubbing)
                {
                    IsSubbing = false;
                    CanMove = true;

                    if (PaintUp != null)
                    {
                        PaintUp();
                    }

                }

                if (_IsPaint)
                {
                    _IsPaint = false;
                }
                if (CanPaint)
                {
                    CanPaint = false;
                    if (PaintUp != null)
                    {
                        PaintUp();
                    }
                }

                if (CanReduce)
                {
                    CanReduce = false;
                }

                if (CanSub)
                {
                    CanSub = false;
                }

                // Hands the ROI's region to DrawUp on every right release while an ROI is set; the
                // ROI is not cleared here.
                if (DrawROI != null)
                {
                    HRegion roiRegion = DrawROI.getRegion();
                    if (DrawUp != null)
                    {
                        DrawUp(roiRegion);
                    }
                }
            }

        }

        private void _hWin_HMouseMove(object sender, HMouseEventArgs e)
        {
            {
                // Moves are ignored until an image is set.
                if (_hImage == null || !_hImage.IsInitialized())
                {
                    return;
                }
                if (IsMagic)
                    this._hWin.Cursor = Cursors.Hand;
                else
                {
                    this._hWin.Cursor = Cursors.Default;

                }
                int wndWidth = _hWin.WindowSize.Width;
                int wndHeight = _hWin.WindowSize.Height; //获取窗体宽高

                Point p = Cursor.Position;
                Point p1 = _hWin.PointToClient(p);
                double row = p1.Y;
                double col = p1.X;

                double ratioX = col / wndWidth;
                double ratioY = row / wndHeight; //获取比例
                ratioX = _renderRect.X + _renderRect.Width * ratioX;
                ratioY = _renderRect.Y + _renderRect.Height * ratioY;
                if (ratioX < 0 || ratioX > 1 || ratioY < 0 || ratioY > 1) //图像显示区域结束到窗体长宽x高的区域
                {
                    return;
                }

                _hImage.GetImageSize(out int imgWidth, out int imgHeight); //获取图片宽高

                int imgRow = (int)(ratioY * imgHeight);
                int imgCol = (int)(ratioX * imgWidth); //将窗体下鼠标点击位置转换成在图片中的实际区域

                // The branches are exclusive and checked in order: pan or handle drag, eraser,
                // shield, brush, Ctrl translate. Shift blocks the pan branch, so erasing and
                // painting strokes do not move the view.
                if (_hImage != null && _isMove && !isShiftKey)
                {
                    try
                    {
                        // mouseDownAction returns 0 only when the point is within 5 image pixels
                        // of an ROI handle; then the handle moves and the view stays put.
                        if (mousePressed && mouseDownAction(imgCol, imgRow) == 0)
                        {
                            drawROI.moveByHandle(imgCol, imgRow);
                        }
                        else
                        {
                            // The pan offset is the total since the press, scaled from window
                            // pixels to fractions of the image. Example: a 100-pixel drag to the
                            // right in an 800-pixel window with width 2 gives 0.125 × 2 = 0.25, so
                            // X becomes the starting X minus 0.25 and the image follows the
                            // cursor.
                            float col_offset = p1.X - _oldPoint.X;
                            float row_offset = p1.Y - _oldPoint.Y;
                            float col_offset_ratio = col_offset / _hWin.WindowSize.Width;
                            float row_offset_ratio = row_offset / _hWin.WindowSize.Height;
                            float col_offset_render = col_offset_ratio * _renderRect.Width;
                            float row_offset_render = row_offset_ratio * _renderRect.Height;
                            _renderRect.X = _oldRect.X - col_offset_render;
                            _renderRect.Y = _oldRect.Y - row_offset_render;
                        }
                        // A full redraw shows the new part or the new handle position.
                        SetHImage(_hImage, false, false);
                    }
                    catch (HalconException hex)
                    {
                        Console.WriteLine(hex);
                    }
                }

                else if (_hImage != null && IsReducing)//橡皮擦
                {
                    // Redraws first to erase the previous brush preview, then draws the new
                    // preview in yellow on top.
                    SetHImage(_hImage, false, false);
                    HRegion reduceRegion = new HRegion();
                    reduceRegion.GenEmptyRegion();
                    if (IsRect)
                    {
                        reduceRegion.GenRectangle2(imgRow, imgCol, 0, ReduceRadius, ReduceRadius);
                    }
                    else
                    {
                        reduceRegion.GenCircle(imgRow, imgCol, ReduceRadius);
                    }

                    _hWin.HalconWindow.SetColor("yellow");
                    _hWin.HalconWindow.DispObj(reduceRegion);
                    reduceRegion.Dispose();
                    _hWin.HalconWindow.SetColored(12);
                    Console.WriteLine("橡皮擦位置：x:" + imgCol.ToString() + ",y:" + imgRow.ToString());

                    // Shift held after a press streams every position to ReduceDown; without Shift
                    // the move only previews the brush.
                    if (isShiftKey)
                    {
                        if (CanReduce)
                        {
                            if (ReduceDown != null)
                                ReduceDown(imgRow, imgCol);
                        }
                    }
                }
                else if (_hImage != null && IsSubbing)//屏蔽
                {
                    SetHImage(_hImage, false, false);
                    HRegion subRegion = new HRegion();
                    subRegion.GenEmptyRegion();
                    if (IsRect)
                    {
                        subRegion.GenRectangle2(imgRow, imgCol, 0, ReduceRadius, ReduceRadius);
                    }
                    else
                    {
                        subRegion.GenCircle(imgRow, imgCol, ReduceRadius);
                    }
                    
                    _hWin.HalconWindow.SetColor("yellow");
                    _hWin.HalconWindow.DispObj(subRegion);
                    subRegion.Dispose();
                    _hWin.HalconWindow.SetColored(12);
                    Console.WriteLine("屏蔽位置：x:" + imgCol.ToString() + ",y:" + imgRow.ToString());

                    // SubDown receives positions only while Shift is held and a press has set
                    // CanSub.
                    if (isShiftKey)
                    {
                        if (CanSub)
                        {
                            if (SubDown != null)
                                SubDown(imgRow, imgCol);
                        }
                    }
                }
                else if (_hImage != null && CanPaint)
                {
                    Console.WriteLine("画笔位置：x:" + imgCol.ToString() + ",y:" + imgRow.ToString());

                    SetHImage(_hImage, false, false);
                    // The previous brush region is disposed before the next one is built; the new
                    // one stays in paint for DispObj and for the PaintEvent handler.
                    paint?.Dispose();
                    paint = new HRegion();
                    paint.GenEmptyRegion();
                    if (IsRect)
                    {
                        paint.GenRectangle2(imgRow, imgCol, 0, PaintRadius, PaintRadius);
                    }
                    else
                    {
                        paint.GenCircle(imgRow, imgCol, PaintRadius);
                    }

                    _hWin.HalconWindow.SetColor("yellow");
                    _hWin.HalconWindow.DispObj(paint);
                    _hWin.HalconWindow.SetColored(12);
                    // A painting stroke needs Shift held after a left press; without Shift the
                    // move only shows the brush.
                    if (isShiftKey)
                    {
                        if (_IsPaint)
                        {
                            if (PaintEvent != null)
                            {
                                PaintEvent(paint);
                            }
                        }
                    }

                }
                else if (_hImage != null && isKeyCtrl)
                {
                    // Ctrl-drag of the selected part: a rigid transform with zero angle is a pure
                    // shift from the last position to this one, applied to selRegion. The
                    // parameterless SetHImage redraws only the image, then the remaining parts are
                    // drawn thin and the selection thick. Example: a move from (100, 200) to (105,
                    // 190) shifts the part 5 rows down and 10 columns left.
                    if (selRegion != null && canTranslate && isTranslate)
                    {
                        HHomMat2D homMat2D = new HHomMat2D();
                        homMat2D.VectorAngleToRigid(oldRegionRow, oldRegionCol, 0, imgRow, imgCol, 0);
                        selRegion = homMat2D.AffineTransRegion(selRegion, "nearest_neighbor");

                        SetHImage();
                        _hWin.HalconWindow.SetLineWidth(3);
                        selRegion.DispObj(_hWin.HalconWindow);
                        if (conRegion != null)
                        {
                            _hWin.HalconWindow.SetLineWidth(1);
                            conRegion.DispObj(_hWin.HalconWindow);
                        }

                        // The new position becomes the reference, so each move applies only the
                        // step since the previous one.
                        oldRegionRow = imgRow; oldRegionCol = imgCol;
                    }
                }
            }
        }

        /// <summary>
        /// Unhooks the mouse handlers from the child window when the control is finalized.
        /// </summary>
        ~FormSuperRender()
        {
            _hWin.Refresh();
            _hWin.HMouseDown -= _hWin_HMouseDown;
            _hWin.HMouseWheel -= HWindowControl_HMouseWheel;
            _hWin.HMouseMove -= _hWin_HMouseMove;
            _hWin.HMouseUp -= _hWin_HMouseUp;
            _hWin.MouseLeave -= _hWin_MouseLeave;
        }

        #region translate

        /// <summary>
        /// tempRegion split into connected parts, minus the part being dragged; drawn thin during a
        /// drag.
        /// </summary>
        HRegion conRegion;//用来存储临时ROI 经过连接处理后的
        bool isTranslate = false;//是否开启平移
        int oldRegionRow;//记录点击平移鼠标按下的位置
        int oldRegionCol;//记录点击平移鼠标按下的位置
        /// <summary>
        /// One-based index of the dragged part among conRegion's components, as returned by
        /// GetRegionIndex; the release uses it to remove the original part.
        /// </summary>
        int oldIndex;//选中的原本的ROI区域list 标识Index
        HRegion selRegion;//选中的ROI区域
        /// <summary>
        /// Raised with tempRegion when a right press ends translate mode.
        /// </summary>
        public TranslateEventHandler TranslateEvent;
        #endregion
        SmallInfo smallMark;
        private void _hWin_HMouseDown(object sender, HalconDotNet.HMouseEventArgs e)
        {
            if (_hImage == null || !_hImage.IsInitialized()) return;
            // Raises the control's MouseClick event with null event data for every press on the
            // Halcon window, before the image point is computed.
            OnMouseClick(null);
            int wndWidth = _hWin.WindowSize.Width;
            int wndHeight = _hWin.WindowSize.Height; //获取窗体宽高

            Point p = Cursor.Position;
            Point p1 = _hWin.PointToClient(p);
            double row = p1.Y;
            double col = p1.X;

            double ratioX = col / wndWidth;
            double ratioY = row / wndHeight; //获取比例
            ratioX = _renderRect.X + _renderRect.Width * ratioX;
            ratioY = _renderRect.Y + _renderRect.Height * ratioY;
            if (ratioX < 0 || ratioX > 1 || ratioY < 0 || ratioY > 1) //图像显示区域结束到窗体长宽x高的区域
            {
                return;
            }

            _hImage.GetImageSize(out int imgWidth, out int imgHeight); //获取图片宽高

            int imgRow = (int)(ratioY * imgHeight);
            int imgCol = (int)(ratioX * imgWidth); //将窗体下鼠标点击位置转换成在图片中的实际区域
            // A right press refreshes the check marks of the fit-mode items and, unless small
            // selection is on, the region-mode items, then opens the menu at the cursor unless an
            // interactive drawing is running. It also always ends magic mode and translate mode.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (!IsDrawing)
                {
                    if (ShowImageType == ShowImageType.Fill)
                    {
                        menFill.CheckState = CheckState.Checked;
                        menOriginSizeRate.CheckState = CheckState.Unchecked;
                    }
                    else
                    {
                        menOriginSizeRate.CheckState = CheckState.Checked;
                        menFill.CheckState = CheckState.Unchecked;
                    }
                    if (!isSelectSmall)
                    {
                        menDefectRegion.CheckState = _defaultShowRegionType == ShowRegionType.DefectRegion ? CheckState.Checked : CheckState.Unchecked;
                        menPreFlaws.CheckState = (_defaultShowRegionType == ShowRegionType.PreDefectRegion) ? CheckState.Checked : CheckState.Unchecked;
                        menParticle.CheckState = (_defaultShowRegionType == ShowRegionType.Particle) ? CheckState.Checked : CheckState.Unchecked;
                    }

                    contextMenuStrip1.Show(this, p1);
                }
                isMagic = false;
                if (MagicDown != null)
                {
                    // Every right press calls MagicDown with 1, 1 and true, while left releases
                    // pass the pixel and false.
                    MagicDown(1, 1, true);
                }
                // Leaving translate mode redraws fully and hands the edited tempRegion to
                // TranslateEvent.
                if (canTranslate)
                {
                    canTranslate = false;
                    SetHImage(_hImage);
                    TranslateEvent(tempRegion);
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Left press: the first mode that is on decides the action, in the order eraser,
                // shield, brush, pan, Ctrl select. The ROI creation check below runs for every
                // left press that does not return early.
                mousePressed = true;
                if (IsReducing)//橡皮擦
                {
                    CanReduce = true;
                    if (ReduceDown != null)
                        ReduceDown(imgRow, imgCol);
                }
                else if (IsSubbing)//屏蔽
                {
                    CanSub = true;
                    if (SubDown != null)
                        SubDown(imgRow, imgCol);
                }
                else if (CanPaint)
                {
                    // A new brush region at the press point goes straight to PaintEvent, so a
                    // single click paints one dab; _IsPaint then lets Shift-held moves continue
                    // the stroke.
                    paint = new HRegion();
                    paint.GenEmptyRegion();
                    if (IsRect)
                    {
                        paint.GenRectangle2(imgRow, imgCol, 0, PaintRadius, PaintRadius);
                    }
                    else
                    {
                        paint.GenCircle(imgRow, imgCol, PaintRadius);
                    }

                    _IsPaint = true;
                    if (PaintEvent != null)
                    {
                        PaintEvent(paint);
                    }
                }
                else if (CanMove && !isKeyCtrl)
                {
                    // Anchors the pan: the press position and a copy of the view, which the move
                    // handler offsets from.
                    _oldPoint = _hWin.PointToClient(Cursor.Position);
                    _oldRect = new RectangleF(_renderRect.X, _renderRect.Y, _renderRect.Width, _renderRect.Height);
                    _isMove = true;
                }
                else if (isKeyCtrl && canTranslate)
                {
                    if (tempRegion != null)
                    {
                        // A press on row 0 is not tested.
                        if (imgRow != 0)
                        {
                            // Hit test by hand before GetRegionIndex: for each connected part,
                            // every point on the pressed row is found, then the pressed column is
                            // looked for among those points, so only parts containing the pixel go
                            // on.
                            conRegion = tempRegion.Connection();
                            for (int i = 0; i < conRegion.CountObj(); i++)
                            {
                                HRegion ro = conRegion.SelectObj(i + 1);
                                ro.GetRegionPoints(out var r, out var c);
                                var find = r.TupleFind(imgRow);
                                if (find == null || (int)find == -1)
                                    continue;
                                else
                                {
                                    var rowColumns = c.TupleSelect(find);

                                    if ((int)rowColumns.TupleFind(imgCol) == -1) continue;
                                    // Halcon's one-based index of the part containing the pixel,
                                    // matching SelectObj and RemoveObj.
                                    oldIndex = (int)conRegion.GetRegionIndex(imgRow, imgCol);
                                    if (oldIndex == -1) { return; }

                                    // selRegion becomes the picked part and conRegion the rest;
                                    // the view is redrawn with the rest thin and the pick thick,
                                    // and translate mode starts.
                                    if (selRegion != null) { selRegion.GenEmptyRegion(); }
                                    selRegion = conRegion.SelectObj(oldIndex);
                                    conRegion = conRegion.RemoveObj(oldIndex);
                                    oldRegionRow = imgRow;
                                    oldRegionCol = imgCol;
                                    _hWin.HalconWindow.SetLineWidth(1);
                                    SetHImage();
                                    conRegion.DispObj(_hWin.HalconWindow);
                                    _hWin.HalconWindow.SetLineWidth(3);
                                    _hWin.HalconWindow.DispObj(selRegion);
                                    _hWin.HalconWindow.SetLineWidth(1);
                                    isTranslate = true;
                                    return;
                                }
                            }
                        }
                    }
                }
                // Creates the ROI at the first left press after SetROI; later presses leave a
                // created ROI to handle dragging.
                if (drawROI != null)
                {
                    if (!drawROI.Created)
                    {
                        drawROI.createROI(imgCol, imgRow);
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 when an ROI exists and its nearest handle is closer than 5 image pixels,
        /// otherwise -1. distMin starts at 10000, so any handle distance under 5 passes both tests.
        /// Example: a handle 3 pixels away gives 0; one 6 pixels away gives -1.
        /// </summary>
        private int mouseDownAction(double imgX, double imgY)
        {
            double distMin = 10000;
            double distTemp = 0;
            double epsilon = 5;
            int val = -1;

            if (drawROI != null)
            {
                distTemp = drawROI.distToClosestHandle(imgX, imgY);
                if (distTemp < distMin && distTemp < epsilon)
                {
                    distMin = distTemp;
                    val = 0;
                }
            }
            return val;
        }


        private void HWindowControl_HMouseWheel(object sender, HalconDotNet.HMouseEventArgs e)
        {
            if (_hImage != null && _hImage.IsInitialized() && CanWheel)
            {
                try
                {
                    int wndWidth = _hWin.WindowSize.Width;
                    int wndHeight = _hWin.WindowSize.Height; //获取窗体宽高

                    Point p = Cursor.Position;
                    Point p1 = _hWin.PointToClient(p);
                    double row = p1.Y;
                    double col = p1.X;

                    // The cursor's ratios within the window are the fixed point of the zoom.
                    double ratioX = col / wndWidth;
                    double ratioY = row / wndHeight; //获取比例

                    // A negative delta (wheel down) moves to a larger step, which widens the
                    // visible part and zooms out; wheel up zooms in.
                    if (e.Delta < 0)
                    {
                        _scale_index++;
                    }
                    else
                    {
                        _scale_index--;
                    }
                    // At either end the index is clamped and the view is left as it was, without a
                    // redraw.
                    if (_scale_index < 0)
                    {
                        _scale_index = 0; return;
                    }
                    else if (_scale_index >= SCALE_MAX_COUNT)
                    {
                        _scale_index = SCALE_MAX_COUNT - 1; return;
                    }
                    // The new span is the fitted span times the step, and the left and top edges
                    // shift by the lost span times the cursor ratio, so the image point under the
                    // cursor stays put. Example: width 2 at step 1.0, wheel up to 0.9, width 1.8.
                    // With the cursor at the center (0.5), X moves from -0.5 to -0.4, and -0.5 + 2
                    // × 0.5 = -0.4 + 1.8 × 0.5 = 0.5.
                    float prev_width = _renderRect.Width;
                    float prev_height = _renderRect.Height;
                    _renderRect.Width = _renderBaseRect.Width * (_scale_level[_scale_index]);
                    _renderRect.Height = _renderBaseRect.Height * (_scale_level[_scale_index]);
                    float widthDiff = prev_width - _renderRect.Width;
                    float heightDiff = prev_height - _renderRect.Height;
                    _renderRect.X += (float)(widthDiff * ratioX);
                    _renderRect.Y += (float)(heightDiff * ratioY);
                    SetHImage(_hImage, false, false);

                }
                catch (HalconException hex)
                {
                    Console.WriteLine(hex);
                }
            }

        }
        /// <summary>
        /// 设置当前准备显示的颜色
        /// </summary>
        /// <param name="sColor"></param>
        public void SetColor(string sColor)
        {
            // Sets the Halcon color used by later DispObj, DispXld and DispLine calls until a
            // redraw changes it.
            _hWin.HalconWindow.SetColor(sColor);
        }

        /// <summary>
        /// 显示XLD
        /// </summary>
        /// <param name="ObjXld"></param>
        /// <param name="bClear"></param>
        /// <param name="isFill">为真时以粗线显示</param>
        public void DispXld(HXLDCont ObjXld, bool bClear = true, bool isFill = false, bool isStay = false)
        {
            // Null or uninitialized contours are ignored.
            if (ObjXld == null || !ObjXld.IsInitialized()) return;
            try
            {
                // With bClear the window is wiped, only the bare image is drawn again, and the
                // retained tempRegion and tempXLD are dropped, so earlier isStay objects vanish
                // from later redraws.
                if (bClear)
                {
                    _hWin.HalconWindow.ClearWindow();
                    if (_hImage != null)
                    {
                        _hWin.HalconWindow.DispObj(_hImage);
                    }
                    if (tempRegion != null)
                    {
                        tempRegion.Dispose();
                        tempRegion = null;
                    }
                    tempXLD?.Dispose();
                }
                if (isStay)
                {
                    // Kept so that SetHImage redraws it on every full redraw until the next
                    // clearing call or DisposeObj.
                    tempXLD = ObjXld.CopyObj(1, -1);
                }
                // isFill here only chooses a line width of 3 instead of 1.
                if (isFill)
                {
                    _hWin.HalconWindow.SetLineWidth(3);
                }
                else
                {
                    _hWin.HalconWindow.SetLineWidth(1);
                }


                _hWin.HalconWindow.DispObj(ObjXld);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());

            }

        }
        /// <summary>
        /// 显示区域
        /// </summary>
        /// <param name="ObjVal"></param>
        /// <param name="bClear"></param>
        /// <param name="isFill">填充模式显示</param>
        public void DispObj(HRegion ObjVal, bool bClear = true, bool isFill = false, bool isStay = false)
        {
            try
            {
                // Same clearing rule as DispXld.
                if (bClear)
                {
                    _hWin.HalconWindow.ClearWindow();
                    if (_hImage != null)
                    {
                        _hWin.HalconWindow.DispObj(_hImage);
                    }
                    if (tempRegion != null)
                    {
                        tempRegion.Dispose();
                        tempRegion = null;
                    }
                    tempXLD?.Dispose();
                }
                // The draw mode set here stays on the window and also applies to later drawing
                // until it is set again.
                if (isFill)
                {
                    _hWin.HalconWindow.SetDraw("fill");
                }
                else
                {
                    _hWin.HalconWindow.SetDraw("margin");
                }
                if (isStay)
                {
                    // Kept in tempRegion for later full redraws.
                    tempRegion = ObjVal.Clone();
                }

                _hWin.HalconWindow.DispObj(ObjVal);
                // While a Shift-held paint stroke is active, the brush is drawn over the object in
                // yellow.
                if (isShiftKey && _IsPaint)
                {
                    _hWin.HalconWindow.SetColor("yellow");
                    _hWin.HalconWindow.DispObj(paint);
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// 显示XLD及ROI等整体图像对象
        /// </summary>
        /// <param name="ObjVal"></param>
        /// <param name="bClear"></param>
        /// <param name="isFill">填充模式显示</param>
        public void DispObj(HObject ObjVal, bool bClear = true, bool isFill = false, bool isStay = false)
        {
            try
            {
                if (bClear)
                {
                    _hWin.HalconWindow.ClearWindow();
                    if (_hImage != null)
                    {
                        _hWin.HalconWindow.DispObj(_hImage);
                    }
                    if (tempRegion != null)
                    {
                        tempRegion.Dispose();
                        tempRegion = null;
                    }
                    tempXLD?.Dispose();
                }
                if (isFill)
                {
                    _hWin.HalconWindow.SetDraw("fill");
                }
                else
                {
                    _hWin.HalconWindow.SetDraw("margin");
                }
                if (isStay)
                {
                    // Kept as an HRegion built from the object, for later full redraws; calls
                    // whose argument is typed HRegion go to the overload above instead.
                    tempRegion = new HRegion(ObjVal);
                }

                _hWin.HalconWindow.DispObj(ObjVal);
                if (isShiftKey && _IsPaint)
                {
                    _hWin.HalconWindow.SetColor("yellow");
                    _hWin.HalconWindow.DispObj(paint);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Draws in image coordinates with the window's current color and line width; nothing keeps
        /// the line, so the next redraw removes it.
        /// </summary>
        public void DispLine(double row1, double col1, double row2, double col2)
        {
            _hWin.HalconWindow.DispLine(row1, col1, row2, col2);
        }

        /// <summary>
        /// Blanks the window; the stored image and view stay, so the next redraw shows them again.
        /// </summary>
        public void Stop()
        {
            _hWin.HalconWindow.ClearWindow();
            _hWin.Refresh();
        }

        #endregion

        #region Methods set

        /// <summary>
        /// 刷新更新当前的瑕疵区域
        /// </summary>
        public void RefreshRegions()
        {
            // Needs a product and a position for curPos, otherwise the menus are left unchanged.
            if (CurrProduct == null) return;
            if (CurrProduct.GetPos(curPos) == null) return;
            timer1.Enabled = true;

            menProcRegion.DropDownItems.Clear();
            menPreFlaws.DropDownItems.Clear();

            for (int i = 0; i < CurrProduct.GetPos(curPos).ChannelCount; i++)
            {
                ToolStripMenuItem channel = new();
                channel.Name = $"itemchannel" + i.ToString();
                channel.Size = new Size(180, 22);
                channel.Text = "通道" + (i + 1).ToString();
                ToolStripMenuItem pre_channel = new();
                pre_channel.Name = $"itemchannel" + i.ToString();
                pre_channel.Size = new Size(180, 22);
                pre_channel.Text = "通道" + (i + 1).ToString();
                ToolStripMenuItem menRegion = new ToolStripMenuItem();
                menRegion.Name = "itemchannel" + i.ToString();
                menRegion.Size = new Size(180, 22);
                menRegion.Text = "通道" + (i + 1).ToString();
            }

            // Clearing first means repeated calls rebuild the eight color-space items instead of
            // adding duplicates.
            menSpaceImage.DropDownItems.Clear();

            // Tags 0 to 7 are the space numbers SpaceItem_Click reads: 0 the original, 1 gray, 2
            // to 4 red, green and blue, 5 to 7 hue, saturation and value.
            ToolStripMenuItem[] spaceItems = new ToolStripMenuItem[8];//颜色空间菜单项
            {
                spaceItems[0] = new() { Name = "space0", Text = "原图", Size = new Size(180, 22), Tag = 0 };
                spaceItems[0].Click += SpaceItem_Click;//注册事件
                spaceItems[1] = new() { Name = "space1", Text = "灰度", Size = new Size(180, 22), Tag = 1 };
                spaceItems[1].Click += SpaceItem_Click;//注册事件
                spaceItems[2] = new() { Name = "space2", Text = "红", Size = new Size(180, 22), Tag = 2 };
                spaceItems[2].Click += SpaceItem_Click;//注册事件
                spaceItems[3] = new() { Name = "space3", Text = "绿", Size = new Size(180, 22), Tag = 3 };
                spaceItems[3].Click += SpaceItem_Click;//注册事件
                spaceItems[4] = new() { Name = "space4", Text = "蓝", Size = new Size(180, 22), Tag = 4 };
                spaceItems[4].Click += SpaceItem_Click;//注册事件
                spaceItems[5] = new() { Name = "space5", Text = "色调H", Size = new Size(180, 22), Tag = 5 };
                spaceItems[5].Click += SpaceItem_Click;//注册事件
                spaceItems[6] = new() { Name = "space6", Text = "饱和度S", Size = new Size(180, 22), Tag = 6 };
                spaceItems[6].Click += SpaceItem_Click;//注册事件
                spaceItems[7] = new() { Name = "space7", Text = "明度V", Size = new Size(180, 22), Tag = 7 };
                spaceItems[7].Click += SpaceItem_Click;//注册事件

                menSpaceImage.DropDownItems.AddRange(spaceItems);

            }
        }

        #endregion

        #region MyRegion
        /// <summary>
        /// The Tag gives the color space, and an image is shown only when SpaceImages has an entry
        /// for imgChannel. Example: channel 2 with tag 3 shows SpaceImages[1][2].
        /// </summary>
        private void SpaceItem_Click(object sender, EventArgs e)
        {
            _imgSpace = (int)((ToolStripMenuItem)sender).Tag;
            if (SpaceImages != null && SpaceImages.Count >= imgChannel)
            {
                if (_imgSpace == 0)
                {
                    // A space image replaces _hImage, so the original is the one kept by
                    // SetHImage with isOImage.
                    SetHImage(_oImage ?? _hImage, false, false);
                }
                else
                {
                    SetHImage(SpaceImages[imgChannel - 1][_imgSpace - 1], false, false);
                }
            }
        }

        /// <summary>
        /// Hover tracking for menu items: true while the pointer is over one.
        /// </summary>
        private void ItemAll_MouseMove(object sender, MouseEventArgs e)
        {
            _mouseInter = true;
        }
        private void ItemAll_MouseLeave(object sender, EventArgs e)
        {
            _mouseInter = false;
        }

        private void ItemAll_MouseEnter(object sender, EventArgs e)
        {
            _mouseInter = true;
        }

        /// <summary>
        /// The third underscore-separated part of the item name is the transform number, and the
        /// Tag is the channel; together they select TransRegion mode and trigger a redraw. The name
        /// must have at least three parts.
        /// </summary>
        private void ItemAll_Click(object sender, EventArgs e)
        {
            string name = ((ToolStripMenuItem)sender).Name;
            string[] strs = name.Split('_');
            string s = strs[2];
            if (int.TryParse(s, out int n))
            {
                regionChannelID = (int)((ToolStripMenuItem)sender).Tag;
                regionTransID = n;
                _defaultShowRegionType = ShowRegionType.TransRegion;
                SetHImage(_hImage, false, false);
            }
        }

        /// <summary>
        /// Same parsing as ItemAll_Click, but selects TransRegionEro.
        /// </summary>
        private void ItemEroAll_Click(object sender, EventArgs e)
        {
            string name = ((ToolStripMenuItem)sender).Name;
            string[] strs = name.Split('_');
            string s = strs[2];
            if (int.TryParse(s, out int n))
            {
                regionChannelID = (int)((ToolStripMenuItem)sender).Tag;
                regionTransID = n;
                _defaultShowRegionType = ShowRegionType.TransRegionEro;
                SetHImage(_hImage, false, false);
            }
        }

        /// <summary>
        /// The Tag text holds three dash-separated integers: the channel, then values stored plus 1
        /// and minus 2. Example: "0-1-5" gives channel 0, transform 2, defect 3. All three must
        /// parse, otherwise nothing changes.
        /// </summary>
        private void ItemFlaw_Click(object sender, EventArgs e)
        {
            if (sender == null) return;
            string name = ((ToolStripMenuItem)sender).Tag.ToString();
            string[] strs = name.Split('-');
            string s = strs[0];
            string s1 = strs[1];
            string s2 = strs[2];
            if (int.TryParse(s, out int n1))
            {
                if (int.TryParse(s1, out int n2))
                {
                    if (int.TryParse(s2, out int n3))
                    {
                        regionChannelID = n1;
                        regionTransID = n2 + 1;
                        regionDefectID = n3 - 2;
                        _defaultShowRegionType = ShowRegionType.PreDefectRegion;
                        SetHImage(_hImage, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// The third underscore part of the name picks a branch; the current product goes through
        /// DeepCopyHelper and the result is sent to ProcUp.
        /// </summary>
        private void ItemProc_Click(object sender, EventArgs e)
        {
            string name = ((ToolStripMenuItem)sender).Name;
            string[] strs = name.Split('_');
            string s = strs[2];
            if (int.TryParse(s, out int i))
            {
                int n = (int)((ToolStripMenuItem)sender).Tag;
                ProductInfo pro = DeepCopyHelper.DeepCopyWithXmlSerializer(CurrProduct);

                if (i == 0)
                {
                    for (int j = 0; j < pro.GetPos(curPos).MulRegions.Count; j++)
                    {
                    }

                }
                else
                {
                    for (int j = 0; j < pro.GetPos(curPos).MulRegions.Count; j++)
                    {
                    }
                }
                if (ProcUp != null)
                {
                    ProcUp(pro);
                }
            }
        }

        /// <summary>
        /// Redraws only the image at the current part, with no overlays, and sets LstGraphics to
        /// null. On the first image it fits the view instead, through SetShowImageType.
        /// </summary>
        public void SetHImage()
        {
            _hWin.HalconWindow.ClearWindow();
            LstGraphics = null;
            try
            {
                if (_hImage != null && _hImage.IsInitialized())
                {
                    if (_isFirst)
                    {
                        _isFirst = false;
                        SetShowImageType(_defaultShowImageType);
                    }
                    else
                    {
                        // Example: with _renderRect (-0.5, 0, 2, 1) and a 1000x1000 image, the
                        // part is rows 0 to 1000 and columns -500 to 1500, so the image fills the
                        // middle half of the window width.
                        HOperatorSet.GetImageSize(_hImage, out HTuple hv_imgWidth, out HTuple hv_imgHeight); //获取图片宽高
                        _hWin.HalconWindow.SetPaint(new HTuple("default"));
                        HOperatorSet.SetPart(_hWin.HalconWindow, hv_imgHeight * _renderRect.Top, hv_imgWidth * _renderRect.Left, hv_imgHeight * _renderRect.Bottom, hv_imgWidth * _renderRect.Right); //设置要显示的区域

                        _hWin.HalconWindow.DispObj(_hImage);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 主要用于显示，内部需要带有简单的XLD
        /// </summary>
        /// <param name="imgGrab"></param>
        public void SetHImage(HImage imgGrab, bool isOImage = false, bool isSImage = false)
        {
            try
            {
                if (imgGrab == null) return;
                // Stores the reference, so the caller's image becomes the shown one without a
                // copy; isOImage and isSImage overwrite _oImage and _sImage with clones.
                _hImage = imgGrab;
                if (isOImage)
                {
                    _oImage = imgGrab.Clone();
                }
                if (isSImage)
                {
                    _sImage = imgGrab.Clone();
                }
                _hWin.HalconWindow.ClearWindow();
                if (_hImage != null && _hImage.IsInitialized())
                {
                    // On the first image the view is fitted by SetShowImageType, which calls back
                    // here with _isFirst now false to do the drawing.
                    if (_isFirst)
                    {
                        _isFirst = false;
                        SetShowImageType(_defaultShowImageType);
                    }
                    else
                    {

                        HOperatorSet.GetImageSize(_hImage, out HTuple hv_imgWidth, out HTuple hv_imgHeight); //获取图片宽高

                        _hWin.HalconWindow.SetPaint(new HTuple("default"));
                        // An infinite edge, as the aspect fit gives for a zero-height window,
                        // leaves the window cleared and nothing drawn.
                        if (float.IsInfinity(_renderRect.Top) || float.IsInfinity(_renderRect.Left) || float.IsInfinity(_renderRect.Bottom) || float.IsInfinity(_renderRect.Right))
                        {
                            return;
                        }
                        HOperatorSet.SetPart(_hWin.HalconWindow, hv_imgHeight * _renderRect.Top, hv_imgWidth * _renderRect.Left, hv_imgHeight * _renderRect.Bottom, hv_imgWidth * _renderRect.Right); //设置要显示的区域

                        // The drawing order sets the stacking: image, camera box, overlay list,
                        // texts, retained region and contour, match contours, product results,
                        // highlights, AI boxes, and the ROI on top.
                        _hWin.HalconWindow.DispObj(imgGrab);

                        HXLDCont imageBorder = null;

                        if (rectRegion != null && rectRegion.Area > 0)
                        {
                            imageBorder = rectRegion.GenContourRegionXld("border");
                            _hWin.HalconWindow.SetColor("yellow");
                            _hWin.HalconWindow.DispObj(imageBorder);
                            imageBorder.Dispose();
                        }
                        if (LstGraphics != null && LstGraphics.Count > 0)
                        {
                            _hWin.HalconWindow.SetColor("red");
                            foreach (var item in LstGraphics)
                            {
                                if (item != null && item.Object != null)
                                {
                                    // Orange red items keep the current line width; all others are
                                    // drawn at width 1.
                                    _hWin.HalconWindow.SetColor(item.Color);
                                    _hWin.HalconWindow.SetDraw(item.Draw);
                                    if (item.Color == "orange red") { }
                                    else
                                    {
                                        _hWin.HalconWindow.SetLineWidth(1);
                                    }
                                    _hWin.HalconWindow.DispObj(item.Object);
                                }

                            }
                        }

                        // Text positions are in image coordinates.
                        if (TextList != null && TextList.Count > 0)
                        {
                            foreach (var item in TextList)
                            {
                                _hWin.HalconWindow.SetColor(item.Color);
                                _hWin.HalconWindow.SetTposition(item.Row, item.Col);
                                _hWin.HalconWindow.WriteString(item.Msg);
                            }
                        }

                        if (tempRegion != null)
                        {
                            try
                            {
                                if (tempRegion.IsInitialized())
                                {
                                    _hWin.HalconWindow.SetColored(12);
                                    _hWin.HalconWindow.DispObj(tempRegion);
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        if (tempXLD != null)
                        {
                            try
                            {
                                if (tempXLD.IsInitialized())
                                {
                                    _hWin.HalconWindow.SetColored(12);
                                    _hWin.HalconWindow.DispObj(tempXLD);
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        if (isSelectSmall)
                        {
                            if (_defaultShowRegionType == ShowRegionType.Match)
                            {
                                // Needs at least imgChannel contours.
                                if (ModelContours != null && ModelContours.Count >= imgChannel)
                                {
                                    if (ModelContours[imgChannel - 1] != null)
                                    {
                                        _hWin.HalconWindow.DispObj(ModelContours[imgChannel - 1]);
                                    }
                                }
                            }
                        }

                        #region Product
                        if (!isSelectSmall)
                        {
                            _hWin.HalconWindow.SetDraw("margin");
                            _hWin.HalconWindow.SetLineWidth(1);

                            // Mark boxes are centered on each mark with the position's wafer size.
                            // Example: a mark at row 500, column 800 with a wafer 100 high and 200
                            // wide spans rows 450 to 550 and columns 700 to 900.
                            var pinfo = CurrProduct.GetPos(CurPos);
                            if (MarkSmall != null && MarkSmall.Count > 0)
                            {
                                for (int i = 0; i < MarkSmall.Count; i++)
                                {
                                    HWin.HalconWindow.SetColor("violet red");
                                    HWin.HalconWindow.DispRectangle1(
                                        MarkSmall[i].Row - pinfo.WaferHeight / 2,
                                        MarkSmall[i].Column - pinfo.WaferWidth / 2,
                                         MarkSmall[i].Row + pinfo.WaferHeight / 2,
                                        MarkSmall[i].Column + pinfo.WaferWidth / 2
                                        );

                                    if (MarkSmall[i].MarkContour != null)
                                    {
                                        HWin.HalconWindow.SetColored(12);
                                        HWin.HalconWindow.DispObj(MarkSmall[i].MarkContour);
                                    }
                                }
                            }
                            if (DefectResults != null && DefectResults.Count > 0)
                            {
                                foreach (var defect in DefectResults)
                                {
                                    // Only the DefectRegion case draws the defect regions; the
                                    // other cases set a color at most and draw nothing.
                                    switch (_defaultShowRegionType)//显示区域类型
                                    {
                                        case ShowRegionType.PreDefectRegion:
                                            _hWin.HalconWindow.SetColor("blue");
                                            break;
                                        case ShowRegionType.TransRegion:
                                            break;
                                        case ShowRegionType.TransRegionEro:
                                            break;
                                        case ShowRegionType.DefectRegion:
                                            _hWin.HalconWindow.SetColor("red");
                                            if (defect.Region != null)
                                            {
                                                _hWin.HalconWindow.DispObj(defect.Region);
                                            }
                                            break;
                                        case ShowRegionType.Match:
                                            _hWin.HalconWindow.SetColored(12);
                                            break;
                                        case ShowRegionType.Coorderation:
                                            _hWin.HalconWindow.SetColor("yellow");
                                            break;
                                        case ShowRegionType.Segmengt:
                                            break;
                                        case ShowRegionType.MeasureData:
                                            break;
                                        default:
                                            break;

                                    }
                                }
                            }
                            #region 颗粒

                            // Particle regions are drawn in blue in Particle mode; empty items are
                            // skipped.
                            if (_defaultShowRegionType == ShowRegionType.Particle)
                            {
                                if (Result != null)
                                {
                                    _hWin.HalconWindow.SetColor("blue");
                                    foreach (var item in Result.ParticleResults)
                                    {
                                        if (item != null && item.HRegion != null)
                                        {
                                            _hWin.HalconWindow.DispObj(item.HRegion);
                                        }
                                    }

                                }
                            }
                            #endregion

                            #region roughRegion

                            // The Ctrl-click highlight is drawn here, so it survives zoom and pan;
                            // the width and colors are reset after each region.
                            if (RoughRegion != null && RoughRegion.Count > 0)
                            {
                                HWin.HalconWindow.SetLineWidth(3);
                                HWin.HalconWindow.SetColor("orange red");
                                foreach (HRegion region in RoughRegion)
                                {
                                    if (region != null)
                                    {
                                        HWin.HalconWindow.DispObj(region);
                                    }
                                    HWin.HalconWindow.SetLineWidth(1);
                                    HWin.HalconWindow.SetColored(12);
                                }
                            }
                            #endregion

                            #region 定位点

                            if (aiDetects != null && aiDetects.Count > 0)
                            {
                                _hWin.HalconWindow.SetColor("magenta");
                                foreach (var item in aiDetects)
                                {
                                    // y, x is the top-left corner and h, w is the size.
                                    _hWin.HalconWindow.DispRectangle1(item.y, item.x, item.y + item.h, item.x + item.w);
                                }
                            }
                            #endregion
                        }
                        #endregion
                        // The ROI draws itself last, above all results.
                        if (drawROI != null)
                        {
                            drawROI.draw(_hWin.HalconWindow);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        int _imgSpace = 0;

        /// <summary>
        /// Runs Halcon's interactive rectangle drawing, which blocks until the user finishes it.
        /// Meanwhile the wheel is off and IsDrawing is on, so zooming and the context menu stay out
        /// of the way. The corners come back in image coordinates.
        /// </summary>
        public void DrawRectangle1(out double row1, out double column1, out double row2, out double column2)
        {
            CanWheel = false;
            IsDrawing = true;
            _hWin.HalconWindow.SetColor("yellow");
            _hWin.HalconWindow.DrawRectangle1(out row1, out column1, out row2, out column2);
            IsDrawing = false;
            _hWin.HalconWindow.SetColored(12);
            CanWheel = true;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Width > 0 && Height > 0)
            {
                // The child window is one pixel smaller than the control in each direction.
                _hWin?.SetBounds(0, 0, Width - 1, Height - 1);
                if (_hImage != null && _hImage.IsInitialized() && _hWin.WindowSize.Width != 0 && _hWin.WindowSize.Height != 0)
                {
                    // Refits without forcing the level, so the zoom step and, in aspect mode, the
                    // view center are kept at the new size.
                    SetShowImageType(ShowImageType, false);
                }
            }
        }

        #endregion

        #region Window
        /// <summary>
        /// Both menu fits force the level back to 1.0 and recenter.
        /// </summary>
        private void 等比例ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetShowImageType(ShowImageType.OriginSizeRate);
        }
        private void menFill_Click(object sender, EventArgs e)
        {
            SetShowImageType(ShowImageType.Fill);
        }
        #endregion

        #region MyRegion

        /// <summary>
        /// Mean Sobel amplitude (sum of absolute derivatives, size 3) inside roi, a number that
        /// grows with edge strength; returns 0 when either argument is null or Halcon throws.
        /// </summary>
        private double GetDefi(HRegion roi, HImage imgGrab)

        {
            double gray = 0;
            if (roi != null && imgGrab != null)
            {
                try
                {
                    HImage imgProcess = imgGrab.ReduceDomain(roi);
                    HImage imgSobel = imgProcess.SobelAmp("sum_abs", 3);

                    gray = imgSobel.Intensity(roi, out var deviation);

                }
                catch (Exception)
                {

                }
            }
            return gray;
        }
        #endregion


        /// <summary>
        /// 设置图像显示类型
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isForceChangedLevel"></param>
        public void SetShowImageType(ShowImageType type, bool isForceChangedLevel = true)
        {

            // ShowImageType is updated even without an image; only then does the type also become
            // the default for the first SetHImage.
            ShowImageType = type;
            if (_hImage != null && _hImage.IsInitialized())
            {
                if (type == ShowImageType.Fill)
                {
                    // Fill: the fitted view is the whole image stretched to the window.
                    _renderBaseRect = new RectangleF(0, 0, 1, 1);
                    if (isForceChangedLevel)
                    {
                        _renderRect = new RectangleF(0, 0, 1, 1);
                        _scale_index = DEFAULT_SCALE_INDEX;
                    }
                    else
                    {
                        // Without forcing, the zoom step and the top-left edges are kept.
                        _renderRect = new RectangleF(_renderRect.X, _renderRect.Y, (_renderBaseRect.Width * (_scale_level[_scale_index])), (_renderBaseRect.Height * (_scale_level[_scale_index])));
                    }
                }
                else
                {
                    float startX, startY, endW, endH;
                    // Aspect fit: the image spans the full window in the limiting direction, and
                    // the other span grows by the ratio of the aspects, with the excess split
                    // evenly into margins. Example: window 800x400 (2.0), image 1000x1000 (1.0):
                    // endW = 1 / 1 × 2 = 2, startX = -(2 - 1) / 2 = -0.5. A 400x800 window gives
                    // endH = 1 × 1 / 0.5 = 2, startY = -0.5.
                    float ratioWindow = (float)_hWin.WindowSize.Width / (float)_hWin.WindowSize.Height;
                    _hImage.GetImageSize(out HTuple imgWidth, out HTuple imgHeight);
                    float ratio_show = (float)(long)imgWidth / (float)(long)imgHeight;
                    if (ratioWindow > ratio_show)
                    {
                        endH = 1;
                        endW = 1.0f / ratio_show * ratioWindow;
                        startY = 0;
                        startX = -((endW - 1.0f) / 2.0f);
                    }
                    else
                    {
                        endW = 1;
                        endH = 1.0f * ratio_show / ratioWindow;
                        startX = 0;
                        startY = -((endH - 1.0f) / 2.0f);
                    }
                    _renderBaseRect = new RectangleF(startX, startY, endW, endH);
                    if (isForceChangedLevel)
                    {
                        _renderRect = new RectangleF(startX, startY, endW, endH);
                        _scale_index = DEFAULT_SCALE_INDEX;
                    }
                    else
                    {
                        var endWCurr = (_renderBaseRect.Width * (_scale_level[_scale_index]));
                        var endHCurr = (_renderBaseRect.Height * (_scale_level[_scale_index]));
                        // Without forcing, the zoom step and the current view center are kept, and
                        // the span is recomputed from the new fit.
                        _renderRect = new RectangleF((_renderRect.X + _renderRect.Width / 2.0f) - endWCurr / 2f, (_renderRect.Y + _renderRect.Height / 2.0f) - endHCurr / 2f, endWCurr, endHCurr);
                    }
                }
                // Draws with the new view; on the first image _isFirst is already false here, so
                // this call does the full redraw.
                SetHImage(_hImage, false, false);
            }
            else
            {
                // Remembered for the first image.
                _defaultShowImageType = type;
            }

        }

        /// <summary>
        /// Switches the overlay to defect regions and redraws.
        /// </summary>
        private void menDefectRegion_Click(object sender, EventArgs e)
        {
            _defaultShowRegionType = ShowRegionType.DefectRegion;
            SetHImage(_hImage, false, false);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (isSelectSmall)
            {
            }
        }
        /// <summary>
        /// Position number passed to GetPos; starts at 1.
        /// </summary>
        private int curPos = 1;
        private bool showResult = false;
        private string modelPath = "";
        private HXLDCont tempXLD;
        private HRegion paintRegion;
        /// <summary>
        /// Region kept by DispObj with isStay and edited by Ctrl-drag; drawn with 12 cycling colors
        /// on full redraws.
        /// </summary>
        private HRegion tempRegion;
        /// <summary>
        /// Feature window for Ctrl-click hits; each hit closes the previous window and shows a new
        /// one.
        /// </summary>
        private FFeatures features = new FFeatures();
        /// <summary>
        /// 用于展示的通道图片
        /// </summary>
        private List<List<HImage>> spaceImages;
        private List<AIDetectInfo> aiDetects;
        /// <summary>
        /// Highlight of the last Ctrl-click hit, drawn in orange red at width 3; DisposeObj sets it
        /// to null.
        /// </summary>
        List<HRegion> RoughRegion = new List<HRegion>();
        private List<List<HRegion>> ShowRegions = new List<List<HRegion>>();

        /// <summary>
        /// Switches the overlay to particles and redraws.
        /// </summary>
        private void menParticle_Click(object sender, EventArgs e)
        {
            _defaultShowRegionType = ShowRegionType.Particle;
            SetHImage(_hImage, false, false);
        }

        #region Designer

        private IContainer components = null;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem menFill;
        private ToolStripMenuItem menOriginSizeRate;
        private ToolStripMenuItem menDefectRegion;
        private ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Timer timer1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem menProcRegion;
        private ToolStripMenuItem menPreFlaws;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem menSpaceImage;
        private ToolStripMenuItem menParticle;

        /// <summary>
        /// Disposes the designer components only; the Halcon objects the control holds are released
        /// through DisposeObj.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the right-click menu with fit modes, region modes, and submenus for process
        /// regions and color spaces; RefreshRegions fills the color-space items. The menu is opened
        /// by the right-press handler rather than assigned to the control.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            contextMenuStrip1 = new ContextMenuStrip(components);
            menFill = new ToolStripMenuItem();
            menOriginSizeRate = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            menDefectRegion = new ToolStripMenuItem();
            menPreFlaws = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            menProcRegion = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            menSpaceImage = new ToolStripMenuItem();
            timer1 = new System.Windows.Forms.Timer(components);
            menParticle = new ToolStripMenuItem();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { menFill, menOriginSizeRate, toolStripSeparator1, menDefectRegion, menPreFlaws, menParticle, toolStripSeparator2, menProcRegion, toolStripSeparator3, menSpaceImage });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(181, 198);
            // 
            // menFill
            // 
            menFill.Name = "menFill";
            menFill.Size = new Size(180, 22);
            menFill.Text = "填充";
            menFill.Click += menFill_Click;
            // 
            // menOriginSizeRate
            // 
            menOriginSizeRate.Name = "menOriginSizeRate";
            menOriginSizeRate.Size = new Size(180, 22);
            menOriginSizeRate.Text = "原比例";
            menOriginSizeRate.Click += 等比例ToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(177, 6);
            // 
            // menDefectRegion
            // 
            menDefectRegion.Name = "menDefectRegion";
            menDefectRegion.Size = new Size(180, 22);
            menDefectRegion.Text = "显示瑕疵区域";
            menDefectRegion.Click += menDefectRegion_Click;
            // 
            // menPreFlaws
            // 
            menPreFlaws.Name = "menPreFlaws";
            menPreFlaws.Size = new Size(180, 22);
            menPreFlaws.Text = "显示预处理瑕疵";
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(177, 6);
            // 
            // menProcRegion
            // 
            menProcRegion.Name = "menProcRegion";
            menProcRegion.Size = new Size(180, 22);
            menProcRegion.Text = "处理检测区域";
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(177, 6);
            // 
            // menSpaceImage
            // 
            menSpaceImage.Name = "menSpaceImage";
            menSpaceImage.Size = new Size(180, 22);
            menSpaceImage.Text = "显示空间图片";
            // 
            // timer1
            // 
            timer1.Tick += timer1_Tick;
            // 
            // menParticle
            // 
            menParticle.Name = "menParticle";
            menParticle.Size = new Size(180, 22);
            menParticle.Text = "显示颗粒";
            menParticle.Click += menParticle_Click;
            // 
            // FormSuperRender
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Margin = new Padding(4);
            Name = "FormSuperRender";
            Size = new Size(175, 212);
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
