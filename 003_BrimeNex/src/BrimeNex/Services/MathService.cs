/*
 * Converts angles between degrees and radians, and turns roll, pitch and yaw into a quaternion.
 */
using System;

namespace BrimeNex.Services
{
    public static class MathService
    {
        public static double DegreeToRadian(double angle)
        {
            return Math.PI * angle / 180.0;
        }
        public static double RadianToDegree(double angleInRadians)
        {
            return angleInRadians / Math.PI * 180.0;
        }

        /// <summary>
        /// Angles are in radians. q1 is the scalar part, and q2 to q4 are the parts for the roll,
        /// pitch and yaw axes. Each is rounded to three decimals, so the result may be slightly off
        /// unit length. Example: all-zero angles give 1, 0, 0, 0.
        /// </summary>
        public static void EulerToQuaternions(double roll, double pitch, double yaw, out float q1, out float q2, out float q3, out float q4)
        {
            // https://github.com/mrdoob/three.js/blob/cf77f22362313ffdd3779cd369b09d89031cc897/src/math/Quaternion.js#L67
            double cy = Math.Cos(yaw * 0.5);
            double cp = Math.Cos(pitch * 0.5);
            double cr = Math.Cos(roll * 0.5);
            double sy = Math.Sin(yaw * 0.5);
            double sp = Math.Sin(pitch * 0.5);
            double sr = Math.Sin(roll * 0.5);
            q1 = (float)Math.Round(cy * cr * cp + sy * sr * sp, 3);
            q2 = (float)Math.Round(cy * sr * cp - sy * cr * sp, 3);
            q3 = (float)Math.Round(cy * cr * sp + sy * sr * cp, 3);
            q4 = (float)Math.Round(sy * cr * cp - cy * sr * sp, 3);
        }
    }
}
