// The older name of the same framework: each VA.FX type reaches the PRINENOR.FX code.
namespace VA.FX.Core.Config
{
    public class DBVersion : PRINENOR.FX.Core.Config.DBVersion
    {
        private DBVersion() : base(null) { }
    }

    public abstract class DBConfig : PRINENOR.FX.Core.Config.DBConfig { }
}

namespace VA.FX.WebBase
{
    public class BasePage_Admin : PRINENOR.FX.WebBase.BasePage_Admin { }
}
