namespace CYVORIOEXPLORER
{
    partial class Patch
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
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.patchNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchIpColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchUniverseColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchManufacturerColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchUidColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchInterfaceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchIdentifyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchDeviceLabelColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchPersonalityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchFootprintColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.patchStartAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.patchNoColumn,
            this.patchIpColumn,
            this.patchUniverseColumn,
            this.patchManufacturerColumn,
            this.patchUidColumn,
            this.patchInterfaceColumn,
            this.patchIdentifyColumn,
            this.patchDeviceLabelColumn,
            this.patchPersonalityColumn,
            this.patchFootprintColumn,
            this.patchStartAddressColumn});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(1000, 400);
            this.dataGridView1.TabIndex = 0;
            // 
            // patchNoColumn
            // 
            this.patchNoColumn.HeaderText = "No";
            this.patchNoColumn.Name = "patchNoColumn";
            this.patchNoColumn.ReadOnly = true;
            // 
            // patchIpColumn
            // 
            this.patchIpColumn.HeaderText = "IP";
            this.patchIpColumn.Name = "patchIpColumn";
            this.patchIpColumn.ReadOnly = true;
            // 
            // patchUniverseColumn
            // 
            this.patchUniverseColumn.HeaderText = "Universe";
            this.patchUniverseColumn.Name = "patchUniverseColumn";
            this.patchUniverseColumn.ReadOnly = true;
            // 
            // patchManufacturerColumn
            // 
            this.patchManufacturerColumn.HeaderText = "Manufacturer";
            this.patchManufacturerColumn.Name = "patchManufacturerColumn";
            this.patchManufacturerColumn.ReadOnly = true;
            // 
            // patchUidColumn
            // 
            this.patchUidColumn.HeaderText = "UID";
            this.patchUidColumn.Name = "patchUidColumn";
            this.patchUidColumn.ReadOnly = true;
            // 
            // patchInterfaceColumn
            // 
            this.patchInterfaceColumn.HeaderText = "Interface";
            this.patchInterfaceColumn.Name = "patchInterfaceColumn";
            this.patchInterfaceColumn.ReadOnly = true;
            // 
            // patchIdentifyColumn
            // 
            this.patchIdentifyColumn.HeaderText = "Identify";
            this.patchIdentifyColumn.Name = "patchIdentifyColumn";
            this.patchIdentifyColumn.ReadOnly = true;
            // 
            // patchDeviceLabelColumn
            // 
            this.patchDeviceLabelColumn.HeaderText = "Device Label";
            this.patchDeviceLabelColumn.Name = "patchDeviceLabelColumn";
            this.patchDeviceLabelColumn.ReadOnly = true;
            // 
            // patchPersonalityColumn
            // 
            this.patchPersonalityColumn.HeaderText = "Personality";
            this.patchPersonalityColumn.Name = "patchPersonalityColumn";
            this.patchPersonalityColumn.ReadOnly = true;
            // 
            // patchFootprintColumn
            // 
            this.patchFootprintColumn.HeaderText = "Footprint";
            this.patchFootprintColumn.Name = "patchFootprintColumn";
            this.patchFootprintColumn.ReadOnly = true;
            // 
            // patchStartAddressColumn
            // 
            this.patchStartAddressColumn.HeaderText = "DMX Start Address";
            this.patchStartAddressColumn.Name = "patchStartAddressColumn";
            this.patchStartAddressColumn.ReadOnly = true;
            // 
            // Patch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 400);
            this.Controls.Add(this.dataGridView1);
            this.Name = "Patch";
            this.Text = "Patch";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchIpColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchUniverseColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchManufacturerColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchUidColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchInterfaceColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchIdentifyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchDeviceLabelColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchPersonalityColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchFootprintColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn patchStartAddressColumn;
    }
}
