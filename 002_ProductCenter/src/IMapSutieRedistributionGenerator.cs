using System;
using DalreNia.MapSuite.ProductCenter.AccountServices;

namespace DalreNia.MapSuite.ProductCenter
{
    internal interface IMapSutieRedistributionGenerator
    {
        ActionResponse Create(UserAccount currentAccount, Guid productId, string version, string appName);
    }
}
