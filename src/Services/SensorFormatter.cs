/*
 * Turns a raw two-byte sensor reading, plus unit, prefix and sensor type codes, into display text.
 * FormatSensorValue decodes the value, then branches on the unit. For voltage and current units it
 * scales the value by the prefix's power of ten from GetPrefixPower. For every other unit it shows
 * the raw number followed by FormatUnit's prefix symbol and unit name. The three lookup tables map
 * numeric codes to strings or exponents and fall back to empty or zero for codes they do not list.
 */
using System;

namespace WindowsFormsApp1.Services
{
    public static class SensorFormatter
    {
        /// <summary>
        /// Null or fewer than two bytes give "-". The number is formatted with the current culture,
        /// to at most three decimals.
        /// </summary>
        public static string FormatSensorValue(byte[] twoBytes, byte unit, byte prefix, byte sensorType)
        {
            if (twoBytes == null || twoBytes.Length < 2)
                return "-";

            // Read as big-endian signed 16-bit: bytes 0xFF, 0x38 give -200.
            short raw = (short)((twoBytes[0] << 8) | twoBytes[1]);
            double val = raw;

            // Codes 2 to 7 are the DC, AC peak and AC RMS volt and ampere units. Raw 1234 with
            // prefix 3 becomes 1234 × 10^-3 = 1.234, shown as "1.234 V DC" for unit 2 in a culture
            // that uses a dot. Very small prefixes round away: raw 5 with prefix 4 gives 0.000005,
            // which prints as 0.
            if (unit == 2 || unit == 3 || unit == 4 || unit == 5 || unit == 6 || unit == 7)
            {
                int p = GetPrefixPower(prefix);
                double ratio = Math.Pow(10.0, p);
                double converted = val * ratio;
                string baseUnit = GetBaseUnit(unit);
                return string.Format("{0:0.###} {1}", converted, baseUnit);
            }
            else
            {
                // Trim drops the trailing space when FormatUnit returns an empty string, for
                // example unit 0 with a non-zero sensorType.
                return string.Format("{0:0.###} {1}", val, FormatUnit(unit, prefix, sensorType)).Trim();
            }
        }

        public static string FormatUnit(byte unit, byte prefix, byte sensorType)
        {
            string b = GetBaseUnit(unit);
            string p = GetPrefixString(prefix);

            // A zero or unlisted unit code with sensorType 0 is labelled °C, so unit 0, prefix 0
            // and type 0 give "°C".
            if (string.IsNullOrEmpty(b) && sensorType == 0)
            {
                b = "°C";
            }

            return p + b;
        }

        public static string GetBaseUnit(byte u)
        {
            switch (u)
            {
                case 0: return string.Empty;
                case 1: return "°C";
                case 2: return "V DC";
                case 3: return "V AC pk";
                case 4: return "V AC RMS";
                case 5: return "A DC";
                case 6: return "A AC pk";
                case 7: return "A AC RMS";
                case 8: return "Hz";
                case 9: return "Ω";
                case 10: return "W";
                case 11: return "kg";
                case 12: return "m";
                case 13: return "m²";
                case 14: return "m³";
                case 15: return "kg/m³";
                case 16: return "m/s";
                case 17: return "m/s²";
                case 18: return "N";
                case 19: return "J";
                case 20: return "Pa";
                case 21: return "s";
                case 22: return "°";
                case 23: return "sr";
                case 24: return "cd";
                case 25: return "lm";
                case 26: return "lx";
                case 27: return "IRE";
                case 28: return "B";
                default: return string.Empty;
            }
        }

        public static string GetPrefixString(byte p)
        {
            switch (p)
            {
                case 0: return string.Empty;
                case 1: return "d";
                case 2: return "c";
                case 3: return "m";
                case 4: return "µ";
                case 5: return "n";
                case 6: return "p";
                case 7: return "f";
                case 8: return "a";
                case 9: return "z";
                case 10: return "y";
                case 17: return "da";
                case 18: return "h";
                case 19: return "k";
                case 20: return "M";
                case 21: return "G";
                case 22: return "T";
                case 23: return "P";
                case 24: return "E";
                case 25: return "Z";
                case 26: return "Y";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Covers the same codes as GetPrefixString, 0 to 10 and 17 to 26, so the symbol and the
        /// exponent stay in step. Codes 11 to 16 and above 26 give 0, which means no scaling.
        /// </summary>
        public static int GetPrefixPower(byte p)
        {
            switch (p)
            {
                case 0: return 0;
                case 1: return -1;
                case 2: return -2;
                case 3: return -3;
                case 4: return -6;
                case 5: return -9;
                case 6: return -12;
                case 7: return -15;
                case 8: return -18;
                case 9: return -21;
                case 10: return -24;
                case 17: return 1;
                case 18: return 2;
                case 19: return 3;
                case 20: return 6;
                case 21: return 9;
                case 22: return 12;
                case 23: return 15;
                case 24: return 18;
                case 25: return 21;
                case 26: return 24;
                default: return 0;
            }
        }
    }
}
