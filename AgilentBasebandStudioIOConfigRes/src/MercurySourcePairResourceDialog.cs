/*
 * Lets the user pick one pairing of an N5101A unit and a VISA source instrument from the pairs
 * that MercurySourcePairExplorer discovers. The list box always starts with a "(none)" entry, so
 * list box index i maps to element i - 1 of m_mercurySourcePairResourceList; every handler depends
 * on this offset. The caller sets CurrentMercurySourcePairResource before showing the dialog, and
 * the Load handler uses it to preselect a row. The caller reads SelectedMercurySourcePairResource
 * after the dialog is hidden. Add, Remove and Refresh all rebuild the list through
 * RefreshMercurySourcePairResourceList, which clears the selection.
 */
namespace Agilent.BasebandStudio.IOConfig.Resources 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Agilent.BasebandStudio.Resources;
	using Agilent.BasebandStudio.N5101A;
	using Agilent.BasebandStudio.Visa;

	public class MercurySourcePairResourceDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.TextBox n5101ADescription;
		private System.Windows.Forms.TextBox n5101AName;
		private System.Windows.Forms.ListBox mercurySourcePairListBox;
		private System.Windows.Forms.Button refreshButton;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox sourceVisaName;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Button sourceDetailsButton;
		private System.Windows.Forms.Button n5101ADetailsButton;
		/// <summary>
		/// Write-only. It is read only in the Load handler, so it must be set before the dialog is
		/// shown to take effect.
		/// </summary>
		public MercurySourcePairResource CurrentMercurySourcePairResource
		{
			set
			{
				m_currentMercurySourcePairResource = value;
			}
		}
		/// <summary>
		/// Null when "(none)" is chosen or after a refresh. OK and Cancel both leave it as it is,
		/// so the caller must check the dialog result.
		/// </summary>
		public MercurySourcePairResource SelectedMercurySourcePairResource
		{
			get
			{
				return m_selectedMercurySourcePairResource;
			}
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private ResourceList m_mercurySourcePairResourceList = null;
		private MercurySourcePairResource m_currentMercurySourcePairResource = null;
		private MercurySourcePairResource m_selectedMercurySourcePairResource = null;
		/// <summary>
		/// Taken from the executive in the constructor and passed to CreateConfigForm when adding a
		/// pair.
		/// </summary>
		private IOConfigContext m_context = null;

		public MercurySourcePairResourceDialog()
		{
			InitializeComponent();

			//Get context
			int visaDiscoveryTimeout_sec = 10;

			IOConfigExecutive configExec = IOConfigExecutive.Create(visaDiscoveryTimeout_sec, true);
			m_context = configExec.Context;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			OKButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			addButton = new System.Windows.Forms.Button();
			label7 = new System.Windows.Forms.Label();
			mercurySourcePairListBox = new System.Windows.Forms.ListBox();
			groupBox1 = new System.Windows.Forms.GroupBox();
			groupBox4 = new System.Windows.Forms.GroupBox();
			sourceDetailsButton = new System.Windows.Forms.Button();
			label10 = new System.Windows.Forms.Label();
			sourceVisaName = new System.Windows.Forms.TextBox();
			groupBox2 = new System.Windows.Forms.GroupBox();
			n5101ADetailsButton = new System.Windows.Forms.Button();
			n5101ADescription = new System.Windows.Forms.TextBox();
			n5101AName = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			removeButton = new System.Windows.Forms.Button();
			refreshButton = new System.Windows.Forms.Button();
			groupBox1.SuspendLayout();
			groupBox4.SuspendLayout();
			groupBox2.SuspendLayout();
			SuspendLayout();
			// 
			// OKButton
			// 
			OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			OKButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			OKButton.Location = new System.Drawing.Point(440, 205);
			OKButton.Name = "OKButton";
			OKButton.Size = new System.Drawing.Size(84, 32);
			OKButton.TabIndex = 1;
			OKButton.Text = "&OK";
			OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// cancelButton
			// 
			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			cancelButton.Location = new System.Drawing.Point(528, 205);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new System.Drawing.Size(84, 32);
			cancelButton.TabIndex = 2;
			cancelButton.Text = "&Cancel";
			cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// addButton
			// 
			addButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			addButton.Location = new System.Drawing.Point(8, 159);
			addButton.Name = "addButton";
			addButton.Size = new System.Drawing.Size(70, 32);
			addButton.TabIndex = 3;
			addButton.Text = "&Add";
			addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// label7
			// 
			label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			label7.Location = new System.Drawing.Point(8, 10);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(168, 16);
			label7.TabIndex = 10;
			label7.Text = "Select a configuration to use:";
			// 
			// mercurySourcePairListBox
			// 
			mercurySourcePairListBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			mercurySourcePairListBox.HorizontalScrollbar = true;
			mercurySourcePairListBox.Items.AddRange(new object[] {
            "Searching..."});
			mercurySourcePairListBox.Location = new System.Drawing.Point(8, 32);
			mercurySourcePairListBox.Name = "mercurySourcePairListBox";
			mercurySourcePairListBox.Size = new System.Drawing.Size(248, 121);
			mercurySourcePairListBox.TabIndex = 9;
			mercurySourcePairListBox.SelectedIndexChanged += new System.EventHandler(this.mercurySourcePairListBox_SelectedIndexChanged);
			// 
			// groupBox1
			// 
			groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            groupBox4,
            groupBox2});
			groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			groupBox1.Location = new System.Drawing.Point(264, 27);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(352, 165);
			groupBox1.TabIndex = 11;
			groupBox1.TabStop = false;
			groupBox1.Text = "Current Configuration";
			// 
			// groupBox4
			// 
			groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
            sourceDetailsButton,
            label10,
            sourceVisaName});
			groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			groupBox4.Location = new System.Drawing.Point(11, 104);
			groupBox4.Name = "groupBox4";
			groupBox4.Size = new System.Drawing.Size(330, 50);
			groupBox4.TabIndex = 11;
			groupBox4.TabStop = false;
			groupBox4.Text = "Instrument Details";
			// 
			// sourceDetailsButton
			// 
			sourceDetailsButton.Enabled = false;
			sourceDetailsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			sourceDetailsButton.Location = new System.Drawing.Point(272, 19);
			sourceDetailsButton.Name = "sourceDetailsButton";
			sourceDetailsButton.Size = new System.Drawing.Size(48, 24);
			sourceDetailsButton.TabIndex = 16;
			sourceDetailsButton.Text = "Details";
			sourceDetailsButton.Click += new System.EventHandler(this.sourceDetailsButton_Click);
			// 
			// label10
			// 
			label10.Location = new System.Drawing.Point(16, 24);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(64, 16);
			label10.TabIndex = 0;
			label10.Text = "Visa Name:";
			// 
			// sourceVisaName
			// 
			sourceVisaName.Location = new System.Drawing.Point(84, 22);
			sourceVisaName.Name = "sourceVisaName";
			sourceVisaName.ReadOnly = true;
			sourceVisaName.Size = new System.Drawing.Size(180, 20);
			sourceVisaName.TabIndex = 3;
			sourceVisaName.Text = "";
			// 
			// groupBox2
			// 
			groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
            n5101ADetailsButton,
            n5101ADescription,
            n5101AName,
            label4,
            label2});
			groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			groupBox2.Location = new System.Drawing.Point(11, 22);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new System.Drawing.Size(330, 74);
			groupBox2.TabIndex = 9;
			groupBox2.TabStop = false;
			groupBox2.Text = "N5101A Details";
			// 
			// n5101ADetailsButton
			// 
			n5101ADetailsButton.Enabled = false;
			n5101ADetailsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			n5101ADetailsButton.Location = new System.Drawing.Point(272, 20);
			n5101ADetailsButton.Name = "n5101ADetailsButton";
			n5101ADetailsButton.Size = new System.Drawing.Size(48, 24);
			n5101ADetailsButton.TabIndex = 15;
			n5101ADetailsButton.Text = "Details";
			n5101ADetailsButton.Click += new System.EventHandler(this.n5101ADetailsButton_Click);
			// 
			// n5101ADescription
			// 
			n5101ADescription.Location = new System.Drawing.Point(84, 46);
			n5101ADescription.Name = "n5101ADescription";
			n5101ADescription.ReadOnly = true;
			n5101ADescription.Size = new System.Drawing.Size(180, 20);
			n5101ADescription.TabIndex = 5;
			n5101ADescription.Text = "";
			// 
			// n5101AName
			// 
			n5101AName.Location = new System.Drawing.Point(84, 22);
			n5101AName.Name = "n5101AName";
			n5101AName.ReadOnly = true;
			n5101AName.Size = new System.Drawing.Size(180, 20);
			n5101AName.TabIndex = 3;
			n5101AName.Text = "";
			// 
			// label4
			// 
			label4.Location = new System.Drawing.Point(16, 48);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(64, 16);
			label4.TabIndex = 2;
			label4.Text = "Description:";
			// 
			// label2
			// 
			label2.Location = new System.Drawing.Point(16, 24);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(48, 16);
			label2.TabIndex = 0;
			label2.Text = "Name:";
			// 
			// removeButton
			// 
			removeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			removeButton.Location = new System.Drawing.Point(80, 159);
			removeButton.Name = "removeButton";
			removeButton.Size = new System.Drawing.Size(70, 32);
			removeButton.TabIndex = 12;
			removeButton.Text = "&Remove";
			removeButton.Click += new System.EventHandler(this.removeButton_Click);
			// 
			// refreshButton
			// 
			refreshButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			refreshButton.Location = new System.Drawing.Point(186, 159);
			refreshButton.Name = "refreshButton";
			refreshButton.Size = new System.Drawing.Size(70, 32);
			refreshButton.TabIndex = 14;
			refreshButton.Text = "Re&fresh";
			refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
			// 
			// MercurySourcePairResourceDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(622, 243);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
            refreshButton,
            removeButton,
            groupBox1,
            label7,
            mercurySourcePairListBox,
            addButton,
            cancelButton,
            OKButton});
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "MercurySourcePairResourceDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Hardware Configuration";
			this.Load += new System.EventHandler(this.MercurySourcePairResourceDialog_Load);
			groupBox1.ResumeLayout(false);
			groupBox4.ResumeLayout(false);
			groupBox2.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Refresh repaints each box at once, so the new text shows even while the UI thread is
		/// still busy in the same handler.
		/// </summary>
		private void SetAllTextBoxes(string textBoxString)
		{
			n5101AName.Text = textBoxString;
			n5101ADescription.Text = textBoxString;
			sourceVisaName.Text = textBoxString;
			n5101AName.Refresh();
			n5101ADescription.Refresh();
			sourceVisaName.Refresh();
		}

		/// <summary>
		/// Fires both for user clicks and for SelectedIndex being set in code. Index 0 is "(none)",
		/// and so is -1, no selection, as when the list is cleared; any higher index n reads list
		/// element n - 1.
		/// </summary>
		private void mercurySourcePairListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetAllTextBoxes("Searching...");

			int index = mercurySourcePairListBox.SelectedIndex;
			bool isNone = (index <= 0);
			m_selectedMercurySourcePairResource = isNone ? null : (MercurySourcePairResource)m_mercurySourcePairResourceList[index - 1];
			
			// Fields stay "N/A" when the selected pair lacks a part.
			SetAllTextBoxes("N/A");

			if(!isNone)
			{
				N5101AResource mercury = m_selectedMercurySourcePairResource.Mercury;
				VisaDeviceResource source = m_selectedMercurySourcePairResource.MessengerSource;
        
				if(mercury != null)
				{
					n5101AName.Text = mercury.Name;
					n5101ADescription.Text = mercury.Description;
				}
				if(source != null)
				{
					sourceVisaName.Text = source.Address.VisaResourceName;
				}
			}

			// The Details and Remove buttons only work on a real pair, so they are disabled for
			// "(none)".
			n5101ADetailsButton.Enabled    = !isNone;
			sourceDetailsButton.Enabled    = !isNone;
			removeButton.Enabled           = !isNone;
		}

		/// <summary>
		/// Rediscovers all pairs and rebuilds the list box so that its rows after "(none)" match
		/// m_mercurySourcePairResourceList one to one.
		/// </summary>
		private void RefreshMercurySourcePairResourceList()
		{
			SetAllTextBoxes("");
			
			m_selectedMercurySourcePairResource = null;
			n5101ADetailsButton.Enabled    = false;
			sourceDetailsButton.Enabled    = false;
			removeButton.Enabled           = false;

			// Enumerates a copy so that incomplete pairs can be removed from
			// m_mercurySourcePairResourceList without changing the collection being enumerated.
			ResourceList allMercurySourcePairResources = new ResourceList();

			m_mercurySourcePairResourceList = MercurySourcePairExplorer.Discover();

			foreach(MercurySourcePairResource r in m_mercurySourcePairResourceList)
			{
				allMercurySourcePairResources.Add(r);
			}
    
			mercurySourcePairListBox.Items.Clear();
			mercurySourcePairListBox.Items.Add("(none)");

			foreach(MercurySourcePairResource r in allMercurySourcePairResources)
			{
				if(r.Mercury != null && r.MessengerSource != null)
				{
					string mercuryName = r.Mercury.Name;
					string sourceName = r.MessengerSource.Address.VisaResourceName;
					mercurySourcePairListBox.Items.Add(mercuryName + " & " + sourceName);
				}
				else
				{
					// Drops pairs with a missing part from the backing list, so it keeps the same
					// order and count as the displayed rows.
					m_mercurySourcePairResourceList.Remove(r);
				}
			}

			// With no usable pairs, selecting "(none)" fires SelectedIndexChanged, which shows
			// "N/A" and keeps the buttons disabled.
			if(mercurySourcePairListBox.Items.Count == 1) 
			{
				mercurySourcePairListBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The OK and Cancel buttons set DialogResult through their properties. Hide ends
		/// ShowDialog without disposing the form, so the caller can still read the selection.
		/// </summary>
		private void OKButton_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			// The list is rebuilt only if the creation form returns OK.
			CreateConfigForm configForm = new CreateConfigForm(m_context, null, false);
			DialogResult result = configForm.ShowDialog(this);	
			if(result == DialogResult.OK)
			{
				RefreshMercurySourcePairResourceList();
			}
		}

		private void removeButton_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show("Are you sure you want to delete this hardware configuration?", "Confirm Delete of Hardware Configuration", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			if(result == DialogResult.Yes) 
			{
				// Converts the list box index to the backing list index by skipping the "(none)"
				// row.
				MercurySourcePairResource selectedConfig = (MercurySourcePairResource)
					m_mercurySourcePairResourceList[mercurySourcePairListBox.SelectedIndex - 1];

				N5101AResource mercury = selectedConfig.Mercury;
				VisaDeviceResource source = selectedConfig.MessengerSource;
				if(mercury != null && source != null)
				{
					MercurySourcePairAddress mercurySourcePairAddr = new MercurySourcePairAddress(mercury.Address, source.Address);
					// The pair is deregistered by its combined address, and the list is then
					// rebuilt so that the removed pair no longer shows.
					DiscoveryManager.DeregisterAddress(mercurySourcePairAddr);
					RefreshMercurySourcePairResourceList();
				}
			}
		}
                                      
		private void refreshButton_Click(object sender, System.EventArgs e)
		{
			RefreshMercurySourcePairResourceList();
		}

		private void MercurySourcePairResourceDialog_Load(object sender, System.EventArgs e)
		{
			RefreshMercurySourcePairResourceList();
  		
			// i tracks the position in the backing list; index becomes the matching list box row,
			// or stays -1 when nothing matches.
			int i = -1;
			int index = -1;
			if(m_currentMercurySourcePairResource != null 
				&& m_currentMercurySourcePairResource.Mercury != null 
				&& m_currentMercurySourcePairResource.MessengerSource != null)
			{
				string mercuryName, sourceName;
				foreach(MercurySourcePairResource config in m_mercurySourcePairResourceList)
				{
					i++;

					if(config.Mercury != null && config.MessengerSource != null)
					{
						mercuryName = config.Mercury.Name;
						sourceName = config.MessengerSource.Address.VisaResourceName;
						// Pairs are matched by N5101A name and source VISA name. If several match,
						// the last one wins. Example: a match at list element 2 gives row 3.
						if(m_currentMercurySourcePairResource.Mercury.Name == mercuryName 
							&& m_currentMercurySourcePairResource.MessengerSource.Address.VisaResourceName == sourceName)
						{
							index = i + 1;
						}
					}
				}
			}
        			
			if(m_currentMercurySourcePairResource != null)
			{
				// A current pair that no longer appears among the discovered pairs is reported,
				// and the selection falls back to "(none)".
				if(index == -1)
				{
					MessageBox.Show("The current hardware configuration is no longer valid.", "Hardware Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					mercurySourcePairListBox.SelectedIndex = 0;
				}
				else
				{
					mercurySourcePairListBox.SelectedIndex = index;
				}
			}
			else
			{
				mercurySourcePairListBox.SelectedIndex = 0;
			}   
		}
    
		/// <summary>
		/// Queries the source directly with *IDN? and DIAG:INFO:OPT?. Any field that cannot be read
		/// stays "N/A".
		/// </summary>
		private void sourceDetailsButton_Click(object sender, System.EventArgs e)
		{
			string idnResponse;
			string[] parts;
			string model = "N/A";
			string serialNumber = "N/A";
			string options = "N/A";
			string firmwareRevision = "N/A";
			string visaName = m_selectedMercurySourcePairResource.MessengerSource.Address.VisaResourceName;

			InstrumentIOSession session = null;
            
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				session = InstrumentIO.Create(visaName);
				session.Connect();

				session.WriteLine("*IDN?");
				idnResponse = session.ReadLine();

				session.WriteLine("DIAG:INFO:OPT?");
				options = session.ReadLine();

				// The identity reply is split on commas, and fields 1, 2 and 3 are kept. For
				// example, "A,B,C,D" gives model B, serial number C and firmware revision D.
				parts  = idnResponse.Split(',');
				model  = parts[1].Trim();
				serialNumber = parts[2].Trim();
				firmwareRevision = parts[3].Trim();
			}
			catch
			{
				// ignore
			}
			finally
			{
				// The session is closed on every path once it has been created.
				if(session!=null)
					session.Close();
			}
			Cursor.Current = Cursors.Default;


			SourceDetailsForm sourceDetailsForm = new SourceDetailsForm(visaName, model, serialNumber, options, firmwareRevision);
			sourceDetailsForm.ShowDialog(this);
			sourceDetailsForm.Dispose();
		}

		/// <summary>
		/// Reads the bar code from the unit's flash utility area. If that fails, the bar code stays
		/// "N/A" while the name and description still come from the resource.
		/// </summary>
		private void n5101ADetailsButton_Click(object sender, System.EventArgs e)
		{
			N5101AResource mercury = m_selectedMercurySourcePairResource.Mercury;
			string barCode = "N/A";
			N5101ASession session = null;
                        
			try
			{
				session = mercury.CreateSession();
				session.Open();   
				barCode = session.Flash.UtilityArea.BarCode;
			}
			catch
			{
				// ignore
			}
			finally
			{
				if(session!=null)
					session.Close();
			}

			N5101ADetailsForm n5101ADetailsForm = new N5101ADetailsForm(mercury.Name, barCode, mercury.Description);
			n5101ADetailsForm.ShowDialog(this);
			n5101ADetailsForm.Dispose();
		}
	}
}
