/*
 * Appends comma-separated date, time and message lines to ScanTel.log in the directory set by
 * SetLogDir. The directory is static, so every FileSupport instance writes to the same file, and a
 * failed write only prints to the console.
 */
using System;
using System.IO;

namespace Zenvato
{
public class FileSupport
{
    private static string sWorkDir;
    string fileName = "ScanTel.log";

     public void SetLogDir(string sPath)
    {
        // A backslash is appended, so sPath is expected without a trailing separator.
        sWorkDir = sPath + "\\";
    }
    public void Log(string sMsg)
    {
        try{
            // append text to LOG
            File.AppendAllText(sWorkDir+fileName, DateTime.Now.ToShortDateString() + "," + DateTime.Now.TimeOfDay.ToString() + "," + sMsg + "\r\n");
        }catch{
            Console.WriteLine("Error writing to log file");
        }
    }
}
}
