/*
 * Holds the data and chain state for a Metropolis-style accept/reject sampler of rho and runs it
 * in do_mcmc, showing progress in a DispMessage window. Its buffers are native memory from
 * Globals.malloc. Callers set X, Y, Nkh, Cx, Cy, rn, rho, NSimu, sgm_rho and hstr before do_mcmc,
 * and Dispose frees each buffer still set through ClearMe.
 */
using System;
using System.Windows.Forms;
using EstPolychoric;

namespace MyMCMC
{
    internal partial class MCMCPolyChoric : IDisposable
    {
        public string hstr;
        public unsafe rnp2to191.RNP2to191* rn;
        public int Kx;
        public int Ky;
        public unsafe double* Cx;
        public unsafe double* Cy;
        public unsafe int* X;
        public unsafe int* Y;
        /// <summary>
        /// Must hold NSimu + 1 entries: do_mcmc reads rho[0] as the start and writes rho[1] to
        /// rho[NSimu].
        /// </summary>
        public unsafe double* rho;
        public unsafe int** Nkh;
        public int N;
        public int NSimu;
        public double sgm_rho;
        /// <summary>
        /// do_mcmc only adds to this count, so the caller resets it before each run.
        /// </summary>
        public int cnt_rho;

        public MCMCPolyChoric()
        {
        }

        public unsafe void do_mcmc()
        {
            using (DispMessage disp = new DispMessage())
            {
                disp.Show();
                // SetMsg comes after Show because the window's Load handler clears the prefix.
                disp.SetMsg(hstr);
                disp.ShowMessage("do_mcmc started.");
                double cand_r, acpt_p, cur_pai_r, cand_pai_r, log_ratio;
                int i;
                for (i = 0; i < NSimu; i++)
                {
                    if (i % 200 == 0)
                    {
                        disp.ShowMessage("\n" + i + "/" + NSimu);
                        Application.DoEvents();
                    }
                    cand_r = Globals.RNMAN2MY(rn, rho[i], sgm_rho);
                    if (-1 < cand_r && cand_r < 1)
                    {
                        cand_pai_r = LProbAll(cand_r);
                        cur_pai_r = LProbAll(rho[i]);
                        // log_ratio is the log of the probability ratio. Exp overflows to infinity
                        // just above 709, so the cap keeps acpt_p finite.
                        log_ratio = cand_pai_r - cur_pai_r;
                        if (log_ratio < 709)
                        {
                            acpt_p = Math.Exp(log_ratio);
                        }
                        else
                        {
                            acpt_p = Math.Exp(709);
                        }
                    }
                    else
                    {
                        // Candidates outside (-1, 1) are never passed to LProbAll; with acpt_p =
                        // -1 they are taken only if the draw falls below -1.
                        acpt_p = -1;
                    }
                    if (Globals.DoRndUni(rn) < acpt_p)
                    {
                        rho[i + 1] = cand_r;
                        cnt_rho++;
                    }
                    else
                    {
                        // On rejection the chain repeats its current value, so every step fills
                        // exactly one slot.
                        rho[i + 1] = rho[i];
                    }
                }
                disp.Close();
            }
        }

        public unsafe void ClearMe()
        {
            if (rn != null) Globals.delete(rn);
            if (Nkh != null)
            {
                int ih;
                // Rows are freed using Kx, so Kx must still equal the number of rows allocated.
                for (ih = 0; ih < Kx; ih++) Globals.delete_array(Nkh[ih]);
                Globals.delete_array(Nkh);
            }
            if (X != null) Globals.delete_array(X);
            if (Y != null) Globals.delete_array(Y);
            if (rho != null) Globals.delete_array(rho);
            if (Cx != null) Globals.delete_array(Cx);
            if (Cy != null) Globals.delete_array(Cy);
        }

        protected virtual void Dispose(bool disposing)
        {
            ClearMe();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
