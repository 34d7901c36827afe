/*
 * Shows the repair dialog, binds it to a shared view model, and once loaded gives that view model
 * the dialog and its Content control before starting the repair.
 */
using System.Windows;
using System.Windows.Controls;
using Peldabex.UI.Windows.Controls;
using iTransGo.Helpers;

namespace iTransGo.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for iTunesRepairDialog.xaml
    /// </summary>
    public partial class iTunesRepairDialog : ModernWindow
    {
        public iTunesRepairDialog()
        {
            InitializeComponent();
            this.DataContext = ViewModelsHelper.GetInstance().iTunesRepairViewModel;
        }

        private void Main_Loaded(object sender, RoutedEventArgs e)
        {
            //Seting viewmodel
            ViewModelsHelper.GetInstance().iTunesRepairViewModel.dialog = this;
            // Set before BeginiTunesRepair so the view model already holds both references when
            // the repair starts; the `as` cast gives null if no ContentControl is named Content.
            ViewModelsHelper.GetInstance().iTunesRepairViewModel.Content = FindName("Content") as ContentControl;
            ViewModelsHelper.GetInstance().iTunesRepairViewModel.BeginiTunesRepair();
        }
    }
}
