using System.ServiceModel;

namespace LanlaRia.PrintService.ServiceContract
{
    /// <summary>The print service's contract: print the bill billNo of the business type bizType.</summary>
    [ServiceContract]
    public interface IService
    {
        [OperationContract]
        void Print(string bizType, string billNo);
    }
}
