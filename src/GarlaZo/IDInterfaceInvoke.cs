/*
 * Reads an identity card through the native GarlaZo calls on a port resolved by Idport. It decodes
 * fixed byte ranges of the returned text buffer as GB2312 into a Hashtable of name, sex,
 * certificate number, birthday, address and raw photo bytes. The three native calls run in a fixed
 * order (find, select, read), and each later step runs only if the previous one returned its
 * expected status code. Any other code throws an exception whose message names the failed step.
 * ConvertDate reshapes the eight-digit birth date so it can be parsed as a DateTime.
 */
namespace GarlaZo
{
    using Comm;
    using System;
    using System.Collections;
    using System.Text;

    public class IDInterfaceInvoke
    {
        /// <summary>
        /// Returns "Success" and sets ht only when all three steps succeed. Every failure,
        /// including a date parse error, leaves through an exception, and the catch keeps its
        /// message.
        /// </summary>
        public string ReadCardId(string port, out Hashtable ht)
        {
            try
            {
                byte[] iCDev = new byte[255];
                byte[] sSelectedSNBuffer = new byte[255];
                // Receives the photo data from SDT_ReadBaseMsg, which is stored in the table
                // unchanged under "Photo".
                byte[] dataBuffer = new byte[0xbd0];
                byte[] textBuffer = new byte[255];
                uint puiCHMsgLen = 0;
                uint puiPHMsgLen = 0;
                int result = 0;
                Hashtable hashtable = new Hashtable();
                Idport idport = new Idport();
                // The port name is mapped once to a device number that all three native calls
                // share.
                int portNumber = idport.PortNumber(ShengTypes.Inference, port);
                result = GarlaZo.SDT_StartFindIDCard(portNumber, iCDev, 1);
                if (result == 0x9f)
                {
                    result = GarlaZo.SDT_SelectIDCard(portNumber, sSelectedSNBuffer, 1);
                    if (result == 0x90)
                    {
                        result = GarlaZo.SDT_ReadBaseMsg(portNumber, textBuffer, ref puiCHMsgLen, dataBuffer, ref puiPHMsgLen, 1);
                        if (result == 0x90)
                        {
                            // Fields sit at fixed byte offsets in textBuffer: name 0–31, sex
                            // 31–34, birth date 44–53, address 53–124 and certificate number
                            // 124–143.
                            string name = Encoding.GetEncoding("gb2312").GetString(textBuffer, 0, 0x1f);
                            string sex = Encoding.GetEncoding("gb2312").GetString(textBuffer, 0x1f, 0x22 - 0x1f);
                            Encoding.GetEncoding("gb2312").GetString(textBuffer, 0x22, 0x2c - 0x22);
                            string birthDate = Encoding.GetEncoding("gb2312").GetString(textBuffer, 0x2c, 0x35 - 0x2c);
                            string address = Encoding.GetEncoding("gb2312").GetString(textBuffer, 0x35, 0x7c - 0x35);
                            string certNo = Encoding.GetEncoding("gb2312").GetString(textBuffer, 0x7c, 0x8f - 0x7c);
                            Encoding.GetEncoding("gb2312").GetString(textBuffer, 0x8f, 0xae - 0x8f);
                            Encoding.GetEncoding("gb2312").GetString(textBuffer, 0xae, 0xb7 - 0xae);
                            Encoding.GetEncoding("gb2312").GetString(textBuffer, 0xb7, 0xc0 - 0xb7);
                            hashtable.Add("Name", name);
                            hashtable.Add("Sex", sex);
                            hashtable.Add("CertNo", certNo);
                            // A birth date such as "19900102" becomes "1990-01-02 00:00:00" before
                            // Convert.ToDateTime parses it.
                            DateTime birthday = Convert.ToDateTime(this.ConvertDate(birthDate, 1) + " 00:00:00");
                            hashtable.Add("Birthday", birthday);
                            hashtable.Add("Address", address);
                            hashtable.Add("Photo", dataBuffer);
                            ht = hashtable;
                            return "Success";
                        }
                        throw new Exception("读卡信息失败！");
                    }
                    throw new Exception("选卡失败！");
                }
                throw new Exception("找卡失败!");
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// Only the first eight characters are used, as year, month and day. Mode 1 joins them with
        /// dashes and mode 2 with dots, and mode 2 returns "长期" unchanged. Shorter input or any
        /// other mode gives an empty string.
        /// </summary>
        private string ConvertDate(string date, int mode)
        {
            if (1 == mode)
            {
                if (date.Length >= 8)
                {
                    string year = date.Substring(0, 4);
                    string month = date.Substring(4, 2);
                    string day = date.Substring(6, 2);
                    return string.Format("{0}-{1}-{2}", year, month, day);
                }
            }
            else if (2 == mode)
            {
                if (date.Equals("长期"))
                {
                    return "长期";
                }
                if (date.Length >= 8)
                {
                    string year = date.Substring(0, 4);
                    string month = date.Substring(4, 2);
                    string day = date.Substring(6, 2);
                    return string.Format("{0}.{1}.{2}", year, month, day);
                }
            }
            return "";
        }
    }
}
