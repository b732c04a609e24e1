/*
 * Progress window for long loops: SetMsg sets a prefix, and ShowMessage shows the prefix plus the
 * given text, repaints and pumps pending events.
 */
using System;
using System.Windows.Forms;

namespace EstPolychoric
{
    public partial class DispMessage : Form
    {
        public string msg;

        public DispMessage()
        {
            InitializeComponent();
        }

        private void DispMessage_Load(object sender, EventArgs e)
        {
            // Load runs on the first Show and clears the prefix, so SetMsg must come after Show.
            msg = "";
        }

        public void SetMsg(string str)
        {
            msg = str + ": ";
        }
        public void ShowMessage(string s)
        {
            label1.Text = msg + s;
            Update();
            Application.DoEvents();
        }
    }
}
