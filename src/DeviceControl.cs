namespace ComSystem.Drivers.TELRANO
{
	/// <summary>
	/// Device-address control: the device type and the address that SignalName reads and writes.
	/// </summary>
	public class DeviceControl : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.ComboBox ComboDeviceType;
		public System.Windows.Forms.TextBox EditAddress;
		public string strPath;										//Path of the controller .dat file
		public bool BitFlag;										//Bit addressing

		public DeviceControl()
		{
			this.ComboDeviceType = new System.Windows.Forms.ComboBox();
			this.EditAddress = new System.Windows.Forms.TextBox();
			// Layout is suspended while the children are placed, and ResumeLayout(false) does not
			// force a layout pass at the end.
			this.SuspendLayout();
			this.ComboDeviceType.Location = new System.Drawing.Point(0, 0);
			this.ComboDeviceType.Size = new System.Drawing.Size(56, 21);
			// The address box starts 4 px past the 56-px combo, so its 80 px end at 140, the
			// control's width.
			this.EditAddress.Location = new System.Drawing.Point(60, 0);
			this.EditAddress.Size = new System.Drawing.Size(80, 20);
			this.Controls.Add(this.EditAddress);
			this.Controls.Add(this.ComboDeviceType);
			this.Size = new System.Drawing.Size(140, 21);
			this.ResumeLayout(false);
		}
	}
}
