/*
 * Gives derived classes logging helpers that tag every debug, error and exception entry with the
 * object's runtime type name and a method name from the caller, then pass the call on to the
 * static Logger.
 */
using System;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    public abstract class LoggingBase
    {
        protected string NameOfClass
        {
            // GetType returns the most derived type, so a subclass logs under its own class name
            // rather than LoggingBase.
            get { return this.GetType().Name; }
        }

        protected void LogDebug(string nameofMethod)
        {
            Logger.LogDebug(NameOfClass, nameofMethod);
        }

        protected void LogDebug(string nameofMethod, string message)
        {
            Logger.LogDebug(NameOfClass, nameofMethod, message);
        }

        protected void LogError(string nameofMethod, string message)
        {
            Logger.LogError(NameOfClass, nameofMethod, message);
        }

        //additional forms

        protected void LogException(string nameofMethod, Exception ex)
        {
            Logger.LogException(NameOfClass, nameofMethod, ex);
        }

        protected void LogException(string nameofMethod, string message, Exception ex)
        {
            Logger.LogException(NameOfClass, nameofMethod, message, ex);
        }

    }
}
