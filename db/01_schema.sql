CREATE TABLE va_Appointments (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Table_No nvarchar(50) NULL,
    Customer_Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Customer_Quantity int NOT NULL DEFAULT 0,
    Appointment_Date datetime NULL,
    Appointment_Timespan varchar(10) NULL,
    Order_Date datetime NULL,
    OrderMan_Code nvarchar(50) NULL,
    OrderMan_Name nvarchar(50) NULL,
    OrderMan_Type varchar(10) NULL,
    Remark nvarchar(500) NULL,
    Status varchar(10) NULL,
    Cx_Date datetime NULL,
    Cx_Operator_Code nvarchar(50) NULL,
    Cx_Operator_Name nvarchar(50) NULL,
    Cx_Operator_Type varchar(10) NULL,
    Cx_Reason nvarchar(500) NULL
)
GO

CREATE TABLE va_BizTransaction_SequenceNo (
    Shop_Code nvarchar(50) NOT NULL,
    Biz_Type varchar(10) NOT NULL,
    SequenceNo int NOT NULL DEFAULT 0,
    PRIMARY KEY (Shop_Code, Biz_Type)
)
GO

CREATE TABLE va_ChargeItem_Category_Dict (
    Category_Code nvarchar(50) NOT NULL PRIMARY KEY,
    Category_Name nvarchar(50) NULL,
    Item_Type varchar(10) NULL,
    Is_SysDefine varchar(10) NULL,
    Status varchar(10) NULL
)
GO

CREATE TABLE va_ChargeItem_Dict (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Item_Type varchar(10) NULL,
    Item_Code nvarchar(50) NOT NULL,
    Item_Name nvarchar(100) NULL,
    Input_Code nvarchar(50) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Purchase_Price decimal(18,2) NOT NULL DEFAULT 0,
    Image nvarchar(500) NULL,
    Create_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Category_Code nvarchar(50) NULL,
    Commision_Type varchar(10) NULL,
    Commision_XS decimal(18,2) NOT NULL DEFAULT 0,
    Is_Support_SaleStrategy varchar(10) NULL,
    Is_SysDefine varchar(10) NULL,
    Is_BackProcess varchar(10) NULL,
    Is_StockManage varchar(10) NULL,
    Min_Level_Number decimal(18,2) NOT NULL DEFAULT 0,
    Max_Level_Number decimal(18,2) NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL,
    Member_Discount decimal(18,2) NOT NULL DEFAULT 0,
    Member_Price decimal(18,2) NOT NULL DEFAULT 0,
    Status varchar(10) NULL,
    Item_Desc nvarchar(max) NULL,
    Stars tinyint NOT NULL DEFAULT 0,
    Order_Count int NOT NULL DEFAULT 0,
    Comment_Count int NOT NULL DEFAULT 0,
    Haoping_Count int NOT NULL DEFAULT 0,
    Chaping_Count int NOT NULL DEFAULT 0,
    Share_Count int NOT NULL DEFAULT 0,
    Is_Support_Comment varchar(10) NULL,
    Shop_Code nvarchar(50) NULL
)
GO

CREATE TABLE va_ChargeItem_In_Master (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Bill_No nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Bill_Status varchar(10) NULL,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Check_Date datetime NULL,
    Remark nvarchar(500) NULL,
    Out_Bill_No nvarchar(50) NULL,
    Invoice_No nvarchar(50) NULL,
    Storage_Code nvarchar(50) NULL,
    Storage_Name nvarchar(50) NULL,
    In_Class_Code nvarchar(50) NULL,
    In_Class_Name nvarchar(50) NULL,
    Supplier_Type varchar(10) NULL,
    Supplier_Code nvarchar(50) NULL,
    Supplier_Name nvarchar(50) NULL,
    Register_Code nvarchar(50) NULL,
    Register_Name nvarchar(50) NULL,
    Register_Date datetime NULL,
    Checker_Code nvarchar(50) NULL,
    Checker_Name nvarchar(50) NULL,
    Bill_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Print_Count int NOT NULL DEFAULT 0,
    Last_Print_Date datetime NULL,
    Status varchar(10) NULL
)
GO

