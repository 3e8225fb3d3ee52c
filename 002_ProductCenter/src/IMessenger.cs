using System;
using System.Linq;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Used to publish and subscribe to messages
    /// </summary>
    interface IMessenger
    {
        /// <summary>
        /// Registers a listener with a specific token
        /// This message should be in the form of some reserved token
        /// </summary>
        /// <param name="token"></param>
        /// <param name="participant"></param>
        /// <param name="action"></param>
        void Register<TMessage>(object token, object participant, Action<TMessage> action) ;
        /// <summary>
        /// This overload registers listeners that return a value, for use with
        /// SendMessageWithCallback.
        /// </summary>
        void Register<TMessage, TResult>(object token, object participant, Func<TMessage, TResult> func);
        /// <summary>
        /// Sends a message that will be picked up by any registered listeners (as long as they are listening for messages from the sender)
        /// </summary>
        /// <param name="token"></param>
        /// <param name="message"></param>
        void SendMessage<TMessage>(object token, TMessage message);
        /// <summary>
        /// TMessage and TResult should match the types of a Func registered under the same token.
        /// </summary>
        TResult SendMessageWithCallback<TMessage, TResult>(object token, TMessage message);
        /// <summary>
        /// Unregister a listener, the listener will no incomming messages
        /// </summary>
        /// <param name="participant"></param>
        void UnRegister(object participant);
    }
}
