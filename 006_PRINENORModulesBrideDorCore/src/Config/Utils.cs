/*
 * Maps a time of day to the code of the appointment slot it falls in. GetTimespanValue reads the
 * three slot settings from the business config and tries them in a fixed order: morning, noon,
 * then evening. IsInTimespan parses each "HH:mm-HH:mm" setting and does the range test. A missing
 * or malformed setting simply never matches.
 */
using System;
using System.Globalization;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 取得指定时间所在的预约时段（早上、中午、晚上）的编码，即 Appointment_Timespan 保存的值。
        /// 时段划分取自系统参数 TIMESPAN_ZAOSHANG / TIMESPAN_ZHONGWU / TIMESPAN_WANSHANG（格式 HH:mm-HH:mm，
        /// 含开始时间，不含结束时间）；不在任何时段内时返回空字符串。
        /// </summary>
        /// <param name="dateTime">时间</param>
        /// <param name="systemConfig">系统配置</param>
        /// <returns>Enums.Appointment.Timespan 的编码（"1"、"2"、"3"）或空字符串</returns>
        public static string GetTimespanValue(DateTime dateTime, SystemConfig systemConfig)
        {
            SystemConfig.BizConfig bizConfig = systemConfig.BizConfigInfo;
            // Only the clock part is compared, so the date of dateTime has no effect on the
            // result.
            TimeSpan time = dateTime.TimeOfDay;

            // The first matching slot wins. If the morning and noon settings overlap, a time
            // inside both returns the morning code.
            if (IsInTimespan(time, bizConfig.Timespan_Zaoshang))
            {
                return ((int)Enums.Appointment.Timespan.Zaoshang).ToString("d");
            }
            if (IsInTimespan(time, bizConfig.Timespan_Zhongwu))
            {
                return ((int)Enums.Appointment.Timespan.Zhongwu).ToString("d");
            }
            if (IsInTimespan(time, bizConfig.Timespan_Wanshang))
            {
                return ((int)Enums.Appointment.Timespan.Wanshang).ToString("d");
            }
            return string.Empty;
        }

        /// <summary>
        /// 判断时间是否落在“HH:mm-HH:mm”表示的时段内；时段为空或格式无效时返回 false。
        /// </summary>
        private static bool IsInTimespan(TimeSpan time, string timespanSetting)
        {
            if (string.IsNullOrEmpty(timespanSetting))
            {
                return false;
            }

            string[] parts = timespanSetting.Split('-');
            TimeSpan begin;
            TimeSpan end;
            // The setting must split into exactly two parts, and both must parse once trimmed. For
            // example, "08:00 - 12:00" parses, while "08:00-12:00-13:00" fails and returns false.
            if (parts.Length != 2
                || !TimeSpan.TryParse(parts[0].Trim(), CultureInfo.InvariantCulture, out begin)
                || !TimeSpan.TryParse(parts[1].Trim(), CultureInfo.InvariantCulture, out end))
            {
                return false;
            }

            // The begin time is included and the end time is excluded. With "08:00-12:00", 11:59
            // matches and 12:00 does not. A setting whose end is not after its begin matches no
            // time.
            return time >= begin && time < end;
        }
    }
}
