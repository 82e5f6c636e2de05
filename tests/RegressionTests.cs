/*
 * Checks the polynomial regression on points taken exactly from a known quadratic, so the fit must
 * give back its coefficients, a goodness of 1 and the input data.
 */
using Agilent.Vee.DataAnalysis;
using Xunit;

namespace Agilent.Vee.Tests
{
    public class RegressionTests
    {
        [Fact]
        public void PolynomialRegressionFitsAKnownPolynomial()
        {
            // y = 1 - 2x + 0.5x^2 at x = -2 .. 3, given as x, y pairs.
            double[] xyData = new double[12];
            // Six points interleaved as x, y: i = 0 gives x = -2 and y = 1 + 4 + 2 = 7, and i = 5
            // gives x = 3 and y = 1 - 6 + 4.5 = -0.5.
            for (int i = 0; i < 6; i++)
            {
                double x = i - 2;
                xyData[2 * i] = x;
                xyData[2 * i + 1] = 1 - 2 * x + 0.5 * x * x;
            }

            double[] coefficients, fitted;
            double goodness;
            Regression.PolynomialRegression(xyData, 2, out coefficients, out goodness, out fitted);

            // Degree 2 gives three coefficients, constant term first; the third argument of
            // Assert.Equal compares to nine decimal places.
            Assert.Equal(3, coefficients.Length);
            Assert.Equal(1.0, coefficients[0], 9);
            Assert.Equal(-2.0, coefficients[1], 9);
            Assert.Equal(0.5, coefficients[2], 9);
            Assert.Equal(1.0, goodness, 9);
            // The fitted array has the same interleaved x, y layout as the input.
            Assert.Equal(xyData.Length, fitted.Length);
            for (int i = 0; i < xyData.Length; i++)
            {
                Assert.Equal(xyData[i], fitted[i], 9);
            }
        }
    }
}
