/*
 * Extends the non-generic action response with a typed payload in Data.
 */
using System.CodeDom.Compiler;

namespace DalreNia.MapSuite.ProductCenter.AccountServices
{
internal class ActionResponse<T> : ActionResponse
{
	public ActionResponse()
	{
	}
	
	public T Data { get; set; }
}

}
