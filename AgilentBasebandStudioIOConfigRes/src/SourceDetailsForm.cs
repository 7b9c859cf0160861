/*
 * Shows one instrument's details in read-only text boxes inside a dialog centred on its parent.
 * The constructor must call InitializeComponent before writing the five strings, because the text
 * boxes don't exist until then and would otherwise keep their designer placeholder text. The Close
 * button serves as both AcceptButton and CancelButton, so Enter and Escape also end the dialog,
 * while Help opens a page from the tool's help file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.IOConfig.Resources
{
	/// <summary>
	/// Display the details for a particular source	
	/// </summary>
	public class SourceDetailsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox detailsGroupBox;
		private System.Windows.Forms.TextBox visaResourceNameTextBox;
		private System.Windows.Forms.TextBox modelTextBox;
		/// <summary>
		/// Multiline with a vertical scrollbar and 96 pixels high, so a long option list scrolls
		/// inside the box instead of growing the dialog.
		/// </summary>
		private System.Windows.Forms.TextBox optionsTextBox;
		private System.Windows.Forms.TextBox firmwareRevisionTextBox;
		private System.Windows.Forms.TextBox serialNumberTextBox;
		private System.Windows.Forms.Label visaResourceNameLabel;
		private System.Windows.Forms.Label modelLabel;
		private System.Windows.Forms.Label serialNumberLabel;
		private System.Windows.Forms.Label optionsLabel;
		private System.Windows.Forms.Label firmwareRevisionLabel;
		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.Button closeButton;
		/// <summary>
		/// Stays null because InitializeComponent never creates it, which is why Dispose checks it
		/// first.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor for this form
		/// </summary>
		/// <param name="visaResourceName">The visa resource name</param>
		/// <param name="modelNumber">The model number</param>
		/// <param name="serialNumber">The serial number</param>
		/// <param name="options">The installed options</param>
		/// <param name="firmwareRevision">The current firmware revision</param>	
		public SourceDetailsForm(string visaResourceName,
			string modelNumber,
			string serialNumber,
			string options,
			string firmwareRevision)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//Display the details
			this.visaResourceNameTextBox.Text=visaResourceName;
			// A null argument shows as an empty box rather than the placeholder text.
			this.modelTextBox.Text=modelNumber;
			this.serialNumberTextBox.Text=serialNumber;
			this.optionsTextBox.Text=options;
			this.firmwareRevisionTextBox.Text=firmwareRevision;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SourceDetailsForm));
            this.detailsGroupBox = new System.Windows.Forms.GroupBox();
            this.firmwareRevisionLabel = new System.Windows.Forms.Label();
            this.optionsLabel = new System.Windows.Forms.Label();
            this.serialNumberLabel = new System.Windows.Forms.Label();
            this.modelLabel = new System.Windows.Forms.Label();
            this.visaResourceNameLabel = new System.Windows.Forms.Label();
            this.serialNumberTextBox = new System.Windows.Forms.TextBox();
            this.firmwareRevisionTextBox = new System.Windows.Forms.TextBox();
            this.optionsTextBox = new System.Windows.Forms.TextBox();
            this.modelTextBox = new System.Windows.Forms.TextBox();
            this.visaResourceNameTextBox = new System.Windows.Forms.TextBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.detailsGroupBox.SuspendLayout();
            this.SuspendLayout();

            // 
            // detailsGroupBox
            // 
            this.detailsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                           this.firmwareRevisionLabel,
                                                                                           this.optionsLabel,
                                                                                           this.serialNumberLabel,
                                                                                           this.modelLabel,
                                                                                           this.visaResourceNameLabel,
                                                                                           this.serialNumberTextBox,
                                                                                           this.firmwareRevisionTextBox,
                                                                                           this.optionsTextBox,
                                                                                           this.modelTextBox,
                                                                                           this.visaResourceNameTextBox});
            this.detailsGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.detailsGroupBox.Location = new System.Drawing.Point(8, 8);
            this.detailsGroupBox.Name = "detailsGroupBox";
            this.detailsGroupBox.Size = new System.Drawing.Size(536, 264);
            this.detailsGroupBox.TabIndex = 1;
            this.detailsGroupBox.TabStop = false;
            this.detailsGroupBox.Text = "Details";
            // 
            // firmwareRevisionLabel
            // 
            this.firmwareRevisionLabel.Location = new System.Drawing.Point(8, 224);
            this.firmwareRevisionLabel.Name = "firmwareRevisionLabel";
            this.firmwareRevisionLabel.Size = new System.Drawing.Size(160, 24);
            this.firmwareRevisionLabel.TabIndex = 11;
            this.firmwareRevisionLabel.Text = "Firmware Revision:";
            // 
            // optionsLabel
            // 
            this.optionsLabel.Location = new System.Drawing.Point(8, 120);
            this.optionsLabel.Name = "optionsLabel";
            this.optionsLabel.Size = new System.Drawing.Size(160, 24);
            this.optionsLabel.TabIndex = 10;
            this.optionsLabel.Text = "Options:";
            // 
            // serialNumberLabel
            // 
            this.serialNumberLabel.Location = new System.Drawing.Point(8, 88);
            this.serialNumberLabel.Name = "serialNumberLabel";
            this.serialNumberLabel.Size = new System.Drawing.Size(160, 24);
            this.serialNumberLabel.TabIndex = 9;
            this.serialNumberLabel.Text = "Serial Number:";
            // 
            // modelLabel
            // 
            this.modelLabel.Location = new System.Drawing.Point(8, 56);
            this.modelLabel.Name = "modelLabel";
            this.modelLabel.Size = new System.Drawing.Size(160, 24);
            this.modelLabel.TabIndex = 8;
            this.modelLabel.Text = "Model:";
            // 
            // visaResourceNameLabel
            // 
            this.visaResourceNameLabel.Location = new System.Drawing.Point(8, 24);
            this.visaResourceNameLabel.Name = "visaResourceNameLabel";
            this.visaResourceNameLabel.Size = new System.Drawing.Size(160, 24);
            this.visaResourceNameLabel.TabIndex = 7;
            this.visaResourceNameLabel.Text = "Visa Resource Name:";
            // 
            // serialNumberTextBox
            // 
            this.serialNumberTextBox.Location = new System.Drawing.Point(176, 88);
            this.serialNumberTextBox.Name = "serialNumberTextBox";
            this.serialNumberTextBox.ReadOnly = true;
            this.serialNumberTextBox.Size = new System.Drawing.Size(352, 22);
            this.serialNumberTextBox.TabIndex = 5;
            this.serialNumberTextBox.Text = "Serial Number";
            // 
            // firmwareRevisionTextBox
            // 
            this.firmwareRevisionTextBox.Location = new System.Drawing.Point(176, 224);
            this.firmwareRevisionTextBox.Name = "firmwareRevisionTextBox";
            this.firmwareRevisionTextBox.ReadOnly = true;
            this.firmwareRevisionTextBox.Size = new System.Drawing.Size(352, 22);
            this.firmwareRevisionTextBox.TabIndex = 4;
            this.firmwareRevisionTextBox.Text = "Firmware Revision";
            // 
            // optionsTextBox
            // 
            this.optionsTextBox.Location = new System.Drawing.Point(176, 120);
            this.optionsTextBox.Multiline = true;
            this.optionsTextBox.Name = "optionsTextBox";
            this.optionsTextBox.ReadOnly = true;
            this.optionsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.optionsTextBox.Size = new System.Drawing.Size(352, 96);
            this.optionsTextBox.TabIndex = 3;
            this.optionsTextBox.Text = "Options";
            // 
            // modelTextBox
            // 
            this.modelTextBox.Location = new System.Drawing.Point(176, 56);
            this.modelTextBox.Name = "modelTextBox";
            this.modelTextBox.ReadOnly = true;
            this.modelTextBox.Size = new System.Drawing.Size(352, 22);
            this.modelTextBox.TabIndex = 2;
            this.modelTextBox.Text = "Model";
            // 
            // visaResourceNameTextBox
            // 
            this.visaResourceNameTextBox.Location = new System.Drawing.Point(176, 24);
            this.visaResourceNameTextBox.Name = "visaResourceNameTextBox";
            this.visaResourceNameTextBox.ReadOnly = true;
            this.visaResourceNameTextBox.Size = new System.Drawing.Size(352, 22);
            this.visaResourceNameTextBox.TabIndex = 1;
            this.visaResourceNameTextBox.Text = "Visa Resource Name";
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.closeButton.Location = new System.Drawing.Point(376, 280);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(80, 32);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "&Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);

            //
            // helpButton
            //
            this.helpButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.helpButton.Location = new System.Drawing.Point(464, 280);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(80, 32);
            this.helpButton.TabIndex = 3;
            this.helpButton.Text = "&Help";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);

            // 
            // SourceDetailsForm
            // 
            this.AcceptButton = this.closeButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(552, 317);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.helpButton,
                                                                          this.closeButton,
                                                                          this.detailsGroupBox});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SourceDetailsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Agilent Baseband Studio IO Config - Instrument Details ";
            this.detailsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Clicked the close button - close the form
		/// </summary>
		/// <param name="sender">The button</param>
		/// <param name="e">The event arguments</param>
		private void closeButton_Click(object sender, System.EventArgs e)
		{
			//Close box
			Dispose();
			
		}

		/// <summary>
		/// Clicked the help button - display the help text
		/// </summary>
		/// <param name="sender">The button</param>
		/// <param name="e">The event arguments</param>
		private void helpButton_Click(object sender, System.EventArgs e)
		{
			// The third argument names a topic inside the help file, so renaming that page breaks
			// this button.
			Help.ShowHelp(this, IOConfigHelp.GetHelpFile(), @"Instrument_Details.htm");
		}	
	}
}
