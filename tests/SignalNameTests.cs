/*
 * These tests build a DeviceControl whose path points at Controller.dat beside the test binaries,
 * open a SignalName dialog on it, and then check what the dialog lists, preselects, writes back,
 * and how it resizes and searches. Every check reads the dialog's children by control name, so
 * renaming those controls breaks the lookups. Double-click and Enter are raised through protected
 * WinForms paths with reflection and raw messages rather than real input. Dialogs are opened with
 * Show, not ShowDialog, so a test keeps running and Visible tells whether a button closed the
 * dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ComSystem.Drivers.TELRANO;
using Xunit;

namespace ComSystem.Drivers.TELRANO.Tests
{
	public class SignalNameTests
	{
		/// <summary>
		/// Open and one test replace this field each time, so Chosen always reads the device of the
		/// dialog opened last.
		/// </summary>
		private DeviceControl device;

		private SignalName Open(string strType, string strAddress, bool bBit)
		{
			device = new DeviceControl();
			// The data file is found from the test assembly's base directory, so the tests do not
			// depend on the working directory.
			device.strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Controller.dat");
			device.ComboDeviceType.Text = strType;
			device.EditAddress.Text = strAddress;
			device.BitFlag = bBit;
			return new SignalName(device);
		}

		private static ListBox List(SignalName dialog)
		{
			return (ListBox)dialog.Controls["lbSignalName"];
		}

		private static string[] Items(SignalName dialog)
		{
			// The items are copied into a string array so they can be compared with the expected
			// string arrays.
			string[] items = new string[List(dialog).Items.Count];
			List(dialog).Items.CopyTo(items, 0);
			return items;
		}

		private static void CloseMessageBox(object sender, EventArgs e)
		{
			// Every modal form open at the tick is closed; the dialogs here are not modal because
			// they are opened with Show.
			foreach (Form form in Application.OpenForms)
			{
				if (form.Modal)
				{
					form.Close();
				}
			}
		}

		private string Chosen()
		{
			// The "/" joins both values into one string, for example "F/003".
			return device.ComboDeviceType.Text + "/" + device.EditAddress.Text;
		}

		[Fact]
		public void OpeningListsOneEntryPerRegisterOfTheTypesSectionAndPreselectsTheAddress()
		{
			SignalName dialog = Open("F", "003", false);
			Assert.Equal(new string[] { "F001 Output frequency", "F002 Acceleration time (high)", "F003 Status word", "F004 Deceleration time" }, Items(dialog));
			Assert.Equal("F003 Status word", List(dialog).SelectedItem);

			dialog = Open("05_", "01", false);
			Assert.Equal(new string[] { "01_00 Write parameter", "01_01 Read parameter", "05_00 Run command", "05_01 Frequency reference" }, Items(dialog));
			Assert.Equal("05_01 Frequency reference", List(dialog).SelectedItem);

			// An address with no matching entry leaves the first item selected.
			dialog = Open("F", "009", false);
			Assert.Equal(0, List(dialog).SelectedIndex);

			device = new DeviceControl();
			// With no file, the constructor still returns and the list is empty.
			device.strPath = "missing.dat";
			device.ComboDeviceType.Text = "F";
			Assert.Empty(Items(new SignalName(device)));
		}

		[Fact]
		public void BitModeListsBitLinesInPlaceOfTheirRegisterAndLeavesOut01Groups()
		{
			SignalName dialog = Open("F", "003.01", true);
			// In bit mode, F003 is replaced by its bit lines F003.00 to F003.02, and the F002
			// entry reads "low" instead of "high".
			Assert.Equal(new string[] { "F001 Output frequency", "F002 Acceleration time (low)", "F003.00 Running", "F003.01 Forward", "F003.02 Fault", "F004 Deceleration time" }, Items(dialog));
			Assert.Equal("F003.01 Forward", List(dialog).SelectedItem);

			dialog = Open("05_", "00.01", true);
			// In bit mode the 01_ entries of the 05_ list are left out.
			Assert.Equal(new string[] { "05_00.00 Stop", "05_00.01 Run", "05_01 Frequency reference" }, Items(dialog));
			Assert.Equal("05_00.01 Run", List(dialog).SelectedItem);
		}

		[Fact]
		public void ChoosingAnEntryWritesTypeAndAddressIntoTheDeviceControl()
		{
			List(Open("F", "001", false)).SelectedIndex = 2;
			Assert.Equal("F/003", Chosen());

			List(Open("05_", "01", false)).SelectedIndex = 2;
			// Index 2 is "05_00 Run command", so the type becomes 05_ and the address 00.
			Assert.Equal("05_/00", Chosen());

			ListBox list = List(Open("F", "001", true));
			list.SelectedIndex = 3;
			Assert.Equal("F/003.01", Chosen());
			list.SelectedIndex = 5;
			// Index 5 is the register "F004 Deceleration time", which has no bit lines, yet bit
			// mode still writes the address with a bit part, 004.00.
			Assert.Equal("F/004.00", Chosen());
		}

		[Fact]
		public void SelectAppliesTheSelectionAndCancelRestoresTheOpeningValues()
		{
			SignalName dialog = Open("F", "001", false);
			dialog.Show();
			List(dialog).SelectedIndex = 3;
			((Button)dialog.Controls["btSelect"]).PerformClick();
			Assert.False(dialog.Visible);
			Assert.Equal("F/004", Chosen());

			dialog = Open("F", "002", false);
			dialog.Show();
			List(dialog).SelectedIndex = 3;
			((Button)dialog.Controls["btCancle"]).PerformClick();
			Assert.False(dialog.Visible);
			Assert.Equal("F/002", Chosen());

			// No section for the type: the list is empty, and Select closes with the values unchanged.
			dialog = Open("A", "002", false);
			dialog.Show();
			((Button)dialog.Controls["btSelect"]).PerformClick();
			Assert.False(dialog.Visible);
			Assert.Equal("A/002", Chosen());
		}

		[Fact]
		public void DoubleClickOnAnEntrySelectsItAndClosesButNotOnEmptySpace()
		{
			SignalName dialog = Open("F", "001", false);
			dialog.Show();
			ListBox list = List(dialog);
			MethodInfo doubleClick = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
			// The cursor is placed before the double-click because the result depends on the
			// pointer. Five item heights down lies below the four items, so nothing is chosen.
			Cursor.Position = list.PointToScreen(new Point(10, list.ItemHeight * 5));
			doubleClick.Invoke(list, new object[] { EventArgs.Empty });
			Assert.True(dialog.Visible);
			Assert.Equal("F/001", Chosen());

			list.SelectedIndex = 1;
			// An offset of ItemHeight plus 2 falls inside the second row, index 1.
			Cursor.Position = list.PointToScreen(new Point(10, list.ItemHeight + 2));
			doubleClick.Invoke(list, new object[] { EventArgs.Empty });
			Assert.False(dialog.Visible);
			Assert.Equal("F/002", Chosen());
		}

		[Fact]
		public void ResizingMovesTheControlsByTheChangeAndKeepsTheListAboveSelect()
		{
			SignalName dialog = Open("F", "001", false);
			Control list = dialog.Controls["lbSignalName"];
			Control select = dialog.Controls["btSelect"];
			Point search = dialog.Controls["tbSearch"].Location;
			Point cancel = dialog.Controls["btCancle"].Location;
			Size size = list.Size;
			int iGap = select.Top - list.Bottom;

			// Growing by 40 by 30 moves the search box down only, moves Cancel right and down, and
			// grows the list in both directions.
			dialog.Size = new Size(dialog.Width + 40, dialog.Height + 30);
			Assert.Equal(new Point(search.X, search.Y + 30), dialog.Controls["tbSearch"].Location);
			Assert.Equal(new Point(cancel.X + 40, cancel.Y + 30), dialog.Controls["btCancle"].Location);
			Assert.Equal(new Size(size.Width + 40, size.Height + 30), list.Size);

			dialog.Size = new Size(dialog.Width, dialog.Height - 100);
			Assert.Equal(iGap, select.Top - list.Bottom);
			dialog.Size = new Size(dialog.Width, dialog.Height - 200);
			// After shrinking by 300 in all and growing back by 300, the gap is unchanged, so
			// repeated small sizes do not make the layout drift.
			dialog.Size = new Size(dialog.Width, dialog.Height + 300);
			Assert.Equal(iGap, select.Top - list.Bottom);
		}

		[Fact]
		public void SearchSelectsTheNextEntryContainingTheTextAndWraps()
		{
			// A search that finds nothing opens a message box; this closes it, so the test fails instead of waiting.
			Timer messageBoxGuard = new Timer();
			messageBoxGuard.Interval = 2000;
			messageBoxGuard.Tick += new EventHandler(CloseMessageBox);
			messageBoxGuard.Start();

			SignalName dialog = Open("05_", "00", false);
			ListBox list = List(dialog);
			TextBox text = (TextBox)dialog.Controls["tbSearch"];
			Button search = (Button)dialog.Controls["btSearch"];
			dialog.Show();
			text.Text = "01";
			search.PerformClick();
			Assert.Equal(0, list.SelectedIndex);

			Application.DoEvents();
			list.SelectedIndex = 2;
			search.PerformClick();
			Assert.Equal(3, list.SelectedIndex);
			text.Text = "pARAm";
			// The search ignores case and wraps: from index 3, "pARAm" comes back to index 0,
			// "01_00 Write parameter".
			search.PerformClick();
			Assert.Equal(0, list.SelectedIndex);
			// Enter in the search box, as the message loop hands on a WM_KEYDOWN (0x100): checked first as a dialog key, then sent to the box.
			Message enter = Message.Create(text.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero);
			// Enter is not taken as a dialog key. Sent to the box, it searches again, from index 0
			// to index 1, and the dialog stays open.
			Assert.Equal(PreProcessControlState.MessageNeeded, text.PreProcessControlMessage(ref enter));
			text.WindowTarget.OnMessage(ref enter);
			Assert.True(dialog.Visible);
			Assert.Equal(1, list.SelectedIndex);

			dialog = Open("F", "001", true);
			dialog.Show();
			Application.DoEvents();
			text = (TextBox)dialog.Controls["tbSearch"];
			text.Text = "f004.03";
			((Button)dialog.Controls["btSearch"]).PerformClick();
			// The guard is stopped before the last assertion so its timer does not outlive the
			// test.
			messageBoxGuard.Dispose();
			Assert.Equal("F004 Deceleration time", List(dialog).SelectedItem);
		}
	}
}
