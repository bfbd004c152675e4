/*
 * Checks that the configuration dialog, the font and colour menus and the PIN lock are applied and
 * kept. Each test queues answers for the modal forms with Modal.Answer and clicks the menu handler
 * through App. It then reads main's fields, the status bar panels, or a second App or Config built
 * afterward to see what was saved.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Zenvato.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ConfigurationIsSavedShownAgainAndInTheStatusBar()
        {
            using (App app = new App())
            {
                Modal.Answer(f =>
                {
                    Priv.Get<TextBox>(f, "txtIp").Text = "127.0.0.9";
                    Priv.Get<ListBox>(f, "lstDevice").SelectedIndex = 1;
                    Priv.Get<CheckBox>(f, "chkHeader").Checked = true;
                    Priv.Get<NumericUpDown>(f, "numDelay").Value = 45;
                    // 70000 is above the highest TCP port, 65535, and the saved configuration ends
                    // up with 23 instead.
                    Priv.Get<TextBox>(f, "txtPort").Text = "70000";
                    Priv.Get<CheckBox>(f, "chkDebug").Checked = true;
                    Priv.Get<Button>(f, "btnOk").PerformClick();
                });
                app.Click("configurationToolStripMenuItem_Click");
                Config c = app.Main.config;
                // List index 1 is DSM/ENCL/RAD, and status panel 2 adds " w/Header" when the
                // header box is checked.
                Assert.Equal(Tuple.Create("DSM/ENCL/RAD", true, (short)45, 23u, true), Tuple.Create(c.sDevice, c.bBinScanHeader, c.nUpLoadDelayMs, c.nPort, c.bDebug));
                Assert.Equal("Device: DSM/ENCL/RAD w/Header", app.Status(2));
                Assert.Equal("IP Address: 127.0.0.9", app.Status(4));

                object shown = null;
                Modal.Answer(f =>
                {
                    // The dialog opened again shows the saved values, with the port as "23".
                    shown = Tuple.Create(Priv.Get<ListBox>(f, "lstDevice").SelectedIndex, Priv.Get<CheckBox>(f, "chkHeader").Checked,
                        Priv.Get<NumericUpDown>(f, "numDelay").Value, Priv.Get<TextBox>(f, "txtPort").Text, Priv.Get<CheckBox>(f, "chkDebug").Checked);
                    Priv.Get<ListBox>(f, "lstDevice").SelectedIndex = 3;
                    Priv.Get<TextBox>(f, "txtPort").Text = "4000";
                    Priv.Get<Button>(f, "btnOk").PerformClick();
                });
                app.Click("configurationToolStripMenuItem_Click");
                Assert.Equal(Tuple.Create(1, true, 45m, "23", true), shown);
                // With MPS chosen the " w/Header" suffix is gone, although the header box was left
                // checked.
                Assert.Equal("Device: MPS", app.Status(2));
                Assert.True(Priv.Get<ToolStripMenuItem>(app.Main, "toolStripMenuItem5").Available);
                // A fresh Config reads back the 4000 saved by the second OK.
                Assert.Equal(4000u, new Config().nPort);
            }
        }

        [Fact]
        public void FontSizeAndColoursChosenAreAppliedAtTheNextStart()
        {
            using (App app = new App())
            {
                ColorDialog colours = Priv.Get<ColorDialog>(app.Main, "colorDialog1");
                app.Click("largeToolStripMenuItem_Click");
                // Choosing medium after large leaves medium checked, and the next start uses
                // 12-point text.
                app.Click("mediumToolStripMenuItem_Click");
                colours.Color = Color.Red;
                // Color is set before OK is pressed, so that colour is the one applied: red goes
                // to the background here and yellow to the text below.
                Modal.Answer(Modal.Press("OK"));
                app.Click("colorToolStripMenuItem_Click");
                colours.Color = Color.Yellow;
                Modal.Answer(Modal.Press("OK"));
                app.Click("fontColorToolStripMenuItem_Click");
            }
            // A second App, started after the first is disposed, shows the saved font size and
            // colours.
            using (App next = new App())
            {
                Assert.Equal(12f, next.Screen.Font.Size);
                Assert.True(Priv.Get<ToolStripMenuItem>(next.Main, "mediumToolStripMenuItem").Checked);
                Assert.Equal(Color.Red.ToArgb(), next.Screen.BackColor.ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), next.Screen.ForeColor.ToArgb());
            }
        }

        /// <summary>
        /// Enters a PIN in the PIN form and presses its lock button.
        /// </summary>
        static void Pin(Form lockUi, string pin)
        {
            Priv.Get<TextBox>(lockUi, "txtPin").Text = pin;
            Priv.Get<Button>(lockUi, "btnLock").PerformClick();
        }

        [Fact]
        public void PinLocksEveryControlButTheButtonAndOnlyThatPinUnlocks()
        {
            using (App app = new App())
            {
                Button button = Priv.Get<Button>(app.Main, "btnLockUi");
                Func<bool> othersEnabled = () => app.Main.Controls.Cast<Control>().Where(c => c != button).All(c => c.Enabled);

                // Both 0 and 10000 are refused, and the form is then closed with nothing locked.
                // The two Modal.Close answers serve the forms that appear after it.
                Modal.Answer(f => { Pin(f, "0"); Pin(f, "10000"); f.Close(); }, Modal.Close, Modal.Close);
                button.PerformClick();
                Assert.True(othersEnabled());
                Assert.Equal("Lock UI", button.Text);

                Modal.Answer(f => Pin(f, "1234"));
                button.PerformClick();
                Assert.Equal("UI Locked", button.Text);
                // Locking disables every other control on main but leaves the lock button usable.
                Assert.True(app.Main.Controls.Cast<Control>().Where(c => c != button).All(c => !c.Enabled));
                Assert.True(button.Enabled);

                Modal.Answer(Modal.Close);
                app.Main.Close();
                // While locked, trying to close main brings up one prompt, and the form stays
                // visible.
                Assert.True(app.Main.Visible);

                // A different PIN leaves the UI locked.
                Modal.Answer(f => { Pin(f, "4321"); f.Close(); }, Modal.Close);
                button.PerformClick();
                Assert.Equal("UI Locked", button.Text);

                Modal.Answer(f => Pin(f, "1234"));
                button.PerformClick();
                // Only the PIN that locked the UI unlocks it and enables the other controls again.
                Assert.Equal("Lock UI", button.Text);
                Assert.True(othersEnabled());
            }
        }
    }
}
