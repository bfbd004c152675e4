namespace Zenvato
{
    partial class BarGraph
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.comandsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.scanRawToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanRawZCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanEUZCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.calzToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pGUPScrollsDisplayUpOnePageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pGDNScrollsDisplayDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upArrowScrollsDisplayUpOneChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downArrowScrollsDisplayDownOneChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.homeResetToStartOfFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spaceBarStartsStopsAndPausesDisplayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightArrowSingleStepsThroughFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 333;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.comandsToolStripMenuItem,
            this.setUpToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1057, 24);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.openToolStripMenuItem.Text = "Open....";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(112, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // comandsToolStripMenuItem
            // 
            this.comandsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scanToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.toolStripMenuItem4,
            this.scanRawToolStripMenuItem,
            this.scanRawZCToolStripMenuItem,
            this.scanEUZCToolStripMenuItem,
            this.toolStripMenuItem3,
            this.calzToolStripMenuItem});
            this.comandsToolStripMenuItem.Name = "comandsToolStripMenuItem";
            this.comandsToolStripMenuItem.Size = new System.Drawing.Size(70, 20);
            this.comandsToolStripMenuItem.Text = "Comands";
            // 
            // scanToolStripMenuItem
            // 
            this.scanToolStripMenuItem.Name = "scanToolStripMenuItem";
            this.scanToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.scanToolStripMenuItem.Text = "Scan";
            this.scanToolStripMenuItem.Click += new System.EventHandler(this.scanToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            this.stopToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.stopToolStripMenuItem.Text = "Stop";
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(149, 6);
            // 
            // scanRawToolStripMenuItem
            // 
            this.scanRawToolStripMenuItem.Name = "scanRawToolStripMenuItem";
            this.scanRawToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.scanRawToolStripMenuItem.Text = "Scan Raw";
            this.scanRawToolStripMenuItem.Click += new System.EventHandler(this.scanRawToolStripMenuItem_Click);
            // 
            // scanRawZCToolStripMenuItem
            // 
            this.scanRawZCToolStripMenuItem.Name = "scanRawZCToolStripMenuItem";
            this.scanRawZCToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.scanRawZCToolStripMenuItem.Text = "Scan Raw-ZC";
            this.scanRawZCToolStripMenuItem.Click += new System.EventHandler(this.scanRawZCToolStripMenuItem_Click);
            // 
            // scanEUZCToolStripMenuItem
            // 
            this.scanEUZCToolStripMenuItem.Name = "scanEUZCToolStripMenuItem";
            this.scanEUZCToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.scanEUZCToolStripMenuItem.Text = "Scan EU-ZC";
            this.scanEUZCToolStripMenuItem.Click += new System.EventHandler(this.scanEUZCToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(149, 6);
            // 
            // calzToolStripMenuItem
            // 
            this.calzToolStripMenuItem.Name = "calzToolStripMenuItem";
            this.calzToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.calzToolStripMenuItem.Text = "Calz";
            this.calzToolStripMenuItem.Click += new System.EventHandler(this.calzToolStripMenuItem_Click);
            // 
            // setUpToolStripMenuItem
            // 
            this.setUpToolStripMenuItem.Name = "setUpToolStripMenuItem";
            this.setUpToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.setUpToolStripMenuItem.Text = "SetUp";
            this.setUpToolStripMenuItem.Click += new System.EventHandler(this.setUpToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pGUPScrollsDisplayUpOnePageToolStripMenuItem,
            this.pGDNScrollsDisplayDownToolStripMenuItem,
            this.upArrowScrollsDisplayUpOneChannelToolStripMenuItem,
            this.downArrowScrollsDisplayDownOneChannelToolStripMenuItem,
            this.toolStripMenuItem2,
            this.homeResetToStartOfFileToolStripMenuItem,
            this.spaceBarStartsStopsAndPausesDisplayToolStripMenuItem,
            this.rightArrowSingleStepsThroughFileToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // pGUPScrollsDisplayUpOnePageToolStripMenuItem
            // 
            this.pGUPScrollsDisplayUpOnePageToolStripMenuItem.Name = "pGUPScrollsDisplayUpOnePageToolStripMenuItem";
            this.pGUPScrollsDisplayUpOnePageToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.pGUPScrollsDisplayUpOnePageToolStripMenuItem.Text = "PGUP - Scrolls display up one page";
            // 
            // pGDNScrollsDisplayDownToolStripMenuItem
            // 
            this.pGDNScrollsDisplayDownToolStripMenuItem.Name = "pGDNScrollsDisplayDownToolStripMenuItem";
            this.pGDNScrollsDisplayDownToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.pGDNScrollsDisplayDownToolStripMenuItem.Text = "PGDN - Scrolls display down one page";
            // 
            // upArrowScrollsDisplayUpOneChannelToolStripMenuItem
            // 
            this.upArrowScrollsDisplayUpOneChannelToolStripMenuItem.Name = "upArrowScrollsDisplayUpOneChannelToolStripMenuItem";
            this.upArrowScrollsDisplayUpOneChannelToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.upArrowScrollsDisplayUpOneChannelToolStripMenuItem.Text = "Up Arrow - Scrolls display up one channel";
            // 
            // downArrowScrollsDisplayDownOneChannelToolStripMenuItem
            // 
            this.downArrowScrollsDisplayDownOneChannelToolStripMenuItem.Name = "downArrowScrollsDisplayDownOneChannelToolStripMenuItem";
            this.downArrowScrollsDisplayDownOneChannelToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.downArrowScrollsDisplayDownOneChannelToolStripMenuItem.Text = "Down Arrow - Scrolls display down one channel";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(323, 6);
            // 
            // homeResetToStartOfFileToolStripMenuItem
            // 
            this.homeResetToStartOfFileToolStripMenuItem.Name = "homeResetToStartOfFileToolStripMenuItem";
            this.homeResetToStartOfFileToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.homeResetToStartOfFileToolStripMenuItem.Text = "Home - Reset to start of file";
            // 
            // spaceBarStartsStopsAndPausesDisplayToolStripMenuItem
            // 
            this.spaceBarStartsStopsAndPausesDisplayToolStripMenuItem.Name = "spaceBarStartsStopsAndPausesDisplayToolStripMenuItem";
            this.spaceBarStartsStopsAndPausesDisplayToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.spaceBarStartsStopsAndPausesDisplayToolStripMenuItem.Text = "Space Bar - Starts, stops, and pauses display";
            // 
            // rightArrowSingleStepsThroughFileToolStripMenuItem
            // 
            this.rightArrowSingleStepsThroughFileToolStripMenuItem.Name = "rightArrowSingleStepsThroughFileToolStripMenuItem";
            this.rightArrowSingleStepsThroughFileToolStripMenuItem.Size = new System.Drawing.Size(326, 22);
            this.rightArrowSingleStepsThroughFileToolStripMenuItem.Text = "Right Arrow - Single steps through file";
            // 
            // BarGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1057, 340);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "BarGraph";
            this.Text = "BarGraph";
            this.Load += new System.EventHandler(this.BarGraph_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.BarGraph_Paint);
            this.VisibleChanged += new System.EventHandler(this.BarGraph_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BarGraph_FormClosing);
            this.Resize += new System.EventHandler(this.BarGraph_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BarGraph_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem comandsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pGUPScrollsDisplayUpOnePageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pGDNScrollsDisplayDownToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem upArrowScrollsDisplayUpOneChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downArrowScrollsDisplayDownOneChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem homeResetToStartOfFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spaceBarStartsStopsAndPausesDisplayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rightArrowSingleStepsThroughFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem scanRawToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scanRawZCToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scanEUZCToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem calzToolStripMenuItem;
    }
}
