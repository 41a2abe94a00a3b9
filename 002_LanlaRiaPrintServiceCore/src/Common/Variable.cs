namespace LanlaRia.PrintService.Core.Common
{
    /// <summary>Keys of the system parameters (va_System_Params) and fixed texts the bills use.</summary>
    public class Variable
    {
        public const string CON_KEY_TableName_Anonymous = "TABLENAME_ANONYMOUS";
        public const string CON_KEY_TableName_Empty = "TABLENAME_EMPTY";
        public const string CON_KEY_TableName_Temp = "TABLENAME_TEMP";
        public const string CON_KEY_TableName_Vip = "TABLENAME_VIP";
        public const string CON_KEY_AnonymousVipCardNo = "ANONYMOUS_VIPCARDNO";
        public const string CON_KEY_Cache16 = "CACHE16";
        public const string PayType_Name_DaiJinQuan = "代金券：";
    }

    /// <summary>States of a member transaction on the member payment platform.</summary>
    public enum TransType
    {
        原始 = 0,
        预结算 = 1,
        已确认 = 2,
        已撤销 = 3,
        日结 = 4
    }
}
