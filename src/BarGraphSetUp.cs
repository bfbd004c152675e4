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
        public Color Color1 { get; set; }
        public Color Color2 { get; set; }

        public BarGraphSetUp()
        {
            InitializeComponent();
            Color1 = Color.Blue;
            Color2 = Color.Black;
            btnColor1.BackColor = Color1;
            btnColor2.BackColor = Color2;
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

        private void btnColor1_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = Color1;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                Color1 = colorDialog1.Color;
                btnColor1.BackColor = Color1;
            }
        }

        private void btnColor2_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = Color2;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                Color2 = colorDialog1.Color;
                btnColor2.BackColor = Color2;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
