/*
 * Teigha system services that call Globals.odActivate with user info and signature on
 * construction.
 */
using Teigha.Core;

namespace DalreNia.Core
{
    public class ExSystemServices : RxSystemServicesImpl
    {
        public ExSystemServices() : base()
        {
            Globals.odActivate("YOUR_ODA_USER_INFO", "YOUR_ODA_USER_SIGNATURE");
        }
    }
}
