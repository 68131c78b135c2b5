/*
 * Drives the main window of an MP3 merging tool. The user loads MP3 files into named groups, then
 * reorders, checks, moves or removes them, and each group with two or more files is joined by an
 * external ffmpeg process into one MP3 in the destination folder. Groups live in ListOfGroups and
 * files in ListOFMedia, and each file names its group by string in Parameters.ParentGroup. The
 * group on screen is the first one with OldSelected set. Handlers that change the view set
 * NewSelected on that group and then call CollectionGroup_MouseLeftButtonDown to redraw it.
 * Merging runs on a BackgroundWorker, while two DispatcherTimers hide the group combo box and keep
 * the move button in step with the checkboxes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;

using System.ComponentModel;
using System.Threading;

using VALVITIA.BasicFileOperations;
using FreeMP3Merger.Controls;

using System.Diagnostics;

using System.Windows.Threading;

using FreeMP3Merger.Properties;

namespace FreeMP3Merger
{
    /// <summary>
    /// Interaction logic for FreeMP3Merger.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// IsMediaFile compares extensions in upper case against this list, so only MP3 files pass.
        /// </summary>
        private static string[] mediaExtensions =  {
            ".MP3"
        };
        
        /// <summary>
        /// Rebuilt for each group inside backgroundWorker_DoWork; it holds that group's paths in
        /// ListOFMedia order, which becomes the concat order.
        /// </summary>
        private List<string> FilesToMerge;
        /// <summary>
        /// Relative path, so it is resolved against the process's current working directory.
        /// </summary>
        private string DefaultFFMPEGpath = "support/ffmpeg.exe";
        /// <summary>
        /// Read from application settings when the window is built; the constructor replaces an
        /// empty value with the desktop.
        /// </summary>
        private string DestinationFolder = Settings.Default.DestinationFolder;
        /// <summary>
        /// Name of the default group made in the constructor and the base of each output file name.
        /// DoWork overwrites it with the name of every group that has files, so
        /// MakeFilesAsMediaControl's fallback group can change after a merge.
        /// </summary>
        private string DefaultGroupContent = "Collection";
        /// <summary>
        /// Set by Joiner, then waited on and disposed by DoWork.
        /// </summary>
        private Process proc = null;
        private Thread ProcessThread = new Thread(() => MainWindow.threadStarter());
        private BackgroundWorker backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// One-shot five-second timer that hides the group combo box; MoveFilesToGroup restarts it
        /// each time the combo is shown.
        /// </summary>
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Ticks every 100 ms so the move-to-group button follows checkbox changes.
        /// </summary>
        private DispatcherTimer ShowHideButtonTimer = new DispatcherTimer();

        /// <summary>
        /// The order of this list is the order in which groups are shown and merged.
        /// </summary>
        private List<GroupControl> ListOfGroups = new List<GroupControl>();

        /// <summary>
        /// Holds every loaded file of every group; its order sets both the display order within a
        /// group and the concat order.
        /// </summary>
        private List<mediaControl> ListOFMedia = new List<mediaControl>();
        /// <summary>
        /// Starts false, so the first click on SelectAllFiles unchecks the shown files and the
        /// second click checks them.
        /// </summary>
        bool SelectAll = false;

        private static void threadStarter()
        {

        }

        /// <summary>
        /// Tells ComboListOfGroups_SelectionChanged what the chosen group is for; that handler acts
        /// only on Move.
        /// </summary>
        enum GroupConfig {
            Move,
            Delete
        }
        private GroupConfig configuration;



        /// <summary>
        /// Hides the completion marks, the group combo and the move controls until they are needed,
        /// then wires the worker and creates and shows the default group.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();
            DestinationFolderSelection.ToolTip = DestinationFolder;
            InitializeTimer();
            ProcessComplete.Visibility = Visibility.Hidden;
            ProcessCompletelbl.Visibility = Visibility.Hidden;
            ComboListOfGroups.Visibility = Visibility.Hidden;
            MoveFilesToGroup.Visibility = Visibility.Hidden;
            lbl10.Visibility = Visibility.Hidden;


            // When the setting is empty, the field falls back to the user's desktop.
            if (DestinationFolder == "")
            {
                DestinationFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                Settings.Default.Save();
            }

            // Wired once here; DoWork runs on a pool thread, and Completed is raised back on the
            // UI thread that started the worker.
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_Completed);

            GroupControl firstGroup = new GroupControl();
            firstGroup.GroupName = this.DefaultGroupContent;
            firstGroup.SetGroupName();
            firstGroup.MouseLeftButtonDown += new MouseButtonEventHandler(CollectionGroup_MouseLeftButtonDown);
            GroupPanel.Children.Add(firstGroup); //add to screen
            ListOfGroups.Add(firstGroup); // add to List of groups

            // Runs the group's own click handler and then the window's group handler directly,
            // with null arguments, so the default group becomes the shown group and its files
            // panel is filled.
            firstGroup.Base_MouseLeftButtonDown(null, null);

            CollectionGroup_MouseLeftButtonDown(null, null);
            
        }



        /// <summary>
        /// Both timers start at once. The combo timer's first tick, five seconds after launch, just
        /// stops it.
        /// </summary>
        private void InitializeTimer()
        {

            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            
            // set interval
            dispatcherTimer.Interval = new TimeSpan(0, 0, 5);
            dispatcherTimer.Start();

            ShowHideButtonTimer.Tick += new EventHandler(ShowHideButtonTimer_Tick);
            ShowHideButtonTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            ShowHideButtonTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each showing of the combo get a single hide.
            dispatcherTimer.Stop();
            if (ComboListOfGroups.Visibility == System.Windows.Visibility.Visible)
            {
                ComboListOfGroups.Visibility = Visibility.Hidden;
            }
        }

        private void ShowHideButtonTimer_Tick(object sender, EventArgs e) {
            this.ShowOrHideButton();
        }

        /// <summary>
        /// Builds an ffmpeg command using the concat protocol with stream copy, so the MP3 data is
        /// joined without re-encoding. Files a.mp3 and b.mp3 with Output "\"X\\Collection.mp3\""
        /// give: -i "concat:a.mp3|b.mp3" -c copy "X\Collection.mp3". Output must arrive already
        /// quoted. Start returns at once, and the caller waits on proc.
        /// </summary>
        private void Joiner(List<string> mediaFiles, string Output) {
            string Input = "-i \"concat:";
            for (int i = 0; i < mediaFiles.Count; i++) {
                if (i != 0) {
                    Input += "|";
                }
                // Paths go in as they are, separated by '|', inside one quoted argument.
                Input += mediaFiles[i];
            }
            Input += "\"";

            proc = new System.Diagnostics.Process();
            proc.StartInfo.CreateNoWindow = true;
            // UseShellExecute must be false for CreateNoWindow to take effect when the exe is run
            // directly.
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.FileName = this.DefaultFFMPEGpath;
            proc.StartInfo.Arguments = Input + " -c copy " + Output;
            
            proc.Start();
        }

        /// <summary>
        /// Makes one control per existing .mp3 path, fills it with ffmpeg-derived details and the
        /// current group, and appends it to ListOFMedia. It does not put controls on screen, so
        /// callers follow it with fillFilesPanel. The index restarts at zero on each call, so
        /// control names repeat across loads.
        /// </summary>
        private void MakeFilesAsMediaControl(List<string> files) {
            //index of items
            int index = 0;
            foreach (var file in files)
            {
                if (!System.IO.File.Exists(file) || !IsMediaFile(file)) continue;
                mediaControl media = new mediaControl();
                media.Name = "media" + index;
                media.HorizontalAlignment = HorizontalAlignment.Stretch;
                media.VerticalAlignment = VerticalAlignment.Top;

                // Makes one helper call per file, passing the ffmpeg path.
                Classes.mediaParams mp = Cffmpeg.GetDurataionAndSize(file, DefaultFFMPEGpath);
                mp.FileName = file;
                // GetSelectedGroup returns an empty string when no group is OldSelected, and the
                // file then goes to DefaultGroupContent.
                string ParentGroup = this.GetSelectedGroup();
                if (ParentGroup == "")
                    ParentGroup = this.DefaultGroupContent;
                mp.ParentGroup = ParentGroup;
                media.Parameters = mp;

                media.SetMediaParameters();

                ListOFMedia.Add(media);
                index++;
            }
        }

        /// <summary>
        /// "song.Mp3" gives ".MP3", found at index 0, so the result is true. A path with no
        /// extension gives an empty string and false.
        /// </summary>
        private static bool IsMediaFile(string path)
        {
            return -1 != Array.IndexOf(mediaExtensions,
                                       System.IO.Path.GetExtension(path).ToUpperInvariant());
        }

        /// <summary>
        /// First deselects groups marked OldSelected but not NewSelected, then selects the first
        /// NewSelected group and redraws its files. Other handlers mark a group NewSelected and
        /// call this with null arguments to refresh the view. If no group is NewSelected, the panel
        /// keeps what it showed.
        /// </summary>
        private void CollectionGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DeselectAllGroup();

                foreach (GroupControl group in ListOfGroups)
                {
                    if (group.NewSelected)
                    {
                        group.SelectControl();
                        fillFilesPanel(group.GroupName);
                        break;
                    }
                }
        }

        /// <summary>
        /// Clears the panel, then re-adds in ListOFMedia order every control whose ParentGroup
        /// equals the name. The same control objects come back each time, so checkbox state
        /// survives a redraw. Clearing first matters because a WPF element that is already a panel
        /// child cannot be added again.
        /// </summary>
        private void fillFilesPanel(string parentGroup) {
            if (FilesPanel.Children.Count > 0)
                FilesPanel.Children.RemoveRange(0, FilesPanel.Children.Count);
                foreach (mediaControl file in ListOFMedia)
                {
                    if (file.Parameters.ParentGroup == parentGroup)
                    {
                        FilesPanel.Children.Add(file);
                    }
                }
        }

        /// <summary>
        /// Rebuilds the group panel from ListOfGroups; used after a group is removed.
        /// </summary>
        private void RefreshGroupPanel() {
            if 
                (GroupPanel.Children.Count > 0)
                GroupPanel.Children.RemoveRange(0, GroupPanel.Children.Count);
                foreach (GroupControl group in ListOfGroups)
                {
                    GroupPanel.Children.Add(group);
                }
        }

        private void AddMedia_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Anchors the add-media context menu to the window before opening it.
            this.LeftClickMenu.PlacementTarget = this;
            this.LeftClickMenu.IsOpen = true;
        }

        /// <summary>
        /// Gathers the chosen paths and expands any directory into the files at its top level.
        /// MakeFilesAsMediaControl then drops anything that is not an existing MP3.
        /// </summary>
        private void ContextMenu_openFile(object sender, RoutedEventArgs e)
        {
            List<string> files = new List<string>();
            System.Windows.Forms.OpenFileDialog openfile = new System.Windows.Forms.OpenFileDialog();
            openfile.Multiselect = true;
            openfile.Filter = "Audio files|*.mp3;|All files (*.*)|*.*";
            if (openfile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (string file in openfile.FileNames)
                {
                    //if a directury containes in selected obj s
                    if (Directory.Exists(file))
                    {
                        // GetFiles without a pattern returns every file, and the non-MP3 ones are
                        // filtered later.
                        files.AddRange(Directory.GetFiles(file));
                    }
                    else if (System.IO.File.Exists(file))
                    {
                        files.Add(file);
                    }
                }
                MakeFilesAsMediaControl(files);
                fillFilesPanel(GetSelectedGroup());
            }

        }

        /// <summary>
        /// Adds only the MP3 files that sit directly in the chosen folder; subfolders are not
        /// searched.
        /// </summary>
        private void ContextMenu_openFolder(object sender, RoutedEventArgs e)
        {
            List<string> files = new List<string>();
            System.Windows.Forms.FolderBrowserDialog openFolder = new System.Windows.Forms.FolderBrowserDialog();
            if (openFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                DirectoryInfo d = new DirectoryInfo(openFolder.SelectedPath);
                if (d.Exists)
                {
                    FileInfo[] Files = d.GetFiles();
                    foreach (FileInfo file in Files)
                    {
                        if (IsMediaFile(file.FullName))
                        {
                            files.Add(file.FullName);
                        }
                    }
                    MakeFilesAsMediaControl(files);
                    fillFilesPanel(GetSelectedGroup());
                }
            }
        }

        private void DestinationFolderSelection_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dest = new System.Windows.Forms.FolderBrowserDialog();
            if (dest.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Updates the field and the stored setting together and saves at once; a cancelled
                // dialog changes neither.
                Settings.Default.DestinationFolder = this.DestinationFolder = dest.SelectedPath;
                Settings.Default.Save();
            }
        }

        private void MergeFiles_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears the marks of an earlier merge before any check runs.
            ProcessComplete.Visibility = Visibility.Hidden;
            ProcessCompletelbl.Visibility = Visibility.Hidden;

            // Checks first that the ffmpeg exe exists, then that the destination folder exists,
            // and only then starts the worker.
            if (Cffmpeg.CheckExeFileExistance(this.DefaultFFMPEGpath))
            {
                // A click while a merge runs is ignored, since RunWorkerAsync throws
                // InvalidOperationException while the worker is busy.
                if (backgroundWorker.IsBusy) return;
                if (Directory.Exists(DestinationFolder))
                    backgroundWorker.RunWorkerAsync();
                else 
                    MessageBox.Show("Destination path not set\nPlease set destination before process.", "Destination", 
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }
            else
            {
                MessageBox.Show("ffmpeg not exist", "Existance", 
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Enumerates GroupPanel.Children as GroupControl, so the panel must hold only
        /// GroupControls or the cast throws. A group marked NewSelected is left alone, because it
        /// is about to be selected.
        /// </summary>
        private void DeselectAllGroup() {
            foreach (GroupControl group in GroupPanel.Children)
            {
                if (group.OldSelected && !group.NewSelected)
                {
                    group.DeselectControl();
                }
            }
        }
    
        /// <summary>
        /// Runs on the worker thread and reads ListOfGroups and ListOFMedia, which the UI thread
        /// also edits. For each group in turn, it collects that group's files, picks an output name
        /// that is not taken, and runs ffmpeg only when there are at least two files, waiting for
        /// each run before going to the next group.
        /// </summary>
        public void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (GroupControl group in ListOfGroups)
            {
                FilesToMerge = new List<string>();
                foreach (mediaControl media in ListOFMedia)
                {
                    if (group.GroupName == media.Parameters.ParentGroup)
                    {
                        // The output name base becomes the name of the group whose files are
                        // gathered.
                        this.DefaultGroupContent = media.Parameters.ParentGroup;

                        /** read All files to list**/
                        FilesToMerge.Add(media.Parameters.FileName);
                    }
                }

                // If Collection.mp3 exists, the loop tries Collection_0.mp3, then
                // Collection_1.mp3, and so on, stopping at the first free name.
                int suffixCount = 0;
                //creating output file name
                string outFileName = DefaultGroupContent;
                while (File.Exists(DestinationFolder + "\\" + outFileName + ".mp3"))
                {
                    outFileName = DefaultGroupContent + "_" + suffixCount;
                    suffixCount++;
                }

                // Groups with zero or one file write nothing.
                if (FilesToMerge.Count > 1)
                {
                    // Goes through the dispatcher because this code runs off the UI thread.
                    dispatcherProcessGif(System.Windows.Visibility.Visible);
                    /** Create ffmpeg joiner runner**/
                    this.Joiner(FilesToMerge, "\"" + DestinationFolder + "\\" + outFileName + ".mp3\"");

                    /** waiting for end of process **/
                    while (!proc.HasExited)
                    {
                    }
                    // A converter error is kept in Result, so Completed does not show success.
                    if (proc.ExitCode != 0) e.Result = proc.ExitCode;
                    // A failed group does not stop the loop, so later groups are still merged, and
                    // Result keeps the last nonzero exit code.
                    proc.Dispose();
                }
            }
        }



        /// <summary>
        /// if files merge is complete : 
        /// </summary>
        public void backgroundWorker_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            /** show process complete icon, only when no merge failed **/
            if (e.Error == null && e.Result == null)
                dispatcherProcessCompletion(System.Windows.Visibility.Visible);
            // The progress image is hidden whatever the outcome, including when DoWork threw.
            dispatcherProcessGif(System.Windows.Visibility.Hidden);
        }

        /// <summary>
        /// Each control changes only when CheckAccess reports that the caller is on its dispatcher
        /// thread, which holds for the call from backgroundWorker_Completed.
        /// </summary>
        private void dispatcherProcessCompletion(Visibility Visibility) {
            if(ProcessComplete.Dispatcher.CheckAccess()) this.ProcessComplete.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)(() => ProcessComplete.Visibility = Visibility));

            if (ProcessCompletelbl.Dispatcher.CheckAccess()) this.ProcessCompletelbl.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)(() => ProcessCompletelbl.Visibility = Visibility));
        }


        /// <summary>
        /// Both branches use Dispatcher.Invoke, which marshals from the worker thread in DoWork and
        /// runs the delegate directly on the UI thread in Completed.
        /// </summary>
        private void dispatcherProcessGif(Visibility Visibility) {
            if(!ProcessGif.Dispatcher.CheckAccess())
            this.ProcessGif.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)(() => ProcessGif.Visibility = Visibility));
            else
            this.ProcessGif.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)(() => ProcessGif.Visibility = Visibility));
            
        }

        /// <summary>
        /// Ignores the placeholder text and rejects an empty name or one that matches an existing
        /// group exactly. The stored name passes through validateFileName because DoWork uses it in
        /// an output file path.
        /// </summary>
        private void btnAddGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (tbAddGroupName.Text == "Add Group") return;
            if (tbAddGroupName.Text == "")
            {
                System.Windows.MessageBox.Show("Group name empty", "Group", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else {
                foreach (GroupControl group in ListOfGroups)
                {
                    if (group.GroupName == this.tbAddGroupName.Text)
                    {
                        System.Windows.MessageBox.Show("Group name already exist", "Group", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                }

                GroupControl g = new GroupControl();
                // With only the default group present, the new control is named Group2.
                g.Name = "Group" + (this.ListOfGroups.Count + 1).ToString();
                g.GroupName = BasicFileOperations.validateFileName(tbAddGroupName.Text);
                g.SetGroupName();
                g.MouseLeftButtonDown += new MouseButtonEventHandler(CollectionGroup_MouseLeftButtonDown);
                this.ListOfGroups.Add(g);

                // Only the first group added after the default one gets the 20-unit top padding.
                if (ListOfGroups.Count == 2)
                    g.Padding = new Thickness(0, 20, 0, 0);
                this.GroupPanel.Children.Add(g);
                tbAddGroupName.Text = "";
                // The box is now empty, so this puts the placeholder back.
                tbAddGroupName_MouseLeave(null, null);
            }
        }

        /// <summary>
        /// Lists every group, including the current one, in the combo box, shows it for the
        /// five-second timer and marks the choice as a move.
        /// </summary>
        private void MoveFilesToGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ListOfGroups.Count > 0)
            {
                ComboListOfGroups.Items.Clear();
                foreach (GroupControl group in ListOfGroups)
                {
                    ComboListOfGroups.Items.Add(group.GroupName);
                }
                ComboListOfGroups.Visibility = System.Windows.Visibility.Visible;
                dispatcherTimer.Start();
                configuration = GroupConfig.Move;
            }
        }

        private void ComboListOfGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboListOfGroups.Visibility = System.Windows.Visibility.Hidden;
            // SelectedItem is null when Items.Clear in MoveFilesToGroup drops the previous
            // selection, and that change must not move anything.
            if (ComboListOfGroups.SelectedItem == null) return;
            string selected = ComboListOfGroups.SelectedItem.ToString();
            if (configuration == GroupConfig.Move)
            {

                // Marks the current group NewSelected so the redraw at the end keeps it shown, and
                // the moved files drop out of the panel.
                string parentGroup = "";
                foreach (GroupControl group in ListOfGroups)
                {
                    if (group.OldSelected)
                    {
                        parentGroup = group.GroupName;
                        group.NewSelected = true;
                        break;
                    }
                }
                MoveToGroup(this.ListOFMedia, parentGroup, selected);
            }
            CollectionGroup_MouseLeftButtonDown(null, null);
        }

        /// <summary>
        /// For each checked file of ParentGroup, this clears IsSelected, runs the control's click
        /// handler with null arguments and changes the file's group. The parameter hides the field
        /// of the same name, and the caller passes that field.
        /// </summary>
        private void MoveToGroup(List<mediaControl> ListOFMedia, string ParentGroup, string NewParentGroup) {
            foreach (mediaControl media in ListOFMedia)
            {
                if (media.Parameters.IsSelected && media.Parameters.ParentGroup == ParentGroup)
                {
                    media.Parameters.IsSelected = false;
                    media.Base_MouseLeftButtonDown(null, null);
                    media.Parameters.ParentGroup = NewParentGroup;
                }
            }
        }

        private void RemoveFiles_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Sized to every file so it can hold all matches. Matches are collected first and
            // removed afterwards, because removing from a List inside its foreach throws
            // InvalidOperationException. Unused slots stay null and are skipped.
            mediaControl[] RemoveList = new mediaControl[this.ListOFMedia.Count];
            string ParentGroup = "";
            foreach (GroupControl group in ListOfGroups)
            {
                if (group.OldSelected)
                {
                    ParentGroup = group.GroupName;
                    group.NewSelected = true;
                    break;
                }
            }
                int RemoveListCounter = 0;
                //add to remove list
                foreach (mediaControl media in ListOFMedia)
                {
                    if (media.Parameters.IsSelected && media.Parameters.ParentGroup == ParentGroup)
                    {
                        RemoveList[RemoveListCounter] = media;
                        RemoveListCounter++;
                    }
                }
                //remove from 
                for (int i = 0; i < RemoveList.Length; i++)
                {
                    if (RemoveList[i] != null)
                    {
                        this.ListOFMedia.Remove(RemoveList[i]);
                    }
                }
            

            // Called even when nothing was removed, so the NewSelected flag set above is cleared.
            CollectionGroup_MouseLeftButtonDown(null, null);

        }

        private void tbAddGroupName_MouseEnter(object sender, MouseEventArgs e)
        {
            // Clears the placeholder only, so text the user typed is kept when the pointer enters
            // again.
            if (tbAddGroupName.Text == "Add Group")
            {
                tbAddGroupName.Text = "";
                tbAddGroupName.Background = Brushes.White;
                tbAddGroupName.Foreground = Brushes.Black;
                tbAddGroupName.Opacity = 100;
            }
        }

        private void tbAddGroupName_MouseLeave(object sender, MouseEventArgs e)
        {
            // Puts the placeholder back, on a black background with faded white text, only when
            // the box is empty.
            if (tbAddGroupName.Text == "")
            {
                tbAddGroupName.Text = "Add Group";
                BrushConverter bc = new BrushConverter();
                SolidColorBrush brush = bc.ConvertFromString("#FF000000") as SolidColorBrush;
                tbAddGroupName.Background = brush;
                tbAddGroupName.Foreground = Brushes.White;
                tbAddGroupName.Opacity = 0.5;
            }
        }

        /// <summary>
        /// Returns the name of the first OldSelected group, or an empty string when there is none.
        /// Unlike the inline copies of this scan, it does not set NewSelected.
        /// </summary>
        private string GetSelectedGroup() {
            string parentGroup = "";
            foreach (GroupControl group in ListOfGroups)
            {
                if (group.OldSelected)
                {
                    parentGroup = group.GroupName;
                    break;
                }
            }
            return parentGroup;
        }

        private void RemoveGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ListOfGroups.Count > 0)
            {
                string parentGroup = GetSelectedGroup();
                // The default group is recognised by the literal "Collection" rather than
                // DefaultGroupContent, which DoWork can overwrite.
                if (parentGroup == "Collection")
                {
                    System.Windows.Forms.MessageBox.Show("Default group deletion not allowed!", "Default",
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }
                if (parentGroup != "")
                {
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Are you sure you want to delete this group?",
                        "Delete GroupBox", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                    if (result == System.Windows.Forms.DialogResult.No)
                        return;
                }
                if (parentGroup != "Collection" && parentGroup != "")
                {
                    // Collection is added first and can never be removed, so it is reached and
                    // marked NewSelected before the break; the redraw then shows it.
                    int indexOfParentGroup = 0;
                    int i = 0;
                    foreach (GroupControl group in this.ListOfGroups)
                    {
                        if (group.GroupName == "Collection")
                        {
                            group.NewSelected = true;
                        }
                        if (group.GroupName == parentGroup)
                        {
                            indexOfParentGroup = i;
                            break;
                        }
                        i++;
                    }
                    foreach (mediaControl media in this.ListOFMedia)
                    {
                        if (media.Parameters.ParentGroup == parentGroup)
                        {
                            // These files then match no group unless one is named "NULL", so they
                            // are neither shown nor merged.
                            media.Parameters.ParentGroup = "NULL";
                        }
                    }
                    // Removal happens after the loop, because changing the list during its foreach
                    // would throw.
                    ListOfGroups.RemoveAt(indexOfParentGroup);
                    RefreshGroupPanel();
                    CollectionGroup_MouseLeftButtonDown(null, null);
                }
            }
        }

        private void MoveUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UpDownMedia(-1);
        }

        private void MoveDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UpDownMedia(1);
        }

        /// <summary>
        /// Swaps the first checked file of the group on screen with the next file of that group
        /// in ListOFMedia, before it (step -1) or after it (step 1), then shows the new order.
        /// </summary>
        private void UpDownMedia(int step) {
            mediaControl MediaToUpDown = null;
            string parentGroup = GetSelectedGroup();
            int index = 0;
            int i = 0;
            //determine index of selected key
            foreach (mediaControl media in ListOFMedia)
            {
                if (media.Parameters.IsSelected && media.Parameters.ParentGroup == parentGroup)
                {
                    index = i;
                    MediaToUpDown = media;
                    break;
                }
                i++;
            }

            // Walks from the checked file in the step direction, skipping files of other groups,
            // and swaps with the first file of the same group. With [A1, B1, A2], group A, A2
            // checked and step -1, j=1 skips B1, and j=0 swaps to give [A2, B1, A1]. If no file is
            // checked, or it is already at that end of its group, nothing moves.
            for (int j = index + step; MediaToUpDown != null && j >= 0 && j < ListOFMedia.Count; j += step)
            {
                if (ListOFMedia[j].Parameters.ParentGroup == parentGroup)
                {
                    ListOFMedia[index] = ListOFMedia[j];
                    ListOFMedia[j] = MediaToUpDown;//swap with the group's neighbour in that direction
                    break;
                }
            }
            fillFilesPanel(parentGroup);
        }

        private void WebLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Process.Start with a web address opens it through the shell in the default
                // browser.
                System.Diagnostics.Process.Start("http://www.sound-tools.example/");
            }
            catch { } //nothing to do because we dont have control on browser
        }

        private void WebLink_MouseEnter(object sender, MouseEventArgs e)
        {
            WebLink.Foreground = Brushes.White;
        }

        private void WebLink_MouseLeave(object sender, MouseEventArgs e)
        {
            BrushConverter bc = new BrushConverter();
            // Restores the link's resting colour after hover turned it white.
            Brush customColor = (Brush)bc.ConvertFromString("#FF08FF35");
            WebLink.Foreground = customColor;
        }

        /// <summary>
        /// Sets the checkbox of every file in the shown group to the given state, then marks that
        /// group NewSelected and redraws it.
        /// </summary>
        private void SelectDeSelectMedia(bool SelectAll) {
            string group = "";
            //collect selected group
            foreach (GroupControl g in ListOfGroups)
            {
                if (g.OldSelected)
                {
                    group = g.GroupName;
                    g.NewSelected = true;
                    break;
                }
            }
            //collect media of selected group
            foreach (mediaControl m in ListOFMedia)
            {
                if (m.Parameters.ParentGroup == group)
                {
                    m.checkBoxSelectmedia.IsChecked = SelectAll;
                }
            }

            this.CollectionGroup_MouseLeftButtonDown(null, null);
        }   

        private void SelectAllFiles_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each click applies the current flag and then flips it, so clicks alternate between
            // checking and unchecking.
            if (SelectAll)
            {
                SelectDeSelectMedia(true);
                this.SelectAll = false;
            }
            else {
                SelectDeSelectMedia(false);
                this.SelectAll = true;
            }
        }

        /// <summary>
        /// Runs every 100 ms from the timer. It shows the move button and its label while at least
        /// one file of the shown group is checked.
        /// </summary>
        private void ShowOrHideButton() {
            string group = "";
            //collect selected group
            foreach (GroupControl g in ListOfGroups)
            {
                if (g.OldSelected)
                {
                    group = g.GroupName;
                    break;
                }
            }

            bool selected = false; //a media selected or not
            foreach (mediaControl m in ListOFMedia)
            {
                if (m.Parameters.ParentGroup == group && m.Parameters.IsSelected)
                {
                    selected = true;
                    break;
                }
            }
            if (selected)
            {
                MoveFilesToGroup.Visibility = System.Windows.Visibility.Visible;
                lbl10.Visibility = System.Windows.Visibility.Visible;
            }
            else {
                MoveFilesToGroup.Visibility = System.Windows.Visibility.Hidden;
                lbl10.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void DestinationFolderSelection_MouseEnter(object sender, MouseEventArgs e)
        {
            DestinationFolderSelection.ToolTip = DestinationFolder;
        }

        private void tbAddGroupName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Casts the virtual-key code of the key to a char, so Key.A becomes 'A' and passes,
            // while Tab becomes '\t' and is blocked. Backspace and Space are let through on their
            // own. Setting Handled stops blocked keys from reaching the box.
            if (!((Char.IsLetterOrDigit((char)KeyInterop.VirtualKeyFromKey(e.Key))) || (e.Key == Key.Back) || (e.Key == Key.Space)))
            {
                e.Handled = true;
            }
        }
    }
}
