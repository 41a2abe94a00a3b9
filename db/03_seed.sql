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
