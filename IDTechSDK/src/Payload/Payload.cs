using System;

namespace Payload
{
    /// <summary>
    /// Look-up of the strings that the EMV callback responses hide. The table is not part of the
    /// sources, so every look-up fails.
    /// </summary>
    public static class StringTable
    {
        public static string ReadInternedString(int index)
        {
            throw new NotSupportedException("Payload.StringTable is not part of the sources: string " + index + " is not available.");
        }
    }
}
