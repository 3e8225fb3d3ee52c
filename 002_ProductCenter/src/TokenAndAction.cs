/*
 * Stores one Messenger registration: the participant, its matching token and, in the generic
 * subclass, the action.
 */
using System;

namespace DalreNia.MapSuite.ProductCenter
{
	internal class TokenAndAction
	{
		public object Participant { get; set; }

		public object Token { get; set; }
	}

	internal class TokenAndAction<TMessage> : TokenAndAction
	{
		public Action<TMessage> Action { get; set; }
	}
}
