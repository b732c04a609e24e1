using System;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.Integration;

namespace MyMCMC
{
    internal partial class MCMCPolyChoric
    {
        /// <summary>
        /// Log-likelihood of the table Nkh at correlation r: the sum of Nkh[k][h] times the log of
        /// the probability of the rectangle (Cx[k], Cx[k+1]] x (Cy[h], Cy[h+1]]. The prior of rho
        /// is flat on (-1, 1), so this is the log posterior up to a constant.
        /// </summary>
        public unsafe double LProbAll(double r)
        {
            // Phi2 once per pair of thresholds, Cx and Cy with Kx + 1 and Ky + 1 entries.
            double[,] F = new double[Kx + 1, Ky + 1];
            int k, h;
            for (k = 0; k <= Kx; k++)
            {
                for (h = 0; h <= Ky; h++) F[k, h] = Phi2(Cx[k], Cy[h], r);
            }
            double lp = 0;
            for (k = 0; k < Kx; k++)
            {
                for (h = 0; h < Ky; h++)
                {
                    // Empty cells add nothing; a rectangle rounded below 0 counts as 0.
                    if (Nkh[k][h] > 0)
                    {
                        lp += Nkh[k][h] * Math.Log(Math.Max(F[k + 1, h + 1] - F[k, h + 1] - F[k + 1, h] + F[k, h], 0));
                    }
                }
            }
            return lp;
        }

        private static double Phi(double x) { return Normal.CDF(0, 1, x); }

        /// <summary>
        /// Standard bivariate normal CDF P(X &lt;= a, Y &lt;= b) at correlation r, by Genz's method
        /// with 20 Gauss-Legendre points; right at infinite bounds.
        /// </summary>
        public static double Phi2(double a, double b, double r)
        {
            if (double.IsNegativeInfinity(a) || double.IsNegativeInfinity(b)) return 0;
            if (double.IsPositiveInfinity(a)) return Phi(b);
            if (double.IsPositiveInfinity(b)) return Phi(a);
            if (Math.Abs(r) < 0.925)
            {
                // Phi(a) Phi(b) plus the integral over t from 0 to asin(r) of
                // exp(-(a^2 + b^2 - 2ab sin t) / (2 cos^2 t)) / 2pi.
                double hs = (a * a + b * b) / 2, ab = a * b;
                return Phi(a) * Phi(b) + GaussLegendreRule.Integrate(t =>
                {
                    double sn = Math.Sin(t);
                    return Math.Exp((sn * ab - hs) / (1 - sn * sn));
                }, 0, Math.Asin(r), 20) / (2 * Math.PI);
            }
            // |r| near 1: P(X > h, Y > k) with h = -a, k = -b, the singular part taken out in
            // closed form and the rest integrated over (0, sqrt(1 - r^2)).
            double hh = -a, kk = -b;
            if (r < 0) kk = -kk;
            double hk = hh * kk, bvn = 0;
            if (Math.Abs(r) < 1)
            {
                double As = (1 - r) * (1 + r), A = Math.Sqrt(As), bs = (hh - kk) * (hh - kk);
                double c = (4 - hk) / 8, d = (12 - hk) / 16, asr = -(bs / As + hk) / 2;
                if (asr > -100) bvn = A * Math.Exp(asr) * (1 - c * (bs - As) * (1 - d * bs / 5) / 3 + c * d * As * As / 5);
                if (hk > -100)
                {
                    double B = Math.Sqrt(bs);
                    bvn -= Math.Exp(-hk / 2) * Math.Sqrt(2 * Math.PI) * Phi(-B / A) * B * (1 - c * bs * (1 - d * bs / 5) / 3);
                }
                bvn += GaussLegendreRule.Integrate(x =>
                {
                    double xs = x * x, rs = Math.Sqrt(1 - xs);
                    return Math.Exp(-(bs / xs + hk) / 2)
                        * (Math.Exp(-hk * xs / (2 * (1 + rs) * (1 + rs))) / rs - (1 + c * xs * (1 + d * xs)));
                }, 0, A, 20);
                bvn = -bvn / (2 * Math.PI);
            }
            if (r > 0) bvn += Phi(-Math.Max(hh, kk));
            else if (hh >= kk) bvn = -bvn;
            else bvn = (hh < 0 ? Phi(kk) - Phi(hh) : Phi(-hh) - Phi(-kk)) - bvn;
            return Math.Max(0, Math.Min(1, bvn));
        }
    }
}
