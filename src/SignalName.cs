/*
 * Lets the user pick a signal name for a DeviceControl and writes the chosen name back into that
 * control's device type and address fields. At construction the form saves the control's current
 * type and address. ControlInitialize then reads the part of the file at controls1.strPath that
 * matches the current device type, fills the list box, and preselects the entry matching the
 * current type plus address. Each selection change is pushed straight into the DeviceControl, so
 * Select only reapplies it and closes, while Cancel writes the saved values back. Searching steps
 * through matches with SearchIdentifer, and resizing moves the buttons and stretches the list with
 * the window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Reflection;

namespace ComSystem.Drivers.TELRANO
{
	/// <summary>
	/// SignalName 的摘要描述。
	/// </summary>
	public class SignalName : System.Windows.Forms.Form
	{
		/// <summary>
		/// Controller Model
		/// </summary>
		private enum Controller_Model{
			SJ300		= 0,
			SJ700		= 1,
			SJ700_2		= 2,
			SJH300		= 3,
			L300P		= 4,
			HFC_VAH3	= 5
		};

		/// <summary>
		/// Type and address the DeviceControl held when the dialog opened; Cancel, and selections
		/// of entries too short to split, write these back.
		/// </summary>
		private string oldstrAddress;
		private string oldstrType;
		public System.Resources.ResourceManager m_resxString;
		private System.Windows.Forms.ListBox lbSignalName;
		private System.Windows.Forms.TextBox tbSearch;
		private System.Windows.Forms.Button btSearch;
		private System.Windows.Forms.Button btSelect;
		private System.Windows.Forms.Button btCancle;

		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Number of leading characters that form a signal's key: 4 for the single-letter device
		/// types, 5 otherwise. Both list building and the type/address split depend on it.
		/// </summary>
		private ushort						usLength;						//Length of the string							
		DeviceControl controls1 = new DeviceControl();
		/// <summary>
		/// Set at the end of ControlInitialize and cleared by the first Paint; while set,
		/// SearchIdentifer matches by prefix instead of substring, and the first paint scrolls the
		/// selection to the top.
		/// </summary>
		private bool	bInitialize;									//Signal for first serching
		private int		iWindowWidth;									//Window Width
		private int		iWindowHeight;									//Window height
		/// <summary>
		/// Vertical gap between the list box bottom and btSelect, taken once from the designer
		/// layout; ReferenceSizeChange never lets the list grow into it.
		/// </summary>
		private int		iFixedDistance;									//Distance between lbSignalName and btSelect

		public SignalName(DeviceControl ctr)
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			InitializeComponent();

			//控制項初始化(for categories use)
			controls1=ctr;
			oldstrAddress=controls1.EditAddress.Text;
			oldstrType=controls1.ComboDeviceType.Text;

			//控制項初始化(for references use)
			m_resxString = new ResourceManager("ComSystem.Drivers.TELRANO.String", Assembly.GetExecutingAssembly());
			// Must run after InitializeComponent and after controls1 is set, since it reads
			// control sizes and the DeviceControl's path and fields.
			ControlInitialize();
		}

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		/// 修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SignalName));
			this.lbSignalName = new System.Windows.Forms.ListBox();
			this.tbSearch = new System.Windows.Forms.TextBox();
			this.btSearch = new System.Windows.Forms.Button();
			this.btSelect = new System.Windows.Forms.Button();
			this.btCancle = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbSignalName
			// 
			this.lbSignalName.AccessibleDescription = resources.GetString("lbSignalName.AccessibleDescription");
			this.lbSignalName.AccessibleName = resources.GetString("lbSignalName.AccessibleName");
			this.lbSignalName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbSignalName.Anchor")));
			this.lbSignalName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbSignalName.BackgroundImage")));
			this.lbSignalName.ColumnWidth = ((int)(resources.GetObject("lbSignalName.ColumnWidth")));
			this.lbSignalName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbSignalName.Dock")));
			this.lbSignalName.Enabled = ((bool)(resources.GetObject("lbSignalName.Enabled")));
			this.lbSignalName.Font = ((System.Drawing.Font)(resources.GetObject("lbSignalName.Font")));
			this.lbSignalName.HorizontalExtent = ((int)(resources.GetObject("lbSignalName.HorizontalExtent")));
			this.lbSignalName.HorizontalScrollbar = ((bool)(resources.GetObject("lbSignalName.HorizontalScrollbar")));
			this.lbSignalName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbSignalName.ImeMode")));
			this.lbSignalName.IntegralHeight = ((bool)(resources.GetObject("lbSignalName.IntegralHeight")));
			this.lbSignalName.ItemHeight = ((int)(resources.GetObject("lbSignalName.ItemHeight")));
			this.lbSignalName.Location = ((System.Drawing.Point)(resources.GetObject("lbSignalName.Location")));
			this.lbSignalName.Name = "lbSignalName";
			this.lbSignalName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbSignalName.RightToLeft")));
			this.lbSignalName.ScrollAlwaysVisible = ((bool)(resources.GetObject("lbSignalName.ScrollAlwaysVisible")));
			this.lbSignalName.Size = ((System.Drawing.Size)(resources.GetObject("lbSignalName.Size")));
			this.lbSignalName.TabIndex = ((int)(resources.GetObject("lbSignalName.TabIndex")));
			this.lbSignalName.Visible = ((bool)(resources.GetObject("lbSignalName.Visible")));
			this.lbSignalName.DoubleClick += new System.EventHandler(this.lb_DoubleClick);
			this.lbSignalName.SelectedIndexChanged += new System.EventHandler(this.lb_SelectedIndexChange);
			// 
			// tbSearch
			// 
			this.tbSearch.AccessibleDescription = resources.GetString("tbSearch.AccessibleDescription");
			this.tbSearch.AccessibleName = resources.GetString("tbSearch.AccessibleName");
			this.tbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbSearch.Anchor")));
			this.tbSearch.AutoSize = ((bool)(resources.GetObject("tbSearch.AutoSize")));
			this.tbSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbSearch.BackgroundImage")));
			this.tbSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbSearch.Dock")));
			this.tbSearch.Enabled = ((bool)(resources.GetObject("tbSearch.Enabled")));
			this.tbSearch.Font = ((System.Drawing.Font)(resources.GetObject("tbSearch.Font")));
			this.tbSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbSearch.ImeMode")));
			this.tbSearch.Location = ((System.Drawing.Point)(resources.GetObject("tbSearch.Location")));
			this.tbSearch.MaxLength = ((int)(resources.GetObject("tbSearch.MaxLength")));
			this.tbSearch.Multiline = ((bool)(resources.GetObject("tbSearch.Multiline")));
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.PasswordChar = ((char)(resources.GetObject("tbSearch.PasswordChar")));
			this.tbSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbSearch.RightToLeft")));
			this.tbSearch.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbSearch.ScrollBars")));
			this.tbSearch.Size = ((System.Drawing.Size)(resources.GetObject("tbSearch.Size")));
			this.tbSearch.TabIndex = ((int)(resources.GetObject("tbSearch.TabIndex")));
			this.tbSearch.Text = resources.GetString("tbSearch.Text");
			this.tbSearch.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbSearch.TextAlign")));
			this.tbSearch.Visible = ((bool)(resources.GetObject("tbSearch.Visible")));
			this.tbSearch.WordWrap = ((bool)(resources.GetObject("tbSearch.WordWrap")));
			this.tbSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSearch_KeyDown);
			this.tbSearch.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.tbSearch_PreviewKeyDown);
			// 
			// btSearch
			// 
			this.btSearch.AccessibleDescription = resources.GetString("btSearch.AccessibleDescription");
			this.btSearch.AccessibleName = resources.GetString("btSearch.AccessibleName");
			this.btSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btSearch.Anchor")));
			this.btSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btSearch.BackgroundImage")));
			this.btSearch.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btSearch.Dock")));
			this.btSearch.Enabled = ((bool)(resources.GetObject("btSearch.Enabled")));
			this.btSearch.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btSearch.FlatStyle")));
			this.btSearch.Font = ((System.Drawing.Font)(resources.GetObject("btSearch.Font")));
			this.btSearch.Image = ((System.Drawing.Image)(resources.GetObject("btSearch.Image")));
			this.btSearch.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSearch.ImageAlign")));
			this.btSearch.ImageIndex = ((int)(resources.GetObject("btSearch.ImageIndex")));
			this.btSearch.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btSearch.ImeMode")));
			this.btSearch.Location = ((System.Drawing.Point)(resources.GetObject("btSearch.Location")));
			this.btSearch.Name = "btSearch";
			this.btSearch.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btSearch.RightToLeft")));
			this.btSearch.Size = ((System.Drawing.Size)(resources.GetObject("btSearch.Size")));
			this.btSearch.TabIndex = ((int)(resources.GetObject("btSearch.TabIndex")));
			this.btSearch.Text = resources.GetString("btSearch.Text");
			this.btSearch.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSearch.TextAlign")));
			this.btSearch.Visible = ((bool)(resources.GetObject("btSearch.Visible")));
			this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
			// 
			// btSelect
			// 
			this.btSelect.AccessibleDescription = resources.GetString("btSelect.AccessibleDescription");
			this.btSelect.AccessibleName = resources.GetString("btSelect.AccessibleName");
			this.btSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btSelect.Anchor")));
			this.btSelect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btSelect.BackgroundImage")));
			this.btSelect.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btSelect.Dock")));
			this.btSelect.Enabled = ((bool)(resources.GetObject("btSelect.Enabled")));
			this.btSelect.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btSelect.FlatStyle")));
			this.btSelect.Font = ((System.Drawing.Font)(resources.GetObject("btSelect.Font")));
			this.btSelect.Image = ((System.Drawing.Image)(resources.GetObject("btSelect.Image")));
			this.btSelect.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSelect.ImageAlign")));
			this.btSelect.ImageIndex = ((int)(resources.GetObject("btSelect.ImageIndex")));
			this.btSelect.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btSelect.ImeMode")));
			this.btSelect.Location = ((System.Drawing.Point)(resources.GetObject("btSelect.Location")));
			this.btSelect.Name = "btSelect";
			this.btSelect.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btSelect.RightToLeft")));
			this.btSelect.Size = ((System.Drawing.Size)(resources.GetObject("btSelect.Size")));
			this.btSelect.TabIndex = ((int)(resources.GetObject("btSelect.TabIndex")));
			this.btSelect.Text = resources.GetString("btSelect.Text");
			this.btSelect.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btSelect.TextAlign")));
			this.btSelect.Visible = ((bool)(resources.GetObject("btSelect.Visible")));
			this.btSelect.Click += new System.EventHandler(this.btSelect_Click);
			// 
			// btCancle
			// 
			this.btCancle.AccessibleDescription = resources.GetString("btCancle.AccessibleDescription");
			this.btCancle.AccessibleName = resources.GetString("btCancle.AccessibleName");
			this.btCancle.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btCancle.Anchor")));
			this.btCancle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btCancle.BackgroundImage")));
			this.btCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancle.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btCancle.Dock")));
			this.btCancle.Enabled = ((bool)(resources.GetObject("btCancle.Enabled")));
			this.btCancle.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btCancle.FlatStyle")));
			this.btCancle.Font = ((System.Drawing.Font)(resources.GetObject("btCancle.Font")));
			this.btCancle.Image = ((System.Drawing.Image)(resources.GetObject("btCancle.Image")));
			this.btCancle.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancle.ImageAlign")));
			this.btCancle.ImageIndex = ((int)(resources.GetObject("btCancle.ImageIndex")));
			this.btCancle.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btCancle.ImeMode")));
			this.btCancle.Location = ((System.Drawing.Point)(resources.GetObject("btCancle.Location")));
			this.btCancle.Name = "btCancle";
			this.btCancle.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btCancle.RightToLeft")));
			this.btCancle.Size = ((System.Drawing.Size)(resources.GetObject("btCancle.Size")));
			this.btCancle.TabIndex = ((int)(resources.GetObject("btCancle.TabIndex")));
			this.btCancle.Text = resources.GetString("btCancle.Text");
			this.btCancle.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btCancle.TextAlign")));
			this.btCancle.Visible = ((bool)(resources.GetObject("btCancle.Visible")));
			this.btCancle.Click += new System.EventHandler(this.btCancle_Click);
			// 
			// SignalName
			// 
			this.AcceptButton = this.btSelect;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.btCancle;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.Add(this.btCancle);
			this.Controls.Add(this.btSelect);
			this.Controls.Add(this.btSearch);
			this.Controls.Add(this.tbSearch);
			this.Controls.Add(this.lbSignalName);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "SignalName";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.SizeChanged += new System.EventHandler(this.ReferenceSizeChange);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.SignalNamePaint);
			this.ResumeLayout(false);

		}
		#endregion

		
		/// <summary>
		/// Records the starting layout, loads the signal list for the current device type and
		/// selects the entry for the current type and address. If the file at strPath does not
		/// exist it returns with an empty list and bInitialize left false.
		/// </summary>
		public void ControlInitialize()
		{
			//Get current window size
			iWindowWidth	= this.Width;
			iWindowHeight	= this.Height;
		
			Point LocationLbSingalName	= lbSignalName.Location;
			Point LocationbtSelect		= btSelect.Location;
			// For example, a list at Y=10 with height 200 and btSelect at Y=220 give a gap of 10.
			iFixedDistance = LocationbtSelect.Y-LocationLbSingalName.Y-lbSignalName.Height;

			//
			//////////整理SignalName.dat，插入目前Controller型號的Signal Name////////////
			//
			
			//載入FileOpen所傳下來的路徑(***Controller.dat)→SignalName.dat
			if (!File.Exists(controls1.strPath)){	return;	}
			string strKeyName=null;
			string strkeyEndName=null;

			string strNowContType = controls1.ComboDeviceType.Text;
			// Each single-letter type reads its own "[X-SigData]" section with a 4-character key;
			// any other type reads the shared CMD section with a 5-character key.
			if( "F"==strNowContType				||	
				"A"==strNowContType				||		
				"b"==strNowContType				||			
				"H"==strNowContType				||			
				"C"==strNowContType				||		
				"P"==strNowContType					)
			{
				strKeyName = "[" + strNowContType + "-SigData]";
				strkeyEndName = "[" + strNowContType + "-SigDataEnd]";
				usLength = 4;	//signal name need 4 strings
			}
			else
			{
				strKeyName = "[CMD-SigData]";
				strkeyEndName = "[CMD-SigDataEnd]";
				usLength = 5;	//signal name need 5 strings
			}

			//Open Controller dat
			StreamReader sr= File.OpenText(controls1.strPath);

			string linedata ;
			//Bit check flag
			string strBitCheck = null;

			//Flack for bit command
			//For bit command, input unit bit number,then write the same signal name once
			bool bKeySame = false;

			string strGetCommad;
			bool	bKeyJump = true;

			//flag for bit command
			bool	bBitCmd = true;

			//try to find keyName
			while(strKeyName !=(linedata = sr.ReadLine()) && null != linedata)
			{}

			// The null check on the previous read stops here when the start key was never found;
			// otherwise lines are read until the end key or end of file.
			while(null != linedata && strkeyEndName != ( linedata = sr.ReadLine()) && null != linedata)
			{
				//HFC_VAH3 signal is all same,not necessary to open SignalName.dat
				if(!controls1.BitFlag)
				{
					// Without bit mode, only the first line of each run sharing the same key is
					// listed, and lines no longer than the key are dropped.
					if (linedata.Length > usLength && 
						(linedata.Substring(0, usLength) != strBitCheck)){
						lbSignalName.Items.Add(linedata);
						strBitCheck = linedata.Substring(0, usLength);
					}

				}else{
					// bKeyJump ends false for lines shorter than the key or whose first three
					// characters are one of these four codes; a group whose first line gives false
					// is never listed.
					bKeyJump = true;

					if(linedata.Length >= usLength)
					{					
						strGetCommad = linedata.Substring(0,3);

						if(strGetCommad == "01_" ||
							strGetCommad == "08_" ||
							strGetCommad == "0A_" ||
							strGetCommad == "0B_")
								bKeyJump = false;
					}
					else
					{
						bKeyJump=false;
					}
					
					// The first line of a group is held in strBitCheck. Later lines with the same
					// key are listed themselves, so a multi-line group shows only its following
					// lines, and a one-line group is listed when the next key starts. With key
					// length 4, "F100 a", "F100.01 b", "F100.02 c", "F101 d" lists "F100.01 b",
					// "F100.02 c" and, after the loop, "F101 d".
					if(null == strBitCheck){
						bBitCmd = bKeyJump;

						strBitCheck = linedata;
					} else {
						//if the command is bit command
						if (strBitCheck.Length >= usLength	&&
							linedata.Length	>= usLength		&&
							(strBitCheck.Substring(0, usLength)==
							linedata.Substring(0, usLength)) &&
							bBitCmd!=false)
						{
							lbSignalName.Items.Add(linedata);

							//save current line	to check bit next time
							bKeySame = true;
						}
						else
						{
							//not bit command, or found new register
							if(!bKeySame)
							{
								if(bBitCmd)
								{
									lbSignalName.Items.Add(strBitCheck);
								}
							}

							strBitCheck = linedata;

							bKeySame = false;

							bBitCmd = bKeyJump;

						}
					}
				}
			}

			//for bit command,1bit signal name
			if(controls1.BitFlag && !bKeySame)
			{
				// Flushes the last group, which the loop only handles when a new key appears.
				if(bBitCmd && null != strBitCheck)
				{
					lbSignalName.Items.Add(strBitCheck);
				}
			}

			//Colse SignalName
			sr.Close();

			//Initialize flag
			bInitialize = true;

			///Serch reference from listbox
			string strSearchCategir;

			// Type plus address, uppercased below; for example "F" and "101.00" give "F101.00".
			strSearchCategir=controls1.ComboDeviceType.Text + controls1.EditAddress.Text;
            
			//change name to capital
			strSearchCategir=strSearchCategir.ToUpper();

			// The initial search starts at index 0 and matches by prefix.
			if(!(SearchIdentifer(strSearchCategir,true)))
			{
				//if no match,select the first sigal name
				if(lbSignalName.Items.Count > 0) 
					lbSignalName.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Writes the selected entry's key into the DeviceControl as type and address, giving a
		/// live preview. In bit mode an entry with a dot right after the key keeps the key plus
		/// three characters, so "F100.01 b" gives "F100.01"; otherwise ".00" is appended to the
		/// key.
		/// </summary>
		private void lb_SelectedIndexChange(object sender, System.EventArgs e)
		{
			// With nothing selected (an empty list), the device control keeps its values.
			if(null == lbSignalName.SelectedItem){	return;	}
			string	strTakeSignalName=lbSignalName.SelectedItem.ToString();

			//Blin name shows on the editbox
			string	StrDevisesName="";

			//Type
			string	StrDevisesNameType=oldstrType;

			//Address
			string	StrDevisesNameAddress=oldstrAddress;

			if(true == controls1.BitFlag)
			{
				if(strTakeSignalName.Length >= usLength+3	&&
				   "."==strTakeSignalName.Substring(usLength,1))
				{
					StrDevisesName = strTakeSignalName.Substring(0, usLength+3);
				}
				else	if(strTakeSignalName.Length>=usLength)
				{

					StrDevisesName = strTakeSignalName.Substring(0, usLength)+".00";
				}
			}
			else
			{
				if(strTakeSignalName.Length>=usLength)
				{
					StrDevisesName = strTakeSignalName.Substring(0, usLength);
				}
			}

			// An entry shorter than the key leaves the name empty, so the saved original type and
			// address are written back.
			if("" != StrDevisesName)
			{
				// Five-character keys split into a three-character type and the rest;
				// four-character keys split into a one-character type and the rest, so "F100.01"
				// becomes "F" and "100.01".
				if(usLength==5)
				{
					StrDevisesNameType = StrDevisesName.Substring(0,3);
					StrDevisesNameAddress = StrDevisesName.Substring(3,StrDevisesName.Length-3);
				}
				else
				{
					StrDevisesNameType = StrDevisesName.Substring(0,1);
					StrDevisesNameAddress = StrDevisesName.Substring(1,StrDevisesName.Length-1);
				}
			}

			controls1.ComboDeviceType.Text	=StrDevisesNameType;
			controls1.EditAddress.Text		=StrDevisesNameAddress;
			
			//Reflesh current control
			controls1.Invalidate();
			controls1.Update();
		}

		/// <summary>
		/// Reapplies the current selection to the DeviceControl, then closes.
		/// </summary>
		private void btSelect_Click(object sender, System.EventArgs e)
		{
			lb_SelectedIndexChange(sender,e);
			this.Close();
		}

		private void btSearch_Click(object sender, System.EventArgs e)
		{
			// An empty search text shows a warning instead of searching.
			if(tbSearch.Text.Length != 0)
			{
				// Searching from the current selection lets repeated clicks step to the next
				// match.
				bool ret = SearchIdentifer(tbSearch.Text,false);
				if (ret == false)
				{
					MessageBox.Show(this,m_resxString.GetString("SearchNone"), m_resxString.GetString("TitleInfo"),
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk);	
				}
			}
			else
			{
				MessageBox.Show(this,m_resxString.GetString("WarnInput"), m_resxString.GetString("TitleWarn"),
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);	
			}
		}

		/// <summary>
		/// Restores the type and address saved at construction, undoing any preview.
		/// </summary>
		private void btCancle_Click(object sender, System.EventArgs e)
		{
			controls1.EditAddress.Text=oldstrAddress;
			controls1.ComboDeviceType.Text=oldstrType;
			controls1.Invalidate();
			controls1.Update();
			this.Close();
		}

		private void tbSearch_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode==Keys.Return) 
			{
				// Enter runs the same search as the button; tbSearch_PreviewKeyDown marks Enter as
				// an input key so this handler receives it.
				this.btSearch_Click(sender, e);
			}
		}

		private void tbSearch_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			// Enter goes to tbSearch_KeyDown, not to the AcceptButton.
			e.IsInputKey = (e.KeyCode==Keys.Return);
		}

		private void lb_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				System.Drawing.Point p = lbSignalName.PointToClient(Control.MousePosition);
				int index = lbSignalName.IndexFromPoint(p);
				// Selects only when the pointer is over an item; IndexFromPoint returns -1 for
				// empty space below the last item.
				if(index != (-1))
				this.btSelect_Click(sender,e);
			}
			catch {}
		}

		/// <summary>
		/// Selects the next item matching strKeyWord and returns whether one was found. The scan
		/// starts after iSrhIndex (-1 on the initial call, else the current selection) and wraps to
		/// the top. The counter i caps visits at one per item, so an empty list returns false at
		/// once.
		/// </summary>
		private bool SearchIdentifer(string strKeyWord,bool bInit)
		{
			string	strItem;
			int		i=0;
			int		iSrhIndex = -1;

			//Not initialize oprationg
			if(!(bInit))
			{
				iSrhIndex = lbSignalName.SelectedIndex;
			}

			int		iSameStrIndex=0;

			int		iSameCount=0;
			
			do{
				//search the signal name the input string start
				for(int j=iSrhIndex+1;j<lbSignalName.Items.Count && i<lbSignalName.Items.Count;j++)
				{
					i++;
					strItem=lbSignalName.Items[j].ToString();
					strItem=strItem.ToUpper();
					strKeyWord=strKeyWord.ToUpper();

					//Not initialize oprationg
					if((bInitialize) && (strItem.Length >= strKeyWord.Length))
					{
						// Cutting the item to the keyword's length turns the IndexOf test into a
						// prefix test; after the first paint the keyword may appear anywhere.
						strItem = strItem.Substring(0, strKeyWord.Length);
					}

					//search the signal name the input string start
					if( strItem.IndexOf(strKeyWord) != -1)
					{
						lbSignalName.SetSelected(j, true);
						return true;
					}
					else if (controls1.BitFlag && 
						strKeyWord.Length>=usLength	&&
						(strItem.Length >= usLength)&&
						(strKeyWord.Substring(0, usLength)==
						strItem.Substring(0, usLength))
						)
					{
						// In bit mode, items sharing the keyword's key are counted as a fallback,
						// with the last one remembered.
						iSameStrIndex = j;
						iSameCount++;
					}
				}

				iSrhIndex = -1;
			}while(i<lbSignalName.Items.Count);

			// A single key match is taken when no direct match exists. Keyword "F101.00" does not
			// match the one-line entry "F101 d", but that entry is the only one with key "F101",
			// so it is selected.
			if(iSameCount==1)
			{
				lbSignalName.SetSelected(iSameStrIndex, true);
				return true;
			}

			return false;
		}

		private void SignalNamePaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(bInitialize)
			{
				// Scrolls the initially selected entry to the top once, on the first paint after
				// loading.
				lbSignalName.TopIndex = lbSignalName.SelectedIndex;

				//initialize flag
				bInitialize=false;
			}
		
		}

		/// <summary>
		/// Moves and resizes controls by the change since the size saved at the last call.
		/// ThisPosition cancels out, so tbSearch and btSelect move down by the height change, while
		/// btSearch and btCancle also move right by the width change. The list grows by both
		/// changes; for example, a window 40 pixels taller moves all four controls 40 down and
		/// makes the list 40 taller.
		/// </summary>
		private void ReferenceSizeChange(object sender, System.EventArgs e)
		{
			//Local variable used for calculating new location of controls.
			Point ThisPosition;
			Point ControlLocation;
			Point NewLocation;

			//Get current window screen loaction
			ThisPosition		= this.Location;

			///Caluculate new loaction of controls
			//tbSearch
			ControlLocation		= tbSearch.Location;
			NewLocation = new Point(
				ThisPosition.X + (ControlLocation.X - ThisPosition.X), 
				ThisPosition.Y	+ (ControlLocation.Y - ThisPosition.Y) + this.Height - iWindowHeight);
			tbSearch.Location	= NewLocation;

			//btSelect
			ControlLocation		= btSelect.Location;
			NewLocation = new Point(
				ThisPosition.X + (ControlLocation.X - ThisPosition.X), 
				ThisPosition.Y + (ControlLocation.Y - ThisPosition.Y) + this.Height - iWindowHeight);
			btSelect.Location	= NewLocation;
			
			//btSearch
			ControlLocation		= btSearch.Location;
			NewLocation = new Point(
				ThisPosition.X + (ControlLocation.X - ThisPosition.X) + this.Width - iWindowWidth, 
				ThisPosition.Y + (ControlLocation.Y - ThisPosition.Y) + this.Height - iWindowHeight);
			btSearch.Location	= NewLocation;

			//btCancle
			ControlLocation		= btCancle.Location;
			NewLocation = new Point(
				ThisPosition.X + (ControlLocation.X - ThisPosition.X) + this.Width - iWindowWidth, 
				ThisPosition.Y + (ControlLocation.Y - ThisPosition.Y) + this.Height - iWindowHeight);
			btCancle.Location	= NewLocation;
			
			//Set new size of controls
			//lbSignalName
			lbSignalName.Width	= lbSignalName.Width + this.Width - iWindowWidth;
			lbSignalName.Height	= lbSignalName.Height + this.Height - iWindowHeight;
			
			//To smallest for some
			ControlLocation	= lbSignalName.Location;
			Point btSelectLocation	= btSelect.Location;
			int iDistance = btSelectLocation.Y-ControlLocation.Y - lbSignalName.Height;
			// If the list would shrink the gap above btSelect below iFixedDistance, its height is
			// cut back to keep that gap.
			if(iDistance < iFixedDistance)
			{
				lbSignalName.Height = btSelectLocation.Y-ControlLocation.Y - iFixedDistance;
			}
			
			//Save current window size for next calculation
			iWindowWidth	= this.Width;
			// Stored so the next resize applies only the new change.
			iWindowHeight	= this.Height;
			
			this.Invalidate();
		}
	}
}
