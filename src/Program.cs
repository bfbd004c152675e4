using System;
using System.Windows.Forms;

namespace Zenvato
{
    public static class Program
    {
        /// <summary>
        /// A file given as the first argument is converted by main's constructor, which then exits.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new main(args.Length > 0 ? args[0] : ""));
        }
    }
}
