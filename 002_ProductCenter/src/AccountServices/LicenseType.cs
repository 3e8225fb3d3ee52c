using DalreNia.MapSuite.ProductCenter.AccountServices;

//Two license types:
//Evaluation
//Full

//Full License Can Be Either:
//FullPerpetual
//FullSubscription

namespace DalreNia.MapSuite.ProductCenter.AccountServices
{
    /// <summary>
    /// Each value is a distinct power of two, written out explicitly.
    /// </summary>
    internal enum LicenseType
    {
        FullPerpetual = 0x0002, //2
        FullSubscription = 0x0004, //4
        Evaluation = 0x0010, //16
    }
}
