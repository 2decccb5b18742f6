/*
 * Checks whether an IPv4 address answers. TestNetConnectity rejects anything CheckIPV4Addr
 * refuses, then sends one ICMP echo with a small ASCII payload. It returns true only when the
 * reply status is Success.
 */
using System;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace DrataVel.Reader.Api.Utils

{
    public class NetUtils
    {
        public NetUtils()
        {

        }

        public static bool TestNetConnectity(string strIP)
        {
            if (!CheckIPV4Addr(strIP))
            {
                return false;
            }
            Ping pingSender = new Ping();
            PingOptions options = new PingOptions();
            options.DontFragment = true;
            string data = "GReader";
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
            int timeout = 120; // Timeout 时间，单位：毫秒 
            // With a 120 ms timeout, a slow or missing reply gives a non-Success status and so
            // false.
            PingReply reply = pingSender.Send(strIP, timeout, buffer, options);
            return reply.Status == IPStatus.Success;
        }
        public static bool CheckIPV4Addr(string ip)
        {
            if (string.IsNullOrEmpty(ip))
                return false;
            ip = ip.Trim();
            //判断是否为IP 
            string regex = @"^(25[0-5]|2[0-4]\d|[0-1]?\d?\d)(\.(25[0-5]|2[0-4]\d|[0-1]?\d?\d)){3}$";
            return Regex.IsMatch(ip, regex);
        }
    }
}
