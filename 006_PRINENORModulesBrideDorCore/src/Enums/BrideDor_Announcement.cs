/*
 * Defines the announcement flag and status enums and turns their stored values into display text.
 * Each converter returns null or empty input unchanged. Any other input goes to Enum.Parse with
 * ignoreCase set, so it may be a member name in any case or a number, and the result picks a label
 * in a switch. A number that parses but matches no case comes back as the original string, while
 * text that is neither a name nor a number makes Enum.Parse throw.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class Announcement
    {
        public Announcement() { }

        public enum IsHighlight
        {
            No = 0,
            Yes = 1,
        }

        public enum IsSetTop
        {
            No = 0,
            Yes = 1,
        }

        public enum RowState
        {
            Normal = 1,
            Deleted = 2,
        }

        public enum Status
        {
            Draft = 1,//草稿 
            Released = 2,//已发布 
            StopReleased = 3,//已停止发布 
        }
    }


    public class AnnouncementConverter
    {
        #region IsHeghlightConverter
        public class IsHeghlightConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value)) { return value; }

                // "Yes", "yes" and "1" all reach the Yes case. "5" parses to (IsHighlight)5
                // without error, falls to default and returns "5".
                Announcement.IsHighlight statusId = (Announcement.IsHighlight)System.Enum.Parse(typeof(Announcement.IsHighlight), value.ToString(), true);
                switch (statusId)
                {
                    // No yields an empty string and Yes a check mark. IsSetTopConverter below uses
                    // the same mapping for its own enum.
                    case Announcement.IsHighlight.No: return "";
                    case Announcement.IsHighlight.Yes: return "√";
                    default: return value.ToString();
                }
            }
        }
        #endregion

        #region IsSetTopConverter
        public class IsSetTopConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value)) { return value; }

                Announcement.IsSetTop statusId = (Announcement.IsSetTop)System.Enum.Parse(typeof(Announcement.IsSetTop), value.ToString(), true);
                switch (statusId)
                {
                    case Announcement.IsSetTop.No: return "";
                    case Announcement.IsSetTop.Yes: return "√";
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

                // Status starts at 1, so "0" parses to an undefined value and is returned
                // unchanged as "0".
                Announcement.Status statusId = (Announcement.Status)System.Enum.Parse(typeof(Announcement.Status), value.ToString(), true);
                switch (statusId)
                {
                    case Announcement.Status.Draft: return "草稿";
                    case Announcement.Status.Released: return "已发布";
                    case Announcement.Status.StopReleased: return "已停止发布";
                    default: return value.ToString();
                }
            }
        }
        #endregion
    }
}
