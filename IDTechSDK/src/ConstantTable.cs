using System;

namespace IDTechSDK
{
    /// <summary>
    /// Look-up of the integer constants that the NEO II LCD commands hide. The table is not part of
    /// the sources, so every look-up fails.
    /// </summary>
    public static partial class ConstantTable
    {
        public static int Get(int index)
        {
            throw new NotSupportedException("ConstantTable is not part of the sources: constant " + index + " is not available.");
        }
    }
}
