using System.Windows;

namespace welnoRix
{
    /// <summary>
    /// The program: opens the main window (StartupUri).
    /// </summary>
    public partial class App : Application
    {
    }
}
