/*
 * Defines two holders: RadScanHeader wraps a raw header buffer, and RadScan carries one frame's
 * fields plus four parallel 512-entry arrays.
 */
namespace Zenvato
{
    #region Header
    public class RadScanHeader
    {
        public byte[] bHeader;

        public RadScanHeader()
        { 
            // 136 bytes, the full header size given for ScanHeader.
            bHeader = new byte[136];
        }
    }
    #endregion

    #region Radiance Scan
    public class RadScan
    {
        public byte cType;
        public byte cGroup;
        /// <summary>
        /// Not tied to the 512-entry array length set in the constructor.
        /// </summary>
        public ushort usNumChan;
        public uint uiFrameNum;
        public uint uiTimeInMs;
        public ushort usRadSn;
        public ushort usReserved;
        public long[] lData;
        public float[] fData;
        public short[] iMod;
        public short[] iPort;
        public uint ulPtpStartSec;
        public uint ulPtpStartNSec;
        public uint ulPtpFrameSec;
        public uint ulPtpFrameNSec;


        public RadScan()
        {
            lData = new long[512];
            fData = new float[512];
            iMod = new short[512];
            iPort = new short[512];
        }
    }
    #endregion Radiance Scan
}
