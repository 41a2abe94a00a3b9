// The order and remind-message records the print service reads are the core's own (006).
global using OrderInfo = PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderInfo;
global using OrderItemInfo = PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderItemInfo;
global using OrderRemindMsgInfo = PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderRemindMsgInfo;
