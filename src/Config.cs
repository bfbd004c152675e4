/*
 * Shows and stores the program's transfer, conversion and upload settings, kept as string values
 * under HKCU\Software\ScanTel. The constructor reads each value through the GetRegistry helpers,
 * converts it into a public field and copies the fields into the controls. The Shown handler
 * repeats that load each time the form appears, but takes the IP from the field rather than the
 * registry. Pressing OK copies the controls back into the public fields, writes every setting
 * except the IP through the SetRegistry helpers and closes the form, so callers read the fields
 * after it closes.
 */
using System;
using System.Timers;
using System.Globalization;    //for TryParse
using System.Collections.Generic;   //for dictionary
using System.Windows.Forms;
using Microsoft.Win32;

#pragma warning disable SA1312 // Variable names must begin with lower-case letter


namespace Zenvato
{
    /// <summary>
    /// Configuration UI
    /// </summary>
    public class Config : Form
    {
        public string sIpAdd;
        /// <summary>
        /// Index into the four lstDevice entries, so 0 to 3; saved as the DeviceNdx value.
        /// </summary>
        public System.Int16 nDeviceNdx;
        /// <summary>
        /// Text of the selected entry, e.g. index 1 gives "DSM/ENCL/RAD".
        /// </summary>
        public string sDevice;
        public System.Boolean bBinScanHeader;
        /// <summary>
        /// Must fall in numDelay's 1 to 1000 range, since it is assigned straight to that control.
        /// </summary>
        public short nUpLoadDelayMs;
        /// <summary>
        /// Filled only through Convert.ToUInt16, so it holds 0 to 65535; 23 is the fallback.
        /// </summary>
        public uint nPort;
        public bool bDebug;
        #region Generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtIp;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkHeader;
        private System.Windows.Forms.ListBox lstDevice;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown numDelay;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkDebug;
        #endregion Generated code

    public Config()
        {
            // Controls exist only after this call, so it must come before any control is touched
            // below.
            InitializeComponent();
            Console.WriteLine("Config init");
            sIpAdd = GetRegistryIp();
            nDeviceNdx = Convert.ToInt16(GetRegistryDeviceNdx());
            bBinScanHeader = Convert.ToBoolean(GetRegistryHeader());
            nUpLoadDelayMs = Convert.ToInt16(GetRegistryDelay());
            bDebug = Convert.ToBoolean(GetRegistryDebug());
            // Each Convert call parses the string returned by its getter, e.g. "30" becomes 30 and
            // "False" becomes false.
            nPort = Convert.ToUInt16(GetRegistryPort());

            txtIp.Text = sIpAdd;
            chkHeader.Checked = bBinScanHeader;
            numDelay.Value = nUpLoadDelayMs;
            // ListBox throws ArgumentOutOfRangeException for an index past its items, so a stored
            // "7" against four entries lands in the catch and falls back to 0, the first entry.
            try
            {
                lstDevice.SelectedIndex = nDeviceNdx;
            }
            catch
            {
                nDeviceNdx = 0;
                lstDevice.SelectedIndex = nDeviceNdx;
            }
            // Read after the selection is settled so the name matches the final index.
            sDevice = lstDevice.Text;

            chkDebug.Checked = bDebug;
            txtPort.Text = nPort.ToString();

        }

        /// <summary>
        /// OpenSubKey returns null when the key does not exist, so GetValue then throws and the
        /// catch supplies the default. A missing value inside an existing key gets the same default
        /// through GetValue's second argument. A value stored as a non-string type fails the cast
        /// and also ends in the catch. The other getters follow this pattern.
        /// </summary>
        private string GetRegistryIp()
        {
            string sIpAddress = "10.0.0.10";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\ScanTel"))
                    sIpAddress = (string)key.GetValue("IP", "10.0.0.10");
                System.Console.WriteLine("Last IP address was " + sIpAddress);
            }
            catch
            {
                System.Console.WriteLine("Registry for IP address not found");
                sIpAddress = "10.0.0.10";
            }

            return sIpAddress;

        }

