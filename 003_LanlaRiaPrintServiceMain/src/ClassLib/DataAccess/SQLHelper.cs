namespace LanlaRia.PrintService.Main.ClassLib.DataAccess
{
    /// <summary>The print service reaches the shared data access block under its own name.</summary>
    public abstract class SQLHelper : PRINENOR.Utils.SQLHelper { }
}
