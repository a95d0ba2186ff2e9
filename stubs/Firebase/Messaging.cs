// Stand-in for the Firebase.Messaging package (push messages): the two events exist so the game can
// subscribe, and they never fire, as no push service is reached.
using System;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        internal TokenReceivedEventArgs()
        {
        }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        internal MessageReceivedEventArgs()
        {
        }
    }

    public static class FirebaseMessaging
    {
#pragma warning disable CS0067 // never raised: nothing sends messages here
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
#pragma warning restore CS0067
    }
}
