using System;

namespace SoilAttributePrediction
{
    /// <summary>
    /// Weighted least-squares fit solved through the normal equations. X is laid out as X[variable,
    /// observation].
    /// </summary>
    public class LinearRegression
    {
        // V is a covariance matrix
        // SEC is the standard error in the coefficients
        // C is the coefficients
        double[,] V; public double[] C, SEC;
        // SDV is the standard deviation
        double RYSQ, SDV, FReg;
        double[] Ycalc, DY;

        /// <summary>
        /// Fisher F
        /// </summary>
        public double FisherF { get { return FReg; } }

        /// <summary>
        /// Correlation Coefficient
        /// </summary>
        public double CorrelationCoefficient { get { return RYSQ; } }

        /// <summary>
        /// Standard deviation
        /// </summary>
        public double StandardDeviation { get { return SDV; } }

        /// <summary>
        /// Calculated values
        /// </summary>
        public double[] CalculatedValues { get { return Ycalc; } }

        /// <summary>
        /// Residual values
        /// </summary>
        public double[] Residuals { get { return DY; } }

        /// <summary>
        /// Coefficients
        /// </summary>
        public double[] Coefficients { get { return C; } }

        /// <summary>
        /// Coefficient's Standard Error
        /// </summary>
        public double[] CoefficientsStandardError { get { return SEC; } }

        /// <summary>
        /// Variance Matrix (2D Array)
        /// </summary>
        public double[,] VarianceMatrix { get { return V; } }

        /// <summary>
        /// this does n-dimensional regression with weights
        /// </summary>
        /// <param name="Y">The dependent column</param>
        /// <param name="X">The independent columns nested into a 2D array</param>
        /// <returns>Is success</returns>
        public bool Regress(double[] Y, double[,] X, double[] W)
        {
            int J1 = Y.Length;
            // X must hold J2 rows of J1 values each. Example: 10 observations and 3 columns give
            // X.Length 30, J2 = 3 and NV = 7 degrees of freedom.
            int J2 = X.Length / J1;
            int NV = J1 - J2;
            Ycalc = new double[J1];
            DY = new double[J1];

            // must have enough data points
            if (NV < 1)
            {
                throw new Exception("There is not enough data to attempt regression.");
            }

            // V holds X·W·Xᵀ, is inverted in place, and is finally scaled into the coefficient
            // covariance.
            V = new double[J2, J2];
            C = new double[J2];
            SEC = new double[J2];
            double[] EC = new double[J2];

            // initialize
            for (int J = 0; J < J2; J++)
            {
                for (int K = 0; K < J2; K++)
                {
                    V[J, K] = 0;
                }
            }

            for (int J = 0; J < J2; J++)
            {
                for (int K = 0; K < J2; K++)
                {
                    V[J, K] = 0;
                    for (int I = 0; I < J1; I++)
                    {
                        V[J, K] += W[I] * X[J, I] * X[K, I];
                    }
                }
                EC[J] = 0;
                for (int I = 0; I < J1; I++)
                {
                    EC[J] += W[I] * X[J, I] * Y[I];
                }
            }

            // Inversion must precede the coefficient loop, which reads V as the inverse. On
            // failure V is left partly overwritten.
            if (SymmetricMatrixInvert(V) == false)
            {
                throw new Exception("Please check your data. We are unable to perform regression due to a singular matrix.\r\n\r\nTry clicking \"View Correlation Matrix\" to try and determine which independent columns best fit your data and try again.");
            }

            for (int J = 0; J < J2; J++)
            {
                C[J] = 0;
                for (int K = 0; K < J2; K++)
                {
                    C[J] += V[J, K] * EC[K];
                }
            }

            double SY = 0, S = 0, YA = 0, WT = 0;
            for (int I = 0; I < J1; I++)
            {
                YA += W[I] * Y[I];
                WT += W[I];
            }
            // Weighted mean of Y; weights summing to zero make it NaN.
            YA = YA / WT;

            for (int J = 0; J < J1; J++)
            {
                Ycalc[J] = 0;
                for (int M = 0; M < J2; M++)
                {
                    Ycalc[J] = Ycalc[J] + C[M] * X[M, J];
                }

                DY[J] = Ycalc[J] - Y[J];
                SY = SY + W[J] * (Y[J] - YA) * (Y[J] - YA);
                S = S + W[J] * DY[J] * DY[J];
            }

            double var = S / NV;
            // This is R squared, 1 - SSres/SStot. A constant Y gives SY = 0 and a non-finite
            // result.
            RYSQ = 1 - (S / SY);
            // Near-perfect fits would divide by almost zero, so F is pinned at 9999999. Example:
            // R² = 0.8, NV = 7, J2 = 3 gives 0.8/0.2·7/2 = 14.
            FReg = 9999999;
            if (RYSQ < 0.9999999)
            {
                FReg = RYSQ / (1 - RYSQ) * NV / (J2 - 1);
            }

            SDV = Math.Sqrt(var);

            for (int J = 0; J < J2; J++)
            {
                for (int K = 0; K < J2; K++)
                {
                    // Scaling the inverse by the residual variance S/NV gives the coefficient
                    // covariance; the square roots of its diagonal are the standard errors.
                    V[J, K] = V[J, K] * var;
                }
                SEC[J] = Math.Sqrt(V[J, J]);
            }

            return true;
        }

