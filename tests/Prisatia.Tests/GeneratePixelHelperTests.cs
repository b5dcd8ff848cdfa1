/*
 * Tests the pixel helper on one straight segment: how a curve length is cut into slices, and how a
 * point and its tangent become a pixel's position and angles.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Rhino.Geometry;
using System;
using Xunit;

namespace Prisatia.Tests
{
    public class GeneratePixelHelperTests
    {
        // A segment heading back along X, forward along Y and upwards: its unit tangent is (-0.5, 0.5, 0.7071).
        private static readonly LineCurve Segment = new LineCurve(new Point3d(10, 20, 5), new Point3d(9, 21, 5 + Math.Sqrt(2)));

        [Fact]
        public void CalculateSegmentLength_RemainderOfHalfASliceOrMore_KeepsTheSliceLength()
        {
            // 10 / 4 leaves 2, which is exactly half a slice, so the slice length of 4 stays.
            Assert.Equal(4, GeneratePixelHelper.CalculateSegmentLength(10, 4));
        }

        [Fact]
        public void CalculateSegmentLength_SmallerRemainder_SpreadsItOverTheSegments()
        {
            // 10 / 3 leaves 1, under half of 3, so the curve is split into 3 equal parts of 10/3.
            Assert.Equal(10.0 / 3, GeneratePixelHelper.CalculateSegmentLength(10, 3), 10);
        }

        [Fact]
        public void CalculateSegmentLength_CurveShorterThanHalfASlice_KeepsTheSliceLength()
        {
            // The whole curve of 1 is under half a slice of 4, and the slice length of 4 is kept
            // rather than shrunk.
            Assert.Equal(4, GeneratePixelHelper.CalculateSegmentLength(1, 4));
        }

        [Fact]
        public void PointToPixel_TakesTheTangentAnglesAndRotatesZ()
        {
            var pixel = GeneratePixelHelper.PointToPixel(Segment.PointAtEnd, Segment, true, PixelType.NormalPixel);

            // The pixel's position is the given point, with each coordinate cast to float.
            Assert.Equal(new[] { 9f, 21f, (float)(5 + Math.Sqrt(2)) }, new[] { pixel.X, pixel.Y, pixel.Z });
            Assert.Equal(0.9553, pixel.Tx, 4);
            // Both tilts are expected to be 0.9553 for this tangent.
            Assert.Equal(0.9553, pixel.Ty, 4);
            // Heading into the second quadrant: the angle about Z is turned by pi.
            Assert.Equal(3 * Math.PI / 4, pixel.Tz, 4);
            // With Z rotation on, Rz takes the same angle as Tz.
            Assert.Equal(pixel.Tz, pixel.Rz);
            Assert.Equal(PixelType.NormalPixel, pixel.PixelType);
        }

        [Fact]
        public void PointToPixel_ToolpathTransitionWithoutRotatingZ_KeepsOnlyTheAngleAboutZ()
        {
            // A line has one tangent everywhere, so the start point gives the same angle about Z
            // as the end did.
            var pixel = GeneratePixelHelper.PointToPixel(Segment.PointAtStart, Segment, false, PixelType.ToolpathTransitionPixel);

            Assert.Equal(0, pixel.Tx);
            Assert.Equal(0, pixel.Ty);
            Assert.Equal(3 * Math.PI / 4, pixel.Tz, 4);
            // With Z rotation off, Rz stays zero while Tz is still set.
            Assert.Equal(0, pixel.Rz);
            Assert.Equal(PixelType.ToolpathTransitionPixel, pixel.PixelType);
        }
    }
}
