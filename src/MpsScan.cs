/*
 * Holds one MPS scan record: packet header fields, PTP start, frame and trigger times, and
 * temperature and pressure readings kept both as Int64 and float values, plus seven per-channel
 * statistic arrays (average, max, min, RMS, standard deviation, AvgXo and NumOvr).
 */
using System;

namespace Zenvato
{
    #region MPS
    public class MpsScan
    {
        public uint lNumPressureChannels;
        public uint lNumTemperatureChannels;
        public uint lPacketType;
        public uint lPacketSize;
        public uint lFrameNum;
        public uint lScanType;
        public float fRate;
        public uint lStatus;
        public uint lUnitCode;
        public float fUnitCvt;
        public uint ulPtpStartSec;
        public uint ulPtpStartNSec;
        public uint ulPtpLastUpdate;
        public Int64[] lTemp;
        public float[] fTemp;
        public float[] fPress;
        public Int64[] lPress;

        public uint ulSubsetSize;
        public float[] fAvg;
        public float[] fMax;
        public float[] fMin;
        public float[] fRms;
        public float[] fStdev;
        public float[] fAvgXo;
        public float[] fNumOvr;

        public uint ulPtpFrameSec;
        public uint ulPtpFrameNSec;

        public uint ulXTrigTimeSec;
        public uint ulXTrigTimeNSec;

        /// <summary>
        /// Array sizes are fixed here, 8 for temperatures and 64 for pressures and for each
        /// statistic, and do not follow lNumPressureChannels or lNumTemperatureChannels.
        /// </summary>
        public MpsScan()
        {
            fTemp = new float[8];
            lTemp = new Int64[8];

            fPress = new float[64];
            lPress = new Int64[64];

            fAvg = new float[64];
            fMax = new float[64];
            fMin = new float[64];
            fRms = new float[64];
            fStdev = new float[64];
            fAvgXo = new float[64];
            fNumOvr = new float[64];

        }

    }



    #endregion MPS
}
