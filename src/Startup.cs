/*
 * Program entry point that refuses to start on systems older than Windows NT 6 or where the
 * registry shows no .NET Framework 4 or later. When the saved setting asks for it, it first shows
 * a permission dialog, then runs the main ducker form.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace CoreAudioApi
{
  public class Startup
  {
    private static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      if (!Startup.IsWinVistaOrHigher())
      {
        MessageBox.Show("Only Windows Vista or later supported.");
      }
      else if (!Startup.NetVersionCheck())
      {
        MessageBox.Show("Please install the latest .NET Framework.");
      }
      else if (Properties.Settings.Default.permissionForm)
      {
        UpdatePermissionForm updatePermissionForm = new UpdatePermissionForm();
        // ShowDialog blocks until the dialog closes, so the main form starts only afterwards.
        updatePermissionForm.ShowDialog();
        Application.Run(new ZaltanexDucker());
      }
      else
        Application.Run(new ZaltanexDucker());
    }

    private static bool IsWinVistaOrHigher()
    {
      OperatingSystem oSVersion = Environment.OSVersion;
      return oSVersion.Platform == PlatformID.Win32NT && oSVersion.Version.Major >= 6;
    }

    private static bool NetVersionCheck()
    {
      RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP");
      string[] subKeyNames = registryKey.GetSubKeyNames();
      registryKey.Close();
      // Takes the last subkey name returned, drops its first character and parses the rest as a
      // number: "v4" gives 4 and passes, "v3.5" gives 3.5 and fails.
      return Convert.ToDouble(subKeyNames[subKeyNames.Length - 1].Remove(0, 1), System.Globalization.CultureInfo.InvariantCulture) >= 4.0;
    }
  }
}
