/*
 * Converts a physical path to an application-relative path, and splits a 32-bit value into 16-bit
 * halves.
 */
using System;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace WebMonitor.Tools
{
    public class Utils
    {
        public static string ResolveVirtual(string physicalPath, string appDir)
        {
            // physicalPath must be at least as long as appDir. With C:\app\ as appDir,
            // C:\app\img\a.bmp turns into /img/a.bmp here and leaves as img/a.bmp.
            string path = physicalPath.Substring(appDir.Length).Replace('\\', '/').Insert(0, "/");
            if (path.IndexOf('/') == 0)
                path = path.Remove(0, 1);
            return path;
        }
        public static int LoWord(int dwValue)
        {
            return (dwValue & 0xFFFF);
        }
        public static int HiWord(int dwValue)
        {
            // The mask drops sign-extended bits, so -1 gives 0xFFFF.
            return ((dwValue >> 16) & 0xFFFF);
        }
    }
}