CREATE TABLE va_ChargeItem_In_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_ChargeItem_Out_Master (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Bill_No nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Bill_Status varchar(10) NULL,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Check_Date datetime NULL,
    Remark nvarchar(500) NULL,
    In_Bill_No nvarchar(50) NULL,
    Storage_Code nvarchar(50) NULL,
    Storage_Name nvarchar(50) NULL,
    Out_Class_Code nvarchar(50) NULL,
    Out_Class_Name nvarchar(50) NULL,
    Receiver_Type varchar(10) NULL,
    Receiver_Code nvarchar(50) NULL,
    Receiver_Name nvarchar(50) NULL,
    Register_Code nvarchar(50) NULL,
    Register_Name nvarchar(50) NULL,
    Register_Date datetime NULL,
    Checker_Code nvarchar(50) NULL,
    Checker_Name nvarchar(50) NULL,
    Bill_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Print_Count int NOT NULL DEFAULT 0,
    Last_Print_Date datetime NULL,
    Status varchar(10) NULL
)
GO

CREATE TABLE va_ChargeItem_Out_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_ChargeItem_Stock (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NOT NULL,
    Item_Code nvarchar(50) NOT NULL,
    Stock_Count decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_ChargeItem_SubItems (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Master_Item_Code nvarchar(50) NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Purchase_Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Costs decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Charge_Group_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Charge_Master (
    Charge_ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Charge_Biz_Type varchar(10) NULL,
    BizNo nvarchar(50) NULL,
    Order_No nvarchar(50) NULL,
    Order_Type varchar(10) NULL,
    Order_SequenceNo nvarchar(50) NULL,
    Table_No nvarchar(50) NULL,
    Sub_Table_Nos nvarchar(500) NULL,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    Sex nvarchar(10) NULL,
    MobileNo nvarchar(50) NULL,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Costs decimal(18,2) NOT NULL DEFAULT 0,
    Charges decimal(18,2) NOT NULL DEFAULT 0,
    Discounts decimal(18,2) NOT NULL DEFAULT 0,
    PayAmount decimal(18,2) NOT NULL DEFAULT 0,
    Cost_Points int NOT NULL DEFAULT 0,
    Donate_Points int NOT NULL DEFAULT 0,
    SK_Amount decimal(18,2) NOT NULL DEFAULT 0,
    ZL_Amount decimal(18,2) NOT NULL DEFAULT 0,
    PayType_Desc nvarchar(500) NULL,
    Customer_Type varchar(10) NULL,
    Gift_Desc nvarchar(500) NULL,
    Member_PointCardID int NOT NULL DEFAULT 0,
    PointCard_ConsumeQuantity int NOT NULL DEFAULT 0,
    PointCard_ID nvarchar(50) NULL,
    PointCard_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Bill_Status varchar(10) NULL,
    Bill_Type varchar(10) NULL,
    BCX_BizNo nvarchar(50) NULL,
    CX_BizNo nvarchar(50) NULL,
    Settle_Account_Flag varchar(10) NULL,
    Settle_Account_ID int NOT NULL DEFAULT 0,
    DebtCustomerName nvarchar(50) NULL,
    DebtMobileNo nvarchar(50) NULL,
    Invoice_Gived varchar(10) NULL
)
GO

CREATE TABLE va_Charge_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Costs decimal(18,2) NOT NULL DEFAULT 0,
    Charges decimal(18,2) NOT NULL DEFAULT 0,
    Discounts decimal(18,2) NOT NULL DEFAULT 0,
    Discount_Desc nvarchar(500) NULL,
    Waiter_Code nvarchar(50) NULL,
    Waiter_Name nvarchar(50) NULL,
    Donate_Flag varchar(10) NULL,
    Settle_Account_Flag varchar(10) NULL
)
GO

CREATE TABLE va_Comment_Master (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Order_No nvarchar(50) NULL,
    Order_SequenceNo nvarchar(50) NULL,
    Table_No nvarchar(50) NULL,
    Post_Date datetime NULL,
    Customer_Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Comment_Score int NOT NULL DEFAULT 0,
    Comment_Service nvarchar(50) NULL,
    Comment_Waittime nvarchar(50) NULL,
    Comment_Content nvarchar(max) NULL,
    Comment_IP varchar(50) NULL
)
GO

CREATE TABLE va_Comment_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Comment_Quality nvarchar(50) NULL,
    Comment_Price nvarchar(50) NULL,
    Comment_Fenliang nvarchar(50) NULL,
    Comment_Content nvarchar(max) NULL
)
GO

