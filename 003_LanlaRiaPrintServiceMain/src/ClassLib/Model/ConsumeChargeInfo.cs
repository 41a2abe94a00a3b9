using System;

namespace LanlaRia.PrintService.Main.ClassLib.Model
{
    /// <summary>
    /// A checkout bill as the consume bill print reads it: the charge master row with its table,
    /// guests, item count and the paid amounts split by pay type.
    /// </summary>
    [Serializable]
    public class ConsumeChargeInfo
    {
        public string Charge_Code { get; set; }
        public int Table_RID { get; set; }
        public DateTime Charge_Date { get; set; }
        public int PersonCount { get; set; }
        public int Item_Count { get; set; }
        public decimal Rebate_Amount { get; set; }
        public decimal Discount_Amount { get; set; }
        public decimal Mall_Coupon_Pay_Amount { get; set; }
        public decimal TotalActual_Amount { get; set; }
        public decimal ServiceCharge { get; set; }
        public decimal Charge_Amount { get; set; }
        public decimal Pay_Amount { get; set; }
        public decimal Card_Payment { get; set; }
        public decimal Balance_Payment { get; set; }
        public decimal Cash_Payment { get; set; }
        public decimal Alipay_Payment { get; set; }
        public decimal WeiXin_Payment { get; set; }
        public decimal Wing_Payment { get; set; }
        public decimal Debt_Payment { get; set; }
        public decimal Change_Amount { get; set; }
        public string Clerk_Name { get; set; }
        public string Operator_Name { get; set; }
        public string CardNo { get; set; }
        public int CardRID { get; set; }
        public int Status { get; set; }
        public bool IsReversed { get; set; }
    }
}
