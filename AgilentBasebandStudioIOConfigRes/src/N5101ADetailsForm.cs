/*
 * Shows one N5101A's name, bar code and description in read-only text boxes, in a dialog centred
 * on its parent, like SourceDetailsForm does for an instrument. The Close button ends the dialog,
 * and Enter and Escape do too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.IOConfig.Resources
{
	public class N5101ADetailsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox detailsGroupBox;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.TextBox barCodeTextBox;
		private System.Windows.Forms.TextBox descriptionTextBox;
		private System.Windows.Forms.Button closeButton;

		public N5101ADetailsForm(string name, string barCode, string description)
		{
			InitializeComponent();

			this.nameTextBox.Text = name;
			this.barCodeTextBox.Text = barCode;
			this.descriptionTextBox.Text = description;
		}

		private void InitializeComponent()
		{
			this.detailsGroupBox = new System.Windows.Forms.GroupBox();
			this.nameTextBox = AddField("nameTextBox", "Name:", 24);
			this.barCodeTextBox = AddField("barCodeTextBox", "Bar Code:", 56);
			this.descriptionTextBox = AddField("descriptionTextBox", "Description:", 88);
			this.closeButton = new System.Windows.Forms.Button();
			// 
			// detailsGroupBox
			// 
			this.detailsGroupBox.Location = new System.Drawing.Point(8, 8);
			this.detailsGroupBox.Name = "detailsGroupBox";
			this.detailsGroupBox.Size = new System.Drawing.Size(400, 120);
			this.detailsGroupBox.TabStop = false;
			this.detailsGroupBox.Text = "N5101A Details";
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(328, 136);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(80, 32);
			this.closeButton.Text = "&Close";
			// 
			// N5101ADetailsForm
			// 
			this.AcceptButton = this.closeButton;
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(416, 176);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.closeButton,
				this.detailsGroupBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "N5101ADetailsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Agilent Baseband Studio IO Config - N5101A Details";
		}

		/// <summary>
		/// Adds a label and a read-only text box on one row of the group box.
		/// </summary>
		private TextBox AddField(string name, string label, int top)
		{
			Label fieldLabel = new Label();
			fieldLabel.Location = new Point(16, top + 2);
			fieldLabel.Size = new Size(88, 16);
			fieldLabel.Text = label;

			TextBox field = new TextBox();
			field.Location = new Point(112, top);
			field.Name = name;
			field.ReadOnly = true;
			field.Size = new Size(272, 20);

			this.detailsGroupBox.Controls.AddRange(new Control[] { fieldLabel, field });
			return field;
		}
	}
}