CREATE TABLE va_CustomerAddress_Dict (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Address nvarchar(500) NULL,
    Input_Code nvarchar(50) NULL
)
GO

CREATE TABLE va_Employees (
    Employee_Code nvarchar(50) NOT NULL PRIMARY KEY,
    Employee_Name nvarchar(50) NULL,
    Input_Code nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Employee_Type varchar(10) NULL,
    Sex nvarchar(10) NULL,
    BirthDate datetime NULL,
    IDCardNo nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Contact_Address nvarchar(500) NULL,
    Dept_Code nvarchar(50) NULL,
    Status varchar(10) NULL,
    Create_Date datetime NULL DEFAULT (getdate()),
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Is_SysDefine varchar(10) NULL,
    Is_Show varchar(10) NULL
)
GO

CREATE TABLE va_Food_MakeWay_Dict (
    MakeWay_Code nvarchar(50) NOT NULL PRIMARY KEY,
    MakeWay_Name nvarchar(50) NULL
)
GO

CREATE TABLE va_Material_Cost (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Charge_ID int NOT NULL DEFAULT 0,
    Charge_BizNo nvarchar(50) NULL,
    Master_Item_Code nvarchar(50) NULL,
    Master_Item_Name nvarchar(100) NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    Cost_Date datetime NULL
)
GO

CREATE TABLE va_Member_BasicInfo (
    MemberID nvarchar(50) NOT NULL PRIMARY KEY,
    Member_Name nvarchar(50) NULL,
    Sex nvarchar(10) NULL,
    BirthDate datetime NULL,
    IDCardNo nvarchar(50) NULL,
    Photo nvarchar(500) NULL,
    MobileNo nvarchar(50) NULL,
    WeixinNo nvarchar(50) NULL,
    Email nvarchar(100) NULL,
    Contact_Address nvarchar(500) NULL,
    Postal_Code nvarchar(50) NULL,
    Level_Code nvarchar(50) NULL,
    CardNo nvarchar(50) NULL,
    Password nvarchar(100) NULL,
    Account_Balance decimal(18,2) NOT NULL DEFAULT 0,
    Account_Points int NOT NULL DEFAULT 0,
    Introducer_ID nvarchar(50) NULL,
    Introducer_Name nvarchar(50) NULL,
    Create_Date datetime NULL,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Salesman_Code nvarchar(50) NULL,
    Salesman_Name nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Last_Charge_Date datetime NULL,
    Last_Consume_Date datetime NULL,
    Last_Cosume_ShopID nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    AccountBalance_Verification_Code nvarchar(200) NULL,
    AccountPoints_Verification_Code nvarchar(200) NULL,
    Status varchar(10) NULL,
    Total_Charge_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Total_Withdraw_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Total_Consume_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Total_PointCardCharge_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Total_PointCardConsume_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Total_BeDonated_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Total_DonatedConsume_Amount decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Member_ID_CREATOR (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    INSERT_DATE datetime NULL DEFAULT (getdate())
)
GO

CREATE TABLE va_Member_Level_Dict (
    Level_Code nvarchar(50) NOT NULL PRIMARY KEY,
    Level_Name nvarchar(50) NULL,
    Level_Value tinyint NOT NULL DEFAULT 0,
    Is_Default varchar(10) NULL,
    Status varchar(10) NULL
)
GO

CREATE TABLE va_Member_PointCardCharges (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    Sex nvarchar(10) NULL,
    MobileNo nvarchar(50) NULL,
    BizNo nvarchar(50) NULL,
    Charge_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    PayType_Code nvarchar(50) NULL,
    PayType_Name nvarchar(50) NULL,
    Pay_Amount decimal(18,2) NOT NULL DEFAULT 0,
    PointCard_ID nvarchar(50) NULL,
    PointCard_Type varchar(10) NULL,
    PointCard_Name nvarchar(50) NULL,
    PointCard_Price decimal(18,2) NOT NULL DEFAULT 0,
    PointCard_SrvCount int NOT NULL DEFAULT 0,
    PointCard_Begin_Date datetime NULL,
    PointCard_End_Date datetime NULL,
    PointCard_Term nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Bill_Status varchar(10) NULL,
    Bill_Type varchar(10) NULL,
    BCX_BizNo nvarchar(50) NULL,
    CX_BizNo nvarchar(50) NULL,
    Settle_Account_Flag varchar(10) NULL
)
GO

CREATE TABLE va_Member_WalletCharges (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    Sex nvarchar(10) NULL,
    MobileNo nvarchar(50) NULL,
    BizNo nvarchar(50) NULL,
    Charge_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    PayType_Code nvarchar(50) NULL,
    PayType_Name nvarchar(50) NULL,
    Pay_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Charge_Type varchar(10) NULL,
    Donate_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Charge_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Account_Balance decimal(18,2) NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL,
    Bill_Status varchar(10) NULL,
    Bill_Type varchar(10) NULL,
    BCX_BizNo nvarchar(50) NULL,
    CX_BizNo nvarchar(50) NULL,
    Settle_Account_Flag varchar(10) NULL
)
GO

CREATE TABLE va_OrderChange_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL,
    Order_No nvarchar(50) NULL,
    Change_Desc nvarchar(500) NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL,
    Waiter_Code nvarchar(50) NULL,
    Waiter_Name nvarchar(50) NULL,
    Zuofa nvarchar(500) NULL,
    Donate_Flag varchar(10) NULL,
    Is_BackProcess varchar(10) NULL
)
GO

