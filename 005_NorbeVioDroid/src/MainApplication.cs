/*
 * Tracks the current activity for CrossCurrentActivity by registering the application for its own
 * activity lifecycle callbacks, and sends unhandled AppDomain exceptions to
 * UnhandledExceptionHandler.
 */
using Android.App;
using Android.Runtime;
using NorbeVio.Core.Logging;
using Plugin.CurrentActivity;
using System;

namespace NorbeVio.Droid
{
    [Application]
    public class MainApplication : global::Android.App.Application, global::Android.App.Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Android constructs the managed application through this JNI handle constructor.
        /// </summary>
        public MainApplication(IntPtr handle, global::Android.Runtime.JniHandleOwnership transer) : base(handle, transer)
        {
        }
        public override void OnCreate()
        {
            base.OnCreate();
            this.RegisterActivityLifecycleCallbacks(this);
            CrossCurrentActivity.Current.Init(this);
            // Every unhandled managed exception is forwarded along with whether the runtime is
            // terminating.
            AppDomain.CurrentDomain.UnhandledException += this.UnhandledException;
        }
        private void UnhandledException(object sender, UnhandledExceptionEventArgs exceptionArgs)
        {
            UnhandledExceptionHandler.HandleException(exceptionArgs.ExceptionObject, exceptionArgs.IsTerminating);
        }
        public override void OnTerminate()
        {
            base.OnTerminate();
            this.UnregisterActivityLifecycleCallbacks(this);
        }
        public void OnActivityCreated(Activity activity, global::Android.OS.Bundle savedInstanceState)
        {
            // Created, started and resumed each set the current activity, so the latest of these
            // events wins; paused, stopped and destroyed leave it unchanged.
            CrossCurrentActivity.Current.Activity = activity;
        }
        public void OnActivityDestroyed(Activity activity)
        {
        }
        public void OnActivityPaused(Activity activity)
        {
        }
        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }
        public void OnActivitySaveInstanceState(Activity activity, global::Android.OS.Bundle outState)
        {
        }
        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
