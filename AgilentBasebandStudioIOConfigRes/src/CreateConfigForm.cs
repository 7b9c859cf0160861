/*
 * Creates a hardware configuration: the user picks an N5101A of the context and one of the
 * compatible instruments of its VISA snapshot (discovered anew when the context has none yet),
 * and OK pairs them through the card's AddConfigurationWith, which registers the pair. The dialog
 * then ends with DialogResult.OK; when the card refuses the pair, for one already defined, the
 * reason is shown in a message box and the dialog stays open. OK is enabled once both are picked.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.IOConfig.Resources
{
	public class CreateConfigForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label n5101ALabel;
		private System.Windows.Forms.ComboBox n5101AComboBox;
		private System.Windows.Forms.Label sourceLabel;
		private System.Windows.Forms.ListBox sourceListBox;
		private System.Windows.Forms.Button OKButton;
		private System.Windows.Forms.Button cancelButton;

		private IOConfigN5101A[] m_n5101As = null;
		private ArrayList m_sources = null;

		/// <summary>
		/// n5101A is preselected when given; with null the user picks the card. The flag is false
		/// at the dialog's only caller and changes nothing.
		/// </summary>
		public CreateConfigForm(IOConfigContext context, IOConfigN5101A n5101A, bool flag)
		{
			InitializeComponent();

			m_n5101As = context.N5101As;
			foreach (IOConfigN5101A card in m_n5101As)
			{
				n5101AComboBox.Items.Add(card.Name);
			}
			n5101AComboBox.SelectedIndex = Array.IndexOf(m_n5101As, n5101A);

			IOConfigVisaDevices visaDevices = context.VisaDevicesSnapshot;
			if (visaDevices == null)
			{
				visaDevices = context.RediscoverVisaDevices();
			}
			m_sources = visaDevices.CompatibleSourceList;
			foreach (IOConfigN5101APeerSource source in m_sources)
			{
				sourceListBox.Items.Add(source.Description);
			}
			UpdateOKButton(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			this.n5101ALabel = new System.Windows.Forms.Label();
			this.n5101AComboBox = new System.Windows.Forms.ComboBox();
			this.sourceLabel = new System.Windows.Forms.Label();
			this.sourceListBox = new System.Windows.Forms.ListBox();
			this.OKButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			// 
			// n5101ALabel
			// 
			this.n5101ALabel.Location = new System.Drawing.Point(8, 12);
			this.n5101ALabel.Size = new System.Drawing.Size(120, 16);
			this.n5101ALabel.Text = "N5101A:";
			// 
			// n5101AComboBox
			// 
			this.n5101AComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.n5101AComboBox.Location = new System.Drawing.Point(136, 8);
			this.n5101AComboBox.Name = "n5101AComboBox";
			this.n5101AComboBox.Size = new System.Drawing.Size(256, 21);
			this.n5101AComboBox.SelectedIndexChanged += new System.EventHandler(this.UpdateOKButton);
			// 
			// sourceLabel
			// 
			this.sourceLabel.Location = new System.Drawing.Point(8, 40);
			this.sourceLabel.Size = new System.Drawing.Size(128, 32);
			this.sourceLabel.Text = "Compatible instrument:";
			// 
			// sourceListBox
			// 
			this.sourceListBox.HorizontalScrollbar = true;
			this.sourceListBox.Location = new System.Drawing.Point(136, 40);
			this.sourceListBox.Name = "sourceListBox";
			this.sourceListBox.Size = new System.Drawing.Size(256, 95);
			this.sourceListBox.SelectedIndexChanged += new System.EventHandler(this.UpdateOKButton);
			// 
			// OKButton
			// 
			this.OKButton.Location = new System.Drawing.Point(224, 144);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(80, 32);
			this.OKButton.Text = "&OK";
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(312, 144);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 32);
			this.cancelButton.Text = "&Cancel";
			// 
			// CreateConfigForm
			// 
			this.AcceptButton = this.OKButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 184);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.n5101ALabel,
				this.n5101AComboBox,
				this.sourceLabel,
				this.sourceListBox,
				this.OKButton,
				this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "CreateConfigForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Hardware Configuration";
		}

		private void UpdateOKButton(object sender, System.EventArgs e)
		{
			OKButton.Enabled = (n5101AComboBox.SelectedIndex >= 0) && (sourceListBox.SelectedIndex >= 0);
		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
			IOConfigN5101A card = m_n5101As[n5101AComboBox.SelectedIndex];
			try
			{
				card.AddConfigurationWith((IOConfigN5101APeerSource)m_sources[sourceListBox.SelectedIndex]);
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message, "Hardware Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
