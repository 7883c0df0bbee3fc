namespace ZaldeVia.MVVM.Messaging
{
    /// <summary>
    /// MVVM Light's messenger seen through the project's IMessenger, whose members it already has;
    /// Default is the one instance that view models without a messenger of their own share.
    /// </summary>
    public class Messenger : GalaSoft.MvvmLight.Messaging.Messenger, IMessenger
    {
        public static new Messenger Default { get; } = new Messenger();
    }
}
