/*
 * Supplies the column chooser dialog with a bindable list of string/flag pairs and creates that
 * dialog bound to itself. Init swaps in a new set of pairs, which the dialog then shows.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Control = System.Windows.Controls.Control;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;

[Export(typeof(IChooseColumnDialogViewModel))]
[PartCreationPolicy(CreationPolicy.NonShared)]
public class ChooseColumnDialogViewModel : ViewModel, IChooseColumnDialogViewModel
{
    #region Fields


    private readonly ObservableCollectionEx<ItemPair<string, bool>> _items = [];

    #endregion

    #region Properties



    public Control View { get; private set; }

    /// <summary>
    /// Returns the same collection instance every time, so bindings made at construction keep
    /// working after Init replaces the contents.
    /// </summary>
    public ObservableCollectionEx<ItemPair<string, bool>> Items => _items;

    #endregion

    #region Construction and Destruction

    public ChooseColumnDialogViewModel()
    {
        View = new ChooseColumnDialog();
        View.DataContext = this;
    }

    #endregion

    #region Methods

    public void Init(List<ItemPair<string, bool>> columns)
    {
        // Replaces the current contents instead of assigning a new collection.
        Items.ReplaceRange(columns);
    }

    #endregion
}
