namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    /// <summary>
    /// 消费收银用到的编码
    /// </summary>
    public class ConsumeCharge
    {
        /// <summary>
        /// 客户类型（会员、散客与 SaleStrategy.LimitCustomerType 的编码一致）
        /// </summary>
        public enum CustomerType
        {
            Member = 1,//会员
            FreeCustomer = 2,//散客
            Member_Ls = 3//连锁会员
        }

        /// <summary>
        /// 收银单状态
        /// </summary>
        public enum BillStatus
        {
            Valid = 1,
            Canceled = 2
        }

        /// <summary>
        /// 收银业务类型
        /// </summary>
        public enum ChargeBizType
        {
            NormalConsumeCharge = 1,//普通收银
            NormalPointConsumeCharge = 2,//赠品划次
            PointCardConsumeCharge = 3,//划次收银
            SimpleConsumeCharge = 4//快速收银
        }

        /// <summary>
        /// 消费项目（菜品）是否赠送：赠送的项目不计入金额
        /// </summary>
        public enum ChargeItemDonateFlag
        {
            No = 0,
            Yes = 1
        }

        /// <summary>
        /// 是否已开发票
        /// </summary>
        public enum InvoiceGived
        {
            No = 0,
            Yes = 1
        }

        /// <summary>
        /// 收费类型
        /// </summary>
        public enum OperateType
        {
            Charge = 1,
            Refund = 2
        }

        /// <summary>
        /// 服务单类型；店内消费、外卖与 Order.OrderType 的编码一致（收银单复制订单的 Order_Type）
        /// </summary>
        public enum OrderType
        {
            Dianneixiaofei = 1,//店内消费
            NoOrder = 2,//自由收银
            Waimai = 3//外卖
        }
    }
}
