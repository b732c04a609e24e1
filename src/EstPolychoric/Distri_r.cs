/*
 * Draws a kernel density estimate of the sorted samples in Globals.rho_sorted, marks the mode,
 * quartiles, mean and the 2.5% and 97.5% entries on it, and logs the kw used and the mode to a
 * shared StreamWriter. SetFout must be called before the form is shown, because Load runs the
 * drawing, which writes to fout at once. DrawDistri_r evaluates the density on a 2001-point grid
 * and finds its maximum. It then maps every mark through pos_x and pos_y onto a fresh bitmap in
 * pictureBox1. Draw redraws with the bandwidth typed in textBox1, and Save writes the current
 * bitmap to a BMP file.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace EstPolychoric
{
    public partial class Distri_r : Form
    {
        /// <summary>
        /// Set by SetFout; the caller closes it after the dialog returns, so it stays open for
        /// every redraw.
        /// </summary>
        public StreamWriter fout;
        /// <summary>
        /// Picture size and plot frame in pixels: x0 and y0 are the origin, and xu and yu are the
        /// pixel lengths of one unit on each axis. All of them are set in DrawDistri_r and read by
        /// pos_x and pos_y.
        /// </summary>
        public int pw;
        public int ph;
        public int x0;
        public int y0;
        public int xu;
        public int yu;

        public Distri_r()
        {
            InitializeComponent();
        }

        private double sqr(double x) { return x * x; }
        /// <summary>
        /// Rounds down to the nearest integer value. Non-negative values are truncated. Negative
        /// non-integers step one below their truncation, e.g. -2.3 truncates to -2 and returns -3,
        /// while -2.0 is returned as is.
        /// </summary>
        private double cut_f(double v)
        {
            double fv;
            if (v >= 0)
            {
                return (int)v;
            } 
            fv = (int)v;
            if (fv == v)
            {
                return v;
            }
            return (fv - 1);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Maximizes first so ClientSize is final, then lets the picture box fill everything right
        /// of the Draw button before the first drawing.
        /// </summary>
        private unsafe void Distri_r_Load(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
            Update();
            this.pictureBox1.Top = 0;
            this.pictureBox1.Left = this.buttonDraw.Width + this.buttonDraw.Left + 1;
            this.pictureBox1.Width = this.ClientSize.Width - 1 - this.pictureBox1.Left;
            this.pictureBox1.Height = this.ClientSize.Height;
            DrawDistri_r();
        }

        private void buttonDraw_Click(object sender, EventArgs e)
        {
            DrawDistri_r();
        }
        public void SetFout(StreamWriter hfout)
        {
            fout = hfout;
        }

        /// <summary>
        /// Unnormalised Gaussian bump exp(-((x-c)/w)²/2) with a peak of 1 at x = c; k_ave supplies
        /// the normalising factor.
        /// </summary>
        public double kernel(double x, double c, double w) { return Math.Exp(sqr((x - c) / w) * -0.5); }

        /// <summary>
        /// Density estimate at x: the sum of n_data kernels of width w centred on the samples,
        /// divided by sqrt(2π)·w·n_data so the curve integrates to one. Example: a single sample at
        /// x gives 1/(sqrt(2π)·0.005), about 79.8, for w = 0.005.
        /// </summary>
        public unsafe double k_ave(double x, double* samples, double w,  int n_data)
        {
            int i;
            double ave = 0;
            for (i = 0; i < n_data; i++)
            {
                ave += kernel(x, samples[i], w);
            }
            return ave / (Math.Sqrt(2.0 * Math.PI) * w * n_data);
        }
        /// <summary>
        /// Map unit-square coordinates to pixels. x = 0 lands at x0 and x = 1 at x0 + xu; y grows
        /// upward, with y = 0 at y0 and y = 1 at y0 - yu. For a 1000 by 600 picture, x0 = 50, xu =
        /// 900, y0 = 510 and yu = 420.
        /// </summary>
        public int pos_x(double x) { return (int)(xu * x + x0); }
        public int pos_y(double y) { return (int)(y0 - yu * y); }
        public unsafe void DrawDistri_r()
        {
            Graphics g;
            Font font;
            double MinSample, MaxSample;
            double ave;
            SizeF size;
            Pen pen;
            double kw;
            // A bad entry leaves the current picture unchanged and writes nothing to fout.
            if (!double.TryParse(textBox1.Text, out kw))
            {
                MessageBox.Show(textBox1.Text + " is not a number.");
                return;
            }
            fout.WriteLine();
            fout.WriteLine("GraphRho was called with kw = " +  kw);
            // rho_sorted is ascending, so its first and last entries are the extremes. Both are
            // widened outward to a multiple of 0.1 and clamped to [-1, 1]. Example: a minimum of
            // -0.237 gives cut_f(-2.37)/10 = -0.3.
            MinSample = *Globals.rho_sorted;
            MinSample = cut_f(MinSample * 10) / 10;
            if (MinSample < -1) MinSample = -1;
            MaxSample = Globals.rho_sorted[Globals.n_rho_sorted - 1];
            // Adding one after rounding down puts the bound strictly above the largest sample
            // unless the clamp applies, e.g. 0.614 gives (6 + 1)/10 = 0.7.
            MaxSample = (cut_f(MaxSample * 10) + 1) / 10;
            if (MaxSample > +1) MaxSample = +1;
            // Density at 2001 evenly spaced points with step (MaxSample - MinSample)/2000, so
            // index i sits at fraction i/2000 of the range. The buffer is freed with
            // Globals.delete_array at the end.
            double* v_heap = (double*)Globals.malloc(2001 * sizeof(double));
            int i;
            for(i=0;i<2001;i++)
            {
                double x = (i * (MaxSample - MinSample) / 2000) + MinSample;
                v_heap[i] = k_ave(x, Globals.rho_sorted, kw, Globals.n_rho_sorted);
            }
            // Index of the largest density value. The scan starts with index 0 as the best and
            // examines five entries per step, i - 2 to i + 2 for i = 3, 8, ..., 1998, which covers
            // indices 1 to 2000 exactly once. The strict comparison keeps the first index on ties.
            int n_Mode = 0;

            double max_k = v_heap[0];
            for (i = 3; i < 2001; i += 5)
            {
                double d;
                d = v_heap[i-2];
                if(max_k < d)
                {
                    n_Mode = i - 2;
                    max_k = d;
                }
                d = v_heap[i-1];
                if(max_k < d)
                {
                    n_Mode = i - 1;
                    max_k = d;
                }
                d = v_heap[i];
                if(max_k < d)
                {
                    n_Mode = i;
                    max_k = d;
                }
                d = v_heap[i+1];
                if(max_k < d)
                {
                    n_Mode = i + 1;
                    max_k = d;
                }
                d = v_heap[i+2];
                if(max_k < d)
                {
                    n_Mode = i + 2;
                    max_k = d;
                }
            }
            // Grid index back to a rho value, e.g. n_Mode = 1000 on [-0.3, 0.7] gives 0.2.
            double rho_map = n_Mode * ((MaxSample - MinSample) / 2000) + MinSample;
            fout.WriteLine("Rho_MAP = " + rho_map);
            // The new bitmap is installed before the old one is disposed, so the picture box never
            // holds a disposed image.
            Image old_image = pictureBox1.Image;
            pictureBox1.Image = new Bitmap(pictureBox1.Width, pictureBox1.Height);
            if (old_image != null) old_image.Dispose();
            g = Graphics.FromImage(pictureBox1.Image);

            // clear the picture box
            g.FillRectangle(new SolidBrush(Color.White),
                    0, 0, pictureBox1.Width, pictureBox1.Height);

            pw = pictureBox1.Width;
            ph = pictureBox1.Height; 

            // The unit square takes 90% of the width and 70% of the height, leaving a 5% left
            // margin and 15% below the axis for labels.
            x0 = (int)(pw * 0.05);
            y0 = (int)(ph * 0.85);
            xu = (int)(pw * 0.9);
            yu = (int)(ph * 0.7);

            double q1, q2, q3;
            // Quartiles are read by index floor(n·p) from the sorted samples; for n = 10001 these
            // are entries 2500, 5000 and 7500.
            q1 = Globals.rho_sorted[(int)(Globals.n_rho_sorted * 0.25)];
            q2 = Globals.rho_sorted[(int)(Globals.n_rho_sorted * 0.5)];
            q3 = Globals.rho_sorted[(int)(Globals.n_rho_sorted * 0.75)];
            {
                pen = new Pen(Color.Black, 2);
                // Frame of the unit square. After it, each rho value is placed on [0, 1] by (value
                // - MinSample)/(MaxSample - MinSample), and the mode directly by n_Mode/2000.
                g.DrawRectangle(pen,
                    pos_x(0.0), pos_y(1.0),
                    pos_x(1.0) - pos_x(0.0), pos_y(0.0) - pos_y(1.0));
                double d;
                // The mode tick points up from the axis, the quartile ticks point down, and the
                // red mean tick crosses it.
                d = n_Mode / 2000.0;
                g.DrawLine(pen, pos_x(d), pos_y(0.0), pos_x(d), pos_y(0.03));
                d = (q1 - MinSample) / (MaxSample - MinSample);
                g.DrawLine(pen, pos_x(d), pos_y(0.0), pos_x(d), pos_y(-0.03));
                d = (q2 - MinSample) / (MaxSample - MinSample);
                g.DrawLine(pen, pos_x(d), pos_y(0.0), pos_x(d), pos_y(-0.03));
                d = (q3 - MinSample) / (MaxSample - MinSample);
                g.DrawLine(pen, pos_x(d), pos_y(0.0), pos_x(d), pos_y(-0.03));

                double rlt_mean;
                ave = 0;
                int j;
                for (j = 0; j < Globals.n_rho_sorted; j++) ave += Globals.rho_sorted[j];
                rlt_mean = ave / Globals.n_rho_sorted;

                Pen pen_red = new Pen(Color.Red, 2);
                d = (rlt_mean - MinSample) / (MaxSample - MinSample);
                g.DrawLine(pen_red, pos_x(d), pos_y(0.03), pos_x(d), pos_y(-0.03));

                string str;
                // Labels are centred on their ticks and stacked in rows to reduce overlap. The
                // range ends and q1 sit on the first row under the axis, q2, qL and qH one line
                // lower, and q3 two lines lower. MAP sits just above the axis and the mean 2.5
                // lines above.
                str = MinSample.ToString("F3");
                // Text height is 5% of the frame height in pixels, e.g. 21 px when yu = 420.
                font = new Font("ＭＳ ゴシック",
                            pos_y(0.0) - pos_y(0.05),
                            GraphicsUnit.Pixel);
                SolidBrush sb = new SolidBrush(Color.Black);
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb
                    , (float)(pos_x(0.0) - size.Width * 0.5), pos_y(-0.04)
                    );
                str = MaxSample.ToString("F3");
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb
                    , (float)(pos_x(1.0) - size.Width * 0.5), pos_y(-0.04)
                    );
                str = q1.ToString("F3");
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb
                    , (float)(pos_x((q1 - MinSample) / (MaxSample - MinSample)) - size.Width * 0.5), pos_y(-0.04)
                    );
                str = rho_map.ToString("F3") + "(MAP)";
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb
                    , (float)(pos_x(n_Mode / 2000.0) - size.Width * 0.5), pos_y(0.04) - size.Height
                    );
                str = q2.ToString("F3");
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb
                    , (float)(pos_x((q2 - MinSample) / (MaxSample - MinSample)) - size.Width * 0.5), pos_y(-0.04) + size.Height
                    );
                str = q3.ToString("F3");
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb
                    , (float)(pos_x((q3 - MinSample) / (MaxSample - MinSample)) - size.Width * 0.5), pos_y(-0.04) + size.Height * 2
                    );
                // The bounds are the entries at floor(0.025·n) and floor(0.975·n), e.g. entries 25
                // and 975 for n = 1000.
                double qL, qH;
                qL = Globals.rho_sorted[(int)(Globals.n_rho_sorted * 0.025)];
                qH = Globals.rho_sorted[(int)(Globals.n_rho_sorted * 0.975)];
                str = "95% HPD Intvl = [" +
                    qL.ToString("F3") + ", "
                    + qH.ToString("F3") + "]";
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb
                    , (float)(pos_x(0.5) - size.Width * 0.5), pos_y(1.0) - size.Height * 2
                    );
                SolidBrush sb1 = new SolidBrush(Color.Blue);
                // L
                str = qL.ToString("F3");
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb1
                    , (float)(pos_x((qL - MinSample) / (MaxSample - MinSample)) - size.Width * 0.5), pos_y(-0.04) + size.Height
                    );

                // H
                str = qH.ToString("F3");
                size = g.MeasureString(str, font);
                g.DrawString(str, font, sb1
                    , (float)(pos_x((qH - MinSample) / (MaxSample - MinSample)) - size.Width * 0.5), pos_y(-0.04) + size.Height
                    );
                SolidBrush sb2 = new SolidBrush(Color.Red);
                str = rlt_mean.ToString("F3") + "(Mean)";
                size = g.MeasureString(str, font);
                int s_h = (int)(size.Height * 2.5);
                g.DrawString(str, font, sb2
                    , (float)(pos_x((rlt_mean - MinSample) / (MaxSample - MinSample)) - size.Width * 0.5)
                    , pos_y(0.04) - s_h
                    );

                // Thick blue bar along the axis from qL to qH.
                Pen pen1 = new Pen(Color.Blue, 5);
                g.DrawLine(pen1, pos_x((qL - MinSample) / (MaxSample - MinSample)), pos_y(0.0), pos_x((qH - MinSample) / (MaxSample - MinSample)), pos_y(0.0));
                pen1.Dispose(); pen_red.Dispose(); sb.Dispose(); sb1.Dispose(); sb2.Dispose();
            }
            // pen was created inside the block above and is reused, wider and with round caps, for
            // the curve.
            pen.Width = 3;
            pen.SetLineCap(System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.LineCap.Round, System.Drawing.Drawing2D.DashCap.Round);
            // v_heap[n_Mode] is the largest density, so the curve's peak reaches 0.9 of the frame
            // height. The 2000 segments join neighbouring grid points.
            double max_p = v_heap[n_Mode];
            for (i = 0; i < 2000; i++)
            {
                double p1, p2, p3;
                p1 = i / 2000.0;
                p2 = (v_heap[i]   * 0.9) / max_p;
                p3 = (i + 1) / 2000.0;
                double p4;
                p4 = (v_heap[i + 1] * 0.9) / max_p;
                g.DrawLine(pen,
                    pos_x(p1), pos_y(p2),
                    pos_x(p3), pos_y(p4));
            }
            pen.Dispose(); font.Dispose(); g.Dispose();
            Globals.delete_array(v_heap);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Saves the bitmap last drawn by DrawDistri_r; any dialog result other than Cancel
            // leads to the save.
            saveFileDialog1.FileName = "";
            saveFileDialog1.Filter = "Bitmap File (*.bmp)|*.bmp";
            if (saveFileDialog1.ShowDialog() != DialogResult.Cancel)
            {
                pictureBox1.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                MessageBox.Show(saveFileDialog1.FileName + " was saved.");
            }
        }
    }
}
