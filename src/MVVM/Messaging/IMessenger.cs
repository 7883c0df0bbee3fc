/*
 * Declares a message bus contract. Register binds a recipient's action to a message type,
 * optionally with a token, the receiveDerivedMessagesToo flag and keepTargetAlive, which defaults
 * to false. Send passes a message, optionally with a token or a TTarget type argument. Unregister
 * removes a recipient's registrations, narrowed by message type, token or action.
 */
using System;

namespace ZaldeVia.MVVM.Messaging
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, Action<TMessage> action, bool keepTargetAlive = false);
        void Register<TMessage>(object recipient, object token, Action<TMessage> action, bool keepTargetAlive = false);
        void Register<TMessage>(object recipient, object token, bool receiveDerivedMessagesToo, Action<TMessage> action, bool keepTargetAlive = false);
        void Register<TMessage>(object recipient, bool receiveDerivedMessagesToo, Action<TMessage> action, bool keepTargetAlive = false);
        void Send<TMessage>(TMessage message);
        void Send<TMessage, TTarget>(TMessage message);
        void Send<TMessage>(TMessage message, object token);
        void Unregister(object recipient);
        void Unregister<TMessage>(object recipient);
        void Unregister<TMessage>(object recipient, object token);
        void Unregister<TMessage>(object recipient, Action<TMessage> action);
        void Unregister<TMessage>(object recipient, object token, Action<TMessage> action);
    }
}
