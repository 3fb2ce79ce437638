using System;
using System.Windows.Forms;
using ComSystem.Drivers.TELRANO;

namespace Example
{
	/// <summary>
	/// The host's part: Example &lt;controller.dat&gt; &lt;device type&gt; &lt;address&gt; [bit]
	/// opens the dialog from a DeviceControl and prints the chosen device type and address.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			DeviceControl device = new DeviceControl();
			device.strPath = args[0];
			device.ComboDeviceType.Text = args[1];
			device.EditAddress.Text = args[2];
			device.BitFlag = args.Length > 3 && args[3] == "bit";

			Form host = new Form();
			host.Controls.Add(device);
			host.Show();
			new SignalName(device).ShowDialog(host);
			Console.WriteLine(device.ComboDeviceType.Text + device.EditAddress.Text);
		}
	}
}
