// The older name of the same library: each VA.Utils type reaches the PRINENOR.Utils code.
namespace VA.Utils
{
    public abstract class SQLHelper : PRINENOR.Utils.SQLHelper { }

    public abstract class SecurityHelper : PRINENOR.Utils.SecurityHelper { }

    public class CryptProvider : PRINENOR.Utils.CryptProvider { }
}
