/*
 * Runs the core's data-access and business classes against a live database through the configured
 * connection string. The three tests cover reading back a new identity after a transactional
 * insert, paging a list, and rolling back an order that fails part-way. Scalar is the tests' own
 * raw-SQL door, used both to seed rows and to count what is left.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Utils;
using Xunit;

namespace Core.Tests
{
    /// <summary>The SQL the jobs rest on, through the core's own data access, against the stand-in.</summary>
    public class DatabaseTests
    {
        private static object Scalar(string sql, params object[] values)
        {
            var parms = new System.Data.SqlClient.SqlParameter[values.Length];
            for (int i = 0; i < values.Length; i++) { parms[i] = SQLHelper.MakeInParam("@p" + i, SqlDbType.NVarChar, values[i]); }
            return SQLHelper.ExecuteScalar(DBConfig.ConnectionString, CommandType.Text, sql, parms);
        }

        [Fact]
        public void InsertReadsBackItsIdentity()
        {
            // masterID comes only from Insert's out parameter. The assertions after the using
            // block then read the row back through the separate business-layer Comment class, so
            // they see what the transaction left in the table.
            var comment = new CommentInfo { Shop_Code = "001", Order_No = "T-IDENTITY", Table_No = "A1", Post_Date = DateTime.Now, Comment_Score = 5 };
            int masterID;
            using (var wrapper = new TransactionWrapper())
            {
                wrapper.BeginTrans();
                Assert.True(new PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz.Comment().Insert(comment, wrapper.Transaction, out masterID));
                wrapper.Complete();
            }

            Assert.True(masterID > 0);
            Assert.Equal("T-IDENTITY", new Comment().GetEntity(masterID).Order_No);
        }

        [Fact]
        public void PagedListReturnsTheRowsOfOnePage()
        {
            foreach (string code in new[] { "P1", "P2", "P3" })
            {
                Scalar("INSERT INTO va_Table_Zones (Zone_Code, Zone_Name, Status, Shop_Code) VALUES (@p0, @p1, '1', 'PG')", code, "Zone " + code);
            }

            // With two rows a page and P1, P2, P3 sorted ascending, page 1 holds P1 and P2 and
            // page 2 holds only P3. Passing -1 as the first argument is expected to return all
            // three rows. Both results assume no other rows with Shop_Code 'PG' exist.
            DataTable page2 = new TableZone().GetDataList(2, 2, "Shop_Code='PG'", "Zone_Code ASC");

            Assert.Single(page2.Rows);
            Assert.Equal("P3", page2.Rows[0]["Zone_Code"]);
            Assert.Equal(3, new TableZone().GetDataList(-1, 2, "Shop_Code='PG'", "Zone_Code ASC").Rows.Count);
        }

        [Fact]
        public void OrderThatFailsHalfwayLeavesNothingBehind()
        {
            Scalar("INSERT INTO va_Tables (Table_No, Table_Name, Table_Status, Table_Biz_Status, Table_Type, Shop_Code) VALUES ('RB1', 'RB1', '1', '1', '1', '001')");
            SystemConfig systemConfig;
            SystemConfig.Load(out systemConfig);
            var order = new OrderInfo { Shop_Code = "001", Shop_Name = "总店", Order_Type = "1", Table_No = "RB1", Sub_Table_Nos = "NO-SUCH-TABLE", Order_Date = DateTime.Now, Customer_Quantity = 2 };
            order.OrderItems = new List<OrderItemInfo> { new OrderItemInfo { Item_Code = "0001", Item_Name = "米饭", Price = 2, Quantity = 1, Amount = 2 } };

            string orderNo, errorMsg;
            // The sub-table number names no table, so Add is expected to throw. The counts below
            // then require no order row, no item row and the table's business status still at the
            // '1' it was inserted with.
            Assert.ThrowsAny<Exception>(() => new Order().Add(order, systemConfig, out orderNo, out errorMsg));

            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM va_Orders WHERE Table_No='RB1'")));
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM va_Order_Items WHERE Item_Name=@p0", "米饭")));
            Assert.Equal("1", Scalar("SELECT Table_Biz_Status FROM va_Tables WHERE Table_No='RB1'"));
        }
    }
}
