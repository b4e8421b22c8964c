/*
 * Drives the main window end to end: three solid 10x9 images are written to a temporary folder and
 * added, the middle one is made the model, and SAD is run on 2x3 tiles.
 */
using ImageCompear.Bitmaps;
using ImageCompear.Data;
using ImageCompear.GUI;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImageCompear.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void CompareFillsTheTreeAndListsTheImagesSortedWithTheModelFirst()
        {
            // The image list is static, so it is emptied first to drop images left by other tests.
            CData.ListOfBitmaps = new List<CBitmap>();
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            var colors = new Dictionary<string, Color> { { "far.png", Color.FromArgb(200, 100, 100) }, { "model.png", Color.FromArgb(100, 100, 100) }, { "near.png", Color.FromArgb(110, 100, 100) } };
            foreach (var pair in colors)
                TestImages.Fill(10, 9, pair.Value).Save(Path.Combine(dir, pair.Key));

            using (var form = new Form1())
            {
                form.Show();
                form.AddImages(colors.Keys.Select(name => Path.Combine(dir, name)).ToArray());
                // Selecting the second item sets the last selected index, which the model button
                // reads.
                form.listViewImages.Items[1].Selected = true;
                form.buttonModel.PerformClick();
                form.comboBoxMethod.SelectedIndex = 2;
                form.numericUpDownX.Value = 2;
                form.numericUpDownY.Value = 3;
                form.buttonCompare.PerformClick();

                // The tree keeps load order and skips the model, and each image has 2 * 3 = 6 tile
                // values.
                Assert.Equal(new[] { "far.png", "near.png" }, form.treeViewResults.Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.All(form.treeViewResults.Nodes.Cast<TreeNode>(), node => Assert.Equal(6, node.Nodes.Count));
                // Sorted ascending, the model's -1 comes first, then the image 10 red levels away
                // before the one 100 away.
                Assert.Equal(new[] { "model.png", "near.png", "far.png" }, form.listViewImages.Items.Cast<ListViewItem>().Select(item => item.Text));
                Assert.Equal("-1", form.listViewImages.Items[0].SubItems[3].Text);
            }
        }
    }
}
