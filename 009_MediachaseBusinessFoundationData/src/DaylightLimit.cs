using System;
using System.Runtime.InteropServices;

namespace Mediachase.BusinessFoundation.Data
{
    /// <summary>
    /// The date and time a daylight or standard period starts, laid out as the raw time zone data
    /// stores it: eight 16-bit parts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), Serializable]
    struct DaylightLimit
    {
        public short Year;
        public short Month;
        public short DayOfWeek;
        public short Day;
        public short Hour;
        public short Minute;
        public short Second;
        public short Milliseconds;
    }
}