        /// <summary>
        /// CreateSubKey opens the key, or creates it if absent; any failure is only logged, so the
        /// caller gets no sign that the write did not happen. The other setters work the same way.
        /// </summary>
        public void SetRegistryIp(string sIp)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("IP", sIp);
            }
            catch
            {
                Console.WriteLine("Error writing IP address to registry");
            }
        }

        private void SetRegistryHeader(string sHeader)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("Header", sHeader);
            }
            catch
            {
                Console.WriteLine("Error writing header to registry");
            }
        }

        private string GetRegistryHeader()
        {
            // The default is spelled like bool.ToString output so Convert.ToBoolean can parse it.
            string sHeader = "False";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\ScanTel"))
                    sHeader = (string)key.GetValue("Header", "False");
                System.Console.WriteLine("Header " + sHeader);
            }
            catch
            {
                System.Console.WriteLine("Registry for header not found");
                sHeader = "False";
            }

            return sHeader;
        }

        private void SetRegistryDeviceNdx(string sDeviceNdx)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("DeviceNdx", sDeviceNdx);
            }
            catch
            {
                Console.WriteLine("Error writing device index to registry");
            }
        }

        private string GetRegistryDeviceNdx()
        {
            string sDeviceNdx = "0";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\ScanTel"))
                    sDeviceNdx = (string)key.GetValue("DeviceNdx", "0");
                System.Console.WriteLine("DeviceNdx " + sDeviceNdx);
            }
            catch
            {
                System.Console.WriteLine("Registry for device index not found");
                sDeviceNdx = "0";
            }

            return sDeviceNdx;
        }

        private void SetRegistryDelay(string sDelay)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("Delay", sDelay);
            }
            catch
            {
                Console.WriteLine("Error writing delay to registry");
            }
        }

        private string GetRegistryDelay()
        {
            // 30 matches the initial value given to numDelay in InitializeComponent.
            string sDelay = "30";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\ScanTel"))
                    sDelay = (string)key.GetValue("Delay", "30");
                System.Console.WriteLine("Delay " + sDelay);
            }
            catch
            {
                System.Console.WriteLine("Registry for delay not found");
                sDelay = "30";
            }

            return sDelay;
        }

        private void SetRegistryPort(string sPort)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("Port", sPort);
            }
            catch
            {
                Console.WriteLine("Error writing port to registry");
            }
        }

        private string GetRegistryPort()
        {
            // 23 matches the initial text of txtPort and the fallback used in btnOk_Click.
            string sPort = "23";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\ScanTel"))
                    sPort = (string)key.GetValue("Port", "23");
                System.Console.WriteLine("Port " + sPort);
            }
            catch
            {
                System.Console.WriteLine("Registry for port not found");
                sPort = "23";
            }

            return sPort;
        }

        private void SetRegistryDebug(string sDebug)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("Debug", sDebug);
            }
            catch
            {
                Console.WriteLine("Error writing debug to registry");
            }
        }

        private string GetRegistryDebug()
        {
            string sDebug = "False";
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\ScanTel"))
                    sDebug = (string)key.GetValue("Debug", "False");
                System.Console.WriteLine("Debug " + sDebug);
            }
            catch
            {
                System.Console.WriteLine("Registry for debug not found");
                sDebug = "False";
            }

            return sDebug;
        }

        /// <summary>
        /// Reloads from the registry on every Shown event, so values written by OK appear the next
        /// time the form is displayed; sIpAdd is not reloaded and keeps whatever the field holds.
        /// </summary>
        private void configShown(object sender, EventArgs e)
        {
            Console.WriteLine("Config shown");
            nDeviceNdx = Convert.ToInt16(GetRegistryDeviceNdx());
            bBinScanHeader = Convert.ToBoolean(GetRegistryHeader());
            nUpLoadDelayMs = Convert.ToInt16(GetRegistryDelay());
            nPort = Convert.ToUInt16(GetRegistryPort());
            bDebug = Convert.ToBoolean(GetRegistryDebug());

            txtIp.Text = sIpAdd;
            chkHeader.Checked = bBinScanHeader;
            numDelay.Value = nUpLoadDelayMs;
            lstDevice.SelectedIndex = nDeviceNdx;
            txtPort.Text = nPort.ToString();
            chkDebug.Checked = bDebug;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            sIpAdd = txtIp.Text;
            bBinScanHeader = chkHeader.Checked;
            // numDelay limits Value to 1 to 1000, which fits in a short.
            nUpLoadDelayMs = System.Convert.ToInt16(numDelay.Value);
            nDeviceNdx = System.Convert.ToInt16(lstDevice.SelectedIndex);
            sDevice = lstDevice.Text;
            bDebug = chkDebug.Checked;
            try
            {
                // Text that is not a whole number, such as "abc", throws FormatException; a number
                // past 65535, such as "70000", throws OverflowException. Both leave 23 in nPort.
                nPort = System.Convert.ToUInt16(txtPort.Text);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                nPort = 23;
            }

            // Values are written as their ToString text, e.g. true becomes "True", which the
            // getters return and Convert.ToBoolean reads back on the next load.
            SetRegistryDeviceNdx(nDeviceNdx.ToString());
            SetRegistryHeader(bBinScanHeader.ToString());
            SetRegistryDelay(nUpLoadDelayMs.ToString());
            SetRegistryPort(nPort.ToString());
            SetRegistryDebug(bDebug.ToString());

            // Runs after the writes, so once the form closes, the fields and the registry agree
            // for these five settings.
            Close();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a call from Dispose() releases the component container; the base class is
            // disposed in every case.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtIp = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkDebug = new System.Windows.Forms.CheckBox();
            this.chkHeader = new System.Windows.Forms.CheckBox();
            this.lstDevice = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.numDelay = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(208, 217);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 31);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtPort);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtIp);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(235, 92);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Transfer Settings";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(116, 49);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(86, 20);
            this.txtPort.TabIndex = 10;
            this.txtPort.Text = "23";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(98, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "UDP Receive Port:";
            // 
            // txtIp
            // 
            this.txtIp.Location = new System.Drawing.Point(79, 19);
            this.txtIp.Name = "txtIp";
            this.txtIp.Size = new System.Drawing.Size(123, 20);
            this.txtIp.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "IP Address:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkDebug);
            this.groupBox2.Controls.Add(this.chkHeader);
            this.groupBox2.Controls.Add(this.lstDevice);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(262, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(198, 199);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Conversion Settings";
            // 
            // chkDebug
            // 
            this.chkDebug.AutoSize = true;
            this.chkDebug.Location = new System.Drawing.Point(15, 160);
            this.chkDebug.Name = "chkDebug";
            this.chkDebug.Size = new System.Drawing.Size(183, 17);
            this.chkDebug.TabIndex = 7;
            this.chkDebug.Text = "Debug Output During Conversion";
            this.chkDebug.UseVisualStyleBackColor = true;
            // 
            // chkHeader
            // 
            this.chkHeader.AutoSize = true;
            this.chkHeader.Location = new System.Drawing.Point(15, 137);
            this.chkHeader.Name = "chkHeader";
            this.chkHeader.Size = new System.Drawing.Size(157, 17);
            this.chkHeader.TabIndex = 6;
            this.chkHeader.Text = "Expect Binary Scan Header";
            this.chkHeader.UseVisualStyleBackColor = true;
            // 
            // lstDevice
            // 
            this.lstDevice.FormattingEnabled = true;
            this.lstDevice.Items.AddRange(new object[] {
            "DSA",
            "DSM/ENCL/RAD",
            "DTS",
            "MPS"});
            this.lstDevice.Location = new System.Drawing.Point(64, 21);
            this.lstDevice.Name = "lstDevice";
            this.lstDevice.Size = new System.Drawing.Size(108, 95);
            this.lstDevice.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Device:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.numDelay);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Location = new System.Drawing.Point(12, 110);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(235, 101);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Upload Settings";
            // 
            // numDelay
            // 
            this.numDelay.Location = new System.Drawing.Point(139, 19);
            this.numDelay.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDelay.Name = "numDelay";
            this.numDelay.Size = new System.Drawing.Size(57, 20);
            this.numDelay.TabIndex = 8;
            this.numDelay.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(127, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Upload Line Delay in MS:";
            // 
            // Config
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(479, 259);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Config";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ScanTel Configuration";
            this.Shown += new System.EventHandler(this.configShown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDelay)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code

    }
}
