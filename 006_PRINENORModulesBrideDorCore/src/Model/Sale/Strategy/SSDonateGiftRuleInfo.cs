/*
 * Holds one donate-gift rule for a sales strategy: the strategy code, the Charges value it applies
 * to, and the item given with its code, name, unit, quantity and price. It is a serializable data
 * holder listed in DonateGiftRules of both strategy containers, and its string properties read
 * null as String.Empty.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model.Sale.Strategy
{
    [Serializable]
    public class SSDonateGiftRuleInfo
    {
        private int _RID;
        private string _Strategy_Code;
        /// <summary>
        /// Charges has no range check; zero or negative values are kept.
        /// </summary>
        private decimal _Charges;
        /// <summary>
        /// Item_Code and Item_Name are separate strings; nothing here looks the item up or keeps
        /// the name in step with the code.
        /// </summary>
        private string _Item_Code;
        private string _Item_Name;
        /// <summary>
        /// Unit is free text and is not checked against Quantity.
        /// </summary>
        private string _Unit;
        /// <summary>
        /// Quantity is a decimal, so fractional quantities such as 0.5 are allowed; neither
        /// Quantity nor Price is checked for sign.
        /// </summary>
        private decimal _Quantity;
        /// <summary>
        /// Price is stored as given and is not combined with Quantity anywhere in this class.
        /// </summary>
        private decimal _Price;

        /// <summary>
        /// RID
        /// </summary>
        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }

        /// <summary>
        /// 策略编码
        /// </summary>
        public string Strategy_Code
        {
            get
            {
                if (_Strategy_Code == null)
                {
                    return String.Empty;
                }
                return _Strategy_Code;
            }
            set { _Strategy_Code = value; }
        }

        /// <summary>
        /// 消费额【充值金额】
        /// </summary>
        public decimal Charges
        {
            get { return _Charges; }
            set { _Charges = value; }
        }

        /// <summary>
        /// 赠送商品编码
        /// </summary>
        public string Item_Code
        {
            get
            {
                if (_Item_Code == null)
                {
                    return String.Empty;
                }
                return _Item_Code;
            }
            set { _Item_Code = value; }
        }

        /// <summary>
        /// 赠送商品名称
        /// </summary>
        public string Item_Name
        {
            get
            {
                if (_Item_Name == null)
                {
                    return String.Empty;
                }
                return _Item_Name;
            }
            set { _Item_Name = value; }
        }

        /// <summary>
        /// 赠送单位
        /// </summary>
        public string Unit
        {
            get
            {
                if (_Unit == null)
                {
                    return String.Empty;
                }
                return _Unit;
            }
            set { _Unit = value; }
        }

        /// <summary>
        /// 赠送数量
        /// </summary>
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        /// <summary>
        /// 赠送价格
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// Clone copies all eight fields through the getters, so null strings become String.Empty
        /// in the copy.
        /// </summary>
        public SSDonateGiftRuleInfo Clone()
        {
            return new SSDonateGiftRuleInfo
                       {
                           RID = RID,
                           Strategy_Code = Strategy_Code,
                           Charges = Charges,
                           Item_Code = Item_Code,
                           Item_Name = Item_Name,
                           Unit = Unit,
                           Quantity = Quantity,
                           Price = Price
                       };
        }
    }
}
