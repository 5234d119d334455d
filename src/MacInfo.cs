/*
 * Produces an uppercase hex hardware-address string without separators by trying three sources in
 * turn: the first network interface reported Up, then the first IP-enabled WMI adapter
 * configuration, and finally random bytes. Each later stage runs only when the earlier ones left
 * the string empty.
 */
using System;
using System.Net.NetworkInformation;
using System.Management;

namespace eltaLix
{
    static class MacInfo
    {
        public static string GetMacAddress()
        {
            string macStr = "";
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface n in adapters)
            {
                if (n.OperationalStatus == OperationalStatus.Up)
                {
                    // The loop stops at the first Up interface even when that interface's address
                    // is empty, so the WMI stage then has to supply the value.
                    macStr = n.GetPhysicalAddress().ToString();
                    break;
                }
            }

            if (string.IsNullOrEmpty(macStr))
            {
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    using (mo)
                    {
                        // The boolean WMI property formats as "True", so this string compare
                        // selects enabled adapters.
                        if (mo["IPEnabled"].ToString() == "True")
                        {
                            macStr = mo["MacAddress"].ToString();
                            break;
                        }
                    }
                }
                moc.Dispose();
                mc.Dispose();
                // Strips the colons WMI puts between byte pairs and uppercases the result, giving
                // the same form as the first stage.
                if (!string.IsNullOrEmpty(macStr)) { macStr = macStr.Replace(":", "").ToUpper(); }
            }

            if (string.IsNullOrEmpty(macStr))
            {
                // Six random bytes, each written as two hex digits, give 12 characters; the value
                // differs on every call.
                byte[] macByte = new byte[6];
                Random r = new Random();
                r.NextBytes(macByte);
                for(int i = 0;i <macByte.Length;i++)
                {
                    macStr += macByte[i].ToString("X2");
                }
            }
            
            return macStr;
        }
    }
}
