/*
 * Binds three sdtapi.dll exports as static externs, each taking a port number, an open flag and
 * caller-owned byte buffers.
 */
namespace GarlaZo
{
    using System.Runtime.InteropServices;

    // The card reader's SDK: 0x9F is "card found", 0x90 "done".
    public class GarlaZo
    {
        [DllImport("sdtapi.dll")]
        public static extern int SDT_StartFindIDCard(int iPort, byte[] pucManaInfo, int iIfOpen);

        [DllImport("sdtapi.dll")]
        public static extern int SDT_SelectIDCard(int iPort, byte[] pucManaMsg, int iIfOpen);

        /// <summary>
        /// Lengths pass by ref so the native call can update them.
        /// </summary>
        [DllImport("sdtapi.dll")]
        public static extern int SDT_ReadBaseMsg(int iPort, byte[] pucCHMsg, ref uint puiCHMsgLen, byte[] pucPHMsg, ref uint puiPHMsgLen, int iIfOpen);
    }
}
