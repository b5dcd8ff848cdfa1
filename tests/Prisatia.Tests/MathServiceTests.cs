/*
 * Checks the Euler to quaternion conversion for one roll and pitch.
 */
using BrimeNex.Services;
using System;
using Xunit;

namespace Prisatia.Tests
{
    public class MathServiceTests
    {
        [Fact]
        public void EulerToQuaternions_RollAndPitch_GiveTheRotationQuaternionRoundedToThreeDecimals()
        {
            MathService.EulerToQuaternions(Math.PI / 2, Math.PI / 3, 0, out var q1, out var q2, out var q3, out var q4);

            // Half angles pi/4 and pi/6 give cos(pi/4)cos(pi/6) = 0.612 twice, then 0.354 and
            // -0.354 with no yaw.
            Assert.Equal(new[] { 0.612f, 0.612f, 0.354f, -0.354f }, new[] { q1, q2, q3, q4 });
        }
    }
}
