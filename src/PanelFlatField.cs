/*
 * A WinForms control that computes and saves a flat-field image for one station and channel of the
 * current product. The constructor creates two render views, places them in the layout table and
 * calls InitProduct, which fills the station and channel combos and binds the property grid to the
 * chosen channel's region settings. Choosing a file loads one image once sibling files exist for
 * every channel; the compute button passes it to CWP.CalField, which fills StdImg and FieldImg,
 * and the save button writes StdImg as a TIFF. CurrImg and StdImg start null, so compute needs a
 * prior load and save needs a prior compute.
 */
using BLL;
using HalconDotNet;
using SnSTD;
using StpBase;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.NetworkInformation;
using System.Timers;
using System.Windows.Forms;


namespace Sense.Algorithm.Silicon
{
  public class PanelFlatField : UserControl
  {
    /// <summary>
    /// _HWin shows the loaded image in the left cell; _HWin_field shows the computed field image in
    /// the right cell.
    /// </summary>
    private FormSuperRender _HWin;
    private FormSuperRender _HWin_field;
    private HImage CurrImg;
    private HImage StdImg;
    private HImage FieldImg;
    private Sunny.UI.UIPanel uiPanel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutAll;
    private Sunny.UI.UIPanel pnLeft;
    private Sunny.UI.UILine uiLine3;
    private Sunny.UI.UIGroupBox gbImages;
    private Sunny.UI.UILabel uiLabel3;
    private Sunny.UI.UIComboBox cbChannel;
    private Sunny.UI.UILabel uiLabel6;
    private Sunny.UI.UIComboBox cbPos;
    private Sunny.UI.UIButton bnFile;
    private Sunny.UI.UIGroupBox uiGroupBox1;
    private Sunny.UI.UIButton bnLevel;
    private Sunny.UI.UIButton bnSave;
    private Sunny.UI.UITabControl uiTabControl2;
    private System.Windows.Forms.TabPage tabPage2;
    private System.Windows.Forms.PropertyGrid proGrid1;
    private Sunny.UI.UIPanel pnRight;
    private Sunny.UI.UILine uiLine1;
    #region 程式编辑参数
    /// <summary>
    /// Each read looks the product up again by AppCfg.Cfg.setProductID, so it can be null;
    /// InitProduct checks for that, but the handlers use it directly.
    /// </summary>
    public ProductInfo CurrProduct
    {
      get
      {
        return AppCfg.Cfg.GetProduct(AppCfg.Cfg.setProductID);
      }
    }

    #endregion

    #region 运行模式右侧和设置模式左侧
    /// <summary>
    /// CurPos is 1-based, so the station combo index is CurPos - 1; currChannelID below is 0-based.
    /// </summary>
    private int CurPos = 1;//当前设置的工位号
    private int currChannelID = 0;
    private List<string> filePaths = new List<string>();//文件名称
    #endregion
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// 平场矫正界面
    /// </summary>
    public PanelFlatField()
    {
      this.DoubleBuffered = true;
      InitializeComponent();

      this._HWin = new FormSuperRender();

      this._HWin.Dock = DockStyle.Fill;
      this._HWin.Margin = new Padding(1);
      this._HWin.DefaultShowRegionType = ViewWindow.ShowRegionType.DefectRegion;
      this._HWin.imgChannel = 1;

      this._HWin_field = new FormSuperRender();

      this._HWin_field.Dock = DockStyle.Fill;
      this._HWin_field.Margin = new Padding(1);
      this._HWin_field.DefaultShowRegionType = ViewWindow.ShowRegionType.DefectRegion;
      this._HWin_field.imgChannel = 1;

      // Both views go in row 1 under the button panels; column 2 of that row holds the property
      // grid tab.
      tableLayoutAll.Controls.Add(_HWin_field);//平场矫正图像
      tableLayoutAll.SetCellPosition(_HWin_field, new TableLayoutPanelCellPosition(1, 1));
      tableLayoutAll.Controls.Add(_HWin);//图像显示
      tableLayoutAll.SetCellPosition(_HWin, new TableLayoutPanelCellPosition(0, 1));
      InitProduct();
    }
    
