/*
 * Holds one module's readings within a frame: its type, serial number, responder address, status,
 * and 16 pressure and 16 temperature values.
 */
using System;
namespace Zenvato {
    class DsaDts5kModuleData {
       internal string sModuleType;
       internal int iSerialNo;
       internal UInt16 iResponderAdrs;
       internal UInt16 iStatus;
       internal float[] fPres;
       internal float[] fTemp;
       internal readonly int NUM_PRESSURES = 16;

        internal DsaDts5kModuleData() {
            fPres = new float[NUM_PRESSURES];
            fTemp = new float[NUM_PRESSURES];
        }
    }
}
