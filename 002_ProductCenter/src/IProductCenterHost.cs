/*
 * WCF contract through which a host executes string commands and reports results.
 */
using System.ServiceModel;

namespace DalreNia.MapSuite.ProductCenter
{
    [ServiceContract]
    public interface IProductCenterHost
    {
        [OperationContract]
        CommandResult ExecuteCommand(string command);
    }
}
