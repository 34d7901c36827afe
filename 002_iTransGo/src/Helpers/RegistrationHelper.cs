using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Peldabex.LicAPI;
using Peldabex.MConnection;
using Peldabex.OS;
using Peldabex.Properties;
using Peldabex.UI.CustomControls;
using Peldabex.ConfigUtil.OsTypeConfig;

namespace iTransGo.Helpers
{
    /// <summary>
    /// Sender-plus-args shape, unlike the extract handlers, which take only args.
    /// </summary>
    public delegate void RegistrationStateChangeEventHandle(object sender, RegistrationStateChangeEventArgs args);
}
