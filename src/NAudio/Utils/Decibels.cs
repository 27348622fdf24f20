/*
 * Converts between linear gain and decibels using the natural log scaled by 20/ln 10, and the
 * inverse; for example, 0.5 gives about -6.02 dB, and 0 gives negative infinity.
 */
using System;

namespace NAudio.Utils
{
    public class Decibels
    {
        private const double LOG_2_DB = 8.685889638065037;
        private const double DB_2_LOG = 0.11512925464970228;

        public Decibels()
        {
        }

        public static double LinearToDecibels(double lin)
        {
            return Math.Log(lin) * LOG_2_DB;
        }

        public static double DecibelsToLinear(double dB)
        {
            return Math.Exp(dB * DB_2_LOG);
        }
    }
}