    #region 窗体事件及函数方法
    /// <summary>
    /// 加载当前产品信息
    /// </summary>
    /// <returns></returns>
    public bool InitProduct()
    {
      if (CurrProduct != null)
      {
        // The handlers are detached while the items are rebuilt and reselected, because
        // cbPos_SelectedIndexChanged calls InitProduct again and would recurse.
        cbPos.SelectedIndexChanged -= new System.EventHandler(this.cbPos_SelectedIndexChanged);
        cbPos.Items.Clear();
        for (int i = 0; i < CurrProduct.Positions.Count; i++)
        {
          cbPos.Items.Add("工位" + (i + 1).ToString());
          // The channel list is rebuilt only for the currently chosen station.
          if (CurPos == i + 1)
          {
            cbChannel.SelectedIndexChanged -= new System.EventHandler(this.cbChannel_SelectedIndexChanged);
            cbChannel.Items.Clear();
            for (int j = 0; j < CurrProduct.Positions[i].ChannelCount; j++)
            {
              cbChannel.Items.Add("通道" + (j + 1).ToString());
            }
          }
        }
        // If the station has no more than currChannelID channels, the channel selection stays
        // unset.
        if (cbChannel.Items.Count > currChannelID)
        {
          cbChannel.SelectedIndex = currChannelID;
        }
        cbChannel.SelectedIndexChanged += new System.EventHandler(this.cbChannel_SelectedIndexChanged);
        InitPos();
      }
      // This runs even when there is no current product, so the index is set only when the combo
      // has items.
      if (cbPos.Items.Count > 0) cbPos.SelectedIndex = CurPos - 1;
      // Detaching first and attaching here keeps a single subscription, including the one made in
      // InitializeComponent.
      cbPos.SelectedIndexChanged += new System.EventHandler(this.cbPos_SelectedIndexChanged);
      return true;
    }
    /// <summary>
    /// 初始化工位参数
    /// </summary>
    /// <returns></returns>
    private bool InitPos()
    {
      RefreshChannel();
      return true;
    }
    /// <summary>
    /// 刷新显示当前选取的通道对应参数配置
    /// </summary>
    private void RefreshChannel()
    {
      //区域算子参数及显示
      _HWin.imgChannel = currChannelID + 1;
      _HWin.IsSelectSmall = false;
      // Both indexes must be in range: Positions by CurPos - 1 and MulRegions by currChannelID.
      proGrid1.SelectedObject = CurrProduct.Positions[CurPos - 1].MulRegions[currChannelID];
    }
    private void proGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
    }
    #endregion
    private void cbPos_SelectedIndexChanged(object sender, EventArgs e)
    {
      CurPos = cbPos.SelectedIndex + 1;
      // Resets the channel when the new station has fewer channels; for example, index 3 on a
      // station with 2 channels becomes 0.
      if (currChannelID >= CurrProduct.GetPos(CurPos).ChannelCount) currChannelID = 0;
      InitProduct();
    }
    private void cbChannel_SelectedIndexChanged(object sender, EventArgs e)
    {
      currChannelID = cbChannel.SelectedIndex;
      RefreshChannel();
    }
    private void bnFile_Click(object sender, EventArgs e)
    {
      OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.Multiselect = true; //多选
      openFileDialog.Title = "请选择文件";
      openFileDialog.Filter = "*.jpg|*.jpg";
      if ((openFileDialog.ShowDialog() == DialogResult.OK))
      {
        try
        {
          _HWin.CanMove = false;
          // With multiselect, FileName is only the first selected file; the others are ignored.
          string file = openFileDialog.FileName;
          string directory = Path.GetDirectoryName(file);
          string fileName = Path.GetFileName(file);
          string[] imgInfo = fileName.Split('-');//将指定字符串的元素分割成数组 
          // Three parts, e.g. "A-2-x.jpg" gives channel 2, and the sibling names checked are
          // "A-1-x.jpg", "A-2-x.jpg" and so on, one per channel combo item.
          if (imgInfo.Length == 3)//模式1：一个通道一个图片
          {
            int currentChannelF = int.Parse(imgInfo[1]);
            if (currentChannelF <= CurrProduct.GetPos(CurPos).ChannelCount)
            {
              string filename = "";
              for (int i = 0; i < imgInfo.Length - 1; i++)
              {
                filename = filename + imgInfo[i] + "-";
              }
              bool hasAllFile = true;//文件可加载
              filePaths = new List<string>();
              // The loop stops at the first missing file, so filePaths can be left partial.
              for (int i = 0; i < cbChannel.Items.Count; i++)
              {
                filePaths.Add(directory + "\\" + imgInfo[0] + "-" + (i + 1).ToString() + "-" + imgInfo[2]);
                if (!File.Exists(directory + "\\" + imgInfo[0] + "-" + (i + 1).ToString() + "-" + imgInfo[2]))//文件是否存在判断
                {
                  hasAllFile = false;
                  break;
                }
              }
              if (hasAllFile)
              {
                CurrImg?.Dispose();
                CurrImg = new HImage();
                CurrImg.ReadImage(file);
                _HWin.SetHImage(CurrImg, true, false);     //图像显示                              
                // Changing the channel index raises cbChannel_SelectedIndexChanged, which updates
                // currChannelID and the property grid.
                cbChannel.SelectedIndex = currentChannelF - 1;
              }
              else
              {
                AppUtil.ShowErrorBox("有通道照片不存在！");
              }
            }
            else
            {
              AppUtil.ShowErrorBox("通道数不正确！");
            }
          }
          else if (imgInfo.Length == 2)//模式2：一个图片多个通道
          {
            string filetype = imgInfo[1].Split('.')[1];
            int currentChannelF = int.Parse(imgInfo[1].Split('.')[0]);
            if (currentChannelF <= CurrProduct.GetPos(CurPos).ChannelCount)
            {
              bool hasAllFile = true;//文件可加载
              filePaths = new List<string>();
              for (int i = 0; i < cbChannel.Items.Count; i++)
              {
                filePaths.Add(directory + "\\" + imgInfo[0] + "-" + (i + 1).ToString() + "." + filetype);
                if (!File.Exists(filePaths[i]))//文件是否存在判断
                {
                  hasAllFile = false;
                  break;
                }
              }
              if (hasAllFile)
              {
                CurrImg?.Dispose();
                CurrImg = new HImage();
                CurrImg.ReadImage(file);
                _HWin.SetHImage(CurrImg, true, false);     //图像显示 
                cbChannel.SelectedIndex = currentChannelF - 1;
              }
              else
              {
                AppUtil.ShowErrorBox("有通道照片不存在！");
              }
            }
            else
            {
              AppUtil.ShowErrorBox("通道数不正确！");
            }
          }
          else
          {
            AppUtil.ShowErrorBox("文件名称格式不正确！请按照格式“工位-光源-序号.bmp”保存");
          }
        }
        catch (Exception ex)
        {
          AppUtil.ShowErrorBox(ex.ToString());
        }
      }
    }

