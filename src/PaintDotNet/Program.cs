using PaintDotNet.Resources;
using PaintDotNet.Threading;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// The program's start: sets up what the services read (resources, settings, the services that
/// plugins are given), then runs the main window with Windows Forms until it closes.
/// </summary>
internal sealed partial class Program
{
    /// <summary>
    /// The running program, or null before Main has created it.
    /// </summary>
    public static Program? Instance { get; private set; }

    private readonly string[] args;

    private Program(string[] args)
    {
        this.args = args;
    }

    /// <summary>
    /// The command line the program was started with.
    /// </summary>
    public IReadOnlyList<string> Args => this.args;

    /// <summary>
    /// The main window, or null before it is created and after it is closed.
    /// </summary>
    public MainForm? MainForm { get; private set; }

    [STAThread]
    public static int Main(string[] args)
    {
        Program program = Start(args);
        return program.Run();
    }

    /// <summary>
    /// The steps before the first window: makes the program the running instance and sets up the
    /// resources and the settings. Nothing here needs a window.
    /// </summary>
    internal static Program Start(string[] args)
    {
        ArgumentNullException.ThrowIfNull(args);

        Program program = new(args);
        Instance = program;

        // Strings are looked up in the user's interface language, unless the settings name
        // another.
        PdnResources.Culture = CultureInfo.CurrentUICulture;
        InitializeSettings();

        if (Thread.CurrentThread.Name is null)
        {
            Thread.CurrentThread.Name = "Main";
        }

        return program;
    }

    /// <summary>
    /// The files named on the command line, as full paths: the arguments that are not switches
    /// (a switch starts with '/' or '-').
    /// </summary>
    internal IReadOnlyList<string> GetFilesToOpen()
    {
        List<string> files = [];

        foreach (string arg in this.args)
        {
            if (string.IsNullOrWhiteSpace(arg) || arg[0] == '/' || arg[0] == '-')
            {
                continue;
            }

            files.Add(Path.GetFullPath(arg));
        }

        return files;
    }

    /// <summary>
    /// Puts the program's synchronization context over the calling thread's current one (the
    /// window system's on the UI thread), which becomes its pump; the thread is the UI thread
    /// from then on.
    /// </summary>
    internal static PdnSynchronizationContext InstallSynchronizationContext()
    {
        return PdnSynchronizationContext.Install();
    }

    /// <summary>
    /// Reads the settings (Program.Settings.cs).
    /// </summary>
    static partial void InitializeSettings();

    /// <summary>
    /// Runs the main window until it closes; the return value is the process's exit code.
    /// </summary>
    private int Run()
    {
        Application.SetHighDpiMode(HighDpiMode.PerMonitorV2);
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
        Application.ThreadException += OnApplicationThreadException;

        // The window system's context runs posted work on this thread; the program's own goes
        // over it before the first window, so that work posted to the UI thread runs by priority
        // and waits while a non-alertable wait region is open.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        InstallSynchronizationContext();

        using (MainForm mainForm = new(GetFilesToOpen()))
        {
            this.MainForm = mainForm;

            try
            {
                Application.Run(mainForm);
            }
            finally
            {
                this.MainForm = null;
            }
        }

        return 0;
    }

    private void OnApplicationThreadException(object? sender, ThreadExceptionEventArgs e)
    {
        // An error in a menu command or a paint does not end the program: it is shown, and the
        // window goes on.
        MessageBox.Show(
            this.MainForm,
            e.Exception.ToString(),
            PdnInfo.BareProductName,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
    }
}
