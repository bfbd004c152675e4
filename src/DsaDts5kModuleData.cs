using System;
namespace Zenvato {
    /// <summary>
    /// Pressure and temperature readings for a single module, with 16 of each.
    /// </summary>
    class DsaDts5kModuleData {
       internal string iModuleType;
       internal int iSerialNo;
       internal UInt16 iResponderAdrs;
       internal UInt16 iStatus;
       internal float[] fPres;
       internal float[] fTemp;
       internal readonly int NUM_PRESSURES = 16;

        internal DsaDts5kModuleData() {
            // The literal 16 here must stay equal to NUM_PRESSURES.
            fPres = new float[16];
            fTemp = new float[16];
        }
    }
}
