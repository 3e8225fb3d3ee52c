/*
 * The outcome of a login attempt: a success flag and a message.
 */
namespace DalreNia.MapSuite.ProductCenter
{
	internal class LoginValidation
	{
		public string Message { get; set; }

		public bool Succeed { get; set; }
	}
}
