/*
 * Numeric x-axis header. It draws a tick line and a label at each x value that lands on a multiple
 * of Modulus, within Tolerance.
 */
using System;
using System.Drawing;

namespace LorleFen.Ppcm.WinControls
{
    internal class PpcmDashboardBarNumericHeaderRenderer : PpcmDashboardBarHeaderRenderer, IPpcmDashboardBarNumericHeaderRenderer
    {
        #region Properties

        /// <summary>
        /// Null until assigned. The getter reports 0 while it is unset, and Paint replaces it with
        /// 10 the first time it draws.
        /// </summary>
        private double? modulus;
        public double Modulus
        {
            get
            {
                if (!modulus.HasValue)
                    return 0;
                else
                    return modulus.Value;
            }
            set
            {
                modulus = value;
            }
        }

        private double tolerance;
        public double Tolerance
        {
            get
            {
                return tolerance;
            }
            set
            {
                tolerance = value;
            }
        }

        private string formatString;
        public string FormatString
        {
            get
            {
                return formatString;
            }
            set
            {
                formatString = value;
            }
        }

        #endregion

        internal override int MinimumScreenHeightInPixels(Graphics graphics)
        {
            // The height of a full row of digits, rounded up, is the header height that this
            // renderer needs.
            return (int)Math.Ceiling(graphics.MeasureString("0123456789", Font).Height);
        }

        internal override void Paint(Graphics graphics, double xValue, int xPixel, Rectangle rectangle)
        {
            if (!modulus.HasValue)
                Modulus = 10;

            // The remainder keeps the sign of xValue, so with Modulus 10 and Tolerance 0.5, 20.3
            // passes (0.3) but 19.8 does not (9.8).
            if (Math.Abs(xValue % Modulus) <= Tolerance)
            {
                graphics.DrawLine(Pens.Black, xPixel, rectangle.Top, xPixel, rectangle.Bottom);

                // This rounds toward zero to the multiple: 20.3 / 10 truncates to 2, and the label
                // shows 20.
                double whole = Modulus * Math.Truncate(xValue / Modulus);

                // The label box starts one pixel right of the tick and reaches the header's right
                // edge.
                graphics.DrawString((FormatString == "") ? whole.ToString() : whole.ToString(FormatString), Font, brush, new Rectangle(xPixel + 1, rectangle.Top, rectangle.Right - (xPixel + 1), rectangle.Height));
            }
        }
    }
}
