namespace SCCSourceControl
{
    partial class UserControlFileSCC
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlFileSCC));
            this.treeViewDirFile = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSp1 = new System.Windows.Forms.ToolStripSeparator();
            this.checkInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unCheckOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSp2 = new System.Windows.Forms.ToolStripSeparator();
            this.historyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.barSCC = new DevComponents.DotNetBar.Bar();
            this.buttonItemConnect = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemClose = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemRefresh = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemRunSCC = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemSetup = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemOpen = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemGetALL = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemConfigureSourceControl = new DevComponents.DotNetBar.ButtonItem();
            this.labelItemLoad = new DevComponents.DotNetBar.LabelItem();
            this.controlContainerItem2 = new DevComponents.DotNetBar.ControlContainerItem();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barSCC)).BeginInit();
            this.SuspendLayout();
            // 
            // treeViewDirFile
            // 
            this.treeViewDirFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewDirFile.ImageIndex = 0;
            this.treeViewDirFile.ImageList = this.imageList1;
            this.treeViewDirFile.Location = new System.Drawing.Point(0, 25);
            this.treeViewDirFile.Name = "treeViewDirFile";
            this.treeViewDirFile.SelectedImageIndex = 0;
            this.treeViewDirFile.Size = new System.Drawing.Size(379, 239);
            this.treeViewDirFile.TabIndex = 0;
            this.treeViewDirFile.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewDirFile_NodeMouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.png");
            this.imageList1.Images.SetKeyName(1, "folder_closed.png");
            this.imageList1.Images.SetKeyName(2, "document_plain.png");
            this.imageList1.Images.SetKeyName(3, "document.png");
            this.imageList1.Images.SetKeyName(4, "document_ok.png");
            this.imageList1.Images.SetKeyName(5, "document_delete.png");
            this.imageList1.Images.SetKeyName(6, "document_add.png");
            this.imageList1.Images.SetKeyName(7, "document_warning.png");
            this.imageList1.Images.SetKeyName(8, "document_time.png");
            this.imageList1.Images.SetKeyName(9, "document_info.png");
            this.imageList1.Images.SetKeyName(10, "document_lock.png");
            this.imageList1.Images.SetKeyName(11, "document_preferences.png");
            this.imageList1.Images.SetKeyName(12, "document_pinned.png");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSp1,
            this.checkInToolStripMenuItem,
            this.checkoutToolStripMenuItem,
            this.unCheckOutToolStripMenuItem,
            this.getFileToolStripMenuItem,
            this.addfileToolStripMenuItem,
            this.deleteFileToolStripMenuItem,
            this.toolStripSp2,
            this.historyToolStripMenuItem,
            this.propertyToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(158, 214);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.edit;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSp1
            // 
            this.toolStripSp1.Name = "toolStripSp1";
            this.toolStripSp1.Size = new System.Drawing.Size(154, 6);
            // 
            // checkInToolStripMenuItem
            // 
            this.checkInToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.check_in;
            this.checkInToolStripMenuItem.Name = "checkInToolStripMenuItem";
            this.checkInToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.checkInToolStripMenuItem.Text = "Check In";
            this.checkInToolStripMenuItem.Click += new System.EventHandler(this.checkInToolStripMenuItem_Click);
            // 
            // checkoutToolStripMenuItem
            // 
            this.checkoutToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.check_out;
            this.checkoutToolStripMenuItem.Name = "checkoutToolStripMenuItem";
            this.checkoutToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.checkoutToolStripMenuItem.Text = "Check Out";
            this.checkoutToolStripMenuItem.Click += new System.EventHandler(this.checkoutToolStripMenuItem_Click);
            // 
            // unCheckOutToolStripMenuItem
            // 
            this.unCheckOutToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.undo_checkout;
            this.unCheckOutToolStripMenuItem.Name = "unCheckOutToolStripMenuItem";
            this.unCheckOutToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.unCheckOutToolStripMenuItem.Text = "Undo Checkout";
            this.unCheckOutToolStripMenuItem.Click += new System.EventHandler(this.unCheckOutToolStripMenuItem_Click);
            // 
            // getFileToolStripMenuItem
            // 
            this.getFileToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.get;
            this.getFileToolStripMenuItem.Name = "getFileToolStripMenuItem";
            this.getFileToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.getFileToolStripMenuItem.Text = "Get File";
            this.getFileToolStripMenuItem.Click += new System.EventHandler(this.getFileToolStripMenuItem_Click);
            // 
            // addfileToolStripMenuItem
            // 
            this.addfileToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.document_add;
            this.addfileToolStripMenuItem.Name = "addfileToolStripMenuItem";
            this.addfileToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.addfileToolStripMenuItem.Text = "Add File";
            this.addfileToolStripMenuItem.Click += new System.EventHandler(this.addfileToolStripMenuItem_Click);
            // 
            // deleteFileToolStripMenuItem
            // 
            this.deleteFileToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.document_delete;
            this.deleteFileToolStripMenuItem.Name = "deleteFileToolStripMenuItem";
            this.deleteFileToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.deleteFileToolStripMenuItem.Text = "Delete File";
            // 
            // toolStripSp2
            // 
            this.toolStripSp2.Name = "toolStripSp2";
            this.toolStripSp2.Size = new System.Drawing.Size(154, 6);
            // 
            // historyToolStripMenuItem
            // 
            this.historyToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.historyscc;
            this.historyToolStripMenuItem.Name = "historyToolStripMenuItem";
            this.historyToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.historyToolStripMenuItem.Text = "View History…";
            this.historyToolStripMenuItem.Click += new System.EventHandler(this.historyToolStripMenuItem_Click);
            // 
            // propertyToolStripMenuItem
            // 
            this.propertyToolStripMenuItem.Image = global::SCCSourceControl.Properties.Resources.properties;
            this.propertyToolStripMenuItem.Name = "propertyToolStripMenuItem";
            this.propertyToolStripMenuItem.Size = new System.Drawing.Size(157, 22);
            this.propertyToolStripMenuItem.Text = "Properties";
            this.propertyToolStripMenuItem.Click += new System.EventHandler(this.propertyToolStripMenuItem_Click);
            // 
            // barSCC
            // 
            this.barSCC.Dock = System.Windows.Forms.DockStyle.Top;
            this.barSCC.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemConnect,
            this.buttonItemClose,
            this.buttonItemRefresh,
            this.buttonItemRunSCC,
            this.buttonItemSetup,
            this.buttonItemOpen,
            this.buttonItemGetALL,
            this.buttonItemConfigureSourceControl,
            this.labelItemLoad});
            this.barSCC.Location = new System.Drawing.Point(0, 0);
            this.barSCC.Name = "barSCC";
            this.barSCC.Size = new System.Drawing.Size(379, 25);
            this.barSCC.Stretch = true;
            this.barSCC.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.barSCC.TabIndex = 2;
            this.barSCC.TabStop = false;
            this.barSCC.Text = "SCC";
            // 
            // buttonItemConnect
            // 
            this.buttonItemConnect.Enabled = false;
            this.buttonItemConnect.Image = global::SCCSourceControl.Properties.Resources.gear_connection;
            this.buttonItemConnect.Name = "buttonItemConnect";
            this.buttonItemConnect.Text = "Connect to source control database";
            this.buttonItemConnect.Tooltip = "Connect to source control database";
            this.buttonItemConnect.Click += new System.EventHandler(this.buttonItemConnect_Click);
            // 
            // buttonItemClose
            // 
            this.buttonItemClose.Enabled = false;
            this.buttonItemClose.Image = global::SCCSourceControl.Properties.Resources.gear_stop;
            this.buttonItemClose.Name = "buttonItemClose";
            this.buttonItemClose.Text = "Disconnect";
            this.buttonItemClose.Tooltip = "Disconnect from a source control database";
            this.buttonItemClose.Click += new System.EventHandler(this.buttonItemClose_Click);
            // 
            // buttonItemRefresh
            // 
            this.buttonItemRefresh.Enabled = false;
            this.buttonItemRefresh.Image = global::SCCSourceControl.Properties.Resources.refresh;
            this.buttonItemRefresh.Name = "buttonItemRefresh";
            this.buttonItemRefresh.Text = "Refresh all";
            this.buttonItemRefresh.Tooltip = "Refresh all";
            this.buttonItemRefresh.Click += new System.EventHandler(this.buttonItemRefresh_Click);
            // 
            // buttonItemRunSCC
            // 
            this.buttonItemRunSCC.Enabled = false;
            this.buttonItemRunSCC.Image = global::SCCSourceControl.Properties.Resources.gear_run;
            this.buttonItemRunSCC.Name = "buttonItemRunSCC";
            this.buttonItemRunSCC.Text = "Run source control client";
            this.buttonItemRunSCC.Tooltip = "Run source control client";
            this.buttonItemRunSCC.Click += new System.EventHandler(this.buttonItemRunSCC_Click);
            // 
            // buttonItemSetup
            // 
            this.buttonItemSetup.Enabled = false;
            this.buttonItemSetup.Image = global::SCCSourceControl.Properties.Resources.gear_new;
            this.buttonItemSetup.Name = "buttonItemSetup";
            this.buttonItemSetup.Text = "Open preferences";
            this.buttonItemSetup.Tooltip = "Open preferences";
            this.buttonItemSetup.Click += new System.EventHandler(this.buttonItemSetup_Click);
            // 
            // buttonItemOpen
            // 
            this.buttonItemOpen.Enabled = false;
            this.buttonItemOpen.Image = global::SCCSourceControl.Properties.Resources.folder;
            this.buttonItemOpen.Name = "buttonItemOpen";
            this.buttonItemOpen.Text = "Browse local source path";
            this.buttonItemOpen.Tooltip = "Browse local source path";
            this.buttonItemOpen.Click += new System.EventHandler(this.buttonItemOpen_Click);
            // 
            // buttonItemGetALL
            // 
            this.buttonItemGetALL.Enabled = false;
            this.buttonItemGetALL.Image = global::SCCSourceControl.Properties.Resources.get_latest_version;
            this.buttonItemGetALL.Name = "buttonItemGetALL";
            this.buttonItemGetALL.Text = "Get files";
            this.buttonItemGetALL.Tooltip = "Get files";
            this.buttonItemGetALL.Click += new System.EventHandler(this.buttonItemGetALL_Click);
            // 
            // buttonItemConfigureSourceControl
            // 
            this.buttonItemConfigureSourceControl.Image = global::SCCSourceControl.Properties.Resources.options;
            this.buttonItemConfigureSourceControl.Name = "buttonItemConfigureSourceControl";
            this.buttonItemConfigureSourceControl.Text = "Configure Source Control";
            this.buttonItemConfigureSourceControl.Tooltip = "Configure Source Control";
            this.buttonItemConfigureSourceControl.Click += new System.EventHandler(this.buttonItemConfigureSourceControl_Click);
            // 
            // labelItemLoad
            // 
            this.labelItemLoad.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.labelItemLoad.Name = "labelItemLoad";
            this.labelItemLoad.Text = " ";
            // 
            // controlContainerItem2
            // 
            this.controlContainerItem2.AllowItemResize = false;
            this.controlContainerItem2.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
            this.controlContainerItem2.Name = "controlContainerItem2";
            // 
            // UserControlFileSCC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.treeViewDirFile);
            this.Controls.Add(this.barSCC);
            this.Name = "UserControlFileSCC";
            this.Size = new System.Drawing.Size(379, 264);
            this.Load += new System.EventHandler(this.UserControlFileSCC_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barSCC)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        public System.Windows.Forms.TreeView treeViewDirFile;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem checkoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addfileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem historyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertyToolStripMenuItem;
        private DevComponents.DotNetBar.Bar barSCC;
        private DevComponents.DotNetBar.ButtonItem buttonItemRunSCC;
        private DevComponents.DotNetBar.ButtonItem buttonItemRefresh;
        private System.Windows.Forms.ToolStripMenuItem checkInToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unCheckOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem getFileToolStripMenuItem;
        private DevComponents.DotNetBar.ButtonItem buttonItemOpen;
        private DevComponents.DotNetBar.ButtonItem buttonItemGetALL;
        private DevComponents.DotNetBar.ControlContainerItem controlContainerItem2;
        public DevComponents.DotNetBar.LabelItem labelItemLoad;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSp1;
        private System.Windows.Forms.ToolStripSeparator toolStripSp2;
        public DevComponents.DotNetBar.ButtonItem buttonItemConnect;
        private DevComponents.DotNetBar.ButtonItem buttonItemConfigureSourceControl;
        private DevComponents.DotNetBar.ButtonItem buttonItemClose;
        public DevComponents.DotNetBar.ButtonItem buttonItemSetup;
    }
}
