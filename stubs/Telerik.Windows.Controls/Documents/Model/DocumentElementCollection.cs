// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.ObjectModel;
using System.Linq;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// The children of a document element; each child learns its parent.
    /// </summary>
    public class DocumentElementCollection<T> : Collection<T> where T : DocumentElement
    {
        private readonly DocumentElement _owner;

        internal DocumentElementCollection(DocumentElement owner)
        {
            _owner = owner;
        }

        public T First => this.FirstOrDefault();

        public T Last => this.LastOrDefault();

        protected override void InsertItem(int index, T item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            item.Parent = _owner;
            base.SetItem(index, item);
        }
    }
}
