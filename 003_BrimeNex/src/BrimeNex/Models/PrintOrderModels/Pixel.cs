using BrimeNex.Enumerations;
using Newtonsoft.Json;
using System;

namespace BrimeNex.Models.PrintOrderModels
{
    /// <summary>
    /// Represents a 3D pixel with coordinates, rotation, translation, and pixel type properties.
    /// </summary>
    public class Pixel
    {
        /// <summary>
        /// Initializes a new instance of the Pixel class.
        /// </summary>
        /// <param name="pixelType">The type of the pixel.</param>
        /// <param name="x">The X-coordinate of the pixel.</param>
        /// <param name="y">The Y-coordinate of the pixel.</param>
        /// <param name="z">The Z-coordinate of the pixel.</param>
        /// <param name="tx">The translation along the X-axis.</param>
        /// <param name="ty">The translation along the Y-axis.</param>
        /// <param name="tz">The translation along the Z-axis.</param>
        /// <param name="rz">The rotation around the Z-axis.</param>
        /// <param name="rx">The rotation around the X-axis (default is 0).</param>
        /// <param name="ry">The rotation around the Y-axis (default is 0).</param>
        /// <remarks>
        /// Initializes a new instance of the Pixel class with the specified coordinates, rotations, translations, and pixel type.
        /// </remarks>
        [JsonConstructor]
        public Pixel(PixelType pixelType, float x, float y, float z, double tx, double ty, double tz, double rz, double rx = 0, double ry = 0)
        {
            // Rz comes before Rx and Ry in the parameter list so the two tilt rotations can be
            // left out and default to zero. Callers must therefore pass Rz first.
            PixelType = pixelType;
            X = x;
            Y = y;
            Z = z;
            Tx = tx;
            Ty = ty;
            Tz = tz;
            Rx = rx;
            Ry = ry;
            Rz = rz;
            // No argument sets the extruder channels. Every new pixel, including every result of
            // the arithmetic methods below, starts with all six at zero.
            E1 = 0f;
            E2 = 0f;
            E3 = 0f;
            E4 = 0f;
            E5 = 0f;
            E6 = 0f;
        }

        /// <summary>
        /// Gets or sets the X-coordinate of the pixel.
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// Gets or sets the Y-coordinate of the pixel.
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// Gets or sets the Z-coordinate of the pixel.
        /// </summary>
        public float Z { get; set; }

        /// <summary>
        /// Gets or sets the rotation around the X-axis.
        /// </summary>
        public double Rx { get; set; }

        /// <summary>
        /// Gets or sets the rotation around the Y-axis.
        /// </summary>
        public double Ry { get; set; }

        /// <summary>
        /// Gets or sets the rotation around the Z-axis.
        /// </summary>
        public double Rz { get; set; }

        /// <summary>
        /// Gets or sets the translation along the X-axis.
        /// </summary>
        public double Tx { get; set; }

        /// <summary>
        /// Gets or sets the translation along the Y-axis.
        /// </summary>
        public double Ty { get; set; }

        /// <summary>
        /// Gets or sets the translation along the Z-axis.
        /// </summary>
        public double Tz { get; set; }

        /// <summary>
        /// Placeholder extruder channels, currently unused but reserved for future expansion.
        /// </summary>
        public float E1 { get; set; }

        /// <summary>
        /// Placeholder extruder channels, currently unused but reserved for future expansion.
        /// </summary>
        public float E2 { get; set; }

        /// <summary>
        /// Placeholder extruder channels, currently unused but reserved for future expansion.
        /// </summary>
        public float E3 { get; set; }

        /// <summary>
        /// Gets or sets placeholder unused axes for additional extrusion channels.
        /// </summary>
        public float E4 { get; set; }

        /// <summary>
        /// Gets or sets placeholder unused axes for additional extrusion channels.
        /// </summary>
        public float E5 { get; set; }

        /// <summary>
        /// Gets or sets placeholder unused axes for additional extrusion channels.
        /// </summary>
        public float E6 { get; set; }

        /// <summary>
        /// Gets or sets the type of the pixel (e.g., NoObjectPixel, NormalPixel) which determines its behavior in the 3D model.
        /// </summary>
        public PixelType PixelType { get; set; }

        /// <summary>
        /// Subtracts one pixel from another.
        /// </summary>
        /// <param name="pixelToSubtract">The pixel to subtract.</param>
        /// <returns>A new pixel which is the result of subtraction.</returns>
        public Pixel SubtractPixel(Pixel pixelToSubtract)
        {
            // Only the position is subtracted. Type, translations and rotations come from this
            // pixel, and the argument's are ignored. Example: (5, 2, 1) minus (1, 1, 1) gives (4,
            // 1, 0).
            float x = X - pixelToSubtract.X;
            float y = Y - pixelToSubtract.Y;
            float z = Z - pixelToSubtract.Z;

            // Rz is passed before Rx and Ry to match the constructor's parameter order. The
            // result's extruder channels are zero.
            return new Pixel(PixelType, x, y, z, Tx, Ty, Tz, Rz, Rx, Ry);
        }

        /// <summary>
        /// Adds one pixel to another.
        /// </summary>
        /// <param name="pixelToAdd">The pixel to add.</param>
        /// <returns>A new pixel which is the result of addition.</returns>
        public Pixel AddPixel(Pixel pixelToAdd)
        {
            // This follows the same rule as subtraction: positions add, and every other value
            // comes from this pixel.
            float x = X + pixelToAdd.X;
            float y = Y + pixelToAdd.Y;
            float z = Z + pixelToAdd.Z;

            return new Pixel(PixelType, x, y, z, Tx, Ty, Tz, Rz, Rx, Ry);
        }

        /// <summary>
        /// Multiplies the pixel by a factor.
        /// </summary>
        /// <param name="factor">The factor to multiply with.</param>
        /// <returns>A new pixel which is the result of multiplication.</returns>
        public Pixel ElementWiseMultiplication(float factor)
        {
            // Only the position is scaled; rotations and translations pass through unchanged.
            float x = X * factor;
            float y = Y * factor;
            float z = Z * factor;

            return new Pixel(PixelType, x, y, z, Tx, Ty, Tz, Rz, Rx, Ry);
        }

        /// <summary>
        /// Divides the pixel by a factor.
        /// </summary>
        /// <param name="factor">The factor to divide by.</param>
        /// <returns>A new pixel which is the result of division.</returns>
        public Pixel ElementWiseDivision(float factor)
        {
            // This is float division, so a zero factor gives infinity or NaN components instead of
            // throwing.
            float x = X / factor;
            float y = Y / factor;
            float z = Z / factor;

            return new Pixel(PixelType, x, y, z, Tx, Ty, Tz, Rz, Rx, Ry);
        }

        /// <summary>
        /// Calculates the length of the pixel (assumed to be treated as a 3D vector).
        /// </summary>
        /// <returns>The length of the pixel.</returns>
        public float VectorLength()
        {
            // Only X, Y and Z are used. Example: (3, 4, 0) gives 5.
            return (float)Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2) + Math.Pow(Z, 2));
        }
    }
}
