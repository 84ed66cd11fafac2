using System;
using System.Globalization;
using System.Text;

namespace BelraVex
{
    /// <summary>
    /// The text files of "Key:Value" lines that the tools and debug settings use.
    /// </summary>
    public class UEEditTextFile : UETextFile
    {
        public UEEditTextFile()
        {
        }

        public UEEditTextFile(Encoding encode)
            : base(encode)
        {
        }

        /// <summary>
        /// Parses a value text as T (invariant culture, surrounding blanks ignored). A bool may
        /// also be written as a number (non-zero is true). Text that does not parse gives
        /// default(T).
        /// </summary>
        public static T ParseValueByStr<T>(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return default(T);
            }
            string trimmed = str.Trim();
            try
            {
                if (typeof(T) == typeof(bool))
                {
                    bool b;
                    if (bool.TryParse(trimmed, out b))
                    {
                        return (T)(object)b;
                    }
                    double d;
                    if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        return (T)(object)(d != 0);
                    }
                    return default(T);
                }
                if (typeof(T).IsEnum)
                {
                    return (T)Enum.Parse(typeof(T), trimmed, true);
                }
                return (T)Convert.ChangeType(trimmed, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return default(T);
            }
            catch (OverflowException)
            {
                return default(T);
            }
            catch (ArgumentException)
            {
                return default(T);
            }
            catch (InvalidCastException)
            {
                return default(T);
            }
        }
    }
}
