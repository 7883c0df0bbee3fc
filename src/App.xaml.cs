/*
 * Sets up the application at startup. It hooks three process-wide unhandled-exception sources so
 * that faults reaching them are written out through WriteExceptionByFIle.WriteExcption. It also
 * overrides WPF dependency-property defaults for animation frame rate, font family and focus
 * visuals. Because these overrides change default metadata for whole control types, they reach
 * every matching element created afterwards without any per-window styling.
 */
using ZaldeVia.Library.Toolkit;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ZaldeVia
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App: Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // UI-thread exceptions arrive at this handler. Background-thread exceptions go to the
            // AppDomain handler, and faulted tasks whose exceptions were never observed go to the
            // TaskScheduler handler.
            DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            TaskScheduler.UnobservedTaskException += new EventHandler<UnobservedTaskExceptionEventArgs>(TaskScheduler_UnobservedTaskException);

            //将WPF默认动画帧数限制为60hz,减少CPU使用
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 60 });
            //全局设置字体
            System.Windows.Media.FontFamily fontFamily = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/"), "/Library/Fonts/Alibaba-PuHuiTi-Medium.ttf#阿里巴巴普惠体 Medium");
            // The same embedded font is applied to four property owners: text boxes, content
            // controls such as buttons and labels, flow-document text elements, and TextBlock. A
            // FontFamily set locally or by a style still takes precedence over this default.
            Control.FontFamilyProperty.OverrideMetadata(typeof(System.Windows.Controls.Primitives.TextBoxBase), new FrameworkPropertyMetadata(fontFamily));
            Control.FontFamilyProperty.OverrideMetadata(typeof(System.Windows.Controls.ContentControl), new FrameworkPropertyMetadata(fontFamily));
            TextElement.FontFamilyProperty.OverrideMetadata(typeof(TextElement), new FrameworkPropertyMetadata(fontFamily));
            System.Windows.Controls.TextBlock.FontFamilyProperty.OverrideMetadata(typeof(System.Windows.Controls.TextBlock), new FrameworkPropertyMetadata(fontFamily));
            //关闭控件的焦点虚线框
            FrameworkElement.FocusVisualStyleProperty.OverrideMetadata(typeof(Control), new FrameworkPropertyMetadata(null));

            // Called after the overrides, so they are already in place when the base startup logic
            // runs.
            base.OnStartup(e);
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Handled is left false, so WPF continues with its default handling of the exception
            // after logging.
            WriteExceptionByFIle.WriteExcption(e.Exception);
            
        }

        private void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object and need not be an Exception, so its string form
            // is logged instead.
            WriteExceptionByFIle.WriteExcption(e.ExceptionObject.ToString());
        }

        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Logs the task fault like the other handlers, then marks it as observed.
            WriteExceptionByFIle.WriteExcption(e.Exception);
            // SetObserved stops the runtime's unobserved-task policy from escalating this
            // exception further.
            e.SetObserved();
        }
    }
}
