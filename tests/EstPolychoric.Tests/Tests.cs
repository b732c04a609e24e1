/*
 * Tests the estimator end to end. A 3 by 4 table is written as one "X Y" record per observation,
 * after a title line and a "/" line, and read back through MyForm.ReadData; its thresholds and
 * LProbAll are then checked. The generator and Phi2 are tested alone against fixed values.
 * Estimate runs the whole estimate while a timer waits for the posterior window, hands it to the
 * test and closes it, and the summary lines of the output file are then parsed with Value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyMCMC;
using rnp2to191;
using Xunit;

// The forms and Globals.rho_sorted are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EstPolychoric.Tests
{
    public class Tests
    {
        // An example table: X rows 1..3, Y columns 1..4, N = 150.
        static readonly int[,] table = { { 7, 19, 4, 1 }, { 6, 21, 29, 8 }, { 2, 11, 21, 21 } };

        static string TableFile()
        {
            // ReadData takes every line before the one starting with "/" as title. The loops write
            // 150 records with 1-based codes.
            List<string> lines = new List<string> { "Example table", "/" };
            for (int k = 0; k < 3; k++)
                for (int h = 0; h < 4; h++)
                    for (int n = 0; n < table[k, h]; n++) lines.Add((k + 1) + " " + (h + 1));
            // Each call creates a new temporary file, which is left on disk.
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public unsafe void GeneratorGivesTheKnownFirstDrawsAndNormalDraws()
        {
            // malloc gives memory with no set contents, so Init must run before the first draw.
            RNP2to191* rn = (RNP2to191*)Globals.malloc(sizeof(RNP2to191));
            rn->Init();
            Assert.Equal(0.127011122046577, Globals.DoRndUni(rn), 12);
            Assert.Equal(0.318527565396795, Globals.DoRndUni(rn), 12);
            Assert.Equal(0.309186015583270, Globals.DoRndUni(rn), 12);
            double[] d = new double[100000];
            for (int i = 0; i < d.Length; i++) d[i] = Globals.RNMAN2MY(rn, 0.5, 0.1);
            double mean = d.Average();
            // Assert.Equal with precision 2 rounds both values to two decimals before comparing
            // them.
            Assert.Equal(0.5, mean, 2);
            // Divides by n, not n - 1, which makes no difference at two decimals for 100000 draws.
            Assert.Equal(0.1, Math.Sqrt(d.Select(x => (x - mean) * (x - mean)).Average()), 2);
            Globals.delete(rn);
        }

        [Fact]
        public void Phi2MatchesReferenceValues()
        {
            // At a = b = 0 the value is 1/4 + asin(r)/(2 pi). With r = 0.5, asin is pi/6, so 1/4 +
            // 1/12 = 1/3.
            Assert.Equal(1.0 / 3, MCMCPolyChoric.Phi2(0, 0, 0.5), 10);
            Assert.Equal(0.187048933981, MCMCPolyChoric.Phi2(1, -0.5, -0.7), 10);
            Assert.Equal(0.616796071306, MCMCPolyChoric.Phi2(0.3, 1.2, 0.9), 10);
            // |r| >= 0.925, each way of ending, and infinite bounds.
            Assert.Equal(0.418396395955, MCMCPolyChoric.Phi2(-0.2, 0.1, 0.98), 10);
            // This case takes the |r| >= 0.925 branch. With r < 0, hh = -1 and kk is flipped to
            // -0.5, so hh < kk and the last ending applies.
            Assert.Equal(0.150444127016, MCMCPolyChoric.Phi2(1, -0.5, -0.97), 10);
            // Here hh = kk = 0, so hh >= kk and the ending bvn = -bvn applies.
            Assert.Equal(0.25 + Math.Asin(-0.95) / (2 * Math.PI), MCMCPolyChoric.Phi2(0, 0, -0.95), 10);
            // A positive infinite a returns Phi(b), here Phi(1).
            Assert.Equal(0.841344746069, MCMCPolyChoric.Phi2(double.PositiveInfinity, 1, 0.3), 10);
            Assert.Equal(0, MCMCPolyChoric.Phi2(1, double.NegativeInfinity, 0.3));
        }

        [Fact]
        public unsafe void LProbAllOnTheTableFromTheDataFile()
        {
            using (MyForm form = new MyForm())
            using (MCMCPolyChoric mc = form.ReadData(TableFile()))
            {
                // The row totals are 31, 64 and 55. -0.818 is the normal quantile of 31/150. Cy[3]
                // = 0.8416 is the quantile of the first three column totals, 120/150 = 0.8.
                Assert.Equal(-0.81804178, mc.Cx[1], 7);
                Assert.Equal(0.84162123, mc.Cy[3], 7);
                Assert.Equal(-351.5802221, mc.LProbAll(0), 6);
                // The log-likelihood at 0.5 is higher than at 0 or -0.3, as the table leans to
                // positive correlation.
                Assert.Equal(-334.5176536, mc.LProbAll(0.5), 6);
                Assert.Equal(-374.7879977, mc.LProbAll(-0.3), 6);
            }
        }

        [Fact]
        public unsafe void ReadDataSkipsTitleAndBlankLinesAndEndsAtSlashOrEndOfFile()
        {
            string path = Path.GetTempFileName();
            // "title 9 9" and the blank lines give no record. "/ data" ends the title, and commas
            // and tabs work as separators. The later "/" stops reading, so "4 4" is not counted.
            File.WriteAllLines(path, new[] { "title 9 9", "", "/ data", "1 2", "", "2\t1", "2,, 3", "/", "4 4" });
            using (MyForm form = new MyForm())
            {
                using (MCMCPolyChoric mc = form.ReadData(path))
                {
                    Assert.Equal(3, mc.N);
                    Assert.Equal(2, mc.Kx);
                    Assert.Equal(3, mc.Ky);
                    // Codes are 1-based and Nkh is 0-based, so the record "1 2" lands in
                    // Nkh[0][1].
                    Assert.Equal(1, mc.Nkh[0][1]);
                    Assert.Equal(1, mc.Nkh[1][0]);
                    Assert.Equal(1, mc.Nkh[1][2]);
                }
                File.WriteAllLines(path, new[] { "/", "1 1", "2 2" });
                using (MCMCPolyChoric mc = form.ReadData(path))
                {
                    Assert.Equal(2, mc.N);
                }
                // No '/' line: all is title, and there is no record.
                File.WriteAllLines(path, new[] { "title", "1 1" });
                // Without a "/" line there is no record, and ReadData returns null.
                Assert.Null(form.ReadData(path));
            }
        }

        /// <summary>
        /// Runs the estimate as Go does after its dialogs; onShown acts on the posterior window,
        /// which a timer then closes.
        /// </summary>
        static string[] Estimate(Action<Distri_r> onShown)
        {
            string outName = Path.GetTempFileName();
            using (MyForm form = new MyForm())
            using (Timer timer = new Timer { Interval = 500 })
            {
                timer.Tick += (s, e) =>
                {
                    Distri_r dr = Application.OpenForms.OfType<Distri_r>().FirstOrDefault();
                    if (dr == null) return;
                    // The timer is stopped before the window is handled, so the handler acts only
                    // once.
                    timer.Stop();
                    onShown(dr);
                    dr.Close();
                };
                timer.Start();
                form.Estimate(TableFile(), outName);
            }
            return File.ReadAllLines(outName);
        }

        static double Value(string[] log, string name)
        {
            // Throws if no line starts with "name = ".
            return double.Parse(log.First(l => l.StartsWith(name + " = ")).Substring(name.Length + 3));
        }

        [Fact]
        public unsafe void EstimateWritesThePosteriorOfTheTable()
        {
            double lower = 0, upper = 0;
            string[] log = Estimate(dr =>
            {
                // These are the 2.5% and 97.5% positions in the sorted sample; for 40000 values
                // they are indices 1000 and 39000.
                lower = Globals.rho_sorted[Globals.n_rho_sorted * 25 / 1000];
                upper = Globals.rho_sorted[Globals.n_rho_sorted * 975 / 1000];
            });
            Assert.Contains("N = 150, Kx = 3, Ky = 4", log);
            Assert.Contains(" 6 21 29 8", log);
            Assert.InRange(Value(log, "Rho_Mean"), 0.514, 0.534);
            Assert.InRange(Value(log, "Rho_Median"), 0.518, 0.538);
            Assert.InRange(Value(log, "Rho_MAP"), 0.50, 0.57);
            Assert.InRange(Value(log, "Acceptance rate"), 0.3, 0.5);
            Assert.InRange(lower, 0.36, 0.39);
            Assert.InRange(upper, 0.635, 0.665);
            Assert.Contains("GraphRho was called with kw = 0.005", log);
        }

        [Fact]
        public void DrawWithAnotherKernelWidthLogsAgain()
        {
            string[] log = Estimate(dr =>
            {
                dr.Controls["textBox1"].Text = "0.02";
                ((Button)dr.Controls["buttonDraw"]).PerformClick();
            });
            Assert.Contains("GraphRho was called with kw = 0.02", log);
            // One Rho_MAP line comes from the first drawing and one from the redraw.
            Assert.Equal(2, log.Count(l => l.StartsWith("Rho_MAP = ")));
        }
    }
}
