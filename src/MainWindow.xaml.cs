/*
 * Main window of a tool that rewrites the source path of software distribution packages on a
 * Configuration Manager site and can copy their content to the new location. The user enters a
 * Find and a Replace path, loads the packages whose source contains Find, ticks some of them in a
 * dialog, and starts the migration. Button handlers check the input on the UI thread, copy it into
 * public fields and start a background thread. The worker queries the site and reports every step
 * through the captured UI SynchronizationContext into a progress list shown in a list box and
 * written to a log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Microsoft.ConfigurationManagement.ManagementProvider;
using System.Reflection;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;

namespace PackageSourceChanger
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// UI-thread context captured in Window_Loaded; every background thread marshals progress
        /// and dialogs back through it with Send, which blocks the worker until the UI thread has
        /// run the callback, so it must be set before any worker starts.
        /// </summary>
        SynchronizationContext _ctx;
        /// <summary>
        /// Loaded in Window_Loaded and holding the shared site connection, server name, defaults
        /// and log writer used by all workers.
        /// </summary>
        Config config;
       
        /// <summary>
        /// Backing collection for ProgressList; it is only mutated on the UI thread, either
        /// directly or through _ctx.Send.
        /// </summary>
        private ObservableCollection<String> _progresslist;
        // Define the event.
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Find, Replace, CopyFiles and OverwriteFiles are copied from the controls on the UI
        /// thread just before a worker starts, so the worker reads a snapshot and never touches the
        /// controls.
        /// </summary>
        public string Find;
        public string Replace;
        public bool CopyFiles;
        public bool OverwriteFiles;

        /// <summary>
        /// Rebuilt by SelectPackages on every search and passed to the selection dialog, which sets
        /// IsSelected on its items.
        /// </summary>
        public ObservableCollection<Package> Packages;
        /// <summary>
        /// Packages left ticked after the dialog; null until the first search, an empty list after
        /// a cancelled dialog.
        /// </summary>
        public List<Package> SelectedPackages;

        /// <summary>
        /// Status text for binding; it reads config, so it only works once Window_Loaded has loaded
        /// it, and Window_Loaded and Connect raise its change notification.
        /// </summary>
        public string Connected
        {
            get
            {
                if (config.connection == null)
                {
                    return "Not Connected";
                }
                return "Connected to server";
            }

        }
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The configuration has to load first, because everything below reads it.
            config = Config.GetConfig();
            OnPropertyChanged("Connected");

            this.Title = string.Format("Cylebex Package Source Changer {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);

            // Setting Text on the Find box raises textBoxFind_TextChanged, but SelectedPackages is
            // still null at this point, so no reset prompt appears.
            ProgressList = new ObservableCollection<string>();
            ListBoxContent.ItemsSource = ProgressList;
            textBoxFind.Text = config.DefaultFindString;
            textBoxReplace.Text = config.DefaultReplaceString;

            _ctx = System.Threading.SynchronizationContext.Current;


            // Until the license has been accepted once and saved, the window blocks on the
            // agreement dialog; a null or false dialog result ends the process with exit code 1.
            if (!config.LicenseAccepted)

            {
                LicenseAgreementWindow win = new LicenseAgreementWindow();
                win.Owner = this;
                win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                win.ShowDialog();
                if (win.DialogResult != null && win.DialogResult.Value)
                {
                    config.LicenseAccepted = true;
                    config.WriteConfig();
                }
                else
                {
                    System.Environment.Exit(1);
                }
            }

            if (Config.GetConfig().checkUpdate)
            {

                // The update check runs on a background thread so a slow network call cannot hold
                // up the window; IsBackground lets the process exit without waiting for it.
                Thread t2 = new Thread(CheckUpdateEx) { IsBackground = true };
                t2.Start();
            }

        }

        /// <summary>
        /// Runs on a worker thread. On success it stores the connection in config so later calls
        /// reuse it; on failure config.connection stays null, and callers check for that after
        /// calling.
        /// </summary>
        public void Connect()
        {
            _ctx.Send(this.AddProgressEntry, String.Format("Connecting to ConfigMgr Server: {0}", config.sConfigMgrServer));
            try
            {
                config.connection = ConfigMgr.ConfigMgr.Connect(config.sConfigMgrServer);
                OnPropertyChanged("Connected");
                _ctx.Send(this.AddProgressEntry, String.Format("Connected Successfully"));
            }
            catch (Exception exx) 
            {
                _ctx.Send(this.AddProgressEntry, String.Format("Error connecting to SCCM: {0}", exx.Message));
            }
        }

        /// <summary>
        /// Compares the version of the running assembly file with the published one and only
        /// switches to the UI thread when an update is reported.
        /// </summary>
        public void CheckUpdateEx()
        {
            System.Threading.SendOrPostCallback cb = new SendOrPostCallback(ShowUpdate);
            
            
            String assemblyPath = Assembly.GetAssembly(this.GetType()).Location;
            AssemblyName asmInfo = AssemblyName.GetAssemblyName(assemblyPath);

            CylebexLibrary.UpdateChecker uc = new CylebexLibrary.UpdateChecker();
            CylebexLibrary.Update update;
            if (uc.GetUpdateAvailable(asmInfo.Version.ToString(), "http://update.cylebex.example:8080/cylebexpackagesourcechanger.xml", out update))
            {
                _ctx.Send(cb, update);
            }
        }

        public void ShowUpdate(object _update)
        {
            // The window is built either way but only shown when the argument really is an update
            // object.
            CylebexLibrary.Update update = _update as CylebexLibrary.Update;
            NewUpdateWindow win = new NewUpdateWindow();
            win.Owner = this;
            win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            CylebexLibrary.NewUpdateOverview nuoview = new CylebexLibrary.NewUpdateOverview();
            if (update != null)
            {
                nuoview.Version = update.Version;
                nuoview.Url = update.Url;
                nuoview.Date = update.Date;
                nuoview.Description = update.Description;

                win.MainGrid.Children.Add(nuoview);
                win.ShowDialog();
            }
        }

        /// <summary>
        /// Interactive variant that walks every package matching Find and asks Yes, No or Cancel
        /// for each one. In the query, backslashes are doubled and single quotes escaped for the
        /// WQL string literal, and the percent signs on both sides match Find anywhere in the path.
        /// For example, \\srv\pkgs becomes \\\\srv\\pkgs inside the query.
        /// </summary>
        public void FixPackages()
        {
            string fquery = string.Format("SELECT * FROM SMS_Package where pkgsourcepath LIKE '%{0}%'", Find.Replace(@"\", @"\\").Replace("'", @"\'"));
            if (config.connection == null)
            {
                _ctx.Send(this.AddProgressEntry, String.Format("Connecting to ConfigMgr Server: {0}", config.sConfigMgrServer));
                _ctx.Send(this.AddProgressEntry, String.Format("Connected Successfully"));
            }
            try
            {
                IResultObject ioFind = config.connection.QueryProcessor.ExecuteQuery(fquery);
                int iCountFind = ConfigMgr.ConfigMgr.CountIResultObject(ioFind);
                _ctx.Send(this.AddProgressEntry, String.Format("Total number of packages with {0} in source: {1}", Find, iCountFind));

                // The query runs a second time so that the loop below gets its own result set,
                // separate from the one passed to the count.
                ioFind = config.connection.QueryProcessor.ExecuteQuery(fquery);
            

                foreach (IResultObject iPackage in ioFind)
                {
                    // A break inside the switch only leaves the switch, so Cancel sets this flag
                    // and the loop checks it afterwards.
                    bool exitLoop = false;
                    MessageBoxResult r = MessageBox.Show(String.Format("Package ID: {0} Name: {1}\nProcess Package?", iPackage["PackageID"].StringValue, iPackage["Name"].StringValue), "Next Package", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                    switch (r)
                    {
                        case MessageBoxResult.Yes:
                            _ctx.Send(this.AddProgressEntry, String.Format("Processing next package"));
                            string oldpath = iPackage["pkgsourcepath"].StringValue;
                            _ctx.Send(this.AddProgressEntry, String.Format("Fixing package: {0}", iPackage["Name"].StringValue));
                            _ctx.Send(this.AddProgressEntry, String.Format("Old Source: {0}", oldpath));
                            // The whole path is lowercased before the replacement, so matching
                            // ignores case and the stored result is all lowercase. For example,
                            // \\Srv1\Pkgs\App with Find \\srv1\pkgs and Replace \\srv2\pkgs gives
                            // \\srv2\pkgs\app.
                            string newpath = oldpath.ToLower().Replace(Find.ToLower(), Replace.ToLower());
                            _ctx.Send(this.AddProgressEntry, String.Format("New Source: {0}", newpath));

                            if (CopyFiles)
                            {
                                _ctx.Send(this.AddProgressEntry, String.Format("Copying package content.."));
                                if (!CopyDirectory(oldpath, newpath, OverwriteFiles))
                                {
                                    _ctx.Send(this.AddProgressEntry, String.Format("Package ID: {0} Name: {1} not migrated: copying the content failed", iPackage["PackageID"].StringValue, iPackage["Name"].StringValue));
                                    // This break leaves the switch, not the loop, so Put is
                                    // skipped for this package and the next package is still
                                    // offered.
                                    break;
                                }
                            }

                            iPackage["pkgsourcepath"].StringValue = newpath;
                            iPackage.Put();
                            _ctx.Send(this.AddProgressEntry, String.Format("Package ID: {0} Name: {1} migrated successfully!", iPackage["PackageID"].StringValue, iPackage["Name"].StringValue));
                            break;
                        case MessageBoxResult.No:
                            break;
                        case MessageBoxResult.Cancel:
                            exitLoop = true;
                            break;
                    }
                    if (exitLoop )
                    {
                        break;
                    }
                }
            }
            catch (Exception exx)
            {
                _ctx.Send(this.AddProgressEntry, String.Format("Error migrating packages: {0}", exx.Message));
            }
        }


        /// <summary>
        /// Batch variant used by the Start button. It reconnects if needed, then re-reads each
        /// selected package by its ID, so the current source path on the site is used rather than
        /// the one shown at selection time. The try sits inside the loop, so one failing package is
        /// logged and the rest still run.
        /// </summary>
        public void FixPackagesNew()
        {
            List<Package> selectedPackages = SelectedPackages;

            if (config.connection == null)
            {
                Connect();
            }

            if (config.connection != null)
            { 
                int pkgCount = selectedPackages.Count;
                _ctx.Send(this.AddProgressEntry, String.Format("Total number of selected packages: {0}", pkgCount));


                foreach (Package package in selectedPackages)
                {
                    try
                    {
                        string fquery = String.Format("SELECT * FROM SMS_Package where packageid = '{0}'", package.PackageId);
                        IResultObject ioPackage = config.connection.QueryProcessor.ExecuteQuery(fquery);

                        foreach (IResultObject iPackage in ioPackage)
                        {
                            _ctx.Send(this.AddProgressEntry, String.Format("Processing next package"));
                            string oldpath = iPackage["pkgsourcepath"].StringValue;
                            _ctx.Send(this.AddProgressEntry, String.Format("Fixing package: {0}", iPackage["Name"].StringValue));
                            _ctx.Send(this.AddProgressEntry, String.Format("Old Source: {0}", oldpath));
                            string newpath = oldpath.ToLower().Replace(Find.ToLower(), Replace.ToLower());
                            _ctx.Send(this.AddProgressEntry, String.Format("New Source: {0}", newpath));

                            if (CopyFiles)
                            {
                                _ctx.Send(this.AddProgressEntry, String.Format("Copying package content.."));
                                if (!CopyDirectory(oldpath, newpath, OverwriteFiles))
                                {
                                    _ctx.Send(this.AddProgressEntry, String.Format("Package ID: {0} Name: {1} not migrated: copying the content failed", iPackage["PackageID"].StringValue, iPackage["Name"].StringValue));
                                    // Skips Put, so the package keeps its old source when its
                                    // content could not be copied.
                                    continue;
                                }
                            }

                            // Put writes the changed property back to the site for this package.
                            iPackage["pkgsourcepath"].StringValue = newpath;
                            iPackage.Put();
                            _ctx.Send(this.AddProgressEntry, String.Format("Package ID: {0} Name: {1} migrated successfully!", iPackage["PackageID"].StringValue, iPackage["Name"].StringValue));


                        }
                    }
                    catch (Exception exx)
                    {
                        _ctx.Send(this.AddProgressEntry, String.Format("Error migrating package {0}: {1}", package.PackageId, exx.Message));
                    }
                }
            }

        }
        /// <summary>
        /// Copies a folder tree recursively and returns false if any file or subfolder failed. A
        /// source that does not exist counts as success with nothing copied. A failing file copy
        /// ends this level through the catch, while a failing subfolder only clears ret so its
        /// siblings are still copied.
        /// </summary>
        private Boolean CopyDirectory(String SourcePath, String DestinationPath, bool overwriteexisting)
        {
            bool ret = false;
            try
            {
                _ctx.Send(this.AddProgressEntry, String.Format("Copying Folder: {0} to Folder: {1}", SourcePath, DestinationPath));
                // Both paths get a trailing backslash so that file and folder names can be
                // appended by plain concatenation, e.g. D:\src + a.txt becomes D:\src\a.txt.
                SourcePath = SourcePath.EndsWith(@"\") ? SourcePath : SourcePath + @"\";
                DestinationPath = DestinationPath.EndsWith(@"\") ? DestinationPath : DestinationPath + @"\";
                ret = true;

                if (Directory.Exists(SourcePath))
                {
                    if (Directory.Exists(DestinationPath) == false)
                        Directory.CreateDirectory(DestinationPath);

                    foreach (string fls in Directory.GetFiles(SourcePath))
                    {
                        FileInfo flinfo = new FileInfo(fls);
                        flinfo.CopyTo(DestinationPath + flinfo.Name, overwriteexisting);
                    }
                    foreach (string drs in Directory.GetDirectories(SourcePath))
                    {
                        DirectoryInfo drinfo = new DirectoryInfo(drs);
                        if (CopyDirectory(drs, DestinationPath + drinfo.Name, overwriteexisting) == false)
                            ret = false;
                    }
                }
            }
            catch (Exception exx)
            {
                _ctx.Send(this.AddProgressEntry, String.Format("Error copying folder {0}: {1}", SourcePath, exx.Message));
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Validates everything on the UI thread before anything runs in the background. Both boxes
        /// must be filled, and a trailing backslash is rejected except on a drive root:
        /// \\srv\share\ is refused and D:\ is accepted. Both folders must pass VerifyDirectory, and
        /// at least one package must be selected.
        /// </summary>
        private void buttonStart_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxFind.Text == "")
            {
                MessageBox.Show("Please fill Find textbox before starting replace");
                return;
            }
            if (textBoxReplace.Text == "")
            {
                MessageBox.Show("Please fill Replace textbox before starting replace");
                return;
            }
            if (textBoxFind.Text.EndsWith(@"\") && !textBoxFind.Text.EndsWith(@":\"))
            {
                MessageBox.Show(@"Remove \ in the end of Find Path");
                return;
            }
            if (textBoxReplace.Text.EndsWith(@"\") && !textBoxReplace.Text.EndsWith(@":\"))
            {
                MessageBox.Show(@"Remove \ in the end of Replace Path");
                return;
            }

            if (!VerifyDirectory(textBoxFind.Text, "Find"))
            {
                MessageBox.Show("No Access to Find Source Location");
                return;
            }

            if (!VerifyDirectory(textBoxReplace.Text, "Replace"))
            {
                MessageBox.Show("No Access to Replace Source Location");
                return;
            } 

            if (SelectedPackages == null)
            {
                MessageBox.Show("Please select packages first!");
                return;
            }
            if (SelectedPackages.Count == 0)
            {
                MessageBox.Show("Please select packages first!");
                return;
            }

            Find = textBoxFind.Text;
            Replace = textBoxReplace.Text;
            // IsChecked is a nullable bool; the cast assumes the check boxes are not three-state.
            CopyFiles = (bool)checkBoxCopyContent.IsChecked;
            OverwriteFiles = (bool)checkBoxOverwrite.IsChecked;

            Thread t1 = new Thread(FixPackagesNew) { IsBackground = true };
            t1.Start();
        }

        /// <summary>
        /// Success only means that reading the creation time did not throw; any exception is logged
        /// and counted as no access.
        /// </summary>
        private bool VerifyDirectory(string path, string title)
        {
            AddProgressEntry(string.Format("Verifying {0} folder...", title));
            try
            {
                Directory.GetCreationTime(path);
                return true;
            }
            catch (Exception e)
            {
                AddProgressEntry(string.Format("Verify {1} folder failed: {0}", e.Message, title));
                return false;
            }
        }

        /// <summary>
        /// Uses the same Find checks as Start, then lists the matches on a worker thread without
        /// changing anything.
        /// </summary>
        private void buttonShowFindCount_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxFind.Text == "")
            {
                MessageBox.Show("Please fill Find textbox before count");
                return;
            }
            if (textBoxFind.Text.EndsWith(@"\") && !textBoxFind.Text.EndsWith(@":\"))
            {
                MessageBox.Show(@"Remove \ in the end of Find Path");
                return;
            }
            Find = textBoxFind.Text;
            Replace = textBoxReplace.Text;

            Thread t1 = new Thread(CountPackages) { IsBackground = true };
            t1.Start();
        }

        /// <summary>
        /// Counts by enumerating the result and logs each package ID and name along the way; it
        /// reports nothing further when Connect failed, beyond Connect's own message.
        /// </summary>
        public void CountPackages()
        {
            string fquery = string.Format("SELECT * FROM SMS_Package where pkgsourcepath LIKE '%{0}%'", Find.Replace(@"\", @"\\").Replace("'", @"\'"));
            if (config.connection == null)
            {
                Connect();
            }
            
            if (config.connection != null )
            {
                try
                {
                    _ctx.Send(this.AddProgressEntry, String.Format("Packages:"));
                    IResultObject ioFind = config.connection.QueryProcessor.ExecuteQuery(fquery);
                    int iSource = 0;
                    foreach (IResultObject iPackage in ioFind)
                    {
                        iSource++;
                        _ctx.Send(this.AddProgressEntry, String.Format("Package ID: {0} Name: {1}", iPackage["PackageID"].StringValue, iPackage["Name"].StringValue));
                    }
                    _ctx.Send(this.AddProgressEntry, String.Format("Total number of packages with {0} in source: {1}", Find, iSource));
                }
                catch (Exception exx)
                {
                    _ctx.Send(this.AddProgressEntry, String.Format("Error querying packages: {0}", exx.Message));
                }
            }
        }

        /// <summary>
        /// Raising the change event on set lets a binding pick up a newly assigned collection.
        /// </summary>
        public ObservableCollection<string> ProgressList     // Property.
        {
            set
            {
                _progresslist = value;
                OnPropertyChanged("ProgressList");
            }
            get
            {
                return _progresslist;
            }
        }

        /// <summary>
        /// Callable directly on the UI thread or as a SendOrPostCallback through _ctx. It creates
        /// the collection if none exists yet, then echoes the entry to the console and to the log
        /// writer held by config.
        /// </summary>
        public void AddProgressEntry(object _entry)
        {
            String entry = _entry as String;
            if (_progresslist == null)
            {
                _progresslist = new ObservableCollection<string>();
            }
            _progresslist.Add(entry);
            Console.WriteLine(entry);
            config.log.WriteLine(entry);
            OnPropertyChanged("ProgressList");
        }

        /// <summary>
        /// The change notification is raised even when there is nothing to clear.
        /// </summary>
        public void ClearProgress()
        {
            if (_progresslist != null)
            {
                _progresslist.Clear();
            }
            OnPropertyChanged("ProgressList");
        }

        private void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void buttonOpenLocation_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxReplace.Text == "")
            {
                MessageBox.Show("Please fill Replace textbox");
                return;
            }
            Replace = textBoxReplace.Text;
            // Quotes around the path are stripped and then added back once, so a path with spaces
            // such as C:\My Pkgs reaches explorer as a single argument.
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = string.Format("\"{0}\"", Replace.Trim('"'))
            };
            Process.Start(psi);
        }

        private void buttonOpenLocationFind_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxFind.Text == "")
            {
                MessageBox.Show("Please fill Find textbox");
                return;
            }
            Find = textBoxFind.Text;
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "explorer.exe",
                Arguments = string.Format("\"{0}\"", Find.Trim('"'))
            };
            Process.Start(psi);
        }

        private void ButtonConfigurationClick(object sender, RoutedEventArgs e)
        {
            // Opened modally and centred on the screen, with no owner window set.
            Configuration win = new Configuration();
            win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            win.ShowDialog();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens a web address with the shell's default handler.
            Process.Start("http://www.cylebex.example");
        }

        /// <summary>
        /// Uses the same Find checks as the count button, then loads the matching packages on a
        /// worker thread for the selection dialog.
        /// </summary>
        private void buttonSelectPackages_Click(object sender, RoutedEventArgs e)
        {
            if (textBoxFind.Text == "")
            {
                MessageBox.Show("Please fill Find textbox before count");
                return;
            }
            if (textBoxFind.Text.EndsWith(@"\") && !textBoxFind.Text.EndsWith(@":\"))
            {
                MessageBox.Show(@"Remove \ in the end of Find Path");
                return;
            }
            Find = textBoxFind.Text;
            Replace = textBoxReplace.Text;

            Thread t1 = new Thread(SelectPackages) { IsBackground = true };
            t1.Start();
        }

        /// <summary>
        /// Worker step of the selection flow. It builds a new Packages collection with every match
        /// ticked by default, then hands it to ShowSelectPackages on the UI thread.
        /// </summary>
        public void SelectPackages()
        {
            Packages = new ObservableCollection<Package>();
            string fquery = string.Format("SELECT * FROM SMS_Package where pkgsourcepath LIKE '%{0}%'", Find.Replace(@"\", @"\\").Replace("'", @"\'"));
            if (config.connection == null)
            {
                Connect();
            }

            if (config.connection != null)
            {
                try
                {
                    IResultObject ioFind = config.connection.QueryProcessor.ExecuteQuery(fquery);
                    Package package;
                    foreach (IResultObject iPackage in ioFind)
                    {
                        package = new Package();
                        package.PackageId = iPackage["PackageID"].StringValue;
                        package.Name = iPackage["Name"].StringValue;
                        package.Source = iPackage["pkgsourcepath"].StringValue;
                        package.IsSelected = true;
                        Packages.Add(package);
                    }

                    // Send blocks this worker until the dialog has closed on the UI thread.
                    _ctx.Send(this.ShowSelectPackages, Packages);
                }
                catch (Exception exx)
                {
                    _ctx.Send(this.AddProgressEntry, String.Format("Error querying packages: {0}", exx.Message));
                }

            }
        }
        
        /// <summary>
        /// Opens the selection dialog on the shared Packages collection, so ticks changed there are
        /// read straight back. OK keeps the ticked packages, while Cancel or closing the dialog
        /// replaces the selection with an empty list, and Start then refuses to run.
        /// </summary>
        public void ShowSelectPackages(object _entry)
        {
            ObservableCollection<Package> packages = _entry as ObservableCollection<Package>;

            if (packages != null && packages.Count > 0)
            {
                SelectPackagesWindow win = new SelectPackagesWindow(this.Packages);
                win.Owner = this;
                win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                win.ShowDialog();
                if (win.DialogResult != null && win.DialogResult.Value)
                {
                    SelectedPackages = this.Packages.Where(p => p.IsSelected).ToList();

                    LabelSelectedPackages.Content = string.Format("Selected packages: {0}", SelectedPackages.Count);
                    AddProgressEntry(string.Format("Selected packages: {0}", SelectedPackages.Count));
                }
                else
                {
                    SelectedPackages = new List<Package>();
                    LabelSelectedPackages.Content = string.Format("Selected packages: 0");
                    AddProgressEntry(string.Format("Selected packages: 0"));
                }
            }
            else
            {
                AddProgressEntry(string.Format("No Packages found"));
            }
        }

        /// <summary>
        /// A change to Find after packages have been selected asks whether to drop the selection.
        /// Answering No keeps the old selection while the box holds the new text; Start later
        /// copies that text into Find.
        /// </summary>
        private void textBoxFind_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SelectedPackages != null && SelectedPackages.Count > 0)
            {
                if (MessageBox.Show("All Selected packages will be reset!", "Change Find text", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    SelectedPackages.Clear();

                    LabelSelectedPackages.Content = string.Format("Selected packages: 0");
                    AddProgressEntry(string.Format("Selected packages: 0"));
                }
            }
        }
    }
}
