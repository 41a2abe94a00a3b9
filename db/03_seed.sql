INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('SYSTEM_ISINSTALLED', N'1')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('SHOP_ID', N'001')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('COMPANY_NAME', N'示例餐厅')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('COMPANY_PHONE', N'000-00000000')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('COMPANY_ADDRESS', N'示例地址')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('GOODS_STOCKINIT_STATUS', N'0')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('GIFT_STOCKINIT_STATUS', N'0')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('POINT_XS_CONSUME_DONATE', N'1')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('POINT_XS_EQUAL_MONEY', N'1')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('CHARGEITEM_APPLY_STOCKMANAGE', N'0')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('GIFT_APPLY_STOCKMANAGE', N'0')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('PRINT_WALLET_CHARGE_BILL', N'1')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('PRINT_CONSUME_CHARGE_BILL', N'1')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('NOTIFY_MEMBER_WHEN_CHARGED', N'0')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('NOTIFY_MEMBER_WHEN_WITHDRAWED', N'0')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('NOTIFY_MEMBER_WHEN_CONSUMED', N'0')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('ITEM_COUNT_PERBILL', N'5')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('TIMESPAN_ZAOSHANG', N'06:00-10:00')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('TIMESPAN_ZHONGWU', N'10:00-15:00')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('TIMESPAN_WANSHANG', N'15:00-22:00')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('ORDERREMIND_FIRST_TIMESPAN', N'5')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('ORDERREMIND_MIN_TIMESPAN', N'5')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('CONSUMECHARGE_CX_TIMELIMIT', N'24')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('WALLETCHARGE_CX_TIMELIMIT', N'24')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('VISIT_LIMIT_BY_IP', N'0')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('VISIT_IPLIMIT_MODE', N'')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('VISIT_IPLIMIT_LIST', N'')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('GLOBAL_SHOP_CODE', N'001')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('MEMBER_PLAT_SITEURL', N'')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('MEMBER_PLAT_INTERFACE_PASSWORD', N'')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('CHARGEITEM_DISPLAY_MODE', N'1')
GO
INSERT INTO va_Shop_Dict (Shop_Code, Shop_Name, Input_Code, Status) VALUES (N'001', N'总店', N'ZD', '1')
GO
INSERT INTO va_Employees (Employee_Code, Employee_Name, Input_Code, Shop_Code, Employee_Type, Sex, BirthDate, IDCardNo, MobileNo, Contact_Address, Dept_Code, Status, Operator_Code, Operator_Name, Is_SysDefine, Is_Show) VALUES (N'0000', N'系统管理员', N'XTGLY', N'001', '4', N'', '1900-01-01', N'', N'', N'', N'', '1', N'0000', N'系统管理员', '1', '1')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('TABLENAME_ANONYMOUS', N'散客')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('TABLENAME_EMPTY', N'空台')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('TABLENAME_TEMP', N'临时台')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('TABLENAME_VIP', N'VIP')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('ANONYMOUS_VIPCARDNO', N'00000000')
GO
INSERT INTO va_System_Params (ConfigKey, ConfigValue) VALUES ('CACHE16', N'')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('MEMBER_CHANGECARD_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}在我店办理了补卡业务，新卡号为：{NewCardNo}，特此通知！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('MEMBER_CHANGELEVEL_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}由【{OldLevelName}】变更为【{NewLevelName}】，特此通知！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('MEMBER_FREEZE_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您的会员卡于{DateTime}被挂失，特此通知！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('MEMBER_UNFREEZE_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您的会员卡于{DateTime}被取消挂失，特此通知！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('WALLETCHARGE_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}在我店充值{PayAmount}元，赠送{DonateAmount}元，合计充值{ChargeAmount}元，当前账户余额为：{AccountBalance}，感谢您对本店的支持！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('WALLETWITHDRAW_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}在我店提现{WithdrawAmount}元，当前账户余额为：{AccountBalance}，特此通知！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('CONSUMECHARGE_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}在我店消费{ConsumeAmount}元（付款方式：{PayTypeName}），赠送积分{DonatePoints}分，当前账户余额为：{AccountBalance}，当前积分为：{AccountPoints}，感谢您对本店的支持！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}在我店进行了划次消费（计次卡：{PointCardName}，划次数量：{PointCardConsumeQuantity}），赠送积分{DonatePoints}分，当前积分为：{AccountPoints}，感谢您对本店的支持！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('CONSUME_POINT_CHARGE_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}在我店进行了划次消费，赠送积分{DonatePoints}分，当前账户余额为：{AccountBalance}，当前积分为：{AccountPoints}，感谢您对本店的支持！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}在我店消费{ConsumeAmount}元（付款方式：{PayTypeName}），赠送积分{DonatePoints}分，当前积分为：{AccountPoints}，感谢您对本店的支持！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('DONATE_CHARGEITEM_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，我店于{DateTime}赠送给您：{DonateItemsDesc}，期待您的再次光临！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('DONATE_GIFT_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，我店于{DateTime}赠送给您礼品：{DonateItemsDesc}，期待您的再次光临！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('DONATE_POINT_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，我店于{DateTime}赠送给您{DonatePoints}个积分，当前积分为：{AccountPoints}，期待您的再次光临！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('DONATE_VOUCHER_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，我店于{DateTime}赠送给您1张面值为{VoucherFaceValue}元的代金券，有效期为：{VoucherExpireDate}，期待您的再次光临！--{CompanyName}{ShopName}')
GO
INSERT INTO va_SMS_Notification_Templates (Template_Key, Template_Value) VALUES ('GIFTEXCHANGE_NOTIFICATION_MSG', N'尊敬的会员{MemberName}，您好，您于{DateTime}在我店进行了礼品兑换，兑换清单：{ExchangeItemsDesc}，共花费{CostPoints}个积分，当前剩余积分为：{AccountPoints}分，期待您的再次光临！--{CompanyName}{ShopName}')
GO
INSERT INTO va_ChargeItem_Category_Dict (Category_Code, Category_Name, Item_Type, Is_SysDefine, Status) VALUES ('0999', N'系统项目', '1', '1', '1')
GO
INSERT INTO va_ChargeItem_Dict (Item_Type, Item_Code, Item_Name, Input_Code, Unit, Create_Date, Category_Code, Commision_Type, Is_Support_SaleStrategy, Is_SysDefine, Is_BackProcess, Is_StockManage, Member_Discount, Status, Shop_Code) VALUES ('1', '00000', N'快速收银专用项目', 'KSSYZYXM', N'次', GETDATE(), '0999', '0', '0', '1', '0', '0', 1, '1', '000')
GO
INSERT INTO va_ChargeItem_Dict (Item_Type, Item_Code, Item_Name, Input_Code, Unit, Create_Date, Category_Code, Commision_Type, Is_Support_SaleStrategy, Is_SysDefine, Is_BackProcess, Is_StockManage, Member_Discount, Status, Shop_Code) VALUES ('1', '00001', N'整体优惠项目', 'ZTYHXM', N'次', GETDATE(), '0999', '0', '0', '1', '0', '0', 1, '1', '000')
GO
