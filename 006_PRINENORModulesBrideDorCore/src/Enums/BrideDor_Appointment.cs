/*
 * Defines appointment time-slot and status enums and converts stored values to Chinese labels.
 * Null or empty input is returned as is, other input goes through a case-insensitive Enum.Parse,
 * and numbers without a matching case are echoed back. StatusConverter has a second overload that
 * wraps the canceled label in a grey HTML font tag for display in markup.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class Appointment
    {
        public Appointment() { }

        public enum Timespan
        {
            Zaoshang = 1,
            Zhongwu = 2,
            Wanshang = 3,
        }

        public enum Status
        {
            Normal = 1,
            Canceled = 2,
        }
    }

    public class AppointmentConverter
    {
        #region TimespanConverter
        public class TimespanConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value)) { return value; }

                // Timespan covers 1 to 3, so "4" parses without error and is returned as "4". An
                // unknown non-numeric name makes Enum.Parse throw ArgumentException.
                Appointment.Timespan statusId = (Appointment.Timespan)System.Enum.Parse(typeof(Appointment.Timespan), value.ToString(), true);
                switch (statusId)
                {
                    case Appointment.Timespan.Zaoshang: return "早上";
                    case Appointment.Timespan.Zhongwu: return "中午";
                    case Appointment.Timespan.Wanshang: return "晚上";
                    default: return value.ToString();
                }
            }
        }
        #endregion

        #region StatusConverter
        public class StatusConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value)) { return value; }

                Appointment.Status statusId = (Appointment.Status)System.Enum.Parse(typeof(Appointment.Status), value.ToString(), true);
                switch (statusId)
                {
                    case Appointment.Status.Normal: return "正常";
                    case Appointment.Status.Canceled: return "已撤销";
                    default: return value.ToString();
                }
            }

            /// <summary>
            /// The showColor argument is not consulted; calling this overload at all selects the
            /// HTML form. Normal stays plain text and only Canceled is wrapped in grey (#aaaaaa).
            /// </summary>
            public static string Convert_Value_ToText(string value, bool showColor)
            {
                if (string.IsNullOrEmpty(value)) { return value; }

                Appointment.Status statusId = (Appointment.Status)System.Enum.Parse(typeof(Appointment.Status), value.ToString(), true);
                switch (statusId)
                {
                    case Appointment.Status.Normal: return "正常";
                    case Appointment.Status.Canceled: return "<font color='#aaaaaa'>已撤销</font>";
                    default: return value.ToString();
                }
            }
        }
        #endregion
    }

}
