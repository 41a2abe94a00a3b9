/*
 * Owns one SqlConnection and at most one open SqlTransaction on it. A caller runs BeginTrans,
 * hands Transaction to the data-access methods that take a SqlTransaction, and then calls Complete
 * or Rollback. Dispose, for example at the end of a using block, rolls back anything not committed
 * and releases the connection.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core
{
    /// <summary>
    /// 数据库事务包装：自行打开连接（DBConfig.ConnectionString）并在其上开启事务。
    /// Complete、Rollback、Dispose 均可重复调用；未提交的事务在 Dispose 时回滚。
    /// </summary>
    public class TransactionWrapper : IDisposable
    {
        private SqlConnection connection;
        private SqlTransaction transaction;

        /// <summary>
        /// 当前事务；BeginTrans 之前以及提交或回滚之后为 null
        /// </summary>
        public SqlTransaction Transaction
        {
            get { return transaction; }
        }

        /// <summary>
        /// 打开连接并开始事务
        /// </summary>
        public void BeginTrans()
        {
            // Only one transaction at a time; calling BeginTrans again before Complete or Rollback
            // throws.
            if (transaction != null)
            {
                throw new InvalidOperationException("TransactionWrapper.BeginTrans(): 事务已经开始！");
            }
            // The connection is created once and kept, so a new transaction after Complete or
            // Rollback reuses it, reopening it only if it is not open.
            if (connection == null)
            {
                connection = new SqlConnection(DBConfig.ConnectionString);
            }
            if (connection.State != System.Data.ConnectionState.Open)
            {
                connection.Open();
            }
            transaction = connection.BeginTransaction();
        }

        /// <summary>
        /// 提交事务
        /// </summary>
        public void Complete()
        {
            if (transaction == null)
            {
                return;
            }
            // If Commit throws, the field keeps its transaction, so a later Rollback or Dispose
            // still deals with it.
            transaction.Commit();
            transaction.Dispose();
            transaction = null;
        }

        /// <summary>
        /// 回滚事务（事务已提交、已回滚或未开始时不做任何事）
        /// </summary>
        public void Rollback()
        {
            if (transaction == null)
            {
                return;
            }
            try
            {
                // The server may already have rolled the transaction back (e.g. after a severe error).
                if (transaction.Connection != null)
                {
                    transaction.Rollback();
                }
            }
            finally
            {
                // Runs even when Rollback throws, so the field is cleared and a second call does
                // nothing.
                transaction.Dispose();
                transaction = null;
            }
        }

        /// <summary>
        /// 回滚未提交的事务并关闭连接
        /// </summary>
        public void Dispose()
        {
            // After Complete the field is null, so this Rollback does nothing and only the
            // connection is released.
            Rollback();
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }
    }
}
