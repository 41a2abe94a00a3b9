namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    /// <summary>
    /// 礼品类型（编码与 ChargeItemType 的服务、商品一致）
    /// </summary>
    public enum GiftType
    {
        Service = 1,//服务
        Goods = 2//商品
    }

    /// <summary>
    /// 礼品状态
    /// </summary>
    public enum GiftStatus
    {
        Normal = 1,//正常
        Disabled = 2//停用
    }
}
