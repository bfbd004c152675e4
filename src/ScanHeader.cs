using System;

namespace Zenvato
{
    /// <summary>
    /// Standard ESP scan header size is 136 bytes.
    /// </summary>
    public class ScanHeader
    {
        /// <summary>
        /// The arrays below are left null by the constructor, so whoever fills them must allocate
        /// them first.
        /// </summary>
        public System.UInt16 sBhSize;          // size of full header (136)
        public byte[] cDate  ;                  // characters used to from date
        public byte[] cTime ;                   // characters used to from time
        public System.UInt32 [] ulFps;         // fps of channels in a module
        public System.UInt16 [] usAvg  ;       // Avg used for channels in a module
        public System.UInt16 [] ulNumChan  ;   // number of bytes in EU string
        public System.UInt32 ulPeriod;         // period in ms for D/A conversion
        public System.UInt16 usAdTrig ;        // A/D trigger source - usually 0x0414 used
        public System.UInt16 usAdCor  ;        // A/D correlation mode - usually 0 used
        public float fCvtUnits;                // conversion to engineering units if used
        public float fMaxEu  ;                 // max pressure of module if used
        public float fMinEu  ;                 // min pressure of module if used
        public System.UInt16 [] usMSN ;        // serial number of module
        public System.UInt16[] usNumChan;      // number of channels on module


        public ScanHeader()
        {
        }
    }
    /// <summary>
    /// DSA scan returned to PC.
    /// </summary>
    /// 
    #region DSA
    public class DsaScan
    {
        public UInt16 iPacketType;
        public UInt16 iPad1;
        public UInt32 lFrameNum;
        public short[] iPres;
        public float[] fPres;
        public short[] iTemp;
        public float[] fTemp;
        public UInt32 lTimeUnits;
        public UInt32 lTime;

        public DsaScan()
        {
            iPres = new short[16];
            fPres = new float[16];
            iTemp = new short[16];
            fTemp = new float[16];

        }

    }    

    #endregion DSA

    #region DTS
    /// <summary>
    /// DTS scan. It holds 64 thermocouple temperatures, 8 RTD temperatures, and one status word per
    /// thermocouple channel.
    /// </summary>
    public class DtsScan
    {
        public uint lPacketType;
        public uint lGeneralStatus;
        public uint lFrameNum;
        public float[] fTcTemp;
        public float[] fRtdTemp;
        public uint lTimeStamp;
        public uint[] lChannelStatus;
        public uint ulPtpSec;
        public uint ulPtpNSec;
        public uint ulPtpLastUpdate;
        public uint[] lSpare;

        /// <summary>
        /// lChannelStatus has the same length as fTcTemp, so each thermocouple has its own status
        /// entry.
        /// </summary>
        public DtsScan()
        {
            fTcTemp = new float[64];
            fRtdTemp = new float[8];
            lChannelStatus = new uint[64];
            lSpare = new uint[1];

        }
    }
    #endregion DTS

}
