// Stand-in for the Windows host. Startup.Main first checks for Windows Vista or later and for
// .NET 4 in the registry, which Mono on Linux rightly refuses. This starts the program the way
// Startup.Main does once both checks pass, with the program's own classes.
using System.Windows.Forms;

namespace CoreAudioApi
{
    public static class WindowsHost
    {
        private static void Main()
        {
            Application.EnableVisualStyles();
            if (Properties.Settings.Default.permissionForm)
            {
                new UpdatePermissionForm().ShowDialog();
            }
            Application.Run(new ZaltanexDucker());
        }
    }
}
