/*
 * Declares the handler shape for registration state changes along with its argument type.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace iTransGo.Helpers
{
    public delegate void RegistrationStateChangeEventHandle(object sender, RegistrationStateChangeEventArgs args);

    /// <summary>
    /// Adds no members, so handlers receive only the sender and no details of the new state.
    /// </summary>
    public class RegistrationStateChangeEventArgs : System.EventArgs
    {
    }
}
