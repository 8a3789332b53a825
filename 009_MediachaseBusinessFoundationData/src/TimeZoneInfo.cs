/*
 * A sequential-layout struct of time zone biases and standard and daylight transition rules that
 * can be filled directly from a raw byte block. Fields are mapped in declaration order, so
 * reordering them changes how the bytes are read.
 */
using System;
using System.Runtime.InteropServices;

namespace Mediachase.BusinessFoundation.Data
{
    [StructLayout(LayoutKind.Sequential), Serializable]
    struct TimeZoneInfo
    {
        public int Bias;
        public int StandardBias;
        public int DaylightBias;
        public DaylightLimit StandardDate;
        public DaylightLimit DaylightDate;

        public TimeZoneInfo(int bias, int standardBias, int daylightBias, DaylightLimit standardDate, DaylightLimit daylightDate)
        {
            this.Bias = bias;
            this.StandardBias = standardBias;
            this.DaylightBias = daylightBias;
            this.StandardDate = standardDate;
            this.DaylightDate = daylightDate;
        }

        /// <summary>
        /// The array length must equal the struct's marshalled size, or ArgumentException is
        /// thrown. The array is pinned so the garbage collector cannot move it while PtrToStructure
        /// copies from its address, and the handle is freed in finally even if the copy throws.
        /// </summary>
        public static TimeZoneInfo LoadFromRawData(byte[] rawData)
        {
            TimeZoneInfo tzi1 = new TimeZoneInfo();

            if (rawData.Length != Marshal.SizeOf(tzi1))
                throw new ArgumentException(null, "rawData");

            GCHandle hand = GCHandle.Alloc(rawData, GCHandleType.Pinned);
            try
            {
                return (TimeZoneInfo)Marshal.PtrToStructure(hand.AddrOfPinnedObject(), typeof(TimeZoneInfo));
            }
            finally
            {
                hand.Free();
            }
        }
    }
}
