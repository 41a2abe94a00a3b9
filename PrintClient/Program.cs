/*
 * Sends one Print(bizType, billNos) call to the print service over a WCF channel built from the
 * client endpoint configuration named PrintService, then closes the channel and the factory. It
 * exits with 2 on a wrong argument count and 0 once the call returns.
 */
using System;
using System.ServiceModel;
using LanlaRia.PrintService.ServiceContract;

namespace PrintClient
{
    /// <summary>Asks the running print service to print a bill: PrintClient.exe bizType billNo.</summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: PrintClient.exe <bizType 1|2|10|20|21> <billNo[,billNo...]>");
                return 2;
            }
            ChannelFactory<IService> factory = new ChannelFactory<IService>("PrintService");
            IService service = factory.CreateChannel();
            // Both arguments go through as typed; the type values and bill list shown in the usage
            // text are not checked here.
            service.Print(args[0], args[1]);
            ((IClientChannel)service).Close();
            factory.Close();
            Console.WriteLine("sent: Print(\"" + args[0] + "\", \"" + args[1] + "\")");
            return 0;
        }
    }
}
