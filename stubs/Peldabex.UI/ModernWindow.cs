// Stand-in for the maker's Peldabex.UI library: ModernWindow, a plain WPF window here.
using System.Windows;

namespace Peldabex.UI.Windows.Controls
{
    public class ModernWindow : Window
    {
    }
}
