// The older name of the same controls: each VA.Controls control is the PRINENOR.Controls one.
namespace VA.Controls
{
    public class TextBox : PRINENOR.Controls.TextBox { }

    public class ValidationSummary : PRINENOR.Controls.ValidationSummary { }

    public class Hint : PRINENOR.Controls.Hint { }

    public class SmartDropDownList : PRINENOR.Controls.SmartDropDownList { }
}
