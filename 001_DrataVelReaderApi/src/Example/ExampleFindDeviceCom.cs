/*
 * Lists serial port names by reading the values under
 * HKEY_LOCAL_MACHINE\HARDWARE\DEVICEMAP\SERIALCOMM through the ANSI registry functions of
 * advapi32. The key is opened once, and its values are enumerated by index until the no-more-items
 * code comes back. The data string of each value is collected as a port name, and the key is
 * closed in finally. The result is never null: an unopened key, an empty key or an exception
 * yields an empty array, or whatever was collected before the exception.
 */
using System;
using System.Collections.Generic;

using DrataVel.Reader.Api.Utils;

namespace DrataVel.Reader.Api.Example
{
    /// <summary>
    /// 需要搜索出串口通讯的阅读器，可参考此类。
    /// </summary>
    public class ExampleFindDeviceCom
    {
        /// <summary>
        /// 获取系统中的串口
        /// </summary>
        /// <returns>系统中串口名称数组，如没有串口返回空</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string[] GetSerialPortNames()
        {
            string[] ret = null;           

            List<string> DeviceList = new List<string>();

            // 0x80000002 is the predefined HKEY_LOCAL_MACHINE handle. The unchecked cast keeps its
            // bit pattern in a negative int, which is cast back to uint for the call.
            int HKEY_LOCAL_MACHINE = unchecked((int)(0x80000002));
            int hKey = -1;
            int openRes = RegOpenKeyA((uint)HKEY_LOCAL_MACHINE, "HARDWARE\\DEVICEMAP\\SERIALCOMM", ref hKey);

            try
            {
                // A nonzero open result means the key was not opened. The list then stays empty.
                if (0 == openRes)
                {
                    int deviceIndex = 0;
                    int lpValueNameLen = 255;//保留值名称的字符缓冲区大小;
                    // 259 is the Win32 no-more-items return code that ends the enumeration.
                    int REG_TRIER = 259;
                    // Both buffers are 255-space strings, marshalled as VBByRefStr so the API
                    // writes into them. The size variables pass the capacity in and come back
                    // holding the length actually written.
                    string lpValueName = "".PadRight(lpValueNameLen, ' ');
                    int lpValueNameSize = lpValueNameLen;
                    string lpData = "".PadRight(lpValueNameLen, ' ');
                    int lpDataSize = lpValueNameLen;
                    //如果枚举器中没有更多的数据时，返回非0的返回值
                    while (REG_TRIER != RegEnumValueA(hKey, deviceIndex, ref lpValueName, ref lpValueNameSize, 0, 0, ref lpData, ref lpDataSize))
                    {
                        // lpDataSize counts the data written. A trailing NUL is dropped, so
                        // "COM3\0" with size 5 becomes size 4 and "COM3".
                        if (lpDataSize > 0)
                        {
                            //如果结尾有\0则减1
                            if (0 == lpData[lpDataSize - 1])
                            {
                                lpDataSize--;
                            }
                            DeviceList.Add(lpData.Substring(0, lpDataSize));
                        }
                        // Each call overwrites the size variables with actual lengths, so they are
                        // reset to capacity before the next index is requested.
                        ++deviceIndex;
                        //每次调用此函数后都需要重新请求
                        lpValueName = "".PadRight(lpValueNameLen, ' ');
                        lpValueNameSize = lpValueNameLen;
                        lpDataSize = lpValueNameLen;
                    }

                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // The key is closed only when the open succeeded, and this holds even after an
                // exception.
                if (0 == openRes)
                {
                    //关闭键
                    RegCloseKey(hKey);
                }
            }

            // An empty array rather than null lets callers iterate without a null check.
            if (DeviceList.Count == 0)
            {
                ret = new string[] { };
            }
            else
            {
                ret = DeviceList.ToArray();
            }


            return ret ;           
        }

        /// <summary>
        /// Registry handles are passed as int in all three declarations, and the A entry points
        /// with CharSet.Ansi select the ANSI versions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "RegCloseKey", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        private static extern int RegCloseKey(int hKey); //关闭注册表

        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "RegOpenKeyA", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]  //导入RegOpenKeyA
        private static extern int RegOpenKeyA(uint hKey, string strSubKey, ref int hSubKey);  //声明打开键RegOpenKeyA

        [System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "RegEnumValueA", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)] //导入RegEnumValueA
        private static extern int RegEnumValueA(int hKey, int dwIndex, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpValueName, ref int lpcbValueName, int lpReserved, int lpType, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpData, ref int lpcbData);  //声明枚举一个特定键值RegEnumValueA

    }




}
