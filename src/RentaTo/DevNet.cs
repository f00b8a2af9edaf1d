using System;
using System.Management;

namespace RentaTo
{
    /// <summary>
    /// Reads device information through WMI.
    /// </summary>
    public class DevNet
    {
        public enum LcdInfo
        {
            /// <summary>
            /// 屏幕对角线尺寸(英寸)
            /// </summary>
            S_Inch
        }

        /// <summary>
        /// 获取屏幕信息: the monitor's diagonal in inches with one decimal, 0 when no monitor
        /// reports its size.
        /// </summary>
        public static double ScreenInfo(LcdInfo info)
        {
            double inch = 0;
            ManagementObjectSearcher mos = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM WmiMonitorBasicDisplayParams");
            foreach (ManagementObject mo in mos.Get())
            {
                // The sizes are whole centimetres.
                double width = Convert.ToDouble(mo["MaxHorizontalImageSize"]);
                double height = Convert.ToDouble(mo["MaxVerticalImageSize"]);
                inch = Math.Round(Math.Sqrt(width * width + height * height) / 2.54, 1);
                break;
            }
            return inch;
        }
    }
}
