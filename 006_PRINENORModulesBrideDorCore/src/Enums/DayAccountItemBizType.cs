namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    /// <summary>
    /// 交班/日结统计明细的业务类型
    /// </summary>
    public enum DayAccountItemBizType
    {
        /// <summary>
        /// Withdraw (4) takes money out of a member account, the opposite direction to Charge (1).
        /// </summary>
        Charge = 1,//会员充值
        Consume = 2,//消费收银
        PointCardConsume = 3,//计次卡销售
        Withdraw = 4//会员提现
    }
}
