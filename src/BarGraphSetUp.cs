using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvato
{
    /// <summary>
    /// Bar graph set-up: how many channels are shown at once, the file playback interval and the
    /// colours of even and odd rows. The values live in this instance only.
    /// </summary>
    public partial class BarGraphSetUp : Form
    {
        // The colours are those the two buttons show.
        public Color Color1 { get { return btnColor1.BackColor; } }
        public Color Color2 { get { return btnColor2.BackColor; } }

        public BarGraphSetUp()
        {
            InitializeComponent();
        }

        public int getChan()
        {
            return (int)numChan.Value;
        }

        /// <summary>
        /// Playback interval in ms for one line of a file.
        /// </summary>
        public int getDwell()
        {
            return (int)numDwell.Value;
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            colorDialog1.Color = btn.BackColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                btn.BackColor = colorDialog1.Color;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
