using System;
using System.Windows.Forms;

namespace EstPolychoric
{
    static class Program
    {
        /// <summary>
        /// The start: runs MyForm, the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MyForm());
        }
    }
}
