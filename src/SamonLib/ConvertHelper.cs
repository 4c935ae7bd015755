using System;

namespace SamonLib
{
    /// <summary>
    /// Lenient conversions: a null, or a value that does not convert, gives 0.
    /// </summary>
    public static class ConvertHelper
    {
        public static int ToInt(object value)
        {
            try
            {
                return Convert.ToInt32(value);
            }
            catch
            {
                return 0;
            }
        }

        public static float ToFloat(object value)
        {
            try
            {
                return Convert.ToSingle(value);
            }
            catch
            {
                return 0;
            }
        }
    }
}
