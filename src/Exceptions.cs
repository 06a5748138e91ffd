/*
 * Runs an action, and if it throws any exception, shows that exception's message in a message box
 * instead of letting it propagate.
 */
using System;
using System.Linq.Expressions;
using Utilities;

namespace WinForms
{
    public static class Exceptions
    {
        public static void ShowException(Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }
    }
}
