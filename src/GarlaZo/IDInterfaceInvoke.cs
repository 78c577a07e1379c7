namespace GarlaZo
{
    using Comm;
    using System;
    using System.Collections;
    using System.Text;

    public class IDInterfaceInvoke
    {
        public string ReadCardId(string port, out Hashtable ht)
        {
            try
            {
                byte[] iCDev = new byte[255];
                byte[] sSelectedSNBuffer = new byte[255];
                byte[] dataBuffer = new byte[0xbd0];
                byte[] buffer6 = new byte[255];
                uint puiCHMsgLen = 0;
                uint puiPHMsgLen = 0;
                int num = 0;
                Hashtable hashtable = new Hashtable();
                Idport port2 = new Idport();
                int num2 = port2.ModeByHardface(ShengTypes.Inference, port);
                num = GarlaZo.SDT_StartFindIDCard(num2, iCDev, 1);
                if (num == 0x9f)
                {
                    num = GarlaZo.SDT_SelectIDCard(num2, sSelectedSNBuffer, 1);
                    if (num == 0x90)
                    {
                        num = GarlaZo.SDT_ReadBaseMsg(num2, buffer6, ref puiCHMsgLen, dataBuffer, ref puiPHMsgLen, 1);
                        if (num == 0x90)
                        {
                            string str = Encoding.GetEncoding("gb2312").GetString(buffer6, 0, 0x1f);
                            string str2 = Encoding.GetEncoding("gb2312").GetString(buffer6, 0x1f, 0x22 - 0x1f);
                            Encoding.GetEncoding("gb2312").GetString(buffer6, 0x22, 0x2c - 0x22);
                            string s = Encoding.GetEncoding("gb2312").GetString(buffer6, 0x2c, 0x35 - 0x2c);
                            string str4 = Encoding.GetEncoding("gb2312").GetString(buffer6, 0x35, 0x7c - 0x35);
                            string str5 = Encoding.GetEncoding("gb2312").GetString(buffer6, 0x7c, 0x8f - 0x7c);
                            Encoding.GetEncoding("gb2312").GetString(buffer6, 0x8f, 0xae - 0x8f);
                            Encoding.GetEncoding("gb2312").GetString(buffer6, 0xae, 0xb7 - 0xae);
                            Encoding.GetEncoding("gb2312").GetString(buffer6, 0xb7, 0xc0 - 0xb7);
                            hashtable.Add("Name", str);
                            hashtable.Add("Sex", str2);
                            hashtable.Add("CertNo", str5);
                            DateTime time = Convert.ToDateTime(this.ConvertDate(s, 1) + " 00:00:00");
                            hashtable.Add("Birthday", time);
                            hashtable.Add("Address", str4);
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

        private string ConvertDate(string str, int mode)
        {
            if (1 == mode)
            {
                if (str.Length >= 8)
                {
                    string arg = str.Substring(0, 4);
                    string str2 = str.Substring(4, 2);
                    string str3 = str.Substring(6, 2);
                    return string.Format("{0}-{1}-{2}", arg, str2, str3);
                }
            }
            else if (2 == mode)
            {
                if (str.Equals("长期"))
                {
                    return "长期";
                }
                if (str.Length >= 8)
                {
                    string str5 = str.Substring(0, 4);
                    string str6 = str.Substring(4, 2);
                    string str7 = str.Substring(6, 2);
                    return string.Format("{0}.{1}.{2}", str5, str6, str7);
                }
            }
            return "";
        }
    }
}
