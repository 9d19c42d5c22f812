namespace WindowsFormsApp1
{
    partial class Cyvorio
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createSnapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreFromSnapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.devicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.discoverDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseMonitoringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.identifyAllDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.patchEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userManuelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.feedBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webSitesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button1 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.labelInterfaces = new System.Windows.Forms.Label();
            this.labelDevices = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.interfaceNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.interfaceStatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.interfaceEstaColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.interfaceShortNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.interfaceIpColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.interfaceShortName2Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.interfaceLongNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.interfaceFirmwareColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.deviceNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceStatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceEstaColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceShortNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceIpColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceShortName2Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceLongNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceFirmwareColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceLabelColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceUidColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceManufacturerColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceIdentifyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.deviceUniverseColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceStartAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceFootprintColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridView3 = new System.Windows.Forms.DataGridView();
            this.paramNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paramNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paramValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paramPidColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewSensors = new System.Windows.Forms.DataGridView();
            this.sensorNoColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorRefreshColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorDescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorRangeMinColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorNormalMinColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorLowestColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorPresentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorHighestColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorNormalMaxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorRangeMaxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorRecordedColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sensorStatusColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.interfacesContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.interfacesOpenConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rdmMasterContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.rdmMasterOpenConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.paramsContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.paramsGetParameterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sensorContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sensorRecordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sensorClearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sensorRequestValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.tabControlParams = new System.Windows.Forms.TabControl();
            this.tabPageParameters = new System.Windows.Forms.TabPage();
            this.tabPageSensors = new System.Windows.Forms.TabPage();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.sensorRefreshTimer = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSensors)).BeginInit();
            this.interfacesContextMenu.SuspendLayout();
            this.rdmMasterContextMenu.SuspendLayout();
            this.paramsContextMenu.SuspendLayout();
            this.sensorContextMenu.SuspendLayout();
            this.tabControlParams.SuspendLayout();
            this.tabPageParameters.SuspendLayout();
            this.tabPageSensors.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.devicesToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1264, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createSnapshotToolStripMenuItem,
            this.restoreFromSnapshotToolStripMenuItem,
            this.quitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "File";
            // 
            // createSnapshotToolStripMenuItem
            // 
            this.createSnapshotToolStripMenuItem.Name = "createSnapshotToolStripMenuItem";
            this.createSnapshotToolStripMenuItem.Text = "Create Snapshot";
            this.createSnapshotToolStripMenuItem.Click += new System.EventHandler(this.createSnapshotToolStripMenuItem_Click);
            // 
            // restoreFromSnapshotToolStripMenuItem
            // 
            this.restoreFromSnapshotToolStripMenuItem.Name = "restoreFromSnapshotToolStripMenuItem";
            this.restoreFromSnapshotToolStripMenuItem.Text = "Restore From Snapshot";
            this.restoreFromSnapshotToolStripMenuItem.Click += new System.EventHandler(this.restoreFromSnapshotToolStripMenuItem_Click);
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            this.quitToolStripMenuItem.Text = "Quit";
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // devicesToolStripMenuItem
            // 
            this.devicesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.discoverDevicesToolStripMenuItem,
            this.pauseMonitoringToolStripMenuItem,
            this.identifyAllDevicesToolStripMenuItem,
            this.stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem});
            this.devicesToolStripMenuItem.Name = "devicesToolStripMenuItem";
            this.devicesToolStripMenuItem.Text = "Devices";
            // 
            // discoverDevicesToolStripMenuItem
            // 
            this.discoverDevicesToolStripMenuItem.Name = "discoverDevicesToolStripMenuItem";
            this.discoverDevicesToolStripMenuItem.Text = "Discover Devices";
            this.discoverDevicesToolStripMenuItem.Click += new System.EventHandler(this.discoverDevicesToolStripMenuItem_Click);
            // 
            // pauseMonitoringToolStripMenuItem
            // 
            this.pauseMonitoringToolStripMenuItem.Name = "pauseMonitoringToolStripMenuItem";
            this.pauseMonitoringToolStripMenuItem.Text = "Pause Monitoring";
            this.pauseMonitoringToolStripMenuItem.Click += new System.EventHandler(this.pauseMonitoringToolStripMenuItem_Click);
            // 
            // identifyAllDevicesToolStripMenuItem
            // 
            this.identifyAllDevicesToolStripMenuItem.Name = "identifyAllDevicesToolStripMenuItem";
            this.identifyAllDevicesToolStripMenuItem.Text = "Identify All Devices";
            this.identifyAllDevicesToolStripMenuItem.Click += new System.EventHandler(this.identifyAllDevicesToolStripMenuItem_Click);
            // 
            // stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem
            // 
            this.stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem.Name = "stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem";
            this.stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem.Text = "Stop Identify All Devices";
            this.stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem.Click += new System.EventHandler(this.stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.patchEditorToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // patchEditorToolStripMenuItem
            // 
            this.patchEditorToolStripMenuItem.Name = "patchEditorToolStripMenuItem";
            this.patchEditorToolStripMenuItem.Text = "Patch Editor";
            this.patchEditorToolStripMenuItem.Click += new System.EventHandler(this.patchEditorToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userManuelToolStripMenuItem,
            this.feedBackToolStripMenuItem,
            this.webSitesToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // userManuelToolStripMenuItem
            // 
            this.userManuelToolStripMenuItem.Name = "userManuelToolStripMenuItem";
            this.userManuelToolStripMenuItem.Text = "User Manuel";
            this.userManuelToolStripMenuItem.Click += new System.EventHandler(this.userManuelToolStripMenuItem_Click);
            // 
            // feedBackToolStripMenuItem
            // 
            this.feedBackToolStripMenuItem.Name = "feedBackToolStripMenuItem";
            this.feedBackToolStripMenuItem.Text = "Feedback";
            this.feedBackToolStripMenuItem.Click += new System.EventHandler(this.feedBackToolStripMenuItem_Click);
            // 
            // webSitesToolStripMenuItem
            // 
            this.webSitesToolStripMenuItem.Name = "webSitesToolStripMenuItem";
            this.webSitesToolStripMenuItem.Text = "Web Site";
            this.webSitesToolStripMenuItem.Click += new System.EventHandler(this.webSitesToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 32);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 25);
            this.button1.TabIndex = 1;
            this.button1.Text = "Poll Now";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(118, 32);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(100, 25);
            this.button3.TabIndex = 2;
            this.button3.Text = "Identify All";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(224, 32);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(100, 25);
            this.button4.TabIndex = 3;
            this.button4.Text = "Stop Identify";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // labelInterfaces
            // 
            this.labelInterfaces.AutoSize = true;
            this.labelInterfaces.Location = new System.Drawing.Point(12, 66);
            this.labelInterfaces.Name = "labelInterfaces";
            this.labelInterfaces.Text = "Interfaces";
            // 
            // labelDevices
            // 
            this.labelDevices.AutoSize = true;
            this.labelDevices.Location = new System.Drawing.Point(12, 236);
            this.labelDevices.Name = "labelDevices";
            this.labelDevices.Text = "RDM Devices";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.interfaceNoColumn,
            this.interfaceStatusColumn,
            this.interfaceEstaColumn,
            this.interfaceShortNameColumn,
            this.interfaceIpColumn,
            this.interfaceShortName2Column,
            this.interfaceLongNameColumn,
            this.interfaceFirmwareColumn});
            this.dataGridView1.ContextMenuStrip = this.interfacesContextMenu;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.Location = new System.Drawing.Point(12, 84);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(1240, 140);
            this.dataGridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseDownSelectRow);
            // 
            // interfaceNoColumn
            // 
            this.interfaceNoColumn.HeaderText = "No";
            this.interfaceNoColumn.Name = "interfaceNoColumn";
            // 
            // interfaceStatusColumn
            // 
            this.interfaceStatusColumn.HeaderText = "Status";
            this.interfaceStatusColumn.Name = "interfaceStatusColumn";
            // 
            // interfaceEstaColumn
            // 
            this.interfaceEstaColumn.HeaderText = "ESTA";
            this.interfaceEstaColumn.Name = "interfaceEstaColumn";
            // 
            // interfaceShortNameColumn
            // 
            this.interfaceShortNameColumn.HeaderText = "Short Name";
            this.interfaceShortNameColumn.Name = "interfaceShortNameColumn";
            // 
            // interfaceIpColumn
            // 
            this.interfaceIpColumn.HeaderText = "IP";
            this.interfaceIpColumn.Name = "interfaceIpColumn";
            // 
            // interfaceShortName2Column
            // 
            this.interfaceShortName2Column.HeaderText = "Short Name";
            this.interfaceShortName2Column.Name = "interfaceShortName2Column";
            // 
            // interfaceLongNameColumn
            // 
            this.interfaceLongNameColumn.HeaderText = "Long Name";
            this.interfaceLongNameColumn.Name = "interfaceLongNameColumn";
            // 
            // interfaceFirmwareColumn
            // 
            this.interfaceFirmwareColumn.HeaderText = "Firmware";
            this.interfaceFirmwareColumn.Name = "interfaceFirmwareColumn";
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.deviceNoColumn,
            this.deviceStatusColumn,
            this.deviceEstaColumn,
            this.deviceShortNameColumn,
            this.deviceIpColumn,
            this.deviceShortName2Column,
            this.deviceLongNameColumn,
            this.deviceFirmwareColumn,
            this.deviceLabelColumn,
            this.deviceUidColumn,
            this.deviceManufacturerColumn,
            this.deviceIdentifyColumn,
            this.deviceUniverseColumn,
            this.deviceStartAddressColumn,
            this.deviceFootprintColumn});
            this.dataGridView2.ContextMenuStrip = this.rdmMasterContextMenu;
            this.dataGridView2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView2.Location = new System.Drawing.Point(12, 258);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.Size = new System.Drawing.Size(1240, 170);
            this.dataGridView2.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView2_CellClick);
            this.dataGridView2.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView2_CellEndEdit);
            this.dataGridView2.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView2_CellValidating);
            this.dataGridView2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView2_MouseDownSelectRow);
            // 
            // deviceNoColumn
            // 
            this.deviceNoColumn.HeaderText = "No";
            this.deviceNoColumn.Name = "deviceNoColumn";
            this.deviceNoColumn.ReadOnly = true;
            // 
            // deviceStatusColumn
            // 
            this.deviceStatusColumn.HeaderText = "";
            this.deviceStatusColumn.Name = "deviceStatusColumn";
            this.deviceStatusColumn.ReadOnly = true;
            // 
            // deviceEstaColumn
            // 
            this.deviceEstaColumn.HeaderText = "ESTA";
            this.deviceEstaColumn.Name = "deviceEstaColumn";
            this.deviceEstaColumn.ReadOnly = true;
            // 
            // deviceShortNameColumn
            // 
            this.deviceShortNameColumn.HeaderText = "Short Name";
            this.deviceShortNameColumn.Name = "deviceShortNameColumn";
            this.deviceShortNameColumn.ReadOnly = true;
            // 
            // deviceIpColumn
            // 
            this.deviceIpColumn.HeaderText = "IP";
            this.deviceIpColumn.Name = "deviceIpColumn";
            this.deviceIpColumn.ReadOnly = true;
            // 
            // deviceShortName2Column
            // 
            this.deviceShortName2Column.HeaderText = "Short Name";
            this.deviceShortName2Column.Name = "deviceShortName2Column";
            this.deviceShortName2Column.ReadOnly = true;
            // 
            // deviceLongNameColumn
            // 
            this.deviceLongNameColumn.HeaderText = "Long Name";
            this.deviceLongNameColumn.Name = "deviceLongNameColumn";
            this.deviceLongNameColumn.ReadOnly = true;
            // 
            // deviceFirmwareColumn
            // 
            this.deviceFirmwareColumn.HeaderText = "Firmware";
            this.deviceFirmwareColumn.Name = "deviceFirmwareColumn";
            this.deviceFirmwareColumn.ReadOnly = true;
            // 
            // deviceLabelColumn
            // 
            this.deviceLabelColumn.HeaderText = "Device Label";
            this.deviceLabelColumn.Name = "deviceLabelColumn";
            // 
            // deviceUidColumn
            // 
            this.deviceUidColumn.HeaderText = "UID";
            this.deviceUidColumn.Name = "deviceUidColumn";
            this.deviceUidColumn.ReadOnly = true;
            // 
            // deviceManufacturerColumn
            // 
            this.deviceManufacturerColumn.HeaderText = "Manufacturer";
            this.deviceManufacturerColumn.Name = "deviceManufacturerColumn";
            this.deviceManufacturerColumn.ReadOnly = true;
            // 
            // deviceIdentifyColumn
            // 
            this.deviceIdentifyColumn.HeaderText = "Identify";
            this.deviceIdentifyColumn.Items.AddRange(new object[] {
            "[0x00] No",
            "[0x01] Yes"});
            this.deviceIdentifyColumn.Name = "deviceIdentifyColumn";
            // 
            // deviceUniverseColumn
            // 
            this.deviceUniverseColumn.HeaderText = "Universe";
            this.deviceUniverseColumn.Name = "deviceUniverseColumn";
            this.deviceUniverseColumn.ReadOnly = true;
            // 
            // deviceStartAddressColumn
            // 
            this.deviceStartAddressColumn.HeaderText = "DMX Start Address";
            this.deviceStartAddressColumn.Name = "deviceStartAddressColumn";
            // 
            // deviceFootprintColumn
            // 
            this.deviceFootprintColumn.HeaderText = "Footprint";
            this.deviceFootprintColumn.Name = "deviceFootprintColumn";
            // 
            // dataGridView3
            // 
            this.dataGridView3.AllowUserToAddRows = false;
            this.dataGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.paramNoColumn,
            this.paramNameColumn,
            this.paramValueColumn,
            this.paramPidColumn});
            this.dataGridView3.ContextMenuStrip = this.paramsContextMenu;
            this.dataGridView3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView3.Location = new System.Drawing.Point(3, 32);
            this.dataGridView3.Name = "dataGridView3";
            this.dataGridView3.Size = new System.Drawing.Size(1226, 284);
            this.dataGridView3.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView3_CellEndEdit);
            this.dataGridView3.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView3_CellValidating);
            this.dataGridView3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView3_MouseDownSelectRow);
            // 
            // paramNoColumn
            // 
            this.paramNoColumn.HeaderText = "No";
            this.paramNoColumn.Name = "paramNoColumn";
            this.paramNoColumn.ReadOnly = true;
            this.paramNoColumn.Width = 40;
            // 
            // paramNameColumn
            // 
            this.paramNameColumn.HeaderText = "Parameter";
            this.paramNameColumn.Name = "paramNameColumn";
            this.paramNameColumn.ReadOnly = true;
            this.paramNameColumn.Width = 300;
            // 
            // paramValueColumn
            // 
            this.paramValueColumn.HeaderText = "Value";
            this.paramValueColumn.Name = "paramValueColumn";
            this.paramValueColumn.Width = 300;
            // 
            // paramPidColumn
            // 
            this.paramPidColumn.HeaderText = "PID";
            this.paramPidColumn.Name = "paramPidColumn";
            this.paramPidColumn.ReadOnly = true;
            this.paramPidColumn.Width = 300;
            // 
            // dataGridViewSensors
            // 
            this.dataGridViewSensors.AllowUserToAddRows = false;
            this.dataGridViewSensors.AllowUserToDeleteRows = false;
            this.dataGridViewSensors.ReadOnly = true;
            this.dataGridViewSensors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSensors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.sensorNoColumn,
            this.sensorRefreshColumn,
            this.sensorDescriptionColumn,
            this.sensorTypeColumn,
            this.sensorRangeMinColumn,
            this.sensorNormalMinColumn,
            this.sensorLowestColumn,
            this.sensorPresentColumn,
            this.sensorHighestColumn,
            this.sensorNormalMaxColumn,
            this.sensorRangeMaxColumn,
            this.sensorRecordedColumn,
            this.sensorStatusColumn});
            this.dataGridViewSensors.ContextMenuStrip = this.sensorContextMenu;
            this.dataGridViewSensors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewSensors.Name = "dataGridViewSensors";
            this.dataGridViewSensors.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSensors_CellClick);
            this.dataGridViewSensors.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridViewSensors_MouseDown);
            // 
            // sensorNoColumn
            // 
            this.sensorNoColumn.HeaderText = "No";
            this.sensorNoColumn.Name = "sensorNoColumn";
            // 
            // sensorRefreshColumn
            // 
            this.sensorRefreshColumn.HeaderText = "↻";
            this.sensorRefreshColumn.Name = "sensorRefreshColumn";
            // 
            // sensorDescriptionColumn
            // 
            this.sensorDescriptionColumn.HeaderText = "Description";
            this.sensorDescriptionColumn.Name = "sensorDescriptionColumn";
            // 
            // sensorTypeColumn
            // 
            this.sensorTypeColumn.HeaderText = "Type";
            this.sensorTypeColumn.Name = "sensorTypeColumn";
            // 
            // sensorRangeMinColumn
            // 
            this.sensorRangeMinColumn.HeaderText = "Range Min";
            this.sensorRangeMinColumn.Name = "sensorRangeMinColumn";
            // 
            // sensorNormalMinColumn
            // 
            this.sensorNormalMinColumn.HeaderText = "Normal Min";
            this.sensorNormalMinColumn.Name = "sensorNormalMinColumn";
            // 
            // sensorLowestColumn
            // 
            this.sensorLowestColumn.HeaderText = "Lowest";
            this.sensorLowestColumn.Name = "sensorLowestColumn";
            // 
            // sensorPresentColumn
            // 
            this.sensorPresentColumn.HeaderText = "Present";
            this.sensorPresentColumn.Name = "sensorPresentColumn";
            // 
            // sensorHighestColumn
            // 
            this.sensorHighestColumn.HeaderText = "Highest";
            this.sensorHighestColumn.Name = "sensorHighestColumn";
            // 
            // sensorNormalMaxColumn
            // 
            this.sensorNormalMaxColumn.HeaderText = "Normal Max";
            this.sensorNormalMaxColumn.Name = "sensorNormalMaxColumn";
            // 
            // sensorRangeMaxColumn
            // 
            this.sensorRangeMaxColumn.HeaderText = "Range Max";
            this.sensorRangeMaxColumn.Name = "sensorRangeMaxColumn";
            // 
            // sensorRecordedColumn
            // 
            this.sensorRecordedColumn.HeaderText = "Recorded";
            this.sensorRecordedColumn.Name = "sensorRecordedColumn";
            // 
            // sensorStatusColumn
            // 
            this.sensorStatusColumn.HeaderText = "Status";
            this.sensorStatusColumn.Name = "sensorStatusColumn";
            // 
            // interfacesContextMenu
            // 
            this.interfacesContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.interfacesOpenConfigToolStripMenuItem});
            this.interfacesContextMenu.Name = "interfacesContextMenu";
            // 
            // interfacesOpenConfigToolStripMenuItem
            // 
            this.interfacesOpenConfigToolStripMenuItem.Name = "interfacesOpenConfigToolStripMenuItem";
            this.interfacesOpenConfigToolStripMenuItem.Text = "Open Interface Config";
            this.interfacesOpenConfigToolStripMenuItem.Click += new System.EventHandler(this.InterfacesContextMenu_OpenInterfaceConfig_Click);
            // 
            // rdmMasterContextMenu
            // 
            this.rdmMasterContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rdmMasterOpenConfigToolStripMenuItem});
            this.rdmMasterContextMenu.Name = "rdmMasterContextMenu";
            // 
            // rdmMasterOpenConfigToolStripMenuItem
            // 
            this.rdmMasterOpenConfigToolStripMenuItem.Name = "rdmMasterOpenConfigToolStripMenuItem";
            this.rdmMasterOpenConfigToolStripMenuItem.Text = "Open Interface Config";
            this.rdmMasterOpenConfigToolStripMenuItem.Click += new System.EventHandler(this.RdmMasterContextMenu_OpenInterfaceConfig_Click);
            // 
            // paramsContextMenu
            // 
            this.paramsContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.paramsGetParameterToolStripMenuItem});
            this.paramsContextMenu.Name = "paramsContextMenu";
            // 
            // paramsGetParameterToolStripMenuItem
            // 
            this.paramsGetParameterToolStripMenuItem.Name = "paramsGetParameterToolStripMenuItem";
            this.paramsGetParameterToolStripMenuItem.Text = "Get Parameter";
            this.paramsGetParameterToolStripMenuItem.Click += new System.EventHandler(this.ParamsContextMenu_GetParameter_Click);
            // 
            // sensorContextMenu
            // 
            this.sensorContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sensorRecordToolStripMenuItem,
            this.sensorClearToolStripMenuItem,
            this.sensorRequestValuesToolStripMenuItem});
            this.sensorContextMenu.Name = "sensorContextMenu";
            // 
            // sensorRecordToolStripMenuItem
            // 
            this.sensorRecordToolStripMenuItem.Name = "sensorRecordToolStripMenuItem";
            this.sensorRecordToolStripMenuItem.Text = "Record Sensor";
            this.sensorRecordToolStripMenuItem.Click += new System.EventHandler(this.SensorContextMenu_RecordSensor_Click);
            // 
            // sensorClearToolStripMenuItem
            // 
            this.sensorClearToolStripMenuItem.Name = "sensorClearToolStripMenuItem";
            this.sensorClearToolStripMenuItem.Text = "Clear Sensor";
            this.sensorClearToolStripMenuItem.Click += new System.EventHandler(this.SensorContextMenu_ClearSensor_Click);
            // 
            // sensorRequestValuesToolStripMenuItem
            // 
            this.sensorRequestValuesToolStripMenuItem.Name = "sensorRequestValuesToolStripMenuItem";
            this.sensorRequestValuesToolStripMenuItem.Text = "Request Values";
            this.sensorRequestValuesToolStripMenuItem.Click += new System.EventHandler(this.SensorContextMenu_RequestValues_Click);
            // 
            // textBox2
            // 
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox2.Location = new System.Drawing.Point(1052, 232);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(200, 20);
            this.textBox2.TabIndex = 5;
            this.textBox2.TextChanged += new System.EventHandler(this.textBox2_TextChanged);
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(3, 6);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(200, 20);
            this.textBox3.TabIndex = 0;
            this.textBox3.TextChanged += new System.EventHandler(this.textBox3_TextChanged);
            // 
            // tabControlParams
            // 
            this.tabControlParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlParams.Controls.Add(this.tabPageParameters);
            this.tabControlParams.Controls.Add(this.tabPageSensors);
            this.tabControlParams.Location = new System.Drawing.Point(12, 438);
            this.tabControlParams.Name = "tabControlParams";
            this.tabControlParams.SelectedIndex = 0;
            this.tabControlParams.Size = new System.Drawing.Size(1240, 345);
            this.tabControlParams.TabIndex = 6;
            this.tabControlParams.SelectedIndexChanged += new System.EventHandler(this.tabControlParams_SelectedIndexChanged);
            // 
            // tabPageParameters
            // 
            this.tabPageParameters.Controls.Add(this.dataGridView3);
            this.tabPageParameters.Controls.Add(this.textBox3);
            this.tabPageParameters.Name = "tabPageParameters";
            this.tabPageParameters.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageParameters.Size = new System.Drawing.Size(1232, 319);
            this.tabPageParameters.TabIndex = 0;
            this.tabPageParameters.Text = "Parameters";
            this.tabPageParameters.UseVisualStyleBackColor = true;
            // 
            // tabPageSensors
            // 
            this.tabPageSensors.Controls.Add(this.dataGridViewSensors);
            this.tabPageSensors.Name = "tabPageSensors";
            this.tabPageSensors.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSensors.Size = new System.Drawing.Size(1232, 319);
            this.tabPageSensors.TabIndex = 1;
            this.tabPageSensors.Text = "Sensors";
            this.tabPageSensors.UseVisualStyleBackColor = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // sensorRefreshTimer
            // 
            this.sensorRefreshTimer.Interval = 2000;
            this.sensorRefreshTimer.Tick += new System.EventHandler(this.SensorRefreshTimer_Tick);
            // 
            // Cyvorio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1264, 795);
            this.Controls.Add(this.tabControlParams);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.dataGridView2);
            this.Controls.Add(this.labelDevices);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.labelInterfaces);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Cyvorio";
            this.Text = "Cyvorio";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSensors)).EndInit();
            this.interfacesContextMenu.ResumeLayout(false);
            this.rdmMasterContextMenu.ResumeLayout(false);
            this.paramsContextMenu.ResumeLayout(false);
            this.sensorContextMenu.ResumeLayout(false);
            this.tabControlParams.ResumeLayout(false);
            this.tabPageParameters.ResumeLayout(false);
            this.tabPageParameters.PerformLayout();
            this.tabPageSensors.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createSnapshotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreFromSnapshotToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem devicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem discoverDevicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseMonitoringToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem identifyAllDevicesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem patchEditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userManuelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem feedBackToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem webSitesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Label labelInterfaces;
        private System.Windows.Forms.Label labelDevices;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn interfaceNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn interfaceStatusColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn interfaceEstaColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn interfaceShortNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn interfaceIpColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn interfaceShortName2Column;
        private System.Windows.Forms.DataGridViewTextBoxColumn interfaceLongNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn interfaceFirmwareColumn;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceStatusColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceEstaColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceShortNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceIpColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceShortName2Column;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceLongNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceFirmwareColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceLabelColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceUidColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceManufacturerColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn deviceIdentifyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceUniverseColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceStartAddressColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceFootprintColumn;
        private System.Windows.Forms.DataGridView dataGridView3;
        private System.Windows.Forms.DataGridViewTextBoxColumn paramNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn paramNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn paramValueColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn paramPidColumn;
        private System.Windows.Forms.DataGridView dataGridViewSensors;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorNoColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorRefreshColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorDescriptionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorTypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorRangeMinColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorNormalMinColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorLowestColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorPresentColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorHighestColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorNormalMaxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorRangeMaxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorRecordedColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sensorStatusColumn;
        private System.Windows.Forms.ContextMenuStrip interfacesContextMenu;
        private System.Windows.Forms.ToolStripMenuItem interfacesOpenConfigToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip rdmMasterContextMenu;
        private System.Windows.Forms.ToolStripMenuItem rdmMasterOpenConfigToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip paramsContextMenu;
        private System.Windows.Forms.ToolStripMenuItem paramsGetParameterToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip sensorContextMenu;
        private System.Windows.Forms.ToolStripMenuItem sensorRecordToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sensorClearToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sensorRequestValuesToolStripMenuItem;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TabControl tabControlParams;
        private System.Windows.Forms.TabPage tabPageParameters;
        private System.Windows.Forms.TabPage tabPageSensors;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Timer sensorRefreshTimer;
    }
}