    private void bnLevel_Click(object sender, EventArgs e)
    {
      try
      {
        // The previous outputs are released before CalField replaces them through its ref
        // parameters.
        StdImg?.Dispose();
        FieldImg?.Dispose();
        CurrImg.GetImageSize(out int w, out int h);
        // CalField receives the loaded image and its size and fills both StdImg and FieldImg.
        CWP.CalField(CurrImg, w, h, ref StdImg, ref FieldImg, 150, 0);
        _HWin_field.SetHImage(FieldImg, false, false);     //图像显示 
        _HWin.SetHImage(CurrImg, false, false);
      }
      catch (Exception ex)
      {
        AppLog.Info(ex.ToString());
        AppUtil.ShowErrorBox(ex.ToString());
      }
    }
    private void bnSave_Click(object sender, EventArgs e)
    {
      try
      {
        // The path is relative to the working directory; product id 7, station 2 and channel 3
        // give "7/Pos2/field_3.tiff".
        string directory = CurrProduct.id.ToString() + "/Pos" + (cbPos.SelectedIndex + 1).ToString() + "/";
        string filename = "field_" + (cbChannel.SelectedIndex + 1).ToString() + ".tiff";
        if (File.Exists(directory + filename))
        {
          // Declining the overwrite returns without writing anything.
          if (!AppUtil.ShowAskBox("已存在平场矫正文件，是否覆盖？")) return;
        }
        // Creates any missing folders; an existing folder is left as is.
        Directory.CreateDirectory(directory);
        StdImg.WriteImage("tiff", 0, directory + filename);
        AppUtil.ShowInfoTip("平场图片保存成功:" + directory + filename);
      }
      catch (Exception ex)
      {
        // Unlike bnLevel_Click, a failed save is only logged and no message box is shown.
        AppLog.Info(ex.ToString());
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Three columns (two at 50% each plus a fixed 347 px column) and two rows (a fixed 160 px row
    /// plus the remainder); the combo and button handlers are wired here.
    /// </summary>
    private void InitializeComponent()
    {
      this.uiPanel1 = new Sunny.UI.UIPanel();
      this.tableLayoutAll = new System.Windows.Forms.TableLayoutPanel();
      this.pnRight = new Sunny.UI.UIPanel();
      this.uiLine1 = new Sunny.UI.UILine();
      this.pnLeft = new Sunny.UI.UIPanel();
      this.gbImages = new Sunny.UI.UIGroupBox();
      this.uiLabel3 = new Sunny.UI.UILabel();
      this.cbChannel = new Sunny.UI.UIComboBox();
      this.uiLabel6 = new Sunny.UI.UILabel();
      this.cbPos = new Sunny.UI.UIComboBox();
      this.bnFile = new Sunny.UI.UIButton();
      this.uiLine3 = new Sunny.UI.UILine();
      this.uiTabControl2 = new Sunny.UI.UITabControl();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.proGrid1 = new System.Windows.Forms.PropertyGrid();
      this.uiGroupBox1 = new Sunny.UI.UIGroupBox();
      this.bnLevel = new Sunny.UI.UIButton();
      this.bnSave = new Sunny.UI.UIButton();
      this.uiPanel1.SuspendLayout();
      this.tableLayoutAll.SuspendLayout();
      this.pnRight.SuspendLayout();
      this.pnLeft.SuspendLayout();
      this.gbImages.SuspendLayout();
      this.uiTabControl2.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.uiGroupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // uiPanel1
      // 
      this.uiPanel1.Controls.Add(this.tableLayoutAll);
      this.uiPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.uiPanel1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.uiPanel1.Location = new System.Drawing.Point(0, 0);
      this.uiPanel1.Margin = new System.Windows.Forms.Padding(5, 7, 5, 7);
      this.uiPanel1.MinimumSize = new System.Drawing.Size(1, 1);
      this.uiPanel1.Name = "uiPanel1";
      this.uiPanel1.Size = new System.Drawing.Size(1484, 1123);
      this.uiPanel1.TabIndex = 0;
      this.uiPanel1.Text = null;
      this.uiPanel1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // tableLayoutAll
      // 
      this.tableLayoutAll.ColumnCount = 3;
      this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutAll.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 347F));
      this.tableLayoutAll.Controls.Add(this.pnRight, 1, 0);
      this.tableLayoutAll.Controls.Add(this.pnLeft, 0, 0);
      this.tableLayoutAll.Controls.Add(this.uiTabControl2, 2, 1);
      this.tableLayoutAll.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutAll.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutAll.Margin = new System.Windows.Forms.Padding(1);
      this.tableLayoutAll.Name = "tableLayoutAll";
      this.tableLayoutAll.RowCount = 2;
      this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 160F));
      this.tableLayoutAll.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutAll.Size = new System.Drawing.Size(1484, 1123);
      this.tableLayoutAll.TabIndex = 0;
      // 
      // pnRight
      // 
      this.pnRight.Controls.Add(this.uiLine1);
      this.pnRight.Controls.Add(this.uiGroupBox1);
      this.pnRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnRight.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.pnRight.Location = new System.Drawing.Point(460, 1);
      this.pnRight.Margin = new System.Windows.Forms.Padding(1);
      this.pnRight.MinimumSize = new System.Drawing.Size(1, 1);
      this.pnRight.Name = "pnRight";
      this.pnRight.Size = new System.Drawing.Size(676, 158);
      this.pnRight.TabIndex = 102;
      this.pnRight.Text = null;
      this.pnRight.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // uiLine1
      // 
      this.uiLine1.Direction = Sunny.UI.UILine.LineDirection.Vertical;
      this.uiLine1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.uiLine1.Location = new System.Drawing.Point(659, 1);
      this.uiLine1.MinimumSize = new System.Drawing.Size(2, 2);
      this.uiLine1.Name = "uiLine1";
      this.uiLine1.Size = new System.Drawing.Size(15, 156);
      this.uiLine1.TabIndex = 98;
      this.uiLine1.Text = "uiLine1";
      // 
      // pnLeft
      // 
      this.pnLeft.Controls.Add(this.gbImages);
      this.pnLeft.Controls.Add(this.uiLine3);
      this.pnLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnLeft.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.pnLeft.Location = new System.Drawing.Point(1, 1);
      this.pnLeft.Margin = new System.Windows.Forms.Padding(1);
      this.pnLeft.MinimumSize = new System.Drawing.Size(1, 1);
      this.pnLeft.Name = "pnLeft";
      this.pnLeft.Size = new System.Drawing.Size(457, 158);
      this.pnLeft.TabIndex = 0;
      this.pnLeft.Text = null;
      this.pnLeft.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // gbImages
      // 
      this.gbImages.Controls.Add(this.uiLabel3);
      this.gbImages.Controls.Add(this.cbChannel);
      this.gbImages.Controls.Add(this.uiLabel6);
      this.gbImages.Controls.Add(this.cbPos);
      this.gbImages.Controls.Add(this.bnFile);
      this.gbImages.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.gbImages.Location = new System.Drawing.Point(0, 1);
      this.gbImages.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.gbImages.MinimumSize = new System.Drawing.Size(1, 1);
      this.gbImages.Name = "gbImages";
      this.gbImages.Padding = new System.Windows.Forms.Padding(0, 32, 0, 0);
      this.gbImages.Size = new System.Drawing.Size(319, 157);
      this.gbImages.TabIndex = 100;
      this.gbImages.Text = "输入图像选择";
      this.gbImages.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // uiLabel3
      // 
      this.uiLabel3.AutoSize = true;
      this.uiLabel3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.uiLabel3.Location = new System.Drawing.Point(164, 108);
      this.uiLabel3.Name = "uiLabel3";
      this.uiLabel3.Size = new System.Drawing.Size(58, 21);
      this.uiLabel3.TabIndex = 122;
      this.uiLabel3.Text = "通道：";
      this.uiLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cbChannel
      // 
      this.cbChannel.DataSource = null;
      this.cbChannel.DropDownStyle = Sunny.UI.UIDropDownStyle.DropDownList;
      this.cbChannel.FillColor = System.Drawing.Color.White;
      this.cbChannel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.cbChannel.Location = new System.Drawing.Point(222, 108);
      this.cbChannel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.cbChannel.MinimumSize = new System.Drawing.Size(63, 0);
      this.cbChannel.Name = "cbChannel";
      this.cbChannel.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
      this.cbChannel.Size = new System.Drawing.Size(78, 29);
      this.cbChannel.TabIndex = 121;
      this.cbChannel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      this.cbChannel.Watermark = "请选取图片通道";
      this.cbChannel.SelectedIndexChanged += new System.EventHandler(this.cbChannel_SelectedIndexChanged);
      // 
      // uiLabel6
      // 
      this.uiLabel6.AutoSize = true;
      this.uiLabel6.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.uiLabel6.Location = new System.Drawing.Point(14, 108);
      this.uiLabel6.Name = "uiLabel6";
      this.uiLabel6.Size = new System.Drawing.Size(58, 21);
      this.uiLabel6.TabIndex = 116;
      this.uiLabel6.Text = "工位：";
      this.uiLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // cbPos
      // 
      this.cbPos.DataSource = null;
      this.cbPos.DropDownStyle = Sunny.UI.UIDropDownStyle.DropDownList;
      this.cbPos.FillColor = System.Drawing.Color.White;
      this.cbPos.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.cbPos.Location = new System.Drawing.Point(72, 108);
      this.cbPos.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.cbPos.MinimumSize = new System.Drawing.Size(63, 0);
      this.cbPos.Name = "cbPos";
      this.cbPos.Padding = new System.Windows.Forms.Padding(0, 0, 30, 2);
      this.cbPos.Size = new System.Drawing.Size(78, 29);
      this.cbPos.TabIndex = 115;
      this.cbPos.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
      this.cbPos.Watermark = "请选取图片通道";
      this.cbPos.SelectedIndexChanged += new System.EventHandler(this.cbPos_SelectedIndexChanged);
      // 
      // bnFile
      // 
      this.bnFile.Cursor = System.Windows.Forms.Cursors.Hand;
      this.bnFile.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.bnFile.Location = new System.Drawing.Point(14, 46);
      this.bnFile.MinimumSize = new System.Drawing.Size(1, 1);
      this.bnFile.Name = "bnFile";
      this.bnFile.ShowFocusLine = true;
      this.bnFile.Size = new System.Drawing.Size(136, 35);
      this.bnFile.TabIndex = 5;
      this.bnFile.Text = "选择文件";
      this.bnFile.Click += new System.EventHandler(this.bnFile_Click);
      // 
      // uiLine3
      // 
      this.uiLine3.Direction = Sunny.UI.UILine.LineDirection.Vertical;
      this.uiLine3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.uiLine3.Location = new System.Drawing.Point(659, 1);
      this.uiLine3.MinimumSize = new System.Drawing.Size(2, 2);
      this.uiLine3.Name = "uiLine3";
      this.uiLine3.Size = new System.Drawing.Size(15, 156);
      this.uiLine3.TabIndex = 98;
      this.uiLine3.Text = "uiLine1";
      // 
      // uiTabControl2
      // 
      this.uiTabControl2.Controls.Add(this.tabPage2);
      this.uiTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.uiTabControl2.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
      this.uiTabControl2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.uiTabControl2.ItemSize = new System.Drawing.Size(80, 40);
      this.uiTabControl2.Location = new System.Drawing.Point(1138, 161);
      this.uiTabControl2.MainPage = "";
      this.uiTabControl2.Margin = new System.Windows.Forms.Padding(1);
      this.uiTabControl2.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
      this.uiTabControl2.Name = "uiTabControl2";
      this.uiTabControl2.SelectedIndex = 0;
      this.uiTabControl2.Size = new System.Drawing.Size(345, 961);
      this.uiTabControl2.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
      this.uiTabControl2.TabIndex = 41;
      this.uiTabControl2.TabUnSelectedForeColor = System.Drawing.Color.FromArgb(240, 240, 240);
      // 
      // tabPage2
      // 
      this.tabPage2.Controls.Add(this.proGrid1);
      this.tabPage2.Location = new System.Drawing.Point(0, 40);
      this.tabPage2.Margin = new System.Windows.Forms.Padding(0);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Size = new System.Drawing.Size(345, 921);
      this.tabPage2.TabIndex = 0;
      this.tabPage2.Text = "平场矫正";
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // proGrid1
      // 
      this.proGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.proGrid1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.proGrid1.HelpBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
      this.proGrid1.LineColor = System.Drawing.Color.FromArgb(80, 160, 255);
      this.proGrid1.Location = new System.Drawing.Point(0, 0);
      this.proGrid1.Margin = new System.Windows.Forms.Padding(1);
      this.proGrid1.Name = "proGrid1";
      this.proGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
      this.proGrid1.Size = new System.Drawing.Size(345, 921);
      this.proGrid1.TabIndex = 40;
      this.proGrid1.ToolbarVisible = false;
      this.proGrid1.ViewBackColor = System.Drawing.Color.FromArgb(235, 243, 255);
      // 
      // uiGroupBox1
      // 
      this.uiGroupBox1.Controls.Add(this.bnLevel);
      this.uiGroupBox1.Controls.Add(this.bnSave);
      this.uiGroupBox1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.uiGroupBox1.Location = new System.Drawing.Point(4, 7);
      this.uiGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.uiGroupBox1.MinimumSize = new System.Drawing.Size(1, 1);
      this.uiGroupBox1.Name = "uiGroupBox1";
      this.uiGroupBox1.Padding = new System.Windows.Forms.Padding(0, 32, 0, 0);
      this.uiGroupBox1.Size = new System.Drawing.Size(319, 150);
      this.uiGroupBox1.TabIndex = 101;
      this.uiGroupBox1.Text = "平场矫正";
      this.uiGroupBox1.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // bnLevel
      // 
      this.bnLevel.Cursor = System.Windows.Forms.Cursors.Hand;
      this.bnLevel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.bnLevel.ForeSelectedColor = System.Drawing.Color.Empty;
      this.bnLevel.Location = new System.Drawing.Point(78, 41);
      this.bnLevel.MinimumSize = new System.Drawing.Size(1, 1);
      this.bnLevel.Name = "bnLevel";
      this.bnLevel.RectSelectedColor = System.Drawing.Color.Empty;
      this.bnLevel.ShowFocusLine = true;
      this.bnLevel.Size = new System.Drawing.Size(143, 37);
      this.bnLevel.StyleCustomMode = true;
      this.bnLevel.TabIndex = 105;
      this.bnLevel.Text = "平场计算";
      this.bnLevel.Click += new System.EventHandler(this.bnLevel_Click);
      // 
      // bnSave
      // 
      this.bnSave.Cursor = System.Windows.Forms.Cursors.Hand;
      this.bnSave.FillColor = System.Drawing.Color.FromArgb(220, 155, 40);
      this.bnSave.FillHoverColor = System.Drawing.Color.FromArgb(223, 174, 86);
      this.bnSave.FillPressColor = System.Drawing.Color.FromArgb(192, 137, 43);
      this.bnSave.FillSelectedColor = System.Drawing.Color.FromArgb(192, 137, 43);
      this.bnSave.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
      this.bnSave.Location = new System.Drawing.Point(78, 96);
      this.bnSave.MinimumSize = new System.Drawing.Size(1, 1);
      this.bnSave.Name = "bnSave";
      this.bnSave.RectColor = System.Drawing.Color.FromArgb(220, 155, 40);
      this.bnSave.RectHoverColor = System.Drawing.Color.FromArgb(223, 174, 86);
      this.bnSave.RectPressColor = System.Drawing.Color.FromArgb(192, 137, 43);
      this.bnSave.RectSelectedColor = System.Drawing.Color.FromArgb(192, 137, 43);
      this.bnSave.ShowFocusLine = true;
      this.bnSave.Size = new System.Drawing.Size(143, 37);
      this.bnSave.Style = Sunny.UI.UIStyle.Orange;
      this.bnSave.StyleCustomMode = true;
      this.bnSave.TabIndex = 104;
      this.bnSave.Text = "保存参数";
      this.bnSave.Click += new System.EventHandler(this.bnSave_Click);
      // 
      // PanelFlatField
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.uiPanel1);
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "PanelFlatField";
      this.Size = new System.Drawing.Size(1484, 1123);
      this.uiPanel1.ResumeLayout(false);
      this.tableLayoutAll.ResumeLayout(false);
      this.pnRight.ResumeLayout(false);
      this.pnLeft.ResumeLayout(false);
      this.gbImages.ResumeLayout(false);
      this.gbImages.PerformLayout();
      this.uiTabControl2.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.uiGroupBox1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
