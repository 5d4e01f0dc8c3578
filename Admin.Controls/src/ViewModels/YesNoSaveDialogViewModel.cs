/*
 * Backs a yes/no dialog that shows a text, an optional icon name and an optional link with its own
 * text, plus a flag the user can set. The constructor creates the dialog bound to this instance.
 * Init fills the texts, and callers read the flag through Save.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Control = System.Windows.Controls.Control;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;

[Export(typeof(IYesNoSaveDialogViewModel))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public class YesNoSaveDialogViewModel : ViewModel, IYesNoSaveDialogViewModel
{
    #region Properties

    public Control View { get; private set; }

    public bool SaveSelection
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    /// <summary>
    /// Read-only view of SaveSelection for callers, with no separate state of its own.
    /// </summary>
    public bool Save => SaveSelection;

    public string Text
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    public string TextIcon
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    public string? Link
    {
        get => GetValue<string?>();
        set => SetValue(value);
    }

    public string? LinkText
    {
        get => GetValue<string?>();
        set => SetValue(value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Overwrites all four values on every call, so nothing from an earlier use carries over. By
    /// default link is an empty string rather than null, and the icon and link text are empty.
    /// </summary>
    public void Init(string text, string icon = "", string? link = "", string linkText = "")
    {
        Text = text;
        TextIcon = icon;
        Link = link;
        LinkText = linkText;
    }

    #endregion

    #region Construction and Destruction

    public YesNoSaveDialogViewModel()
    {
        View = new YesNoSaveDialog();
        View.DataContext = this;
    }

    #endregion
}
