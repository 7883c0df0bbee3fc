/*
 * A messenger payload asking a receiver to show a message box. The string content is the text, and
 * the properties set the buttons, caption, icon, default result and options. The receiver reports
 * the chosen MessageBoxResult back through ProcessCallback.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;

namespace ZaldeVia.MVVM.Messaging
{
    public class DialogMessage : GenericMessage<string>
    {
        public DialogMessage(string content, Action<MessageBoxResult> callback) : base(content)
        {
            Callback = callback;
        }
        public DialogMessage(object sender, string content, Action<MessageBoxResult> callback) : base(sender, content)
        {
            Callback = callback;
        }
        public DialogMessage(object sender, object target, string content, Action<MessageBoxResult> callback) : base(sender, target, content)
        {
            Callback = callback;
        }

        /// <summary>
        /// 按钮,调用的时候必须指定一个默认值,不然windows.ui组件会出现异常
        /// </summary>
        public MessageBoxButton Button { get; set; }
        /// <summary>
        /// Set only through the constructors; it may be null.
        /// </summary>
        public Action<MessageBoxResult> Callback { get; private set; }
        public string Caption { get; set; }
        public MessageBoxResult DefaultResult { get; set; }
        public MessageBoxImage Icon { get; set; }
        public MessageBoxOptions Options { get; set; }
        /// <summary>
        /// Does nothing when no callback was supplied, so a sender that does not need the answer
        /// can pass null.
        /// </summary>
        public void ProcessCallback(MessageBoxResult result)
        {
            if (Callback != null)
            {
                Callback(result);
            }
        }
    }
}
