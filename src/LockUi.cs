/*
 * Runs a small PIN dialog that toggles a lock state. While unlocked, it stores a PIN of 1 to 9999
 * and sets IsLocked; while locked, the same PIN must be entered to clear it. The button and the
 * Enter key in the PIN box both route to btnLock_Click, which parses the text and picks Lock or
 * Unlock from IsLocked. Every close invokes main's HandleLockUi.
 */
using System;
using System.Windows.Forms;

namespace Zenvato {
    /// <summary>
    /// Lock UI
    /// </summary>
    public class LockUi : Form {
        private int pin;
        public bool IsLocked { get; set; }
        private main hMain;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnLock;
        private System.Windows.Forms.TextBox txtPin;
        private System.Windows.Forms.Label lblPin;

        public LockUi(main main) {
            this.InitializeComponent();
            this.IsLocked = false;
            hMain = main;
        }

        private void CopyControlToDef() {
        }

        private void SetControl() {
        }

        /// <summary>
        /// Range check: 0 and 10000 are refused, while 1 to 9999 are accepted whatever their digit
        /// count.
        /// </summary>
        private void Lock(int localPin) {
            if ((localPin <= 0) || (localPin > 9999)) {
                MessageBox.Show("PIN must be 4-digits, non-zero");
                this.txtPin.Text = "";
                return;
            }

            this.pin = localPin;
            Console.WriteLine("Locking UI");
            this.btnLock.Text = "Unlock";
            this.txtPin.Text = "";
            this.IsLocked = true;
            this.Close();
        }

        /// <summary>
        /// Compares with the PIN kept by the last Lock; a mismatch leaves IsLocked true and the
        /// form open.
        /// </summary>
        private void Unlock(int localPin) {
            if (localPin == this.pin) {
                Console.WriteLine("Unlocking UI");
                this.btnLock.Text = "Lock";
                this.IsLocked = false;
                this.Close();
            }
            else {
                MessageBox.Show("invalid PIN");
                this.txtPin.Text = "";
            }
        }

        private void btnLock_Click(object sender, EventArgs e) {
            int localPin;
            try {
                // ToUInt16 throws for empty, non-numeric, negative or over-65535 text; the message
                // shows the exception and the box is cleared.
                localPin = Convert.ToUInt16(this.txtPin.Text);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.ToString());
                this.txtPin.Clear();
                return;
            }

            if (this.IsLocked) {
                this.Unlock(localPin);
            }
            else {
                this.Lock(localPin);
            }
        }

        private void LockUi_FormClosing(object sender, FormClosingEventArgs e) {
            // Fires for every close, including the window's close box, so main is told even when
            // the lock state did not change.
            this.Invoke(new EventHandler(this.hMain.HandleLockUi));
        }

        private void lockUi_FormActivated(object sender, EventArgs e) {
            this.txtPin.Focus();
        }

        private void lockUi_KeyPress(object sender, KeyPressEventArgs e) {
            // 13 is the carriage return the Enter key produces.
            if (e.KeyChar == (char)13) {
                this.btnLock_Click(this, e);
            }
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.btnLock = new System.Windows.Forms.Button();
            this.txtPin = new System.Windows.Forms.TextBox();
            this.lblPin = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnLock
            // 
            this.btnLock.Location = new System.Drawing.Point(209, 41);
            this.btnLock.Name = "btnLock";
            this.btnLock.Size = new System.Drawing.Size(75, 23);
            this.btnLock.TabIndex = 0;
            this.btnLock.Text = "Lock";
            this.btnLock.UseVisualStyleBackColor = true;
            this.btnLock.Click += new System.EventHandler(this.btnLock_Click);
            // 
            // txtPin
            // 
            this.txtPin.Location = new System.Drawing.Point(89, 43);
            this.txtPin.Name = "txtPin";
            this.txtPin.Size = new System.Drawing.Size(100, 20);
            this.txtPin.TabIndex = 1;
            this.txtPin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lockUi_KeyPress);
            // 
            // lblPin
            // 
            this.lblPin.AutoSize = true;
            this.lblPin.Location = new System.Drawing.Point(44, 46);
            this.lblPin.Name = "lblPin";
            this.lblPin.Size = new System.Drawing.Size(25, 13);
            this.lblPin.TabIndex = 2;
            this.lblPin.Text = "PIN";
            // 
            // LockUi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 104);
            this.Controls.Add(this.lblPin);
            this.Controls.Add(this.txtPin);
            this.Controls.Add(this.btnLock);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LockUi";
            this.Text = "LockUi";
            this.Activated += new System.EventHandler(this.lockUi_FormActivated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LockUi_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
