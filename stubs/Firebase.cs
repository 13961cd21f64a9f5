// Stand-in for Firebase Cloud Messaging (Firebase.Messaging). There is no server here: its events
// are only subscribed, and nothing raises them.
using System;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From { get; set; }
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; set; }
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        internal static void Reset()
        {
            TokenReceived = null;
            MessageReceived = null;
        }
    }
}
