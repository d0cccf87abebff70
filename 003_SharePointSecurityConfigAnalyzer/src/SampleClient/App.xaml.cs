using System.Windows;

namespace SampleClient
{
    /// <summary>
    /// Application class with no members of its own.
    /// </summary>
    public class App : Application { 

    }
}
