using System;

namespace Zenvato
{
    #region DSA PTP
    /// <summary>
    /// One DSA scan with timing fields. Each pressure and temperature array has 16 channels.
    /// </summary>
    public class DsaPtpScan
    {

        public uint lPacketType;
        public uint lPacketSize;
        public uint lFrameNum;
        public uint lAvg;
        public float fRate;
        public uint lSpare;
        public uint lUnitCode;
        public float fUnitCvt;

        /// <summary>
        /// Each time is stored as a pair: whole seconds, plus nanoseconds within that second. A
        /// full time is Sec + NSec / 1e9; for example, 5 s and 250000000 ns give 5.25 s.
        /// </summary>
        public uint ulPtpStartSec;   // PTP time in seconds
        public uint ulPtpStartNSec;  // PTP time in nanoseconds within the second of ulPtpTime (above)
        public uint ulPtpLastUpdate;

        public float[] fTemp;
        public Int64[] lTemp;
        public float[] fPress;
        public Int64[] lPress;

        public uint ulPtpFrameSec;   // Frame packet time in PTP seconds
        public uint ulPtpFrameNSec;   // Frame packet time in PTP nanoseconds within the second of ulFramePtpTime (above)

        public uint ulXTrigTimeSec;   // PTP trigger time in PTP seconds
        public uint ulXTrigTimeNSec;   // PTP trigger time in PTP nanoseconds within the second of ulXtrigTimeStampSec (above)

        /// <summary>
        /// The raw and converted arrays for the same quantity share one length, so index i refers
        /// to the same channel in both.
        /// </summary>
        public DsaPtpScan()
        {
            fTemp = new float[16];
            lTemp = new Int64[16];
            fPress = new float[16];
            lPress = new Int64[16];
        }
    }

    #endregion DSA PTP

}
