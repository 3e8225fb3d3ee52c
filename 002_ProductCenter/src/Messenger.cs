/*
 * Routes messages between parts of the program by message type and token. Participants register
 * actions or functions, and senders invoke the ones whose token equals the one they pass.
 * Registrations live in static dictionaries keyed by message type and stay there until UnRegister
 * removes them by participant.
 */
using System;
using System.Collections.Generic;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class Messenger : IMessenger
    {
		private static readonly IMessenger Instance = new Messenger();
		private static readonly Dictionary<Type, List<TokenAndAction>> ActionParticipants = new Dictionary<Type, List<TokenAndAction>>();
		private static readonly Dictionary<Type, List<TokenAndFunc>> FuncParticipants = new Dictionary<Type, List<TokenAndFunc>>();

		public static IMessenger Default
		{
			get { return Instance; }
		}

		/// <summary>
		/// Duplicates aren't filtered, so registering the same action twice makes it run twice per
		/// message.
		/// </summary>
		public void Register<TMessage>(object token, object participant, Action<TMessage> action)
		{
			Type type = typeof(TMessage);
			if (!ActionParticipants.ContainsKey(type))
			{
				ActionParticipants.Add(type, new List<TokenAndAction>());
			}

			var actions = ActionParticipants[type];
			TokenAndAction<TMessage> taa = new TokenAndAction<TMessage> { Token = token, Action = action, Participant = participant, };
			actions.Add(taa);
		}

		public void Register<TMessage, TResult>(object token, object participant, Func<TMessage, TResult> func)
		{
			Type type = typeof(TMessage);
			if (!FuncParticipants.ContainsKey(type))
			{
				FuncParticipants.Add(type, new List<TokenAndFunc>());
			}

			var funcs = FuncParticipants[type];
			TokenAndFunc<TMessage, TResult> taf = new TokenAndFunc<TMessage, TResult> { Token = token, Func = func, Participant = participant, };
			funcs.Add(taf);
		}

		public void SendMessage<TMessage>(object token, TMessage message)
		{
			// The lookup uses the runtime type of the message, so a null message throws here.
			// Handlers run in registration order, and only those whose Token equals the sent
			// token.
			Type type = message.GetType();
			if (ActionParticipants.ContainsKey(type))
			{
				List<TokenAndAction> participants = ActionParticipants[type];
				if (participants != null)
				{
					participants.FindAll(p => p.Token.Equals(token)).ForEach(item => ((TokenAndAction<TMessage>)item).Action(message));
				}
			}
		}

		public TResult SendMessageWithCallback<TMessage, TResult>(object token, TMessage message)
		{
			Type type = message.GetType();
			if (FuncParticipants.ContainsKey(type))
			{
				List<TokenAndFunc> participants = FuncParticipants[type];
				if (participants != null)
				{
					// When several functions match the token, only the first one registered runs.
					// No match returns default(TResult), such as null or 0.
					var p = participants.FindAll(a => a.Token.Equals(token));
					if (p != null && p.Count > 0)
					{
						return ((TokenAndFunc<TMessage, TResult>)p[0]).Func(message);
					}
				}
			}
			return default(TResult);
		}

		public void UnRegister(object participant)
		{
			// Removal compares participants by reference and leaves the emptied type lists in
			// place.
			foreach (var item in ActionParticipants.Keys)
			{
				ActionParticipants[item].RemoveAll(p => p.Participant == participant);
			}

			foreach (var item in FuncParticipants.Keys)
			{
				FuncParticipants[item].RemoveAll(p => p.Participant == participant);
			}
		}
	}
}
