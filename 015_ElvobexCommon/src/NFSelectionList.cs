using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Elvobex.Common
{
    /// <summary>
    /// A list of values, each with its own check mark, for lists the user picks from (relation columns to show or to
    /// export).
    /// </summary>
    public class NFSelectionList<T> : ObservableCollection<NFSelectionItem<T>>
    {
        public NFSelectionList(IEnumerable<T> Items)
        {
            foreach (T Item in Items)
                Add(Item);
        }

        /// <summary>Adds the value unchecked.</summary>
        public void Add(T Item)
        {
            Add(new NFSelectionItem<T>(Item));
        }

        public void SelectAll()
        {
            foreach (NFSelectionItem<T> SelectionItem in this)
                SelectionItem.IsSelected = true;
        }
    }

    public class NFSelectionItem<T> : INotifyPropertyChanged
    {
        private bool _IsSelected;

        public NFSelectionItem(T Item)
        {
            this.Item = Item;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public T Item { get; private set; }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                if (_IsSelected == value)
                    return;
                _IsSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }
    }
}
