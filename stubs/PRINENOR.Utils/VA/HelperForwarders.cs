// The older name of the same library, for the helpers the web pages reach as VA.Utils.X: each type
// reaches the PRINENOR.Utils code.
namespace VA.Utils
{
    public abstract class StringHelper : PRINENOR.Utils.StringHelper { }

    public abstract class DataValidator : PRINENOR.Utils.DataValidator { }

    public abstract class DateHelper : PRINENOR.Utils.DateHelper { }

    public abstract class JsHelper2013 : PRINENOR.Utils.JsHelper2013 { }

    public abstract class ExcelHelper : PRINENOR.Utils.ExcelHelper { }

    public abstract class CodeChangeHelper : PRINENOR.Utils.CodeChangeHelper { }

    public class Control : PRINENOR.Utils.Control { }
}
