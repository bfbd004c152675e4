/*
 * Holds one frame's header fields and a list of per-module records. The constructor adds one empty
 * DsaDts5kModuleData per module, so moduleList[0] to moduleList[numModules - 1] can be filled in
 * place.
 */
using System;
using System.Collections.Generic;
namespace Zenvato {
    class Frame {
        // Ushort    2 bytes
        // Ulong     4 bytes
       internal UInt16 iPacketId;
       internal UInt16 iNumModules;
       internal UInt32 lFrameNum;
       internal UInt32 lTimeSec;
       internal UInt32 lTimeNanoSec;
       internal readonly int NUM_SPARE_BYTES_HEADER = 12;
       /// <summary>
       /// Used as a bitwise AND, it keeps the low 14 bits, e.g. 0xC123 becomes 0x0123.
       /// </summary>
       internal readonly UInt16 SERIAL_NO_MASK = 0x3FFF ;
       internal readonly int NUM_SPARE_BYTES_DEVICE_DATA = 8;

       internal List<DsaDts5kModuleData> moduleList = new List<DsaDts5kModuleData>();
       
        internal Frame(UInt16 numModules) {
            Console.WriteLine("Creating frame with " + numModules + " modules");
            this.iNumModules = numModules ;
            
            for (int i = 0; i < numModules; i++)
            {
                moduleList.Add(new DsaDts5kModuleData());
            }
        }
    }
}
