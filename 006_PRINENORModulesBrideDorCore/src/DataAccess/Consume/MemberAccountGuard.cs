/*
 * Compares a member's stored balance and points with verification codes hashed from the same
 * values. The static Get…VerificationCode methods produce the codes, and the Check methods
 * recompute and compare them, so both sides depend on identical value formatting and on the same
 * key in SystemConfig. The overload that takes only an ID loads the member through the Member
 * data-access class first.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Consume
{
    /// <summary>
    /// 会员账户防篡改检查：账户余额、积分各带一个验证码（会员ID、数值与系统密钥的 MD5），
    /// 账务变动时（MemberAccountBook / MemberPointBook）重算并写回；直接改库而不改验证码的账户通不过检查。
    /// 尚未发生过变动的账户（验证码为空且数值为 0）视为正常。
    /// </summary>
    public class MemberAccountGuard
    {
        /// <summary>
        /// 检查账户余额与其验证码是否相符
        /// </summary>
        public bool CheckAccountBalance(string memberID, decimal accountBalance, string verificationCode, SystemConfig systemConfig)
        {
            // A non-zero balance with no code is rejected. Otherwise the stored code must equal a
            // freshly computed one as an exact, case-sensitive string.
            if (string.IsNullOrEmpty(verificationCode))
            {
                return accountBalance == 0;
            }
            return verificationCode == GetAccountBalanceVerificationCode(memberID, accountBalance, systemConfig);
        }

        /// <summary>
        /// 从数据库读取会员的账户余额及验证码后检查
        /// </summary>
        public bool CheckAccountBalance(string memberID, SystemConfig systemConfig)
        {
            // If the loaded entity has no MemberID, the check fails, instead of treating the
            // member as an untouched zero balance.
            MemberBasicInfo memberInfo = new PRINENOR.Modules.BrideDor.Core.DataAccess.Member.Member().GetEntity(memberID);
            if (string.IsNullOrEmpty(memberInfo.MemberID))
            {
                return false;
            }
            return CheckAccountBalance(memberID, memberInfo.Account_Balance, memberInfo.AccountBalance_Verification_Code, systemConfig);
        }

        /// <summary>
        /// 检查账户积分与其验证码是否相符
        /// </summary>
        public bool CheckAccountPoints(string memberID, int accountPoints, string verificationCode, SystemConfig systemConfig)
        {
            // This follows the same rule as the balance check: an empty code is accepted only for
            // zero points.
            if (string.IsNullOrEmpty(verificationCode))
            {
                return accountPoints == 0;
            }
            return verificationCode == GetAccountPointsVerificationCode(memberID, accountPoints, systemConfig);
        }

        /// <summary>
        /// 账户余额的验证码
        /// </summary>
        public static string GetAccountBalanceVerificationCode(string memberID, decimal accountBalance, SystemConfig systemConfig)
        {
            // "F2" in the invariant culture fixes the text form: 12.5 becomes "12.50" and 1234.567
            // becomes "1234.57". The code therefore doesn't depend on server culture or on
            // trailing zeros. The "|B|" and "|P|" markers keep balance and points codes apart when
            // the numbers are equal.
            return Hash(memberID + "|B|" + accountBalance.ToString("F2", CultureInfo.InvariantCulture) + "|" + systemConfig.BizConfigInfo.MemberAccountVerificationKey);
        }

        /// <summary>
        /// 账户积分的验证码
        /// </summary>
        public static string GetAccountPointsVerificationCode(string memberID, int accountPoints, SystemConfig systemConfig)
        {
            return Hash(memberID + "|P|" + accountPoints.ToString(CultureInfo.InvariantCulture) + "|" + systemConfig.BizConfigInfo.MemberAccountVerificationKey);
        }

        private static string Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                // Each of the 16 hash bytes becomes two uppercase hex digits, giving a
                // 32-character code.
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