CREATE TABLE va_Order_Changes (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Order_No nvarchar(50) NULL,
    Order_SequenceNo nvarchar(50) NULL,
    Table_No nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Change_Date datetime NULL,
    Print_Count int NOT NULL DEFAULT 0,
    Biz_Status varchar(10) NULL,
    Check_Date datetime NULL,
    Check_Operator_Code nvarchar(50) NULL,
    Check_Operator_Name nvarchar(50) NULL,
    Device_Type varchar(10) NULL
)
GO

CREATE TABLE va_Order_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Order_No nvarchar(50) NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL,
    Waiter_Code nvarchar(50) NULL,
    Waiter_Name nvarchar(50) NULL,
    Zuofa nvarchar(500) NULL,
    Donate_Flag varchar(10) NULL,
    Is_BackProcess varchar(10) NULL,
    Biz_Status varchar(10) NULL,
    Post_Date datetime NULL
)
GO

CREATE TABLE va_Order_Remind_Msgs (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Order_No nvarchar(50) NULL,
    Order_SequenceNo nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Table_No nvarchar(50) NULL,
    Order_Date datetime NULL,
    Reminder_Code nvarchar(50) NULL,
    Reminder_Name nvarchar(50) NULL,
    Reminder_Type varchar(10) NULL,
    Remind_Date datetime NULL,
    Print_Count int NOT NULL DEFAULT 0,
    Device_Type varchar(10) NULL
)
GO

CREATE TABLE va_Order_SequenceNo (
    Shop_Code nvarchar(50) NOT NULL,
    DateStr varchar(20) NOT NULL,
    SequenceNo int NOT NULL DEFAULT 0,
    PRIMARY KEY (Shop_Code, DateStr)
)
GO

CREATE TABLE va_Orders (
    Order_No nvarchar(50) NOT NULL PRIMARY KEY,
    Order_SequenceNo nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Order_Type varchar(10) NULL,
    Table_No nvarchar(50) NULL,
    Sub_Table_Nos nvarchar(500) NULL,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Customer_Name nvarchar(50) NULL,
    Customer_Sex nvarchar(10) NULL,
    MobileNo nvarchar(50) NULL,
    Address nvarchar(500) NULL,
    Customer_Type varchar(10) NULL,
    Customer_Quantity int NOT NULL DEFAULT 0,
    Order_Costs decimal(18,2) NOT NULL DEFAULT 0,
    Appointment_DateTime datetime NULL,
    Order_Date datetime NULL,
    OrderMan_Code nvarchar(50) NULL,
    OrderMan_Name nvarchar(50) NULL,
    OrderMan_Type varchar(10) NULL,
    Zuofa nvarchar(500) NULL,
    Waiter_Code nvarchar(50) NULL,
    Waiter_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Order_Status varchar(10) NULL,
    Order_Biz_Status varchar(10) NULL,
    Check_Date datetime NULL,
    Check_Operator_Code nvarchar(50) NULL,
    Check_Operator_Name nvarchar(50) NULL,
    Cx_Date datetime NULL,
    Cx_Operator_Code nvarchar(50) NULL,
    Cx_Operator_Name nvarchar(50) NULL,
    Cx_Operator_Type varchar(10) NULL,
    Cx_Reason nvarchar(500) NULL,
    Print_Count int NOT NULL DEFAULT 0,
    Data_Version_Num int NOT NULL DEFAULT 0,
    Device_Type varchar(10) NULL,
    Charge_ID int NULL,
    Charge_Date datetime NULL
)
GO

