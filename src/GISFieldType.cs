using System;

namespace Welririx.GIS
{
    /// <summary>
    /// The variant type numbers that GISField.Type holds.
    /// </summary>
    public static class GISFieldType
    {
        /// <summary>
        /// GISRecord.UpdateComponentProperty compares field.Type against these exact numbers to
        /// pick a conversion.
        /// </summary>
        public const ushort Int32 = 3;
        public const ushort DateTime = 7;
        public const ushort Char = 16;
        public const ushort UInt32 = 19;
        public const ushort Int64 = 20;
        public const ushort UInt64 = 21;
    }
}
