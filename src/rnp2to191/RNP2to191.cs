namespace rnp2to191
{
    /// <summary>
    /// L'Ecuyer's combined multiple recursive generator MRG32k3a, of period about 2^191: two
    /// order-3 recurrences modulo m1 = 2^32 - 209 and m2 = 2^32 - 22853. The struct lives in
    /// memory from Globals.malloc, so Init must set its state before the first draw.
    /// </summary>
    public struct RNP2to191
    {
        private const double m1 = 4294967087.0;
        private const double m2 = 4294944443.0;
        private const double norm = 1.0 / (m1 + 1);
        private const double a12 = 1403580.0;
        private const double a13n = 810728.0;
        private const double a21 = 527612.0;
        private const double a23n = 1370589.0;

        public double s10, s11, s12, s20, s21, s22;

        /// <summary>
        /// The fixed start, all six words 12345, so that one data file gives the same result at
        /// every run.
        /// </summary>
        public void Init()
        {
            s10 = s11 = s12 = s20 = s21 = s22 = 12345.0;
        }

        /// <summary>
        /// A uniform draw strictly inside (0, 1).
        /// </summary>
        public double Uniform()
        {
            double p1, p2;
            p1 = a12 * s11 - a13n * s10;
            p1 -= (long)(p1 / m1) * m1;
            if (p1 < 0) p1 += m1;
            s10 = s11; s11 = s12; s12 = p1;
            p2 = a21 * s22 - a23n * s20;
            p2 -= (long)(p2 / m2) * m2;
            if (p2 < 0) p2 += m2;
            s20 = s21; s21 = s22; s22 = p2;
            if (p1 <= p2) return (p1 - p2 + m1) * norm;
            return (p1 - p2) * norm;
        }
    }
}
