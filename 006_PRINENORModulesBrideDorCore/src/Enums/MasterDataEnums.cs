namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    // The codes below are stored as ((int)E.X).ToString("d") and read back by the converters
    // through Enum.Parse. Where the stored SQL fixes a number (Table_Biz_Status '1'/'2',
    // Bill_Status/Bill_Type '1', Employee_Type '2' for waiters, Device_Type '2'/'3' for mobile
    // devices, Status '1' for enabled rows) the value follows it.

    /// <summary>
    /// 收费项目类型（4、5 为半成品/原料、消耗品/耗材，见 ChargeItemTypeName）
    /// </summary>
    public enum ChargeItemType
    {
        ServiceItem = 1,//服务
        Product = 2,//商品
        Food = 3,//菜品
        Meterials = 4,//半成品/原料
        Xiaohaopin = 5//消耗品/耗材
    }

    /// <summary>
    /// 收费项目是否启用库存管理
    /// </summary>
    public enum ChargeItemStockManage
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// 出入库单状态
    /// </summary>
    public enum ChargeItemBillStatus
    {
        Checked = 1//已审核
    }

    /// <summary>
    /// 充值项赠送类型
    /// </summary>
    public enum ChargeItemDonateType
    {
        FreeDonate = 1,
        ChargeDonate = 2,
        ConsumeDonate = 3
    }

    /// <summary>
    /// 赠品赠送类型
    /// </summary>
    public enum GiftDonateType
    {
        FreeDonate = 1,
        ChargeDonate = 2,
        ConsumeDonate = 3
    }

    /// <summary>
    /// 积分赠送类型
    /// </summary>
    public enum PointDonateType
    {
        FreeDonate = 1,
        ChargeDonate = 2,
        ConsumeDonate = 3
    }

    /// <summary>
    /// 赠券赠送类型
    /// </summary>
    public enum VoucherDonateType
    {
        FreeDonate = 1,
        ChargeDonate = 2,
        ConsumeDonate = 3
    }

    /// <summary>
    /// 单据状态
    /// </summary>
    public enum BillStatus
    {
        Normal = 1,
        Canceled = 2
    }

    /// <summary>
    /// 单据类型
    /// </summary>
    public enum BillType
    {
        NormalBill = 1,
        CXBill = 2//冲销单
    }

    /// <summary>
    /// 挂账是否已结
    /// </summary>
    public enum CustomerDebtIsRepaied
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// 日结状态
    /// </summary>
    public enum DayAccountStatus
    {
        Normal = 1,
        Canceled = 2
    }

    /// <summary>
    /// 下单设备类型
    /// </summary>
    public enum DeviceType
    {
        PC = 1,
        Mobile = 2,
        Pad = 3
    }

    /// <summary>
    /// 字典数据状态
    /// </summary>
    public enum DictDataStatus
    {
        Enabled = 1,
        Disabled = 2
    }

    /// <summary>
    /// 划次卡状态
    /// </summary>
    public enum PointCardStatus
    {
        Enabled = 1,
        Disabled = 2
    }

    /// <summary>
    /// 短信模板状态
    /// </summary>
    public enum SMSTemplateStatus
    {
        Enabled = 1,
        Disabled = 2
    }

    /// <summary>
    /// 门店状态
    /// </summary>
    public enum ShopStatus
    {
        Enabled = 1,
        Disabled = 2
    }

    /// <summary>
    /// 通讯录分类状态
    /// </summary>
    public enum SMSTelBookContactCategoryStatus
    {
        Enabled = 1,
        Disabled = 2
    }

    /// <summary>
    /// 员工状态
    /// </summary>
    public enum EmployeeStatus
    {
        OnTheJob = 1,//在职
        Dimission = 2//离职
    }

    /// <summary>
    /// 员工类型
    /// </summary>
    public enum EmployeeType
    {
        Shouyin = 1,//收银
        Fuwu = 2,//服务
        Houchu = 3,//后厨
        Xinzhengguanli = 4,//行政
        Qita = 5//其他
    }

    /// <summary>
    /// 会员关键信息类型（关键信息变更记录）
    /// </summary>
    public enum MemberKeyInfoType
    {
        CardNo = 1,
        MobileNo = 2,
        Password = 3,
        MemberLevel = 4,
        MemberStatus = 5,
        IntroducerID = 6,
        SalesmanCode = 7,
        MemberAccountBalance = 8,
        MemberAccountPoints = 9
    }

    /// <summary>
    /// 会员状态（"1" 为正常）
    /// </summary>
    public enum MemberStatus
    {
        Normal = 1,//正常
        Freezed = 2//冻结
    }

    /// <summary>
    /// 操作员交班结账标志
    /// </summary>
    public enum OperatorSettleAccountFlag
    {
        NotSettleAccount = 0,
        DayAccount = 1//已日结（交班结账）
    }

    /// <summary>
    /// 支付方式
    /// </summary>
    public enum PayType
    {
        Wallet = 1,//储值账户
        Point = 2,//积分
        Voucher = 3,//赠券
        Qianfeijizhang = 4,//欠费记账
        Cash = 5,//现金
        MasterCard = 6,//信用卡
        DebitCard = 7,//借记卡
        Zhifubao = 8,//支付宝
        Weixin = 9,//微信
        PointCard = 10,//计次卡
        Free = 11,//免单
        Other = 12,//其他
        Noneed = 13,//无需付款
        MoneyTransfer = 14,//转账
        GroupBuy = 15,//团购
        Cheque = 16,//支票
        NetPay = 17,//网上支付
        ICBCPayCard = 18,//工行支付卡
        BankCard_ICBC = 19,//工行银行卡
        YLBAOBANK = 20,//银联宝
        FuYou = 21,//富友收单
        HuaXia = 22//华夏收单
    }

    /// <summary>
    /// 划次卡生效规则
    /// </summary>
    public enum PointCardEnableRule
    {
        Enable_Immediate = 1,
        Enable_NextMonth = 2
    }

    /// <summary>
    /// 划次卡类型
    /// </summary>
    public enum PointCardType
    {
        FreeConsume = 1,
        FixedConsume = 2
    }

    /// <summary>
    /// 短信发送目的
    /// </summary>
    public enum SMSSendReason
    {
        ActivityNotify = 1,
        ProductCommand = 2,
        BirthdayGreet = 3,
        FestivalGreet = 4,
        MemberGreet = 5,
        BizNotify = 6,
        OtherReason = 7
    }

    /// <summary>
    /// 桌台业务状态
    /// </summary>
    public enum TableBizStatus
    {
        Free = 1,
        InUsing = 2
    }

    /// <summary>
    /// 桌台类型
    /// </summary>
    public enum TableType
    {
        Santan = 1,//散台
        Baojian = 2//包间
    }
}
