/*
 * Drives PanelFlatField in a hosted form: its position and channel combos, the file button that
 * loads a set of channel pictures with names such as A-2-07.jpg, the flat-field calculation shown
 * in a second view, and saving the result as a TIFF. Tests read controls and fields by name and
 * answer dialogs through Ui.Dialogs, which returns the texts of the messages shown. The panel
 * reads the current product from the shared AppCfg.Cfg, so the one test that changes setProductID
 * sets it back to 1. Pictures are 160 by 120 Lit shots written to temporary folders. The last test
 * calls CWP.CalField directly.
 */
using BLL;
using HalconDotNet;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Sense.Algorithm.Silicon.Tests
{
    public class PanelFlatFieldTests
    {
        /// <summary>
        /// pos is one-based, as the tests pass 1 and 2, and is looked up in the current product.
        /// </summary>
        private static PosInfo Pos(int pos) => AppCfg.Cfg.GetProduct(AppCfg.Cfg.setProductID).GetPos(pos);

        private static PanelFlatField Panel()
        {
            var panel = new PanelFlatField();
            Ui.Host(panel, 1400, 900);
            return panel;
        }

        /// <summary>
        /// Lit brightest in the middle, darker towards the edges, as a flat shot under one lamp.
        /// </summary>
        private static Color Lit(int x, int y)
        {
            // Brightness falls with squared distance from the centre (80, 60). It is 210 there and
            // 155 midway along a side such as (0, 60). At a corner such as (0, 0), where dx and dy
            // are both -1, it is 100.
            double dx = (x - 80) / 80.0, dy = (y - 60) / 60.0;
            int v = (int)(210 - 110 * (dx * dx + dy * dy) / 2);
            return Color.FromArgb(v, v, v);
        }

        private static string Shots(params string[] names)
        {
            var dir = Ui.TempDir();
            // Every named file gets the same picture; only the names differ.
            foreach (var name in names) Ui.Picture(Path.Combine(dir, name), 160, 120, Lit);
            return dir;
        }

        [Fact]
        public void OpeningShowsPositionsChannelsAndTheChannelEntry()
        {
            Ui.Run(() =>
            {
                var panel = Panel();
                var cbPos = Ui.Get<ComboBox>(panel, "cbPos");
                var cbChannel = Ui.Get<ComboBox>(panel, "cbChannel");
                Assert.Equal(new[] { "工位1", "工位2" }, cbPos.Items.Cast<string>());
                Assert.Equal("工位1", cbPos.Text);
                Assert.Equal(new[] { "通道1", "通道2", "通道3" }, cbChannel.Items.Cast<string>());
                Assert.Equal("通道1", cbChannel.Text);
                // The grid shows the settings of position 1, channel 1.
                Assert.Same(Pos(1).MulRegions[0], Ui.Get<PropertyGrid>(panel, "proGrid1").SelectedObject);

                // With no current product the panel opens with empty combos.
                AppCfg.Cfg.setProductID = 2;
                try
                {
                    Assert.Empty(Ui.Get<ComboBox>(Panel(), "cbPos").Items);
                }
                finally
                {
                    // Restores the shared product that Pos and every other test rely on.
                    AppCfg.Cfg.setProductID = 1;
                }
            });
        }

        [Fact]
        public void ChoosingPositionAndChannelUpdatesChannelsGridAndView()
        {
            Ui.Run(() =>
            {
                var panel = Panel();
                var cbPos = Ui.Get<ComboBox>(panel, "cbPos");
                var cbChannel = Ui.Get<ComboBox>(panel, "cbChannel");
                var grid = Ui.Get<PropertyGrid>(panel, "proGrid1");
                var view = Ui.Get<FormSuperRender>(panel, "_HWin");
                cbChannel.SelectedIndex = 2;
                Assert.Same(Pos(1).MulRegions[2], grid.SelectedObject);
                // imgChannel is the one-based number of the chosen channel, so index 2 gives 3.
                Assert.Equal(3, view.imgChannel);

                // Position 2 has only two channels: the third one cannot stay selected.
                cbPos.SelectedIndex = 1;
                Assert.Equal(new[] { "通道1", "通道2" }, cbChannel.Items.Cast<string>());
                Assert.Equal(0, cbChannel.SelectedIndex);
                Assert.Same(Pos(2).MulRegions[0], grid.SelectedObject);
                Assert.Equal(1, view.imgChannel);

                cbChannel.SelectedIndex = 1;
                Assert.Same(Pos(2).MulRegions[1], grid.SelectedObject);
                Assert.Equal(2, view.imgChannel);
            });
        }

        [Theory]
        [InlineData("A-2-07.jpg", 1)]
        [InlineData("P-3.jpg", 2)]
        public void ChoosingAFileShowsItAndTheChannelFollows(string picked, int channelIndex)
        {
            // A-2-07 picks channel index 1 and P-3 picks index 2, from the second field of the
            // name. With all three pictures of the set present, no message is shown.
            var dir = Shots("A-1-07.jpg", "A-2-07.jpg", "A-3-07.jpg", "P-1.jpg", "P-2.jpg", "P-3.jpg");
            Ui.Run(() =>
            {
                var panel = Panel();
                // Ui.Dialogs answers the open dialog with the given path and returns the texts of
                // any messages shown.
                var shown = Ui.Dialogs(() => Ui.Click(panel, "bnFile"), Path.Combine(dir, picked));
                Assert.Empty(shown);
                Assert.Same(Ui.Get<HImage>(panel, "CurrImg"), Ui.Get<HImage>(Ui.Get<FormSuperRender>(panel, "_HWin"), "_hImage"));
                Ui.Get<HImage>(panel, "CurrImg").GetImageSize(out int w, out int h);
                Assert.Equal((160, 120), (w, h));
                Assert.Equal(channelIndex, Ui.Get<ComboBox>(panel, "cbChannel").SelectedIndex);
                Assert.Same(Pos(1).MulRegions[channelIndex], Ui.Get<PropertyGrid>(panel, "proGrid1").SelectedObject);
            });
        }

        [Theory]
        [InlineData("A-2-07.jpg", "有通道照片不存在！", "A-1-07.jpg", "A-2-07.jpg")]
        [InlineData("P-1.jpg", "有通道照片不存在！", "P-1.jpg", "P-3.jpg")]
        [InlineData("A-4-07.jpg", "通道数不正确！", "A-1-07.jpg", "A-2-07.jpg", "A-3-07.jpg", "A-4-07.jpg")]
        [InlineData("A07.jpg", "文件名称格式不正确！请按照格式“工位-光源-序号.bmp”保存", "A07.jpg")]
        public void ChoosingAFileRefusesMissingChannelsWrongChannelAndBadNames(string picked, string error, params string[] files)
        {
            // The cases are A-2 without A-3, P-1 without P-2, a fourth A picture beyond the
            // position's three channels, and a name without the dash fields. Each gives exactly
            // one message, leaves no image loaded and keeps channel 0.
            var dir = Shots(files);
            Ui.Run(() =>
            {
                var panel = Panel();
                var shown = Ui.Dialogs(() => Ui.Click(panel, "bnFile"), Path.Combine(dir, picked));
                Assert.Equal(new[] { error }, shown);
                Assert.Null(Ui.Get<HImage>(panel, "CurrImg"));
                Assert.Equal(0, Ui.Get<ComboBox>(panel, "cbChannel").SelectedIndex);
            });
        }

        [Fact]
        public void FlatFieldCalculationShowsTheCorrectedImageOnTheRight()
        {
            var dir = Shots("A-1-07.jpg", "A-2-07.jpg", "A-3-07.jpg");
            Ui.Run(() =>
            {
                var panel = Panel();
                Ui.Dialogs(() => Ui.Click(panel, "bnFile"), Path.Combine(dir, "A-1-07.jpg"));
                // bnLevel runs the flat-field calculation on the loaded set and shows FieldImg in
                // the second view.
                Ui.Click(panel, "bnLevel");
                var field = Ui.Get<HImage>(Ui.Get<FormSuperRender>(panel, "_HWin_field"), "_hImage");
                Assert.Same(Ui.Get<HImage>(panel, "FieldImg"), field);
                var all = new HRegion();
                // Centre (60, 80) with half-lengths 79 and 59 spans nearly all of the 160 by 120
                // image. Its mean must be near 150 even though the shot ranges from 100 to 210.
                all.GenRectangle2(60, 80, 0, 79, 59);
                Assert.InRange(field.Intensity(all, out double deviation), 147, 153);
            });
        }

        [Fact]
        public void SavingWritesTheTiffAndAsksBeforeOverwriting()
        {
            var dir = Shots("A-1-07.jpg", "A-2-07.jpg", "A-3-07.jpg");
            var work = Ui.TempDir();
            // The saved path is relative, so the working folder moves to a fresh temporary folder
            // for the file to land there.
            Directory.SetCurrentDirectory(work);
            Ui.Run(() =>
            {
                var panel = Panel();
                Ui.Dialogs(() => Ui.Click(panel, "bnFile"), Path.Combine(dir, "A-2-07.jpg"));
                Ui.Click(panel, "bnLevel");
                // The path is product 1, position 1 and channel 2, the channel taken from A-2-07.
                Assert.Equal(new[] { "平场图片保存成功:1/Pos1/field_2.tiff" }, Ui.Dialogs(() => Ui.Click(panel, "bnSave")));
                var saved = Path.Combine(work, "1", "Pos1", "field_2.tiff");
                var back = new HImage();
                back.ReadImage(saved);
                back.GetImageSize(out int w, out int h);
                Assert.Equal((160, 120), (w, h));

                // Replacing the file with text tells a refused overwrite from an accepted one.
                File.WriteAllText(saved, "kept");
                // Answering no keeps the file. Answering yes, as the next call does, writes the
                // image again and reports success.
                Assert.Equal(new[] { "已存在平场矫正文件，是否覆盖？" }, Ui.Dialogs(() => Ui.Click(panel, "bnSave"), yes: false));
                Assert.Equal("kept", File.ReadAllText(saved));
                Assert.Equal(new[] { "已存在平场矫正文件，是否覆盖？", "平场图片保存成功:1/Pos1/field_2.tiff" }, Ui.Dialogs(() => Ui.Click(panel, "bnSave")));
                Assert.NotEqual("kept", File.ReadAllText(saved));
            });
        }

        [Fact]
        public void CalFieldFlattensAnUnevenlyLitColourShotTo150()
        {
            // A colour version of Lit with green at three quarters and blue at half: (210, 157,
            // 105) at the centre and (100, 75, 50) at a corner.
            var image = Ui.Image(160, 120, (x, y) => { var c = Lit(x, y); return Color.FromArgb(c.R, c.G * 3 / 4, c.B / 2); });
            HImage std = null, field = null;
            // With a target of 150, the corrected image must average 147 to 153 with a deviation
            // of at most 4. The input's mean lies between 100 and 200, and its deviation is above
            // 20.
            CWP.CalField(image, 160, 120, ref std, ref field, 150, 0);
            var all = new HRegion();
            all.GenRectangle2(60, 80, 0, 79, 59);
            Assert.InRange(field.Intensity(all, out double deviation), 147, 153);
            Assert.InRange(deviation, 0, 4);
            Assert.InRange(image.Intensity(all, out double before), 100, 200);
            Assert.True(before > 20);
        }
    }
}
