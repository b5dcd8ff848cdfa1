/*
 * Checks the 2×2 linear solver on one solvable system and on one whose determinant is zero.
 */
using BrimeNex.Services;
using System;
using Xunit;

namespace Prisatia.Tests
{
    public class TrackServiceTests
    {
        [Fact]
        public void SolveLinearTwoByTwo_SolvesTheSystem()
        {
            // 2x + y = 5 and 4x + y = 9
            TrackService.SolveLinearTwoByTwo(2, 1, 4, 1, 5, 9, out var x, out var y);

            // Determinant 2·1 − 1·4 = −2, so x = (5 − 9)/−2 = 2 and y = (18 − 20)/−2 = 1.
            Assert.Equal(2f, x, 5);
            Assert.Equal(1f, y, 5);
        }

        [Fact]
        public void SolveLinearTwoByTwo_ZeroDeterminant_Throws()
        {
            // 1·2 − 1·2 = 0, and the solver throws an ArgumentNullException with the parameter
            // name "determinant".
            var exception = Assert.Throws<ArgumentNullException>(() => TrackService.SolveLinearTwoByTwo(1, 1, 2, 2, 3, 4, out _, out _));

            Assert.Equal("determinant", exception.ParamName);
        }
    }
}
