/*
 * Clipboard wrappers that run the WinForms clipboard call and swallow ExternalException, which the
 * clipboard raises when it cannot be accessed. In that case the setters do nothing, TryGetText
 * returns an empty string and TryGetData returns null. Other exception types still propagate.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WinForms
{
    public class WindowsFuckupsWorkarounds
    {
        public class Clipboard
        {
            private static void IgnoreExternalException(Action action)
            {
                try { action(); }
                catch (ExternalException) { }
            }

            /// <summary>
            /// alt is the value returned when the call throws ExternalException.
            /// </summary>
            private static T IgnoreExternalException<T>(Func<T> func, T alt)
            {
                try { return func(); }
                catch (ExternalException) { return alt; }
            }

            public static void TrySetText(string text) => IgnoreExternalException(() => System.Windows.Forms.Clipboard.SetText(text));
            public static void TrySetDataObject(object data) => IgnoreExternalException(() => System.Windows.Forms.Clipboard.SetDataObject(data));

            public static string TryGetText() => IgnoreExternalException(() => System.Windows.Forms.Clipboard.GetText(), "");            
            public static object TryGetData(string format) => IgnoreExternalException(() => System.Windows.Forms.Clipboard.GetData(format), null);            
        }
    }
}
