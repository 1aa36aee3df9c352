using System;

namespace Protection
{
    /// <summary>
    /// Look-up of the integer constants that the contactless commands hide. The table is not part
    /// of the sources, so every look-up fails.
    /// </summary>
    public static class IntValues
    {
        public static int Get(int index)
        {
            throw new NotSupportedException("Protection.IntValues is not part of the sources: value " + index + " is not available.");
        }
    }

    /// <summary>
    /// Look-up of the strings that the contactless commands hide. The table is not part of the
    /// sources, so every look-up fails.
    /// </summary>
    public static class StringValues
    {
        public static string Get(int index)
        {
            throw new NotSupportedException("Protection.StringValues is not part of the sources: string " + index + " is not available.");
        }
    }
}
