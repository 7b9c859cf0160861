/*
 * IO Config's windows, shown under the X display that xvfb-run provides: the main window with the
 * instrument search, the hardware-configuration dialog and the Help buttons.
 * ModalDialogs answers the dialogs that a click opens.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Agilent.BasebandStudio.IOConfig;
using Agilent.BasebandStudio.IOConfig.Resources;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Resources;
using Microsoft.Win32;
using Xunit;

namespace Agilent.BasebandStudio.Tests
{
    /// <summary>
    /// Runs each action, in turn, on the next modal dialog shown, from that dialog's message loop.
    /// </summary>
    public class ModalDialogs
    {
        /// <summary>
        /// Actions still to run, in the order given to While; While asserts afterwards that none is
        /// left, so an action whose dialog never opened fails the test.
        /// </summary>
        private Queue _Actions = new Queue();
        /// <summary>
        /// Forms already handed to an action; Application.OpenForms may still list a dialog after
        /// its action ran, so without this list the next action could be run on the same form
        /// again.
        /// </summary>
        private ArrayList _Answered = new ArrayList();

        /// <summary>
        /// Clicks, answering the dialogs that the click opens with the actions; each must open.
        /// </summary>
        public static void While(Action click, params Action<Form>[] actions)
        {
            ModalDialogs dialogs = new ModalDialogs();
            foreach (Action<Form> action in actions)
            {
                dialogs._Actions.Enqueue(action);
            }
            // Idle is raised from whichever message loop is running, including the nested loop of
            // a dialog that click shows with ShowDialog, so the actions run while click has not
            // yet returned.
            Application.Idle += dialogs.Answer;
            try
            {
                // ShowDialog blocks until its dialog closes, so when click returns every dialog it
                // opened has closed and every action that was going to run has run.
                click();
            }
            finally
            {
                // Detached in finally so the handler does not outlive this call, whatever click or
                // an action throws.
                Application.Idle -= dialogs.Answer;
            }
            // Fails when fewer dialogs opened than actions were given; dialogs beyond the given
            // actions are left unanswered.
            Assert.Empty(dialogs._Actions);
        }

        /// <summary>
        /// Runs at most one action per Idle event. It enumerates a copy of OpenForms because an
        /// action that opens or closes a form changes that collection. It returns after one action,
        /// so a dialog that action opens is looked for on a later Idle, once it is shown.
        /// </summary>
        private void Answer(object sender, EventArgs args)
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                // Modal and Visible pick out a dialog now shown by ShowDialog, never the main
                // window or a form shown with Show.
                if (form.Modal && form.Visible && !_Answered.Contains(form) && _Actions.Count > 0)
                {
                    _Answered.Add(form);
                    ((Action<Form>)_Actions.Dequeue())(form);
                    return;
                }
            }
        }

        /// <summary>
        /// Searches every descendant by Name and takes the first match; a name that matches nothing
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static Control Find(Control form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        public static void Click(Control form, string buttonName)
        {
            // A button clicks only when it can be selected: its window must have taken back
            // the input that a closed dialog had.
            Application.DoEvents();
            ((Button)Find(form, buttonName)).PerformClick();
        }

        /// <summary>
        /// After the row is selected, DoEvents processes pending messages so the window's buttons
        /// reflect the selection before the test checks or clicks them.
        /// </summary>
        public static void Select(Control form, string listViewName, int row)
        {
            ((ListView)Find(form, listViewName)).Items[row].Selected = true;
            Application.DoEvents();
        }

        public static string[] Rows(Control form, string listViewName)
        {
            ArrayList rows = new ArrayList();
            foreach (ListViewItem item in ((ListView)Find(form, listViewName)).Items)
            {
                rows.Add(item.Text + " | " + item.SubItems[1].Text);
            }
            return (string[])rows.ToArray(typeof(string));
        }

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it and makes ShowDialog
        /// return that result, which is how message boxes are answered here.
        /// </summary>
        public static Action<Form> Answer(DialogResult result)
        {
            return delegate(Form messageBox) { messageBox.DialogResult = result; };
        }
    }

    public class FormsTests
    {
        [Fact]
        public void TheMainWindowListsShowsAndSearchesInstruments()
        {
            using (Instrument instrument = new Instrument("127.0.0.2", Instrument.Compatible, "601", "PASS"))
            using (new Instrument("127.0.0.3", "Agilent Technologies,E8267C,US40000002,C.05.00", "002", "PASS"))
            {
                Environment.SetEnvironmentVariable("AGVISA_RESOURCES", "TCPIP0::127.0.0.2::INSTR;GPIB0::19::INSTR=127.0.0.3;TCPIP0::127.0.0.5::INSTR");
                IOConfigContext context = IOConfigExecutive.Create(1, true).Context;
                context.RediscoverVisaDevices();
                Form window = new global::IOConfig.IOConfigMainForm(context);
                window.Show();
                Assert.Equal(new string[] { "TCPIP0::127.0.0.2::INSTR | Compatible Instrument" }, ModalDialogs.Rows(window, "compatibleInstrumentListView"));
                // Details stays disabled until a row is selected.
                Assert.False(ModalDialogs.Find(window, "detailsButton").Enabled);

                ModalDialogs.Select(window, "compatibleInstrumentListView", 0);
                // The single action checks the model and options shown for the selected
                // instrument, then closes the dialog so the click can return.
                ModalDialogs.While(delegate { ModalDialogs.Click(window, "detailsButton"); },
                    delegate(Form details)
                    {
                        Assert.Equal("E4438C", ModalDialogs.Find(details, "modelTextBox").Text);
                        Assert.Equal("601", ModalDialogs.Find(details, "optionsTextBox").Text);
                        ModalDialogs.Click(details, "closeButton");
                    });

                // The button toggles: the first click sends a Hello display message and relabels
                // itself, the second clears the message with an empty string.
                ModalDialogs.Click(window, "displayHelloButton");
                instrument.Received("DISPlay:MESSage \"Hello\"");
                Assert.Equal("&Clear Hello", ModalDialogs.Find(window, "displayHelloButton").Text);
                ModalDialogs.Click(window, "displayHelloButton");
                instrument.Received("DISPlay:MESSage \"\"");

                // Three dialogs open in turn: the search dialog, the details dialog its Details
                // button opens, and a message box, answered OK, that follows the clarify click.
                // The second and third actions run from loops nested inside the first.
                ModalDialogs.While(delegate { ModalDialogs.Click(window, "instrumentSearchButton"); },
                    delegate(Form search)
                    {
                        Assert.Equal(new string[] {
                            "GPIB0::19::INSTR | Non Compatible Option",
                            "TCPIP0::127.0.0.5::INSTR | Unreachable Visa Instrument" }, ModalDialogs.Rows(search, "otherInstrumentsListView"));
                        ModalDialogs.Select(search, "otherInstrumentsListView", 0);
                        // Clarify stays disabled for the GPIB row, which is listed as
                        // non-compatible rather than unreachable.
                        Assert.False(ModalDialogs.Find(search, "clarifyButton").Enabled);
                        ModalDialogs.Click(search, "detailsButton");

                        using (new Instrument("127.0.0.5", Instrument.Compatible, "602", "PASS"))
                        {
                            ModalDialogs.Select(search, "otherInstrumentsListView", 1);
                            ModalDialogs.Click(search, "clarifyButton");
                        }
                        Assert.Equal(new string[] { "GPIB0::19::INSTR | Non Compatible Option" }, ModalDialogs.Rows(search, "otherInstrumentsListView"));
                        ModalDialogs.Click(search, "closeButton");
                    },
                    delegate(Form details)
                    {
                        Assert.Equal("US40000002", ModalDialogs.Find(details, "serialNumberTextBox").Text);
                        ModalDialogs.Click(details, "closeButton");
                    },
                    ModalDialogs.Answer(DialogResult.OK));
                // The clarified instrument now also shows in the main window.
                Assert.Equal(new string[] {
                    "TCPIP0::127.0.0.2::INSTR | Compatible Instrument",
                    "TCPIP0::127.0.0.5::INSTR | Compatible Instrument" }, ModalDialogs.Rows(window, "compatibleInstrumentListView"));

                // The instrument at 127.0.0.5 is gone again.
                ModalDialogs.Click(window, "refreshButton");
                Assert.Equal(new string[] { "TCPIP0::127.0.0.2::INSTR | Compatible Instrument" }, ModalDialogs.Rows(window, "compatibleInstrumentListView"));
                window.Close();
            }
        }

        [Fact]
        public void TheHardwareConfigurationDialogAddsShowsAndRemovesPairs()
        {
            // Using blocks are disposed in reverse order, so the simulated card ends before the
            // instrument and the registered explorers.
            using (new RegisteredExplorers())
            using (new Instrument("127.0.0.2", Instrument.Compatible, "601", "PASS"))
            {
                Environment.SetEnvironmentVariable("AGVISA_RESOURCES", "TCPIP0::127.0.0.2::INSTR");
                using (new SimulatedCard("DialogCard"))
                {
                    // The pair address is built before the try so that the finally block can
                    // deregister it whatever happens in the dialogs.
                    Address card = RuntimeTests.FindByName("DialogCard").Address;
                    MercurySourcePairAddress pair = new MercurySourcePairAddress(card, "TCPIP0::127.0.0.2::INSTR");
                    try
                    {
                        N5101ASession session = RuntimeTests.FindByName("DialogCard").CreateSession();
                        // A known bar code is written into the card's flash for the card's details
                        // dialog, opened further down, to show.
                        session.Flash.UtilityArea.BarCode = "N5101A424242";

                        MercurySourcePairResourceDialog dialog = new MercurySourcePairResourceDialog();
                        dialog.Show();
                        ListBox pairs = (ListBox)ModalDialogs.Find(dialog, "mercurySourcePairListBox");
                        // An empty list shows a single "(none)" entry, so after one pair is added
                        // the count is 2, not 1.
                        Assert.Equal(new object[] { "(none)" }, new ArrayList(pairs.Items).ToArray());

                        // Reused by the second add. OK stays disabled until both a card and a
                        // source are selected.
                        Action<Form> pickCardAndSource = delegate(Form create)
                        {
                            ((ComboBox)ModalDialogs.Find(create, "n5101AComboBox")).SelectedItem = "DialogCard";
                            Assert.False(ModalDialogs.Find(create, "OKButton").Enabled);
                            ((ListBox)ModalDialogs.Find(create, "sourceListBox")).SelectedItem = "TCPIP0::127.0.0.2::INSTR";
                            ModalDialogs.Click(create, "OKButton");
                        };
                        ModalDialogs.While(delegate { ModalDialogs.Click(dialog, "addButton"); },
                            pickCardAndSource);
                        // Adding through the dialog registers the pair with DiscoveryManager.
                        Assert.True(DiscoveryManager.IsRegistered(pair));
                        Assert.Equal(2, pairs.Items.Count);
                        // The card is listed in lower case, though it was published as DialogCard.
                        Assert.Equal("dialogcard & TCPIP0::127.0.0.2::INSTR", pairs.Items[1]);

                        // The same pair again is refused, and the dialog stays open until cancelled.
                        ModalDialogs.While(delegate { ModalDialogs.Click(dialog, "addButton"); },
                            delegate(Form create)
                            {
                                // Clicking OK here shows the message box refusing the duplicate,
                                // which the second action answers from its nested loop before this
                                // action goes on.
                                pickCardAndSource(create);
                                Assert.True(create.Visible);
                                ModalDialogs.Click(create, "cancelButton");
                            },
                            ModalDialogs.Answer(DialogResult.OK));
                        // The duplicate was not added.
                        Assert.Equal(2, pairs.Items.Count);

                        // Selecting the pair fills in the card's description and the source's VISA
                        // name.
                        pairs.SelectedIndex = 1;
                        Assert.Equal("Simulated N5101A", ModalDialogs.Find(dialog, "n5101ADescription").Text);
                        Assert.Equal("TCPIP0::127.0.0.2::INSTR", ModalDialogs.Find(dialog, "sourceVisaName").Text);
                        // Each click opens and closes its own details dialog, so the actions run
                        // in click order: the card's first, then the source's.
                        ModalDialogs.While(delegate
                        {
                            ModalDialogs.Click(dialog, "n5101ADetailsButton");
                            ModalDialogs.Click(dialog, "sourceDetailsButton");
                        },
                            delegate(Form details)
                            {
                                Assert.Equal("N5101A424242", ModalDialogs.Find(details, "barCodeTextBox").Text);
                                ModalDialogs.Click(details, "closeButton");
                            },
                            delegate(Form details)
                            {
                                Assert.Equal("E4438C", ModalDialogs.Find(details, "modelTextBox").Text);
                                ModalDialogs.Click(details, "closeButton");
                            });

                        // No selection, as when the list is cleared, counts as "(none)".
                        pairs.SelectedIndex = -1;
                        Assert.False(ModalDialogs.Find(dialog, "removeButton").Enabled);
                        // Reselected so Remove is enabled again.
                        pairs.SelectedIndex = 1;

                        // Removal asks for confirmation; answering Yes deregisters the pair and
                        // leaves only "(none)".
                        ModalDialogs.While(delegate { ModalDialogs.Click(dialog, "removeButton"); },
                            ModalDialogs.Answer(DialogResult.Yes));
                        Assert.False(DiscoveryManager.IsRegistered(pair));
                        Assert.Equal(new object[] { "(none)" }, new ArrayList(pairs.Items).ToArray());
                        ModalDialogs.Click(dialog, "OKButton");
                        // With only "(none)" left, OK yields no selected pair.
                        Assert.Null(dialog.SelectedMercurySourcePairResource);
                    }
                    finally
                    {
                        // Deregistered whatever the outcome, because the registration outlives the
                        // dialog.
                        DiscoveryManager.DeregisterAddress(pair);
                    }
                }
            }
        }

        [Fact]
        public void HelpButtonsHandTheHelpFileAndTopicToTheHelpViewer()
        {
            // The help viewer is expected to append one line to this log for each call; ViewerLine
            // reads the lines back by index.
            string log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../stubs/help-viewer"));
            Environment.SetEnvironmentVariable("HELP_VIEWER_LOG", log);
            // BaseDir is saved and overwritten so the first help path has a known prefix; the
            // finally block puts the saved value back, or deletes the value if there was none.
            RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Agilent\\Baseband Studio\\");
            object baseDir = key.GetValue("BaseDir");
            key.SetValue("BaseDir", "/opt/BasebandStudio");
            try
            {
                Form details = new SourceDetailsForm("TCPIP0::127.0.0.2::INSTR", "E4438C", "US40000001", "601", "C.05.00");
                details.Show();
                ModalDialogs.Click(details, "helpButton");
                // MONO_IOMAP=all turns the backslashes of the path that IOConfigHelp builds into slashes.
                Assert.Equal("/opt/BasebandStudio/IOConfig/IOconfig.chm::/Instrument_Details.htm", ViewerLine(log, 0));

                // Without BaseDir the help file is named without a directory, as the second
                // expected line shows.
                key.DeleteValue("BaseDir");
                Form search = new FindMoreInstrumentsForm(null);
                search.Show();
                ModalDialogs.Click(search, "stillCantFindInstrumentButton");
                Assert.Equal("IOconfig.chm::/Instrument_Search.htm", ViewerLine(log, 1));
            }
            finally
            {
                if (baseDir != null)
                {
                    key.SetValue("BaseDir", baseDir);
                }
                else
                {
                    // false keeps DeleteValue from throwing when the value is already gone, as it
                    // is once the try block deleted it.
                    key.DeleteValue("BaseDir", false);
                }
                key.Close();
                File.Delete(log);
            }
        }

        /// <summary>
        /// Waits up to ten seconds for the help viewer, which runs on its own, to log that line.
        /// </summary>
        private static string ViewerLine(string log, int line)
        {
            // Polls every 50 ms; after the deadline it reads once more, so a line still missing
            // then throws IndexOutOfRangeException.
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (File.ReadAllLines(log).Length <= line && DateTime.Now < deadline)
            {
                System.Threading.Thread.Sleep(50);
            }
            return File.ReadAllLines(log)[line];
        }
    }
}
