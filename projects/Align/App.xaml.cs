namespace App.Align
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class WpfApp : Application
    {
    }
}