CREATE TABLE va_Orders_CheckedOut (
    Order_No nvarchar(50) NOT NULL PRIMARY KEY,
    Order_SequenceNo nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Order_Type varchar(10) NULL,
    Table_No nvarchar(50) NULL,
    Sub_Table_Nos nvarchar(500) NULL,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Customer_Name nvarchar(50) NULL,
    Customer_Sex nvarchar(10) NULL,
    MobileNo nvarchar(50) NULL,
    Address nvarchar(500) NULL,
    Customer_Type varchar(10) NULL,
    Customer_Quantity int NOT NULL DEFAULT 0,
    Order_Costs decimal(18,2) NOT NULL DEFAULT 0,
    Appointment_DateTime datetime NULL,
    Order_Date datetime NULL,
    OrderMan_Code nvarchar(50) NULL,
    OrderMan_Name nvarchar(50) NULL,
    OrderMan_Type varchar(10) NULL,
    Zuofa nvarchar(500) NULL,
    Waiter_Code nvarchar(50) NULL,
    Waiter_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Order_Status varchar(10) NULL,
    Order_Biz_Status varchar(10) NULL,
    Check_Date datetime NULL,
    Check_Operator_Code nvarchar(50) NULL,
    Check_Operator_Name nvarchar(50) NULL,
    Cx_Date datetime NULL,
    Cx_Operator_Code nvarchar(50) NULL,
    Cx_Operator_Name nvarchar(50) NULL,
    Cx_Operator_Type varchar(10) NULL,
    Cx_Reason nvarchar(500) NULL,
    Print_Count int NOT NULL DEFAULT 0,
    Data_Version_Num int NOT NULL DEFAULT 0,
    Device_Type varchar(10) NULL,
    Charge_ID int NULL,
    Charge_Date datetime NULL
)
GO

CREATE TABLE va_Orders_Canceled (
    Order_No nvarchar(50) NOT NULL PRIMARY KEY,
    Order_SequenceNo nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Order_Type varchar(10) NULL,
    Table_No nvarchar(50) NULL,
    Sub_Table_Nos nvarchar(500) NULL,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Customer_Name nvarchar(50) NULL,
    Customer_Sex nvarchar(10) NULL,
    MobileNo nvarchar(50) NULL,
    Address nvarchar(500) NULL,
    Customer_Type varchar(10) NULL,
    Customer_Quantity int NOT NULL DEFAULT 0,
    Order_Costs decimal(18,2) NOT NULL DEFAULT 0,
    Appointment_DateTime datetime NULL,
    Order_Date datetime NULL,
    OrderMan_Code nvarchar(50) NULL,
    OrderMan_Name nvarchar(50) NULL,
    OrderMan_Type varchar(10) NULL,
    Zuofa nvarchar(500) NULL,
    Waiter_Code nvarchar(50) NULL,
    Waiter_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Order_Status varchar(10) NULL,
    Order_Biz_Status varchar(10) NULL,
    Check_Date datetime NULL,
    Check_Operator_Code nvarchar(50) NULL,
    Check_Operator_Name nvarchar(50) NULL,
    Cx_Date datetime NULL,
    Cx_Operator_Code nvarchar(50) NULL,
    Cx_Operator_Name nvarchar(50) NULL,
    Cx_Operator_Type varchar(10) NULL,
    Cx_Reason nvarchar(500) NULL,
    Print_Count int NOT NULL DEFAULT 0,
    Data_Version_Num int NOT NULL DEFAULT 0,
    Device_Type varchar(10) NULL,
    Charge_ID int NULL,
    Charge_Date datetime NULL
)
GO

CREATE TABLE va_PointCards (
    PointCard_ID nvarchar(50) NOT NULL PRIMARY KEY,
    PointCard_Type varchar(10) NULL,
    PointCard_Name nvarchar(50) NULL,
    PointCard_Price decimal(18,2) NOT NULL DEFAULT 0,
    PointCard_SrvCount int NOT NULL DEFAULT 0,
    PointCard_ValidTerm_Number int NOT NULL DEFAULT 0,
    PointCard_ValidTerm_Unit varchar(10) NULL,
    PointCard_Enable_Rule varchar(10) NULL,
    Remark nvarchar(500) NULL,
    Create_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Status varchar(10) NULL
)
GO

