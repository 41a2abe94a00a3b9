/*
 * Takes a print request as a business-type code plus a bill number string, logs it, and hands it
 * to the print form class for that code in BizType. Codes 10 and 20 accept a comma-separated list
 * and print each entry with its own form instance. The other codes pass the bill number on whole.
 * Any exception from parsing or printing is caught and written to the print log rather than
 * rethrown.
 */
using System;
using LanlaRia.PrintService.ServiceContract;
using LanlaRia.PrintService.Core;
using System.ServiceModel;
using LanlaRia.PrintService.Main.Biz; 

namespace LanlaRia.PrintService.WcfService
{
    /// <summary>
    /// 业务类型
    /// </summary>
    class BizType
    {
        /// <summary>
        /// 预存：钱包充值
        /// </summary>
        public const string WALLETCHARGE = "1";
        /// <summary>
        /// 消费：钱包支付
        /// </summary>
        public const string CONSUMECHARGE = "2";
        /// <summary>
        /// 订单配菜
        /// </summary>
        public const string ORDERPEICAI = "10";
        /// <summary>
        /// 外卖订单打印
        /// </summary>
        public const string WM_ORDERPEICAI = "20";
        /// <summary>
        /// 外卖配菜统计单
        /// </summary>
        public const string WM_ORDERPEICAI_STAT = "21";
    }

    /// <summary>
    /// PerCall gives every request its own MainService instance, and the class holds no fields, so
    /// no state carries over between calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    public class MainService:IService
    {        
        public void Print(string bizType,string billNo)
        {
            Log.WritePrintLog("接收到请求，参数bizType=" + bizType + ",billNo=" + billNo+"，即将开始打印。");
            try
            {
                // Only the two comma-list cases fill this; for the other codes it stays null.
                string[] bills=null;
                // An unknown bizType matches no case and falls through silently after the request
                // has been logged.
                switch(bizType)
                {
                    //门店消费的充值订单打印
                    case BizType.WALLETCHARGE:
                        Frm_WalletCharge_Bill_Print charge=new Frm_WalletCharge_Bill_Print();
                        charge.Print(billNo);
                        break;
                    //门店消费的消费单打印
                    case BizType.CONSUMECHARGE:
                        Frm_Consume_Charge_Bill_Print consume = new Frm_Consume_Charge_Bill_Print();
                        // The consume bill number must be an integer; a non-numeric value makes
                        // int.Parse throw, which the catch below logs, and nothing prints.
                        consume.Print(int.Parse(billNo));
                        break;
                    case BizType.ORDERPEICAI:
                        // For example, "A1,A2" yields two entries printed in turn. Split always
                        // returns at least one element, so the guard always passes, and a null
                        // billNo throws here.
                        bills=billNo.Split(',');
                        if (bills != null&&bills.Length >0)
                        {
                            // If one entry's print throws, the loop stops and the entries after it
                            // are not printed.
                            foreach (var item in bills)
                            {
                                Frm_Order_Peicai_Print peicai=new Frm_Order_Peicai_Print();
                                peicai.Print(item); 
                            }
                        }
                        break;
                    case BizType.WM_ORDERPEICAI:
                        // This splits the same way as code 10; an empty string yields one empty
                        // entry that is still passed to Print.
                        bills=billNo.Split(',');
                        if (bills != null&&bills.Length >0)
                        {
                            foreach (var item in bills)
                            {
                                Frm_WM_Order_Peicai_Print peicai = new Frm_WM_Order_Peicai_Print();
                                peicai.Print(item);
                            }
                        }
                        break; 
                    case BizType.WM_ORDERPEICAI_STAT:
                        // The statistics sheet takes the whole bill number string without
                        // splitting it.
                        new Frm_WM_Order_Peicai_Stat_Print().Print(billNo);
                        break;
                }               
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the stack trace and exception type are
                // dropped.
                Log.WritePrintLog("打印时发生异常:" + ex.Message);
            }
        }
    }
}
