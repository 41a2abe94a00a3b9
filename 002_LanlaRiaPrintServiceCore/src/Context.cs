/*
 * Process-wide static slots for the loaded service configuration and a connection string.
 */
using System.Windows.Forms;

namespace LanlaRia.PrintService.Core
{
    public class Context
    {
        public static ServiceConfigInfo ServiceConfigInfo { set; get; }
        public static string ConnectionString { get; set; }
    }    
}
