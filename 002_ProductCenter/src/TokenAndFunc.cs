/*
 * Stores one Messenger callback registration: the participant, its token and, in the generic
 * subclass, the function.
 */
using System;

namespace DalreNia.MapSuite.ProductCenter
{
	internal class TokenAndFunc
	{
		public object Participant { get; set; }

		public object Token { get; set; }
	}

	internal class TokenAndFunc<TMessage, TResult> : TokenAndFunc
	{
		public Func<TMessage, TResult> Func { get; set; }
	}
}
