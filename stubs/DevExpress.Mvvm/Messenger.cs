// Stand-in for the DevExpress MVVM library: the messenger, written from GaldeDex's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface IMessenger
    {
        void Register<TMessage>(object recipient, object token, Action<TMessage> action);
        void Send<TMessage>(TMessage message, object token);
        void Unregister(object recipient);
    }

    /// <summary>Delivers each message to every action registered for its type (or a base type) and token.</summary>
    public class Messenger : IMessenger
    {
        private class Registration
        {
            public object Recipient;
            public object Token;
            public Type MessageType;
            public Action<object> Action;
        }

        private readonly List<Registration> registrations = new List<Registration>();

        public static IMessenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            // Registrations hold the recipient and action strongly here until Unregister, unlike
            // the library's messenger, which by default keeps weak references.
            lock (registrations)
                registrations.Add(new Registration { Recipient = recipient, Token = token, MessageType = typeof(TMessage), Action = m => action((TMessage)m) });
        }

        public void Send<TMessage>(TMessage message, object token)
        {
            List<Registration> targets;
            // Here a message also reaches registrations made for any base type of it, while the
            // library does so only for registrations made with receiveInheritedMessages set.
            lock (registrations)
                targets = registrations.Where(r => Equals(r.Token, token) && (message == null ? r.MessageType == typeof(TMessage) : r.MessageType.IsInstanceOfType(message))).ToList();
            foreach (Registration r in targets) r.Action(message);
        }

        public void Unregister(object recipient)
        {
            lock (registrations) registrations.RemoveAll(r => r.Recipient == recipient);
        }
    }

    public static class MessengerExtensions
    {
        public static void Register<TMessage>(this IMessenger messenger, object recipient, Action<TMessage> action)
        {
            messenger.Register(recipient, null, action);
        }

        public static void Send<TMessage>(this IMessenger messenger, TMessage message)
        {
            messenger.Send(message, null);
        }
    }
}
