/*
 * Converts euval values to 16-bit raw values and back through LSBVALUE with a factor of 1000; raw
 * values are signed numbers carried in a ushort.
 */
using ARLIB;

namespace CONFIGURATION
{
    public partial class CFG_Form
    {
        /// <summary>
        /// Mode 0 adds 1 to a positive result and subtracts 3 otherwise; mode 1 adds 3 or subtracts
        /// 1; other modes return 0. Negatives keep their bit pattern, e.g. -5 becomes 0xFFFB.
        /// </summary>
        private ushort ConvEU2HEX(short euval, int mode)
        {
            ushort hexval = 0;
            short hexval2 = 0;

            hexval2 = (short)(euval * 1000 / LSBVALUE);

            if (mode == 0)
            {
                if (euval > 0)
                {
                    hexval = (ushort)(hexval2 + 1);
                }
                else
                {
                    hexval = (ushort)(hexval2 - 3);
                }
            }
            else if (mode == 1)
            {
                if (euval > 0)
                {
                    hexval = (ushort)(hexval2 + 3);
                }
                else
                {
                    hexval = (ushort)(hexval2 - 1);
                }
            }

            return hexval;
        }

        /// <summary>
        /// Reads the raw value back as signed, so 0xFFFB is -5, then scales and truncates toward
        /// zero.
        /// </summary>
        private short ConvHEX2EU(ushort hexval)
        {
            short euval = 0;

            euval = (short)((short)hexval * LSBVALUE / 1000.0);

            return euval;
        }
    }
}
