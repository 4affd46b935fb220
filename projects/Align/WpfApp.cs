using System.Windows;

namespace App.Catapult
{
    public partial class WpfApp : Application
    {

    }
}
