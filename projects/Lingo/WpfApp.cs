#region

using System.Windows;

#endregion

namespace App.Lingo
{
    public partial class WpfApp : Application
    {
    }
}
