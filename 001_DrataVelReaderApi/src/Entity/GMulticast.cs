/*
 * Holds one device's settings from a broadcast packet, all as strings, and can build them from
 * text of the form ^KEY:VALUE,KEY:VALUE$. Both constructors start every field at the empty string,
 * so a key that is absent, unknown or malformed leaves "" rather than null. Only text that both
 * begins with ^ and ends with $ is parsed; any other text gives an object with every field empty.
 * ToString shows just the MAC and IP.
 */
using System;


namespace DrataVel.Reader.Api.Entity
{
    /// <summary>
    /// 广播包结构
    /// </summary>
    public class GMulticast
    {
        private string mac ;

        public string MAC
        {
            get { return mac; }
            set { mac = value; }
        }

        private string ip ;

        public string IP
        {
            get { return ip; }
            set { ip = value; }
        }
        private string serverPort ;

        public string ServerPort
        {
            get { return serverPort; }
            set { serverPort = value; }
        }
        private string remoteIP ;

        public string RemoteIP
        {
            get { return remoteIP; }
            set { remoteIP = value; }
        }
        private string remotePort ;

        public string RemotePort
        {
            get { return remotePort; }
            set { remotePort = value; }
        }
        private string workingMode ;

        public string WorkingMode
        {
            get { return workingMode; }
            set { workingMode = value; }
        }
        private string connectMode ;

        public string ConnectMode
        {
            get { return connectMode; }
            set { connectMode = value; }
        }
        private string deviceType ;

        public string DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; }
        }
        private string dHCP;

        public string DHCP
        {
            get { return dHCP; }
            set { dHCP = value; }
        }
        private string mask;

        public string Mask
        {
            get { return mask; }
            set { mask = value; }
        }
        private string gateway;

        public string Gateway
        {
            get { return gateway; }
            set { gateway = value; }
        }
        public GMulticast()
        {
            // Fields start as "" so the getters return an empty string, not null, until a value is
            // assigned.
            mac = "";
            ip = "";
            serverPort = "";
            remoteIP = "";
            remotePort = "";
            workingMode = "";
            connectMode = "";
            deviceType = "";
            dHCP = "";
            mask = "";
            gateway = "";
        }

        /// <summary>
        /// param must be non-null, because StartsWith is called on it directly before any check.
        /// </summary>
        public GMulticast(String param)
        {
            mac = "";
            ip = "";          
            serverPort = "";
            remoteIP = "";
            remotePort = "";
            workingMode = "";
            connectMode = "";
            deviceType = "";
            dHCP = "";
            mask = "";
            gateway = "";
            // Text lacking either marker is ignored as a whole and leaves every field at "".
            if (param.StartsWith("^") && param.EndsWith("$"))
            {
                param = param.TrimStart(new Char[] { '^' }).TrimEnd(new Char[] { '$' }).ToUpper();
                string[] options = param.Split(new char[] { ',' });


                foreach (string option in options)
                {
                    string[] key = option.Trim().Split(new char[] { ':' });
                    // A pair must split into exactly two parts. A value that itself contains ':'
                    // gives three or more parts, and such pairs are dropped along with pairs that
                    // have no colon.
                    if (2 == key.Length)
                    {
                        // Unknown keys fall through the switch and are ignored. If a key repeats,
                        // the later pair overwrites the earlier one.
                        switch (key[0])
                        {
                            case "MAC":
                                // Dashes become colons, so "AA-BB-CC" is stored as "AA:BB:CC"
                                // while a colon form would already fail the two-part check above.
                                MAC = key[1].Replace("-",":");
                                break;
                            case "IP":
                                IP = key[1];
                                break;
                            case "MASK":
                                Mask = key[1];
                                break;
                            case "GATEWAY":
                                Gateway = key[1];
                                break;
                            case "SERVERPORT":
                                ServerPort = key[1];
                                break;
                            case "REMOTEIP":
                                RemoteIP = key[1];
                                break;
                            case "REMOTEPORT":
                                RemotePort = key[1];
                                break;
                            case "WORKINGMODE":
                                WorkingMode = key[1];
                                break;
                            case "CONNECTMODE":
                                ConnectMode = key[1];
                                break;
                            case "DEVICETYPE":
                                DeviceType = key[1];
                                break;
                            case "DHCP":
                                DHCP = key[1];
                                break;
                        }
                    }
                }
            }
        }

        public override string ToString()
        {
            // Only MAC and IP are shown, so other fields do not appear when the object is printed.
            return "MAC:" + MAC + ",IP:" + IP ;
        }
      
    }
}
