using ImageCompear.Bitmaps;
using ImageCompear.Data;
using ImageCompear.MAX;
using ImageCompear.MSE;
using ImageCompear.MSELum;
using ImageCompear.NMSE;
using ImageCompear.SAD;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ImageCompear.GUI
{
    /// <summary>
    /// The main window: loads the images, marks the model, runs the chosen comparison and shows
    /// the per-tile values and the sorted list.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Per-tile values of the last run, one row per compared image with the model skipped; the
        /// comparison methods assign it.
        /// </summary>
        public static List<List<double>> TreeList = new List<List<double>>();
        public static bool normalizatin = false;

        /// <summary>
        /// In the order of CData.SortData and of the items of comboBoxMethod.
        /// </summary>
        internal static readonly Action<int, int>[] methods = { CMAX.MAX, CMAX.HMAX, CSAD.SAD, CSAD.HSAD, CMSE.MSE, CMSE.HMSE, CNMSE.NMSE, CNMSE.HNMSE, CMSELum.MSELum, CMSELum.HMSELum };

        public Form1()
        {
            InitializeComponent();
            comboBoxMethod.SelectedIndex = 0;
            CMAX.EProgres += stepProgress;
            CSAD.EProgres += stepProgress;
            CMSE.EProgres += stepProgress;
            CNMSE.EProgres += stepProgress;
            CMSELum.EProgres += stepProgress;
        }

        internal void AddImages(string[] paths)
        {
            foreach (string path in paths)
                CData.ListOfBitmaps.Add(new CBitmap { NameBitmap = Path.GetFileName(path), PathBitmap = path, OryginalBitmap = new Bitmap(path) });
            refreshList();
        }

        private void refreshList()
        {
            listViewImages.BeginUpdate();
            listViewImages.Items.Clear();
            foreach (CBitmap bitmap in CData.ListOfBitmaps)
                listViewImages.Items.Add(new ListViewItem(new[] { bitmap.NameBitmap, bitmap.ModelBitmap ? "tak" : "",
                    bitmap.ResultMAX.ToString("G5"), bitmap.ResultSAD.ToString("G5"), bitmap.ResultMSE.ToString("G5"),
                    bitmap.ResultNMSE.ToString("G5"), bitmap.ResultMSELum.ToString("G5") }));
            listViewImages.EndUpdate();
            // Clearing the items drops the selection, which Mono does not report.
            listViewImages_SelectedIndexChanged(listViewImages, EventArgs.Empty);
        }

        private void stepProgress()
        {
            // The runs are on the UI thread, so the bar is repainted at once.
            progressBarCompare.PerformStep();
            progressBarCompare.Refresh();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (openFileDialogImages.ShowDialog() == DialogResult.OK)
                AddImages(openFileDialogImages.FileNames);
        }

        private void listViewImages_SelectedIndexChanged(object sender, EventArgs e)
        {
            CData.LastSelectedItem = listViewImages.SelectedIndices.Count > 0 ? listViewImages.SelectedIndices[0] : -1;
            pictureBoxImage.Image = CData.LastSelectedItem >= 0 ? CData.ListOfBitmaps[CData.LastSelectedItem].OryginalBitmap : null;
        }

        private void buttonModel_Click(object sender, EventArgs e)
        {
            if (CData.LastSelectedItem < 0)
                return;
            for (int i = 0; i < CData.ListOfBitmaps.Count; i++)
                CData.ListOfBitmaps[i].ModelBitmap = i == CData.LastSelectedItem;
            refreshList();
        }

        private void buttonCompare_Click(object sender, EventArgs e)
        {
            int x = (int)numericUpDownX.Value, y = (int)numericUpDownY.Value;
            normalizatin = checkBoxNormalization.Checked;
            progressBarCompare.Value = 0;
            progressBarCompare.Maximum = Math.Max(0, (CData.ListOfBitmaps.Count - 1) * x * y);

            // The rows of TreeList skip the model, and the list is sorted only after the run.
            int model = CData.FindModelBitmap();
            List<string> names = CData.ListOfBitmaps.Where((bitmap, i) => i != model).Select(bitmap => bitmap.NameBitmap).ToList();
            TreeList = new List<List<double>>();
            methods[comboBoxMethod.SelectedIndex](x, y);

            treeViewResults.BeginUpdate();
            treeViewResults.Nodes.Clear();
            for (int i = 0; i < TreeList.Count; i++)
            {
                TreeNode node = treeViewResults.Nodes.Add(names[i]);
                foreach (double value in TreeList[i])
                    node.Nodes.Add(value.ToString());
            }
            treeViewResults.EndUpdate();

            CData.SortData(comboBoxMethod.SelectedIndex);
            refreshList();
        }
    }
}
