// Stand-in for the client API of the outside sign-in service (Evvilio.CN.SysMembership.API; the
// older name Chaokers.CN.SysMembership.API reaches the same code). The service itself is not part of
// this product and is not rebuilt: this stand-in signs nobody in. Authenticate reports the user of a
// sign-in ticket (the ASP.NET forms-authentication cookie, user id as its name, "employeeId|roles" as
// its user data) when one is present, Logout removes that cookie and ends the session, and Privilege
// grants the product's built-in administrator account everything and other accounts nothing, as it
// holds no grants. In the product's Developing run mode the pages use that administrator without
// asking Authenticate (007 WebBase/BasePage.cs, BasePage_Admin).
using System;
using System.Web;
using System.Web.Security;

namespace Evvilio.CN.SysMembership.API
{
    public abstract class Passport
    {
        /// <summary>The kind of access a page asks for.</summary>
        public enum AuthType
        {
            ExtendedView
        }

        /// <summary>True, with the signed-in user's ids and roles, when the request carries a valid sign-in ticket.</summary>
        public static bool Authenticate(ref string userId, ref string employeeId, ref string roles)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
            if (cookie == null || string.IsNullOrEmpty(cookie.Value)) { return false; }

            FormsAuthenticationTicket ticket;
            try
            {
                ticket = FormsAuthentication.Decrypt(cookie.Value);
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (HttpException)
            {
                return false;
            }
            if (ticket == null || ticket.Expired || string.IsNullOrEmpty(ticket.Name)) { return false; }

            string[] data = (ticket.UserData ?? string.Empty).Split('|');
            userId = ticket.Name;
            employeeId = data[0];
            roles = data.Length > 1 ? data[1] : string.Empty;
            return true;
        }

        /// <summary>Removes the sign-in ticket and ends the session.</summary>
        public static void Logout()
        {
            FormsAuthentication.SignOut();
            HttpContext context = HttpContext.Current;
            if (context != null && context.Session != null)
            {
                context.Session.Abandon();
            }
        }
    }

    public abstract class Privilege
    {
        /// <summary>The product's built-in administrator account.</summary>
        public const string AdministratorID = "administrator";

        /// <summary>Whether the user may open the current page; sets whether the user is an administrator.</summary>
        public static bool HasAccessPrivilege(Passport.AuthType authType, string userId, ref bool isAdministrator, ref bool isCommonPage)
        {
            isAdministrator = IsAdministrator(userId);
            isCommonPage = false;
            return isAdministrator;
        }

        /// <summary>Whether the user may manage the data shared by all shops (the head-office item dictionary).</summary>
        public static bool HasGlobalDataPrivs(string userId)
        {
            return IsAdministrator(userId);
        }

        private static bool IsAdministrator(string userId)
        {
            return string.Equals(userId, AdministratorID, StringComparison.OrdinalIgnoreCase);
        }
    }
}
