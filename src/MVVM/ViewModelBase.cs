/*
 * Base view model that adds messenger access and disposal. Binding UnloadedCmd to a view's unload
 * runs Unloaded, which disposes the view model. Explicit disposal calls Cleanup to unregister the
 * instance from its messenger, while finalization only marks it disposed.
 */
using ZaldeVia.MVVM.Command;
using ZaldeVia.MVVM.Messaging;
using System;
using System.Windows.Input;

namespace ZaldeVia.MVVM
{
    public abstract class ViewModelBase : BindableBase, ICleanup, IDisposable
    {
        private IMessenger _messengerInstance;

        protected IMessenger MessengerInstance
        {
            // Falls back to the shared Messenger.Default when no messenger was injected, which
            // includes the parameterless constructor passing null.
            get => _messengerInstance ?? Messenger.Default;
            set => _messengerInstance = value;
        }

        public ICommand UnloadedCmd
        {
            get;
            private set;
        }
        public ViewModelBase()
        : this(null) {
        }

        public ViewModelBase(IMessenger messenger)
        {
            MessengerInstance = messenger;
            UnloadedCmd = new RelayCommand(Unloaded, false);
        }

        /// <summary>
        /// 刷新新数据,目的让界面可以无需重新实例化类，可以重复利用已经实例化的类
        /// 刷新与构造函数的区别为，每次打开界面，如果没有构造则使用已加载的类
        /// 如果是由参数则刷新，如果没有则不刷新
        /// 参考WindowSingleton类中的ShowOrRefresh方法
        /// </summary>
        public virtual void Refresh()
        {

        }

        #region ICleanup 成员

        public void Cleanup()
        {
            // Goes through the MessengerInstance getter, so a view model built without a messenger
            // unregisters from Messenger.Default.
            MessengerInstance.Unregister(this);
        }

        /// <summary>
        /// An override that skips the base call leaves the instance registered with its messenger.
        /// </summary>
        protected virtual void Unloaded()
        {
            Dispose();
        }
        #endregion

        #region IDisposable 成员
        public bool IsDisposed
        {
            get;
            private set;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IsDisposed is set before Cleanup runs, so repeated Dispose calls return at the guard and
        /// unregistering happens at most once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (this.IsDisposed)
            {
                return;
            }
            //不管是显示还是隐式释放托管资源和非托管资源都要执行
            this.IsDisposed = true;
            //如果是显示释放托管资源才执行,隐式回收不执行
            if (disposing)
            {
                //释放消息
                Cleanup();
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It
        /// passes false so the messenger is not touched from the finalizer.
        /// </summary>
        ~ViewModelBase()
        {
            Dispose(false);
        }
        #endregion
    }
}