        /// <summary>
        /// Invert the symmetric matrix V
        /// </summary>
        /// <returns>Success</returns>
        public bool SymmetricMatrixInvert(double[,] V)
        {
            // V must be square; its side is recovered from the element count.
            int L = (int)Math.Sqrt(V.Length);
            
            double[] VT = new double[L];
            double[] WT = new double[L];
            double[] U = new double[L];

            int K = 0;
            for (int I = 0; I < L; I++)
            {
                U[I] = 1;
            }

            int KK = 0; // KK stores the index of the pivot

            // L is the size of the matrix
            for (int J = 0; J < L; J++)
            {
                double A = 0;
                // The pivot is the largest absolute diagonal among unused rows; if none is nonzero
                // the matrix is treated as singular.
                for (int I = 0; I < L; I++)
                {
                    double AL = Math.Abs(V[I, I]);
                    if (AL > A && U[I] != 0)
                    {
                        A = AL;
                        KK = I;
                    }
                }

                if (A == 0)
                {
                    return false;
                }

                U[KK] = 0;
                WT[KK] = 1 / V[KK, KK];
                VT[KK] = 1;
                V[KK, KK] = 0;

                if (KK != 0)
                {
                    for (int x = 0; x < KK; x++)
                    {
                        VT[x] = V[x, KK];

                        if (U[x] == 0)
                        {
                            WT[x] = V[x, KK] * WT[KK];
                        }
                        else
                        {
                            WT[x] = -V[x, KK] * WT[KK];
                        }

                        V[x, KK] = 0;
                    }
                }

                if ((KK + 1) < L)
                {
                    for (int I = KK + 1; I < L; I++)
                    {
                        if (U[I] != 0)
                        {
                            VT[I] = V[KK, I];
                        }
                        else
                        {
                            VT[I] = -V[KK, I];
                        }

                        WT[I] = -V[KK, I] * WT[KK];
                        V[KK, I] = 0;
                    }
                }

                // Only the upper triangle (column >= row) is updated. KK is reused as the column
                // index, which is harmless because the next pass picks a new pivot.
                for (int I = 0; I < L; I++)
                {
                    for (KK = I; KK < L; KK++)
                    {
                        V[I, KK] = V[I, KK] + VT[I] * WT[KK];
                    }
                }
            }

            K = L;

            int LD = L - 1;

            // Copies the upper triangle into the lower one so the result is a full symmetric
            // matrix.
            for (KK = 1; KK < L; KK++)
            {
                K--;
                LD--;

                for (int J = 0; J <= LD; J++)
                {
                    V[K, J] = V[J, K];
                }
            }

            return true;
        }

        /// <summary>
        /// Runs statistical tests
        /// </summary>
        /// <returns>The runs test's z statistic of the residual signs</returns>
        public double RunTest(double[] X)
        {
            int J = 1;
            int M = 0;
            int L = 0;
            if (X[0] > 0)
            {
                M = 1;
            }
            else
            {
                L = 1;
            }

            for (int I = 1; I < X.Length; I++)
            {
                if (X[I] > 0)
                {
                    M++;
                }
                else
                {
                    L++;
                }

                // if the product of this and last residuals is negative,
                // we've found a change in polarity
                if (X[I] * X[I - 1] < 0)
                {
                    J++;
                }
            }

            // Wald-Wolfowitz runs test: z = (J - mu) / sigma for J runs of M positive and L other
            // residuals.
            double mu = 2.0 * M * L / (M + L) + 1;
            double sigma = Math.Sqrt((mu - 1) * (mu - 2) / (M + L - 1));
            return (J - mu) / sigma;
        }
    }
}
