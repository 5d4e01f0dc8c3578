/*
 * Edits a single exclusion entry: an exclude type plus a definition text, such as a path, process,
 * file mask or drive. Validation rules for each type are registered on DefName, and they only do
 * any checking while IsValid has set _doValidate. GetCommand opens a file/folder selector, seeded
 * with the client and tenant items stored by Init, and writes the chosen name back into DefName.
 * The static members import and export exclusion lists as text files with one "type>definition"
 * line each, skipping duplicates and disallowed types on import and reporting the count of handled
 * entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// View model which represents the view model for the exsludes entry dialog.
    /// </summary>
    [Export(typeof(IExcludesEntryDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ExcludesEntryDialogViewModel : ValidationViewModel, IExcludesEntryDialogViewModel
    {
        /// <summary>
        /// Shows the selector dialog, the open and save file dialogs, and the error and information
        /// messages.
        /// </summary>
        private readonly IUIVisualizerService _uiVisualizer;

        /// <summary>
        /// Every DefName rule returns true while this is false, so no errors show while the user
        /// types; only IsValid turns it on for the length of one Validate call.
        /// </summary>
        private bool _doValidate;

        /// <summary>
        /// Stored by Init and passed to the selector dialog in OnGet; it stays null until Init
        /// runs.
        /// </summary>
        private IEnumerable<ClientTreeItem> _clientTreeItems;

        /// <summary>
        /// Stored by Init together with the client tree items and passed on to the selector dialog.
        /// </summary>
        private IEnumerable<TenantItem> _tenantItems;

        /// <summary>
        /// Gets the dialogs view.
        /// </summary>
        public Control View
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the get command.
        /// </summary>
        public DelegateCommand GetCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is UNC path.
        /// </summary>
        public bool IsUNCPath
        {
            get
            {
                // Any definition beginning with a backslash counts, e.g. "\\server\share" gives
                // true and "C:\Temp" gives false.
                return DefName.StartsWithI(@"\");
            }
        }

        /// <summary>
        /// Property DefinitionLabel
        /// </summary>
        public string DefLabel
        {
            get { return GetValue<string>("DefLabel", string.Empty); }
            set { SetValue("DefLabel", value); }
        }

        /// <summary> Gets or sets the type of exclude to configure.</summary>
        /// <value>The type of the exclude.</value>
        public ExcludeType ExcludeType
        {
            // Falls back to Directory until a value is set; Init normally sets it from the
            // available types.
            get { return GetValue("ExcludeType", ExcludeType.Directory); }
            set
            {
                // The block runs only when SetValue reports a change. It then refreshes the label,
                // re-notifies DefName so bindings re-read it against the type-dependent rules, and
                // updates GetCommand because its can-execute depends on the type.
                if (SetValue("ExcludeType", value))
                {
                    DefLabel = ExcludeTypeToStringConverter.Convert(value);
                    NotifyPropertyChanged("DefName");
                    // GetCommand is assigned first thing in the constructor, so it already exists
                    // whenever this setter can run.
                    GetCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary> Gets the exclude type which specify types which are available.</summary>
        /// <value>The exclude type.</value>
        public ExcludeType AvailableExcludeTypes
        {
            // Defaults to all five types combined until Init assigns the mask chosen by the
            // caller.
            get { return GetValue("AvailableExcludeTypes", ExcludeType.File | ExcludeType.Directory | ExcludeType.Process | ExcludeType.FileMask | ExcludeType.DriveLetter); }
            private set { SetValue("AvailableExcludeTypes", value); }
        }

        /// <summary>
        /// View model which represents the identifier of the definition.
        /// </summary>
        [Rule(typeof(Res), "ExcludesEntryDialog.ErrorInvalidDriveDefinition", "DriveDefinition")]
        [Rule(typeof(Res), "ExcludesEntryDialog.ErrorInvalidDirectoryDefinition", "DirectoryDefinition")]
        [Rule(typeof(Res), "ExcludesEntryDialog.ErrorInvalidProcessDefinition", "ProcessDefinition")]
        [Rule(typeof(Res), "ExcludesEntryDialog.ErrorInvalidFileDefinition", "FileDefinition")]
        [Rule(typeof(Res), "ExcludesEntryDialog.ErrorInvalidFileMaskDefinition", "FileMaskDefinition")]
        public string DefName
        {
            // Each Rule attribute links a rule name to its resource message; the rules with the
            // same names are registered in the constructor, and only the one for the current
            // ExcludeType can fail.
            get { return GetValue<string>("DefName", string.Empty); }
            set
            {
                if (SetValue("DefName", value))
                {
                    NotifyPropertyChanged("IsUNCPath");
                }
            }
        }

        /// <summary>
        /// Accepts a single letter with an optional trailing colon and backslash, or an environment
        /// variable in percent signs. Example: "C:\" loses its backslash, then its colon, leaving
        /// "C", which is one letter, so true; "%SYSTEMDRIVE%" matches the pattern; "CD" is false.
        /// </summary>
        private bool IsDrive(string testName)
        {
            bool result = false;
            // An ArgumentException from the trimming or the regex leaves result false, so the text
            // is rejected instead of the exception escaping.
            try
            {
                testName = testName.TrimEnd(@"\", StringComparison.CurrentCulture);
                testName = testName.TrimEnd(@":", StringComparison.CurrentCulture);
                result = (testName.Length == 1 && char.IsLetter(testName[0]))
                         || Regex.IsMatch(testName, @"^%\w+%$");
            }
            catch (ArgumentException)
            {
            }

            return result;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcludesEntryDialogViewModel"/> class.
        /// </summary>
        /// <param name="uiVisualizer">The ui visulaizer.</param>
        [ImportingConstructor]
        public ExcludesEntryDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            _uiVisualizer = uiVisualizer;

            // The browse command is offered only for Directory, Process and DriveLetter; File and
            // FileMask definitions have to be typed in.
            GetCommand = new DelegateCommand(OnGet, o => ExcludeType == ExcludeType.Directory || ExcludeType == ExcludeType.Process || ExcludeType == ExcludeType.DriveLetter);

            // Each rule first checks the current ExcludeType and _doValidate and returns true when
            // either does not apply, so every rule guards only its own type and only during
            // IsValid.
            AddRule("DefName", new ValidateRule("DriveDefinition", () =>
                                        {
                                            if (ExcludeType == ExcludeType.DriveLetter && _doValidate)
                                            {
                                                // An empty drive definition fails; anything else is
                                                // passed to IsDrive.
                                                return string.IsNullOrEmpty(DefName) ? false : IsDrive(DefName);
                                            }

                                            return true;
                                        }));

            AddRule("DefName", new ValidateRule("DirectoryDefinition", () =>
                                        {
                                            if (ExcludeType != ExcludeType.Directory || !_doValidate)
                                            {
                                                return true;
                                            }

                                            if (string.IsNullOrEmpty(DefName))
                                            {
                                                return false;
                                            }

                                            // Because && binds tighter than ||, the text is valid
                                            // when it has a drive or UNC root and equals its own
                                            // full path, or starts with "/", or matches the
                                            // variable pattern. "C:\Program Files" passes the
                                            // first test; "C:\a\..\b" fails it because its full
                                            // path becomes "C:\b"; "%TEMP%\Blubb" has no root but
                                            // matches the regex.
                                            try
                                            {
                                                //// here the variables starting with % are also valid but those can't be checked,
                                                //// therefore a duplicate check is necessary

                                                // C:\Program Files
                                                // %TEMP%\Blubb
                                                // \\Blubb\F$
                                                // /usr/bin
                                                bool result = (
                                                    Path.GetPathRoot(DefName).Contains(@":\") ||
                                                    Path.GetPathRoot(DefName).Contains(@"\\"))
                                                && (Path.GetFullPath(DefName) == DefName)
                                                || DefName.StartsWith(@"/", StringComparison.InvariantCulture)
                                                || Regex.IsMatch(DefName, @"^%\w+%(\\\w*(\w\\\w*)*|\/\w*(\w\/\w*)*)?$");

                                                return result;
                                            }
                                            catch (ArgumentException)
                                            {
                                                return false;
                                            }
                                            catch (PathTooLongException)
                                            {
                                                return false;
                                            }
                                            catch (NotSupportedException)
                                            {
                                                return false;
                                            }
                                            catch (SecurityException)
                                            {
                                                // A SecurityException while resolving the full path
                                                // is the only exception treated as a pass; the other
                                                // three reject the text.
                                                return true;
                                            }
                                        }));

            // Rejects a non-empty mask that contains any invalid path character or any of '*',
            // '?', ':', '/' or '\\'. Example: "setup.tmp" passes, while "*.tmp" and "C:\x.log"
            // fail; an empty mask fails as well.
            AddRule("DefName", new ValidateRule("FileMaskDefinition", () =>
                                        {
                                            // a file mask is not allowed to content any illegal path chars
                                            return ExcludeType == ExcludeType.FileMask && _doValidate ? (string.IsNullOrEmpty(DefName) ? false : !DefName.Intersect(Path.GetInvalidPathChars().Union(new char[] { '*', '?', ':', '/', '\\' })).Any()) : true;
                                        }));

            // A file definition is only checked for being non-empty; its form is not examined.
            AddRule("DefName", new ValidateRule("FileDefinition", () =>
                                        {
                                            if (ExcludeType == ExcludeType.File && _doValidate)
                                            {
                                                return string.IsNullOrEmpty(DefName) ? false : true;
                                            }

                                            return true;
                                        }));

            AddRule("DefName", new ValidateRule("ProcessDefinition", () =>
                                        {
                                            if (ExcludeType != ExcludeType.Process || !_doValidate)
                                            {
                                                return true;
                                            }

                                            if (string.IsNullOrEmpty(DefName))
                                            {
                                                return false;
                                            }

                                            // Accepts a rooted drive or UNC path with a resolvable
                                            // full path and an .exe, .dll or .service extension,
                                            // or a variable path ending in one of those.
                                            // "C:\Tools\run.exe" passes the first branch.
                                            // "%ProgramFiles%\App\app.exe" matches the regex: the
                                            // variable, a separator, "App", then "\app", then
                                            // ".exe". A bare "run.exe" has no root and no
                                            // variable, so it fails.
                                            try
                                            {
                                                //// here the variables starting with % are also valid but those can't be checked,
                                                //// therefore a duplicate check is necessary
                                                bool result = (
                                                      Path.GetPathRoot(DefName).Contains(@":\") ||
                                                      Path.GetPathRoot(DefName).Contains(@"\\"))
                                                    && !string.IsNullOrEmpty(Path.GetFullPath(DefName))
                                                    && (Path.GetExtension(DefName).EqualsI(".exe") ||
                                                        Path.GetExtension(DefName).EqualsI(".dll") ||
                                                        Path.GetExtension(DefName).EqualsI(".service"))
                                                    || Regex.IsMatch(DefName, @"^%\w+%(\\|\/)\w+(\\\w*(\w\\\w*)*|\/\w*(\w\/\w*)*)?(\.exe|\.dll|\.service)$");

                                                return result;
                                            }
                                            catch (ArgumentException)
                                            {
                                                return false;
                                            }
                                            catch (PathTooLongException)
                                            {
                                                return false;
                                            }
                                            catch (NotSupportedException)
                                            {
                                                return false;
                                            }
                                            catch (SecurityException)
                                            {
                                                // As with directories, a SecurityException counts as
                                                // valid, while the other exceptions reject the
                                                // definition.
                                                return true;
                                            }
                                        }));

            // The view is created last, so its bindings only see the command and the rules once
            // they are in place.
            View = new ExcludesEntryDialog { DataContext = this };
        }

        /// <summary>
        /// Initialize the view model with data to evaluate.
        /// </summary>
        /// <param name="clientTreeItems">The client tree items.</param>
        /// <param name="tenantItems">The tenant items.</param>
        /// <param name="excludeTypes">The avaialble exclude types.</param>
        /// <param name="exclude">The exclude item to view.</param>
        public void Init(IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems, ExcludeType excludeTypes = ExcludeType.File | ExcludeType.Directory | ExcludeType.Process | ExcludeType.FileMask | ExcludeType.DriveLetter, ExcludeItem exclude = null)
        {
            // These must be set before GetCommand is run, because OnGet hands them to the selector
            // dialog.
            _clientTreeItems = clientTreeItems;
            _tenantItems = tenantItems;

            AvailableExcludeTypes = excludeTypes;

            // set initial exclude type
            Array enums = Enum.GetValues(typeof(ExcludeType));
            // Enum.GetValues returns values sorted by value, and each one whose flags are all in
            // the mask goes through the ExcludeType setter. The last such value wins; for example,
            // with File | Directory, whichever of the two comes later in that order becomes the
            // initial type.
            foreach (Enum item in enums)
            {
                if (((Enum)AvailableExcludeTypes).HasFlag(item))
                {
                    ExcludeType = (ExcludeType)item;
                }
            }

            // An existing entry overrides the chosen type and fills in its definition; its type is
            // taken even if it is not in AvailableExcludeTypes.
            if (exclude != null)
            {
                ExcludeType = exclude.Type;
                DefName = exclude.Definition;
            }
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>true if valid.</returns>
        public bool IsValid()
        {
            // Turns the rules on just for this call, runs every rule registered for DefName, then
            // turns them off again so later edits show no errors until the next check.
            _doValidate = true;
            bool valid = Validate("DefName");
            _doValidate = false;
            return valid;
        }

        /// <summary>
        /// Called when command retrive locations is executed.
        /// </summary>
        /// <param name="obj">unused</param>
        private void OnGet(object obj)
        {
            // The selector mode follows the type: DriveLetter picks drives, Directory uses the
            // folder selector dialog, and Process, the only other type that can run this command,
            // uses FolderOnly.
            _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(this, new DialogOptions()
            {
                Title = ExcludeTypeToStringConverter.Convert(ExcludeType),
                Init = o =>
                {
                    var model = o as FileFolderSelectorDialogViewModel;
                    model.Init(
                        ExcludeType == ExcludeType.DriveLetter ? ClientItemSelectorType.Drive : ExcludeType == ExcludeType.Directory ? ClientItemSelectorType.FolderSelectorDialog : ClientItemSelectorType.FolderOnly,
                        _clientTreeItems,
                        _tenantItems,
                        true);
                },
                Click = (o, b) =>
                {
                    // Only a committing button copies the selection; the Click handler returns
                    // true for every button.
                    if (b.IsCommit())
                    {
                        // use filename because the selection should include drive letter or unc path
                        DefName = (o as FileFolderSelectorDialogViewModel)?.SelectedFileName;
                    }

                    return true;
                }
            });
        }

        /// <summary>
        /// Imports the excludes entry.
        /// </summary>
        /// <param name="uiVisualizer">The ui visualizer.</param>
        /// <param name="ownerViewModel">ownver view model.</param>
        /// <param name="newExcludes">New excludes to add.</param>
        /// <param name="existsExcludes">exists excludes to validate.</param>
        /// <param name="allowedExcludeTypes">allowed exclude types.</param>
        /// <returns>true if excludes entries are imported.</returns>
        public static bool ImportExcludesEntry(IUIVisualizerService uiVisualizer, object ownerViewModel, List<ExcludeItem> newExcludes, List<ExcludeItem> existsExcludes, List<ExcludeType> allowedExcludeTypes)
        {
            // isImport is set inside the callback but read after ShowOpenFileDialog returns, so it
            // is true only if the callback has already run by then and a file was opened.
            bool isImport = false;
            if (uiVisualizer != null && newExcludes != null && existsExcludes != null)
            {
                uiVisualizer.ShowOpenFileDialog(
                    ownerViewModel,
                    new FileDialogOptions
                    {
                        Title = ResHelper<Res>.Get("ExcludesEntryDialog.lblDlgTitelImport"),
                        FileName = ResHelper<Res>.Get("ExcludesEntryDialog.strDefFileNamePathExcludes") + ".txt",
                        DefaultExt = ".txt",
                        Filter = ResHelper<Res>.Get("ExcludesEntryDialog.strFileType") + "(.txt)|*.txt",
                    },
                    (fi, error) =>
                    {
                        try
                        {
                            if (fi != null)
                            {
                                // The reader detects a byte order mark, so UTF-8 files written by
                                // ExportExcludesEntry, which carry one, are decoded correctly.
                                using (StreamReader sr = new StreamReader(fi.OpenRead(), true))
                                {
                                    ImportFromFile(uiVisualizer, sr, newExcludes, existsExcludes, allowedExcludeTypes);
                                    // Set even when no entries were added, because ImportFromFile
                                    // handles its own read errors and reports the count itself.
                                    isImport = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception message replaces any error the dialog service passed
                            // in, and a non-empty error is then shown.
                            error = ex.Message;
                        }

                        if (!string.IsNullOrEmpty(error))
                        {
                            uiVisualizer.ShowError(error);
                        }
                    });
            }

            return isImport;
        }

        /// <summary>
        /// Imports the excludes entry form a file.
        /// </summary>
        /// <param name="uiVisualizer">The ui visualizer.</param>
        /// <param name="sr">The sr.</param>
        /// <param name="newExcludes">New excludes to add.</param>
        /// <param name="existsExcludes">exists excludes to validate.</param>
        /// <param name="allowedExcludeTypes">allowed exclude types.</param>
        private static void ImportFromFile(IUIVisualizerService uiVisualizer, StreamReader sr, List<ExcludeItem> newExcludes, List<ExcludeItem> existsExcludes, List<ExcludeType> allowedExcludeTypes)
        {
            if (uiVisualizer != null && sr != null && newExcludes != null && existsExcludes != null)
            {
                // Counts only the entries actually added; it is reported in the finally block
                // whatever happens.
                int countRecord = 0;
                try
                {
                    string line = sr.ReadLine();
                    // Reading stops at the end of the file or at the first empty line, so any
                    // lines after a blank line are never imported.
                    while (!string.IsNullOrEmpty(line))
                    {
                        string[] sa = line.Split('>');
                        // Only lines with exactly one '>' are used; a line without one, or a
                        // definition that itself contains '>', gives a different part count and
                        // the line is skipped.
                        if (sa.Length == 2)
                        {
                            ExcludeItem exclude = new ExcludeItem
                            {
                                Added = true,
                                Definition = sa[1],
                                Deleted = false,
                                Type = MonitorExcludeHelper.ExcludeTypeFromString(sa[0])
                            };

                            // An entry is skipped if the same type and exact definition string is
                            // already in either list, or if its type is not allowed. Since
                            // newExcludes grows during the loop, repeated lines in one file are
                            // added once.
                            if (!newExcludes.Any(i => i.Definition == exclude.Definition && i.Type == exclude.Type) &&
                                !existsExcludes.Any(i => i.Definition == exclude.Definition && i.Type == exclude.Type) &&
                                allowedExcludeTypes.Contains(exclude.Type))
                            {
                                newExcludes.Add(exclude);
                                countRecord++;
                            }
                        }

                        line = sr.ReadLine();
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Always shows the number of added entries, even after an error has cut the
                    // import short.
                    string msg = string.Format(CultureInfo.CurrentCulture, ResHelper<Res>.Get("ExcludesEntryDialog.FormatImportCount"), countRecord);
                    uiVisualizer.ShowInformation(msg);
                }
            }
        }

        /// <summary>
        /// Exports the excludes.
        /// </summary>
        /// <param name="uiVisualizer">The ui visualizer.</param>
        /// <param name="ownerViewModel">owner view model.</param>
        /// <param name="excludes">contents excludes to save.</param>
        public static void ExportExcludesEntry(IUIVisualizerService uiVisualizer, object ownerViewModel, List<ExcludeItem> excludes)
        {
            // Unlike the import, the export also requires a non-null owner view model.
            if (uiVisualizer != null && ownerViewModel != null && excludes != null)
            {
                uiVisualizer.ShowSaveFileDialog(
                    ownerViewModel,
                    new FileDialogOptions
                    {
                        Title = ResHelper<Res>.Get("ExcludesEntryDialog.lblDlgTitelExport"),
                        FileName = ResHelper<Res>.Get("ExcludesEntryDialog.strDefFileNamePathExcludes") + ".txt",
                        DefaultExt = ".txt",
                        Filter = ResHelper<Res>.Get("ExcludesEntryDialog.strFileType") + "(.txt)|*.txt",
                    },
                    (stream, file, error) =>
                    {
                        try
                        {
                            if (stream != null)
                            {
                                // Encoding.UTF8 writes a byte order mark. Disposing the writer
                                // also closes the stream supplied by the save dialog.
                                using (StreamWriter sw = new StreamWriter(stream, Encoding.UTF8))
                                {
                                    ExportToFile(uiVisualizer, sw, excludes);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            error = ex.Message;
                        }

                        if (!string.IsNullOrEmpty(error))
                        {
                            uiVisualizer.ShowError(error);
                        }
                    });
            }
        }

        /// <summary>
        /// Exports the excludes entry to file.
        /// </summary>
        /// <param name="uiVisualizer">The ui visualizer.</param>
        /// <param name="sw">The stream writer.</param>
        /// <param name="excludes">content excludes to save.</param>
        private static void ExportToFile(IUIVisualizerService uiVisualizer, StreamWriter sw, List<ExcludeItem> excludes)
        {
            if (uiVisualizer != null && sw != null && excludes != null)
            {
                int countRecord = 0;
                try
                {
                    foreach (ExcludeItem item in excludes)
                    {
                        // Each line is the type text, a '>' and the definition, the same format
                        // ImportFromFile splits apart.
                        StringBuilder line = new StringBuilder();
                        line.Append(MonitorExcludeHelper.ExcludeTypeToString(item.Type));
                        line.Append('>');
                        line.Append(item.Definition);
                        sw.WriteLine(line.ToString());
                        // The count is raised after each WriteLine, so after an error the message
                        // shows how many lines were handed to the writer.
                        countRecord++;
                    }

                    sw.Close();
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Shown in every case, including after a swallowed write error, with the
                    // number of lines written.
                    string msg = string.Format(CultureInfo.CurrentCulture, ResHelper<Res>.Get("ExcludesEntryDialog.FormatExportCount"), countRecord);
                    uiVisualizer.ShowInformation(msg);
                }
            }
        }
    }
}
