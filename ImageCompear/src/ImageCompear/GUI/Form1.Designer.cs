namespace ImageCompear.GUI
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewImages = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderModel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMAX = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSAD = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMSE = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderNMSE = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMSELum = new System.Windows.Forms.ColumnHeader();
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonModel = new System.Windows.Forms.Button();
            this.labelMethod = new System.Windows.Forms.Label();
            this.comboBoxMethod = new System.Windows.Forms.ComboBox();
            this.labelX = new System.Windows.Forms.Label();
            this.numericUpDownX = new System.Windows.Forms.NumericUpDown();
            this.labelY = new System.Windows.Forms.Label();
            this.numericUpDownY = new System.Windows.Forms.NumericUpDown();
            this.checkBoxNormalization = new System.Windows.Forms.CheckBox();
            this.buttonCompare = new System.Windows.Forms.Button();
            this.progressBarCompare = new System.Windows.Forms.ProgressBar();
            this.treeViewResults = new System.Windows.Forms.TreeView();
            this.openFileDialogImages = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY)).BeginInit();
            this.SuspendLayout();
            // 
            // listViewImages
            // 
            this.listViewImages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderModel,
            this.columnHeaderMAX,
            this.columnHeaderSAD,
            this.columnHeaderMSE,
            this.columnHeaderNMSE,
            this.columnHeaderMSELum});
            this.listViewImages.FullRowSelect = true;
            this.listViewImages.HideSelection = false;
            this.listViewImages.Location = new System.Drawing.Point(12, 12);
            this.listViewImages.MultiSelect = false;
            this.listViewImages.Name = "listViewImages";
            this.listViewImages.Size = new System.Drawing.Size(600, 300);
            this.listViewImages.TabIndex = 0;
            this.listViewImages.UseCompatibleStateImageBehavior = false;
            this.listViewImages.View = System.Windows.Forms.View.Details;
            this.listViewImages.SelectedIndexChanged += new System.EventHandler(this.listViewImages_SelectedIndexChanged);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Nazwa";
            this.columnHeaderName.Width = 180;
            // 
            // columnHeaderModel
            // 
            this.columnHeaderModel.Text = "Główny";
            this.columnHeaderModel.Width = 60;
            // 
            // columnHeaderMAX
            // 
            this.columnHeaderMAX.Text = "MAX";
            this.columnHeaderMAX.Width = 70;
            // 
            // columnHeaderSAD
            // 
            this.columnHeaderSAD.Text = "SAD";
            this.columnHeaderSAD.Width = 70;
            // 
            // columnHeaderMSE
            // 
            this.columnHeaderMSE.Text = "MSE";
            this.columnHeaderMSE.Width = 70;
            // 
            // columnHeaderNMSE
            // 
            this.columnHeaderNMSE.Text = "NMSE";
            this.columnHeaderNMSE.Width = 70;
            // 
            // columnHeaderMSELum
            // 
            this.columnHeaderMSELum.Text = "MSELum";
            this.columnHeaderMSELum.Width = 70;
            // 
            // pictureBoxImage
            // 
            this.pictureBoxImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxImage.Location = new System.Drawing.Point(624, 12);
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.Size = new System.Drawing.Size(364, 300);
            this.pictureBoxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxImage.TabIndex = 1;
            this.pictureBoxImage.TabStop = false;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(12, 324);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(120, 27);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Dodaj obrazy";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonModel
            // 
            this.buttonModel.Location = new System.Drawing.Point(138, 324);
            this.buttonModel.Name = "buttonModel";
            this.buttonModel.Size = new System.Drawing.Size(130, 27);
            this.buttonModel.TabIndex = 3;
            this.buttonModel.Text = "Ustaw jako główny";
            this.buttonModel.UseVisualStyleBackColor = true;
            this.buttonModel.Click += new System.EventHandler(this.buttonModel_Click);
            // 
            // labelMethod
            // 
            this.labelMethod.AutoSize = true;
            this.labelMethod.Location = new System.Drawing.Point(280, 330);
            this.labelMethod.Name = "labelMethod";
            this.labelMethod.Size = new System.Drawing.Size(46, 13);
            this.labelMethod.TabIndex = 4;
            this.labelMethod.Text = "Metoda:";
            // 
            // comboBoxMethod
            // 
            this.comboBoxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMethod.FormattingEnabled = true;
            this.comboBoxMethod.Items.AddRange(new object[] {
            "MAX",
            "HMAX",
            "SAD",
            "HSAD",
            "MSE",
            "HMSE",
            "NMSE",
            "HNMSE",
            "MSELum",
            "HMSELum"});
            this.comboBoxMethod.Location = new System.Drawing.Point(335, 326);
            this.comboBoxMethod.Name = "comboBoxMethod";
            this.comboBoxMethod.Size = new System.Drawing.Size(100, 21);
            this.comboBoxMethod.TabIndex = 5;
            // 
            // labelX
            // 
            this.labelX.AutoSize = true;
            this.labelX.Location = new System.Drawing.Point(450, 330);
            this.labelX.Name = "labelX";
            this.labelX.Size = new System.Drawing.Size(60, 13);
            this.labelX.TabIndex = 6;
            this.labelX.Text = "Kafelki X:";
            // 
            // numericUpDownX
            // 
            this.numericUpDownX.Location = new System.Drawing.Point(515, 327);
            this.numericUpDownX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownX.Name = "numericUpDownX";
            this.numericUpDownX.Size = new System.Drawing.Size(50, 20);
            this.numericUpDownX.TabIndex = 7;
            this.numericUpDownX.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelY
            // 
            this.labelY.AutoSize = true;
            this.labelY.Location = new System.Drawing.Point(575, 330);
            this.labelY.Name = "labelY";
            this.labelY.Size = new System.Drawing.Size(17, 13);
            this.labelY.TabIndex = 8;
            this.labelY.Text = "Y:";
            // 
            // numericUpDownY
            // 
            this.numericUpDownY.Location = new System.Drawing.Point(598, 327);
            this.numericUpDownY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownY.Name = "numericUpDownY";
            this.numericUpDownY.Size = new System.Drawing.Size(50, 20);
            this.numericUpDownY.TabIndex = 9;
            this.numericUpDownY.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkBoxNormalization
            // 
            this.checkBoxNormalization.AutoSize = true;
            this.checkBoxNormalization.Location = new System.Drawing.Point(663, 329);
            this.checkBoxNormalization.Name = "checkBoxNormalization";
            this.checkBoxNormalization.Size = new System.Drawing.Size(90, 17);
            this.checkBoxNormalization.TabIndex = 10;
            this.checkBoxNormalization.Text = "Normalizacja";
            this.checkBoxNormalization.UseVisualStyleBackColor = true;
            // 
            // buttonCompare
            // 
            this.buttonCompare.Location = new System.Drawing.Point(780, 324);
            this.buttonCompare.Name = "buttonCompare";
            this.buttonCompare.Size = new System.Drawing.Size(100, 27);
            this.buttonCompare.TabIndex = 11;
            this.buttonCompare.Text = "Porównaj";
            this.buttonCompare.UseVisualStyleBackColor = true;
            this.buttonCompare.Click += new System.EventHandler(this.buttonCompare_Click);
            // 
            // progressBarCompare
            // 
            this.progressBarCompare.Location = new System.Drawing.Point(12, 360);
            this.progressBarCompare.Name = "progressBarCompare";
            this.progressBarCompare.Size = new System.Drawing.Size(976, 20);
            this.progressBarCompare.Step = 1;
            this.progressBarCompare.TabIndex = 12;
            // 
            // treeViewResults
            // 
            this.treeViewResults.Location = new System.Drawing.Point(12, 390);
            this.treeViewResults.Name = "treeViewResults";
            this.treeViewResults.Size = new System.Drawing.Size(976, 238);
            this.treeViewResults.TabIndex = 13;
            // 
            // openFileDialogImages
            // 
            this.openFileDialogImages.Filter = "Obrazy|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff";
            this.openFileDialogImages.Multiselect = true;
            this.openFileDialogImages.Title = "Wybierz obrazy";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.listViewImages);
            this.Controls.Add(this.pictureBoxImage);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonModel);
            this.Controls.Add(this.labelMethod);
            this.Controls.Add(this.comboBoxMethod);
            this.Controls.Add(this.labelX);
            this.Controls.Add(this.numericUpDownX);
            this.Controls.Add(this.labelY);
            this.Controls.Add(this.numericUpDownY);
            this.Controls.Add(this.checkBoxNormalization);
            this.Controls.Add(this.buttonCompare);
            this.Controls.Add(this.progressBarCompare);
            this.Controls.Add(this.treeViewResults);
            this.Name = "Form1";
            this.Text = "ImageCompear";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownY)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        internal System.Windows.Forms.ListView listViewImages;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderModel;
        private System.Windows.Forms.ColumnHeader columnHeaderMAX;
        private System.Windows.Forms.ColumnHeader columnHeaderSAD;
        private System.Windows.Forms.ColumnHeader columnHeaderMSE;
        private System.Windows.Forms.ColumnHeader columnHeaderNMSE;
        private System.Windows.Forms.ColumnHeader columnHeaderMSELum;
        private System.Windows.Forms.PictureBox pictureBoxImage;
        private System.Windows.Forms.Button buttonAdd;
        internal System.Windows.Forms.Button buttonModel;
        private System.Windows.Forms.Label labelMethod;
        internal System.Windows.Forms.ComboBox comboBoxMethod;
        private System.Windows.Forms.Label labelX;
        internal System.Windows.Forms.NumericUpDown numericUpDownX;
        private System.Windows.Forms.Label labelY;
        internal System.Windows.Forms.NumericUpDown numericUpDownY;
        private System.Windows.Forms.CheckBox checkBoxNormalization;
        internal System.Windows.Forms.Button buttonCompare;
        private System.Windows.Forms.ProgressBar progressBarCompare;
        internal System.Windows.Forms.TreeView treeViewResults;
        private System.Windows.Forms.OpenFileDialog openFileDialogImages;
    }
}
