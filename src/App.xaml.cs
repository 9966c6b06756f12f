using System.Windows;

namespace ObooringUpdater
{
    public partial class App : Application
    {
    }
}