CREATE TABLE va_SMS_Notification_Templates (
    Template_Key varchar(50) NOT NULL PRIMARY KEY,
    Template_Value nvarchar(max) NULL
)
GO

CREATE TABLE va_SellOut_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Item_Type varchar(10) NULL,
    Item_Category nvarchar(50) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL
)
GO

CREATE TABLE va_Shop_Dict (
    Shop_Code nvarchar(50) NOT NULL PRIMARY KEY,
    Shop_Name nvarchar(50) NULL,
    Input_Code nvarchar(50) NULL,
    Status varchar(10) NULL
)
GO

CREATE TABLE va_System_Params (
    ConfigKey varchar(50) NOT NULL PRIMARY KEY,
    ConfigValue nvarchar(max) NULL
)
GO

CREATE TABLE va_Table_Zones (
    Zone_Code nvarchar(50) NOT NULL PRIMARY KEY,
    Zone_Name nvarchar(50) NULL,
    Status varchar(10) NULL,
    Shop_Code nvarchar(50) NULL
)
GO

CREATE TABLE va_Tables (
    RID int IDENTITY(1,1) NOT NULL,
    Table_No nvarchar(50) NOT NULL,
    Table_Name nvarchar(50) NULL,
    Table_Status varchar(10) NULL,
    Table_Biz_Status varchar(10) NULL,
    Master_Table_No nvarchar(50) NULL,
    Order_No nvarchar(50) NULL,
    Zone_Code nvarchar(50) NULL,
    Seating_Quantity int NOT NULL DEFAULT 0,
    Table_Type varchar(10) NULL,
    Authorization_Code nvarchar(50) NULL,
    Shop_Code nvarchar(50) NOT NULL,
    PRIMARY KEY (Shop_Code, Table_No)
)
GO

