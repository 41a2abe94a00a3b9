namespace PRINENOR.Modules.BrideDor.Core.Business.Consume
{
    /// <summary>
    /// 收银账本主表。消费收银流程只创建它而不调用任何成员，收银单本身由 ChargeMaster 读写。
    /// </summary>
    public class ChargeBookMaster
    {
    }
}
