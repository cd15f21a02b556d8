/*
 * Shows in a WPF window the state a test runner sends over a named pipe: the connected app, the
 * opened document and its items, the test list and a progress bar. The constructor reads key=value
 * command-line arguments. With --pipe it creates an IPCClient and starts a thread that connects,
 * receives messages one by one and parses each into TesterStateData. It passes every UI change to
 * the Dispatcher, because WPF controls may only be touched on the UI thread. The two converters
 * turn an ETestStatus into an image path or a symbol for display bindings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.IO.Pipes;

using TestRunnerState.shared;

namespace UserTestWindow
{
    [ValueConversion(typeof(ETestStatus), typeof(string))]
    public class TestStateToIconFileConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not an ETestStatus, null included, throws instead of returning a
            // fallback image.
            if (!(value is ETestStatus))
            {
                throw new NotImplementedException("Invalid ETestState");
            }

            switch ((ETestStatus)value)
            {
                case ETestStatus.NONE:
                    return "../images/Waiting2.png";
                case ETestStatus.WAIT:
                    return "../images/Wait.png";
                case ETestStatus.SUCCESS:
                    return "../images/passedSimple.png";
                case ETestStatus.FAIL:
                    return "../images/failedSimple.png";
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Conversion goes only from status to display, so the reverse direction throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(ETestStatus), typeof(string))]
    public class TestStateToEmojiConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is ETestStatus))
            {
                throw new NotImplementedException("Invalid ETestState");
            }

            // NONE and WAIT both show the hourglass, so in this view only success and failure
            // differ.
            switch ((ETestStatus)value)
            {
                case ETestStatus.NONE:
                    {
                        return "⌛";
                    }
                case ETestStatus.WAIT:
                    {
                        return "⌛";
                    }
                case ETestStatus.SUCCESS:
                    {
                        // The U+FE0F variation selector asks for the emoji form of the check mark,
                        // not the plain text glyph.
                        return  "✔\uFE0F";
                    }
                case ETestStatus.FAIL:
                    {
                        return  "❌";
                    }
                default:
                    {
                        throw new NotSupportedException();
                    }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // init UI
            connectionStatus.Text = "nothing";
            connectedApp.Text = "no app";

            Dictionary<string, string> args = parseArgs();

            if (args.ContainsKey("--pipe"))
            {
                // Comes from an argument such as "--pipe=name"; the client only stores it until
                // connectToPipe runs on the thread.
                pipeName = args["--pipe"];
                client = new IPCClient(pipeName);

                connectionStatus.Text = "connecting ..";

                // create thread with pipe connection

                Thread comThread = new Thread(connectionThreadRun);
                comThread.Name = "communicationThread";
                // A background thread ends with the window, even while it waits on the pipe.
                comThread.IsBackground = true;
                comThread.Start();
            }

            if (args.ContainsKey("--pluginapp"))
            {
                // The "(?)" suffix shows that the name came from the command line; the first
                // received message replaces it.
                connectedApp.Text = args["--pluginapp"]+" (?)";
            }


            // Both stay at zero until a message sets the maximum to the number of tests.
            runningProgressBar.Maximum = 0;
            runningProgressBar.Value = 0;
            documentName.Text = "no document";

            List<DocumentItem> dList = new List<DocumentItem>();
            documentInfoList.ItemsSource = dList;

            List<TestItem> tList = new List<TestItem>();
            // This placeholder stays until the first message replaces ItemsSource.
            tList.Add(new TestItem { name = "no test yet" });
            testList.ItemsSource = tList;
        }

        private string pipeName;
        private IPCClient client;

        private void connectionThreadRun()
        {
            // One second passes before connecting, and connectToPipe itself then waits up to two
            // more.
            Thread.Sleep(1000);

            // A failed connection ends the thread with no retry, so the window stays in the failed
            // state.
            if(!client.connectToPipe())
            {
                // set GUI as failed
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                {
                    connectionStatus.Text = "failed";
                }));
                return;
            }

            // set GUI as connected
            this.Dispatcher.BeginInvoke(new ThreadStart(delegate
            {
                connectionStatus.Text = "connected";
            }));

            // start cyklus for connection
            String message = "";

            // Ends when a receive throws or yields an empty message.
            while(client.RecieveMessageFromPipe(ref message))
            {
                // Parsing runs on the communication thread, and testerData is declared inside the
                // loop, so each queued delegate keeps its own message's data even if the next
                // message arrives first.
                TesterStateData testerData = TesterStateData.ParseMessage(message);
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                {
                    connectedApp.Text = testerData.connectedAppName;
                    documentPathName.Text = testerData.openedDocumentInfo.documentPathname;
                    documentName.Text = testerData.openedDocumentInfo.documentName;
                    // Each message swaps in new collections instead of changing the shown ones.
                    documentInfoList.ItemsSource = testerData.openedDocumentInfo.documentItems;
                    testList.ItemsSource = testerData.tests;
                    runningProgressBar.Maximum = testerData.tests.Count;
                    // With 10 tests and 4 done, the bar is 40% full.
                    runningProgressBar.Value = testerData.numberOfDoneTests;
                }));
            }

            // The link is over once the loop ends: release the pipe and say so.
            client.DestroyPipe();
            this.Dispatcher.BeginInvoke(new ThreadStart(delegate
            {
                connectionStatus.Text = "disconnected";
            }));
        }

        private void elementCategoryList_change(object sender, SelectionChangedEventArgs e)
        {

        }

        private static Dictionary<string, string> parseArgs()
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            string[] argString = Environment.GetCommandLineArgs();
            
            // Index 0 is the executable path, so it is skipped. A value may hold '='; an argument
            // without '=' is skipped, and for a repeated key the first one counts.
            for(int i = 1; i < argString.Length; ++i)
            {
                // The limit of two parts means "--pipe=a=b" gives the key "--pipe" and the value
                // "a=b".
                string[] arg = argString[i].Split(new char[] { '=' }, 2);
                
                if (arg.Length < 2 || args.ContainsKey(arg[0]))
                {
                    continue;
                }

                args.Add(arg[0], arg[1]);
            }

            return args;
        }
    }
}
