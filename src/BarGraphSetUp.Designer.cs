namespace Zenvato
{
    partial class BarGraphSetUp
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numChan;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numDwell;
        private System.Windows.Forms.Button btnColor1;
        private System.Windows.Forms.Button btnColor2;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ColorDialog colorDialog1;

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
            this.label1 = new System.Windows.Forms.Label();
            this.numChan = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numDwell = new System.Windows.Forms.NumericUpDown();
            this.btnColor1 = new System.Windows.Forms.Button();
            this.btnColor2 = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numChan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDwell)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Text = "Channels Displayed:";
            // 
            // numChan
            // 
            this.numChan.Location = new System.Drawing.Point(150, 14);
            this.numChan.Maximum = new decimal(new int[] { 512, 0, 0, 0 });
            this.numChan.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numChan.Name = "numChan";
            this.numChan.Size = new System.Drawing.Size(70, 20);
            this.numChan.TabIndex = 0;
            this.numChan.Value = new decimal(new int[] { 64, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 46);
            this.label2.Name = "label2";
            this.label2.Text = "File Dwell in MS:";
            // 
            // numDwell
            // 
            this.numDwell.Location = new System.Drawing.Point(150, 44);
            this.numDwell.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.numDwell.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDwell.Name = "numDwell";
            this.numDwell.Size = new System.Drawing.Size(70, 20);
            this.numDwell.TabIndex = 1;
            this.numDwell.Value = new decimal(new int[] { 333, 0, 0, 0 });
            // 
            // btnColor1
            // 
            this.btnColor1.BackColor = System.Drawing.Color.Blue;
            this.btnColor1.ForeColor = System.Drawing.Color.White;
            this.btnColor1.Location = new System.Drawing.Point(15, 76);
            this.btnColor1.Name = "btnColor1";
            this.btnColor1.Size = new System.Drawing.Size(100, 25);
            this.btnColor1.TabIndex = 2;
            this.btnColor1.Text = "Even Row Color";
            this.btnColor1.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // btnColor2
            // 
            this.btnColor2.BackColor = System.Drawing.Color.Black;
            this.btnColor2.ForeColor = System.Drawing.Color.White;
            this.btnColor2.Location = new System.Drawing.Point(120, 76);
            this.btnColor2.Name = "btnColor2";
            this.btnColor2.Size = new System.Drawing.Size(100, 25);
            this.btnColor2.TabIndex = 3;
            this.btnColor2.Text = "Odd Row Color";
            this.btnColor2.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(80, 112);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 28);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // BarGraphSetUp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(236, 152);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numChan);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numDwell);
            this.Controls.Add(this.btnColor1);
            this.Controls.Add(this.btnColor2);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "BarGraphSetUp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bar Graph Set Up";
            ((System.ComponentModel.ISupportInitialize)(this.numChan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDwell)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
