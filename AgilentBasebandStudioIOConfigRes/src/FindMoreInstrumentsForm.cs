/*
 * Modal search dialog for instruments that are not in the compatible list. The constructor builds
 * the designer controls and then passes the list view and the Identify and Details buttons to a
 * N5101APotentialPeerListViewController, which fills the list and handles those two buttons. Close
 * returns Cancel and disposes the form, and the remaining button opens a help topic.
 */
namespace Agilent.BasebandStudio.IOConfig.Resources
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// Shown modally, centred on its owner and kept out of the taskbar. closeButton is its
    /// CancelButton, so pressing Escape closes the form the same way as clicking Close.
    /// </summary>
    public class FindMoreInstrumentsForm : System.Windows.Forms.Form
    {
        #region Constructor
        /// <summary>
        /// The form keeps no reference to visaDevices; only the controller holds it, so the list
        /// shows whatever that object reports at each rebuild.
        /// </summary>
        public FindMoreInstrumentsForm(IOConfigVisaDevices visaDevices)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The controller must be created after InitializeComponent, because it fills and
            // subscribes to controls that exist only from then on. A null visaDevices is passed
            // through, and the controller shows it as an empty list.
            m_n5101APotentialPeerListViewController =
                new N5101APotentialPeerListViewController(visaDevices,
                otherInstrumentsListView, clarifyButton, detailsButton);
        }
        #endregion

        #region Private members

        private System.Windows.Forms.GroupBox otherInstrumentsGroupBox;
        private System.Windows.Forms.ListView otherInstrumentsListView;
        /// <summary>
        /// Labelled Identify. The form attaches no click handler to it, because the controller
        /// does.
        /// </summary>
        private System.Windows.Forms.Button clarifyButton;
        private System.Windows.Forms.Button detailsButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button stillCantFindInstrumentButton;
        /// <summary>
        /// The two columns are created here with fixed widths of 255 and 250 pixels, for the
        /// Description and Type Description text each row carries.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Only this field references the controller; the handlers it attached to this form's
        /// controls are what keep it working.
        /// </summary>
        private N5101APotentialPeerListViewController m_n5101APotentialPeerListViewController = null;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null and this branch is
            // skipped; the child controls are released by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is designed to create the controls, but no one should alter it.
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new System.Resources.ResourceManager(typeof(FindMoreInstrumentsForm));
            this.otherInstrumentsGroupBox = new System.Windows.Forms.GroupBox();
            this.stillCantFindInstrumentButton = new System.Windows.Forms.Button();
            this.detailsButton = new System.Windows.Forms.Button();
            this.clarifyButton = new System.Windows.Forms.Button();
            this.otherInstrumentsListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.closeButton = new System.Windows.Forms.Button();
            this.otherInstrumentsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // otherInstrumentsGroupBox
            // 
            this.otherInstrumentsGroupBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.otherInstrumentsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                                   this.stillCantFindInstrumentButton,
                                                                                                   this.detailsButton,
                                                                                                   this.clarifyButton,
                                                                                                   this.otherInstrumentsListView});
            this.otherInstrumentsGroupBox.Location = new System.Drawing.Point(8, 8);
            this.otherInstrumentsGroupBox.Name = "otherInstrumentsGroupBox";
            this.otherInstrumentsGroupBox.Size = new System.Drawing.Size(528, 376);
            this.otherInstrumentsGroupBox.TabIndex = 0;
            this.otherInstrumentsGroupBox.TabStop = false;
            this.otherInstrumentsGroupBox.Text = "Other Instrument(s)";
            // 
            // stillCantFindInstrumentButton
            // 
            this.stillCantFindInstrumentButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.stillCantFindInstrumentButton.Location = new System.Drawing.Point(8, 336);
            this.stillCantFindInstrumentButton.Name = "stillCantFindInstrumentButton";
            this.stillCantFindInstrumentButton.Size = new System.Drawing.Size(288, 32);
            this.stillCantFindInstrumentButton.TabIndex = 7;
            this.stillCantFindInstrumentButton.Text = "The instrument I want is not in this list either?";
            this.stillCantFindInstrumentButton.Click += new System.EventHandler(this.stillCantFindInstrumentButton_Click);
            // 
            // detailsButton
            // 
            this.detailsButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.detailsButton.Location = new System.Drawing.Point(432, 336);
            this.detailsButton.Name = "detailsButton";
            this.detailsButton.Size = new System.Drawing.Size(88, 32);
            this.detailsButton.TabIndex = 6;
            this.detailsButton.Text = "&Details";
            // 
            // clarifyButton
            // 
            this.clarifyButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.clarifyButton.Location = new System.Drawing.Point(336, 336);
            this.clarifyButton.Name = "clarifyButton";
            this.clarifyButton.Size = new System.Drawing.Size(88, 32);
            this.clarifyButton.TabIndex = 5;
            this.clarifyButton.Text = "&Identify";
            // 
            // otherInstrumentsListView
            // 
            this.otherInstrumentsListView.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.otherInstrumentsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                        this.columnHeader1,
                                                                                                        this.columnHeader2});
            this.otherInstrumentsListView.Location = new System.Drawing.Point(8, 38);
            this.otherInstrumentsListView.Name = "otherInstrumentsListView";
            this.otherInstrumentsListView.Size = new System.Drawing.Size(512, 290);
            this.otherInstrumentsListView.TabIndex = 0;
            this.otherInstrumentsListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Description";
            this.columnHeader1.Width = 255;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Type Description";
            this.columnHeader2.Width = 250;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(448, 392);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(88, 32);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "&Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // FindMoreInstrumentsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(544, 429);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.closeButton,
                                                                          this.otherInstrumentsGroupBox});
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FindMoreInstrumentsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Agilent Baseband Studio IO Config - Instrument Search";
            this.otherInstrumentsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void closeButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form ends ShowDialog, which returns Cancel to the
            // caller.
            DialogResult = DialogResult.Cancel;
            // Disposing the form from its own click handler ends it at once; the caller disposes
            // it again after ShowDialog returns.
            Dispose();
        }

        /// <summary>
        /// IOConfigHelp.GetHelpFile is called on every click, so the form holds no help state
        /// between clicks.
        /// </summary>
        private void stillCantFindInstrumentButton_Click(object sender, System.EventArgs e)
        {
            // Opens the search help topic from the file given by IOConfigHelp.GetHelpFile, with
            // this form as the owner window.
            System.Windows.Forms.Help.ShowHelp(this, IOConfigHelp.GetHelpFile(), "Instrument_Search.htm");
        }
    }
}
