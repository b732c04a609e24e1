/*
 * Runs a Metropolis-style sampler for a parameter rho in (-1, 1) on pairs of category values. Go
 * asks for an input and an output file. ReadData parses the pairs into an MCMCPolyChoric and
 * derives per-variable thresholds from normal quantiles. Estimate tunes the proposal scale with
 * short runs, performs one long run and writes counts, thresholds, the tuned scale and summary
 * statistics to the output. The sorted draws go into Globals.rho_sorted and Globals.n_rho_sorted,
 * which Distri_r reads while its dialog is open, so they are set before it is shown and freed
 * after it closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MathNet.Numerics.Distributions;
using MyMCMC;
using rnp2to191;

namespace EstPolychoric
{
    public partial class MyForm : Form
    {
        public MyForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared by ReadData and SeekSlash; open only during ReadData.
        /// </summary>
        private StreamReader fin;

        /// <summary>
        /// Consumes lines up to and including the first one that starts with '/', or up to end of
        /// file. Empty lines never match.
        /// </summary>
        private void SeekSlash()
        {
            string input;
            do
            {
                input = fin.ReadLine();
            } while (input != null && (input.Length <= 0 || input[0] != '/'));
        }

        /// <summary>
        /// Returns the pos-th non-empty token, counting from 0, or "" when there are fewer. Split
        /// leaves empty strings between adjacent delimiters, and the counter p skips them: "3, 2"
        /// splits into "3", "", "2", so pos 1 returns "2".
        /// </summary>
        private string SeekStr(string str, int pos)
        {
            char[] delimiterChars = { ' ', '\t', ',', '\u3000', '/' };
            string[] words = str.Split(delimiterChars);
            int p=-1;
			int i;
            int s;
            s = words.Length;
            string word="";

            i = 0;
            while(true)
            {
                if (words[i].Length > 0) p++;
                i++;
                if (p == pos) {
                    word = words[i - 1]; break;
                }
                if (i >= s) break;
            } 
            return word;
        }

        /// <summary>
        /// Factor for the proposal scale from an acceptance rate. Above 0.5 it grows linearly to 10
        /// at rate 1 (0.6 gives 2.8). Below 0.3 it shrinks to 1/10 at rate 0 (0.1 gives 1/7).
        /// Within [0.3, 0.5] it is 1. *ck is raised only when the factor is not 1, which tells the
        /// caller to run again.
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

        private void buttonGo_Click(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            // Cancelling either dialog stops before any file is read or created.
            if (openFileDialog1.ShowDialog() == DialogResult.Cancel) return;
            saveFileDialog1.FileName = "";
            if (saveFileDialog1.ShowDialog() == DialogResult.Cancel) return;
            Estimate(openFileDialog1.FileName, saveFileDialog1.FileName);
        }

        /// <summary>
        /// Reads the data file: a title up to the first line that starts with '/', then one record
        /// "X Y" a line, categories counted from 1, up to the next '/' line or the end of the file.
        /// Fills N, X, Y, Kx, Ky, the table Nkh and the thresholds Cx and Cy; null if there is no record.
        /// </summary>
        internal unsafe MCMCPolyChoric ReadData(string fname)
        {
            List<int> lx = new List<int>();
            List<int> ly = new List<int>();
            string input, sx;
            fin = new StreamReader(fname);
            SeekSlash();
            while ((input = fin.ReadLine()) != null && (input.Length <= 0 || input[0] != '/'))
            {
                // A line with no first token, such as a blank line, is skipped. int.Parse throws
                // on any token that is not an integer, including a missing second value.
                sx = SeekStr(input, 0);
                if (sx.Length <= 0) continue;
                lx.Add(int.Parse(sx));
                ly.Add(int.Parse(SeekStr(input, 1)));
            }
            fin.Close();
            if (lx.Count == 0) return null;
            MCMCPolyChoric mc = new MCMCPolyChoric();
            int i, k;
            mc.N = lx.Count;
            // Category counts come from the largest value seen. Values must be at least 1 because
            // Nkh is indexed by value minus one.
            mc.Kx = lx.Max();
            mc.Ky = ly.Max();
            mc.X = (int*)Globals.malloc(mc.N * sizeof(int));
            mc.Y = (int*)Globals.malloc(mc.N * sizeof(int));
            // Kx by Ky table of pair counts. Each row is allocated separately and zeroed, and
            // ClearMe frees them row by row.
            mc.Nkh = (int**)Globals.malloc(mc.Kx * sizeof(int*));
            for (k = 0; k < mc.Kx; k++)
            {
                mc.Nkh[k] = (int*)Globals.malloc(mc.Ky * sizeof(int));
                for (i = 0; i < mc.Ky; i++) mc.Nkh[k][i] = 0;
            }
            for (i = 0; i < mc.N; i++)
            {
                mc.X[i] = lx[i];
                mc.Y[i] = ly[i];
                mc.Nkh[lx[i] - 1][ly[i] - 1]++;
            }
            mc.Cx = Thresholds(mc.X, mc.N, mc.Kx);
            mc.Cy = Thresholds(mc.Y, mc.N, mc.Ky);
            return mc;
        }

        /// <summary>
        /// K + 1 thresholds: -inf, the normal quantiles of the cumulative proportions of the
        /// categories 1..K-1, +inf.
        /// </summary>
        private unsafe double* Thresholds(int* V, int n, int K)
        {
            double* C = (double*)Globals.malloc((K + 1) * sizeof(double));
            int i, k, cnt;
            C[0] = double.NegativeInfinity;
            C[K] = double.PositiveInfinity;
            for (k = 1; k < K; k++)
            {
                cnt = 0;
                for (i = 0; i < n; i++) if (V[i] <= k) cnt++;
                // C[k] is the standard normal quantile of the share of values at or below k, e.g.
                // 3 of 10 values ≤ 1 give C[1] = InvCDF(0.3) ≈ -0.524.
                C[k] = Normal.InvCDF(0, 1, cnt / (double)n);
            }
            return C;
        }

        /// <summary>
        /// The estimate: tunes sgm_rho, runs the main chain, writes the results to outName and
        /// shows rho's posterior in Distri_r.
        /// </summary>
        internal unsafe void Estimate(string inName, string outName)
        {
            const int NMain = 10000;
            int k, h, ck, run;
            string str;
            // Disposing mc frees every native buffer it holds, including rn and rho allocated
            // below.
            using (MCMCPolyChoric mc = ReadData(inName))
            {
                if (mc == null)
                {
                    MessageBox.Show(inName + " has no records.");
                    return;
                }
                StreamWriter fout = new StreamWriter(outName);
                fout.WriteLine("Data file = " + inName);
                fout.WriteLine("N = " + mc.N + ", Kx = " + mc.Kx + ", Ky = " + mc.Ky);
                for (k = 0; k < mc.Kx; k++)
                {
                    str = "";
                    for (h = 0; h < mc.Ky; h++) str += " " + mc.Nkh[k][h];
                    fout.WriteLine(str);
                }
                str = "Cx =";
                for (k = 1; k < mc.Kx; k++) str += " " + mc.Cx[k];
                fout.WriteLine(str);
                str = "Cy =";
                for (h = 1; h < mc.Ky; h++) str += " " + mc.Cy[h];
                fout.WriteLine(str);

                mc.rn = (RNP2to191*)Globals.malloc(sizeof(RNP2to191));
                mc.rn->Init();
                // rho has NMain + 1 slots and also serves the shorter tuning runs, since do_mcmc
                // writes entries 0 to NSimu.
                mc.rho = (double*)Globals.malloc((NMain + 1) * sizeof(double));
                mc.rho[0] = 0;
                mc.sgm_rho = 0.1;
                // Tuning runs of 1000 steps, each from where the last one ended, until the
                // acceptance rate is within [0.3, 0.5], at most 20 runs.
                mc.NSimu = 1000;
                run = 0;
                do
                {
                    mc.hstr = "Tuning " + (run + 1);
                    mc.cnt_rho = 0;
                    mc.do_mcmc();
                    // The last draw of a run becomes the start of the next, so the main run begins
                    // where tuning ended.
                    mc.rho[0] = mc.rho[mc.NSimu];
                    ck = 0;
                    // The factor from the final tuning run still applies to sgm_rho, so the main
                    // run uses the last adjusted scale.
                    mc.sgm_rho *= scale_sgm(mc.cnt_rho / (double)mc.NSimu, &ck);
                } while (ck > 0 && ++run < 20);
                mc.hstr = "Main";
                mc.cnt_rho = 0;
                mc.NSimu = NMain;
                mc.do_mcmc();
                fout.WriteLine("sgm_rho = " + mc.sgm_rho);
                fout.WriteLine("Acceptance rate = " + mc.cnt_rho / (double)mc.NSimu);

                // All NSimu + 1 values, start included, are sorted in a managed copy and then
                // copied into native memory for Distri_r. The median is entry n/2, which is 5000
                // for 10001 values.
                Globals.n_rho_sorted = mc.NSimu + 1;
                double[] sorted = new double[Globals.n_rho_sorted];
                Marshal.Copy((IntPtr)mc.rho, sorted, 0, Globals.n_rho_sorted);
                Array.Sort(sorted);
                Globals.rho_sorted = (double*)Globals.malloc(Globals.n_rho_sorted * sizeof(double));
                Marshal.Copy(sorted, 0, (IntPtr)Globals.rho_sorted, Globals.n_rho_sorted);
                fout.WriteLine("Rho_Mean = " + sorted.Average());
                fout.WriteLine("Rho_Median = " + sorted[Globals.n_rho_sorted / 2]);

                using (Distri_r dr = new Distri_r())
                {
                    // SetFout must come before ShowDialog because Distri_r writes to fout while
                    // loading. fout is closed only after the dialog returns.
                    dr.SetFout(fout);
                    dr.ShowDialog();
                }
                fout.Close();
                Globals.delete_array(Globals.rho_sorted);
                Globals.rho_sorted = null;
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
