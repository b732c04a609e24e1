using System;
using System.IO;
using System.Windows.Forms;

namespace EstPolychoric
{
    public partial class MyForm : Form
    {
        public unsafe MyForm()
        {
            InitializeComponent();
        }

        private StreamReader fin;

        private void SeekSlash()
        {
            string input;
            do
            {
                // At end of file ReadLine returns null, and input.Length then throws.
                input = fin.ReadLine();
            } while (input.Length <= 0 || input[0] != '/');
        }

        /// <summary>
        /// Returns the pos-th non-empty token, counting from 0, or "" if there are too few; "a,, b"
        /// with pos 1 gives "b".
        /// </summary>
        private string SeekStr(string str, int pos)
        {
            char[] delimiterChars = { ' ', '\t', ',', '\u8140', '/' };
            string[] words = str.Split(delimiterChars);
            int p=-1;
			int i;
            int s;
            s = words.Length;
            string dum="";

            i = 0;
            while(true)
            {
                if (words[i].Length > 0) p++;
                i++;
                if (p == pos) {
                    dum = words[i - 1]; break;
                }
                if (i >= s) break;
            } 
            return dum;
        }

        /// <summary>
        /// Factor from the acceptance rate: 0.6 gives 2.8 and 0.2 gives 1/4. Between 0.3 and 0.5
        /// the factor is 1 and *ck is unchanged.
        /// </summary>
        private unsafe double scale_sgm(double acpt_r, int *ck)
        {
            double s= 1;
            if (acpt_r > 0.5)
            {
                *ck = *ck+1;
                s = (acpt_r - 0.5) * 9 * 2 + 1;
            }
            else if (acpt_r < 0.3)
            {
                *ck = *ck + 1;
                s = 1 / ((0.3 - acpt_r) * 9 / 0.3 + 1);
            }
            return s;
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
