using LanlaRia.PrintService.Core;

namespace LanlaRia.PrintService.Main.Biz
{
	public partial class Frm_Consume_Charge_Bill_Print
	{
		/// <summary>Traces a step of the bill's member lookup to the system log.</summary>
		private void echoService(string message)
		{
			Log.WriteSystemLog(message);
		}

		/// <summary>Reports why the bill was not printed to the print log.</summary>
		private void echoPrintError(string message)
		{
			Log.WritePrintLog(message);
		}
	}
}