CREATE TABLE va_Voucher_Dict (
    Voucher_Code nvarchar(50) NOT NULL PRIMARY KEY,
    Voucher_Name nvarchar(50) NULL,
    Face_Value decimal(18,2) NOT NULL DEFAULT 0,
    Limit_MaxUseTimes_PerDay int NOT NULL DEFAULT 0,
    Limit_MinConsumeAmount_PerBill decimal(18,2) NOT NULL DEFAULT 0,
    Create_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Operator_Shop_Code nvarchar(50) NULL,
    Operator_Shop_Name nvarchar(50) NULL,
    Released_Quantity int NOT NULL DEFAULT 0,
    Distributed_Quantity int NOT NULL DEFAULT 0,
    Used_Quantity int NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Voucher_Instances (
    VoucherNo nvarchar(50) NOT NULL PRIMARY KEY,
    Voucher_Code nvarchar(50) NULL,
    MasterID int NOT NULL DEFAULT 0,
    Voucher_TakeEffect_Date datetime NULL,
    Voucher_Expire_Date datetime NULL,
    BelongTo_Shop_Code nvarchar(50) NULL,
    BelongTo_Shop_Name nvarchar(50) NULL,
    Allocate_Date datetime NULL,
    Allocate_Operator_Code nvarchar(50) NULL,
    Allocate_Operator_Name nvarchar(50) NULL,
    Distribute_Date datetime NULL,
    Distribute_Operator_Code nvarchar(50) NULL,
    Distribute_Operator_Name nvarchar(50) NULL,
    Customer_Type varchar(10) NULL,
    MemberID nvarchar(50) NULL,
    Using_Flag varchar(10) NULL,
    Used_Date datetime NULL,
    Used_Shop_Code nvarchar(50) NULL,
    Used_Shop_Name nvarchar(50) NULL
)
GO

CREATE TABLE va_Member_AccountBook (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MemberID nvarchar(50) NULL,
    This_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Pre_Amount decimal(18,2) NOT NULL DEFAULT 0,
    After_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL
)
GO

CREATE TABLE va_Member_PointBook (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MemberID nvarchar(50) NULL,
    This_Quantity int NOT NULL DEFAULT 0,
    Pre_Quantity int NOT NULL DEFAULT 0,
    After_Quantity int NOT NULL DEFAULT 0,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL
)
GO

CREATE TABLE va_Member_PointCards (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PointCardCharge_ID int NOT NULL DEFAULT 0,
    MemberID nvarchar(50) NULL,
    PointCard_ID nvarchar(50) NULL,
    PointCard_Type varchar(10) NULL,
    PointCard_Name nvarchar(50) NULL,
    PointCard_Price decimal(18,2) NOT NULL DEFAULT 0,
    PointCard_SrvCount int NOT NULL DEFAULT 0,
    PointCard_Begin_Date datetime NULL,
    PointCard_End_Date datetime NULL,
    PointCard_Term nvarchar(50) NULL,
    PointCard_RemainingCount int NOT NULL DEFAULT 0,
    Got_Date datetime NULL,
    Status varchar(10) NULL
)
GO

CREATE TABLE va_Unit_Dict (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Unit_Name nvarchar(50) NULL,
    Input_Code nvarchar(50) NULL
)
GO

CREATE TABLE va_Regular_Customers (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Customer_Name nvarchar(50) NULL,
    Address nvarchar(500) NULL
)
GO

CREATE TABLE va_ChargeItem_Donates (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    BizNo nvarchar(50) NULL,
    Donate_Type varchar(10) NULL,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Customer_Type varchar(10) NULL,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Bill_Status varchar(10) NULL,
    Bill_Type varchar(10) NULL,
    BCX_BizNo nvarchar(50) NULL,
    CX_BizNo nvarchar(50) NULL,
    Stock_Bill_No nvarchar(50) NULL
)
GO

CREATE TABLE va_ChargeItem_Donate_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL DEFAULT 0,
    Item_Type varchar(10) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Gift_Donates (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    BizNo nvarchar(50) NULL,
    Donate_Type varchar(10) NULL,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Customer_Type varchar(10) NULL,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Bill_Status varchar(10) NULL,
    Bill_Type varchar(10) NULL,
    BCX_BizNo nvarchar(50) NULL,
    CX_BizNo nvarchar(50) NULL,
    Stock_Bill_No nvarchar(50) NULL
)
GO

CREATE TABLE va_Gift_Donate_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL DEFAULT 0,
    Item_Type varchar(10) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Gift_Exchanges (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    BizNo nvarchar(50) NULL,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Cost_Points int NOT NULL DEFAULT 0,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Bill_Status varchar(10) NULL,
    Bill_Type varchar(10) NULL,
    BCX_BizNo nvarchar(50) NULL,
    CX_BizNo nvarchar(50) NULL,
    Settle_Account_Flag varchar(10) NULL,
    Stock_Bill_No nvarchar(50) NULL
)
GO

CREATE TABLE va_Gift_Exchange_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL DEFAULT 0,
    Item_Type varchar(10) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Amount decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Member_ChargeItems (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MemberID nvarchar(50) NULL,
    Item_Type varchar(10) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Consumed_Quantity decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Point_Donates (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    BizNo nvarchar(50) NULL,
    Donate_Type varchar(10) NULL,
    Donate_BizNo nvarchar(50) NULL,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Donate_Points int NOT NULL DEFAULT 0,
    Operate_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Bill_Status varchar(10) NULL,
    Bill_Type varchar(10) NULL,
    BCX_BizNo nvarchar(50) NULL,
    CX_BizNo nvarchar(50) NULL
)
GO

CREATE TABLE va_Customer_Debts (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Customer_Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Consume_BizNo nvarchar(50) NULL,
    Consume_Date datetime NULL,
    Consume_Operator_Code nvarchar(50) NULL,
    Consume_Operator_Name nvarchar(50) NULL,
    Consume_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Is_Repaied varchar(10) NULL,
    Repay_Operator_Code nvarchar(50) NULL,
    Repay_Operator_Name nvarchar(50) NULL,
    Repay_Date datetime NULL,
    Remark nvarchar(500) NULL
)
GO

CREATE TABLE va_PointCard_ChargeItems (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PointCard_ID nvarchar(50) NULL,
    Item_Type varchar(10) NULL,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Discounted_Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Charge_Payments (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL DEFAULT 0,
    PayType_Code nvarchar(50) NULL,
    PayType_Name nvarchar(50) NULL,
    PayAmount decimal(18,2) NOT NULL DEFAULT 0,
    Certificate_No nvarchar(50) NULL
)
GO

CREATE TABLE va_Charge_Gifts (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL DEFAULT 0,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Unit nvarchar(50) NULL,
    Price decimal(18,2) NOT NULL DEFAULT 0,
    Quantity decimal(18,2) NOT NULL DEFAULT 0,
    Charges decimal(18,2) NOT NULL DEFAULT 0,
    Gift_Type varchar(10) NULL,
    Settle_Account_Flag varchar(10) NULL
)
GO

CREATE TABLE va_SMS_Send_Master (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    Send_Reason varchar(10) NULL,
    Send_Count int NOT NULL DEFAULT 0,
    Planning_Send_Date datetime NULL,
    SMS_Content nvarchar(500) NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Operate_Date datetime NULL
)
GO

CREATE TABLE va_SMS_Send_Items (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    MasterID int NOT NULL DEFAULT 0,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    MobileNo nvarchar(50) NULL,
    Send_Status varchar(10) NULL,
    Send_Date datetime NULL
)
GO

CREATE TABLE va_Charge_VS_Stock (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BizNo nvarchar(50) NULL,
    Bill_No nvarchar(50) NULL
)
GO

CREATE TABLE va_Gift_Dict (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Item_Code nvarchar(50) NULL,
    Item_Name nvarchar(100) NULL,
    Input_Code nvarchar(50) NULL,
    Item_Type varchar(10) NULL,
    Category_Code nvarchar(50) NULL,
    Unit nvarchar(50) NULL,
    Purchase_Price decimal(18,2) NOT NULL DEFAULT 0,
    Cost_Points int NOT NULL DEFAULT 0,
    Remark nvarchar(500) NULL,
    Status varchar(10) NULL,
    Shop_Code nvarchar(50) NULL,
    Create_Date datetime NULL,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL
)
GO

CREATE TABLE va_Gift_Category_Dict (
    Category_Code nvarchar(50) NOT NULL PRIMARY KEY,
    Category_Name nvarchar(50) NULL,
    Status varchar(10) NULL
)
GO

CREATE TABLE va_Member_WalletWithdraws (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CardNo nvarchar(50) NULL,
    MemberID nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    Sex nvarchar(10) NULL,
    MobileNo nvarchar(50) NULL,
    BizNo nvarchar(50) NULL,
    Withdraw_Date datetime NULL,
    Withdraw_Amount decimal(18,2) NOT NULL DEFAULT 0,
    Account_Balance decimal(18,2) NOT NULL DEFAULT 0,
    Operator_Code nvarchar(50) NULL,
    Operator_Name nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL,
    Shop_Name nvarchar(50) NULL,
    PayType_Code nvarchar(50) NULL,
    PayType_Name nvarchar(50) NULL,
    Remark nvarchar(500) NULL,
    Settle_Account_Flag varchar(10) NULL,
    Settle_Account_ID int NOT NULL DEFAULT 0
)
GO

CREATE TABLE va_Sale_Strategies (
    Strategy_Code nvarchar(50) NOT NULL PRIMARY KEY,
    Strategy_Name nvarchar(50) NULL,
    Strategy_Desc nvarchar(500) NULL,
    Biz_Type varchar(10) NULL,
    Category_Code nvarchar(50) NULL,
    Limit_Age_Range nvarchar(50) NULL,
    Limit_Sex nvarchar(10) NULL,
    Limit_Customer_Type varchar(10) NULL,
    Limit_Member_Level nvarchar(500) NULL,
    Discount_Range_Type varchar(10) NULL,
    Begin_Date datetime NULL,
    End_Date datetime NULL,
    Status varchar(10) NULL,
    Is_Donate_Amount varchar(10) NULL,
    Is_Donate_Gift varchar(10) NULL,
    Is_Donate_Point varchar(10) NULL,
    Is_Donate_Voucher varchar(10) NULL,
    Is_Discount_Amount varchar(10) NULL,
    Is_Discount_Rate varchar(10) NULL,
    Create_Date datetime NULL,
    Create_Operator_Code nvarchar(50) NULL,
    Create_Operator_Name nvarchar(50) NULL,
    Shop_Code nvarchar(50) NULL
)
GO

CREATE TABLE va_SS_DonateAmount_Rules (
    RID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Strategy_Code nvarchar(50) NULL,
    Charges decimal(18,2) NOT NULL DEFAULT 0,
    Donate_Amount decimal(18,2) NOT NULL DEFAULT 0
)
GO
