using System;
using System.Runtime.InteropServices;
using rnp2to191;

namespace EstPolychoric
{
    /// <summary>
    /// Raw memory, random numbers and rho's posterior sample, shared by the forms and MyMCMC.
    /// </summary>
    internal static unsafe class Globals
    {
        /// <summary>
        /// rho's posterior sample sorted ascending, n_rho_sorted values, read by Distri_r.
        /// </summary>
        public static double* rho_sorted;
        public static int n_rho_sorted;

        public static void* malloc(int size)
        {
            return (void*)Marshal.AllocHGlobal(size);
        }

        public static void delete(void* p)
        {
            Marshal.FreeHGlobal((IntPtr)p);
        }

        public static void delete_array(void* p)
        {
            delete(p);
        }

        public static double DoRndUni(RNP2to191* rn)
        {
            return rn->Uniform();
        }

        /// <summary>
        /// A normal draw with mean and standard deviation sd, by Box-Muller from two uniforms.
        /// </summary>
        public static double RNMAN2MY(RNP2to191* rn, double mean, double sd)
        {
            double u1 = rn->Uniform();
            double u2 = rn->Uniform();
            return mean + sd * Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
        }
    }
}
