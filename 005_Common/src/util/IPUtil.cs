using System.Collections.Generic;
using System.Net;
using System.Windows;

namespace Common.util
{
    /// <summary>
    /// IP工具
    /// </summary>
    public class IPUtil
    {
        /// <summary>
        /// 得到本机IP地址
        /// </summary>
        /// <returns></returns>
        public static string getLocalIP()
        {
            //获取本地的IP地址
            string AddressIP = "";
            // Returns the last IPv4 address found, or an empty string when none exists. Each address
            // is written to the console.
            foreach (IPAddress _IPAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (_IPAddress.AddressFamily.ToString() == "InterNetwork")
                {
                    var localIP = Dns.GetHostName();//获取计算机名  
                    AddressIP = _IPAddress.ToString();
                    System.Console.WriteLine(AddressIP);
                }
            }

            return AddressIP;
        }


        /// <summary>
        /// 获取本机IP列表
        /// </summary>
        /// <returns></returns>
        public static List<string> getLocalIPList()
        {
            List<string> list = new List<string>();

            //获取本地的IP地址
            foreach (IPAddress _IPAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                // "InterNetwork" is the AddressFamily name for IPv4, so IPv6 addresses are
                // skipped. The order follows DNS resolution.
                if (_IPAddress.AddressFamily.ToString() == "InterNetwork")
                {
                    list.Add(_IPAddress.ToString());
                }
            }

            return list;
        }
    }
}
