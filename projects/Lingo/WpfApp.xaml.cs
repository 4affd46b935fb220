/*
 * An empty WPF Application subclass in the App.Catapult namespace that adds no behaviour.
 */
#region

using System.Windows;

#endregion

namespace App.Catapult
{
    public class WpfApp : Application
    {
    }
}
