/*
 * IO Config's main window: the list of compatible instruments, with the Details, Display Hello,
 * Instrument Search and Refresh buttons beneath it, all handed to a
 * CompatibleInstrumentViewController, which fills the list and handles the buttons.
 */
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.IOConfig;
using Agilent.BasebandStudio.IOConfig.Resources;

namespace IOConfig
{
    /// <summary>
    /// Builds the window's controls in code and gives them to a controller, which fills the list
    /// and handles the buttons; the form itself attaches no handlers.
    /// </summary>
    public class IOConfigMainForm : Form
    {
        private ListView compatibleInstrumentListView;
        private Button detailsButton;
        private Button displayHelloButton;
        private Button instrumentSearchButton;
        private Button refreshButton;

        /// <summary>
        /// The controller keeps itself alive through the handlers it attaches to the controls.
        /// </summary>
        private CompatibleInstrumentViewController m_controller = null;

        public IOConfigMainForm(IOConfigContext context)
        {
            // Must come first: the controller is handed the controls that this call creates, and
            // would get nulls otherwise.
            InitializeComponent();

            m_controller = new CompatibleInstrumentViewController(context, compatibleInstrumentListView,
                detailsButton, displayHelloButton, instrumentSearchButton, refreshButton);
        }

        /// <summary>
        /// Refresh ends at 424 + 96 = 520, the same right edge as the list at 8 + 512; Instrument
        /// Search is 120 wide, the others 96.
        /// </summary>
        private void InitializeComponent()
        {
            this.compatibleInstrumentListView = new ListView();
            this.detailsButton = CreateButton("detailsButton", "&Details", 8, 96);
            this.displayHelloButton = CreateButton("displayHelloButton", "Display He&llo", 112, 96);
            this.instrumentSearchButton = CreateButton("instrumentSearchButton", "Instrument &Search", 216, 120);
            this.refreshButton = CreateButton("refreshButton", "Re&fresh", 424, 96);
            // 
            // compatibleInstrumentListView
            // 
            this.compatibleInstrumentListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.compatibleInstrumentListView.Columns.Add("Description", 255, HorizontalAlignment.Left);
            this.compatibleInstrumentListView.Columns.Add("Instrument Type", 250, HorizontalAlignment.Left);
            this.compatibleInstrumentListView.Location = new Point(8, 8);
            this.compatibleInstrumentListView.Name = "compatibleInstrumentListView";
            this.compatibleInstrumentListView.Size = new Size(512, 296);
            // 
            // IOConfigMainForm
            // 
            this.ClientSize = new Size(528, 352);
            this.Controls.AddRange(new Control[] {
                this.compatibleInstrumentListView,
                this.detailsButton,
                this.displayHelloButton,
                this.instrumentSearchButton,
                this.refreshButton});
            this.Name = "IOConfigMainForm";
            this.Text = "Agilent Baseband Studio IO Config";
        }

        private Button CreateButton(string name, string text, int left, int width)
        {
            Button button = new Button();
            // Anchored to the bottom, so in a taller window the row at 312 moves down and stays
            // below the list as the list grows.
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button.Location = new Point(left, 312);
            button.Name = name;
            button.Size = new Size(width, 32);
            button.Text = text;
            return button;
        }
    }
}
