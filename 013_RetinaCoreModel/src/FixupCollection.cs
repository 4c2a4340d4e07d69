/*
 * Observable collection that ignores inserts of items it already contains.
 */
using System.Collections.Generic;

namespace Retina.Core.Model
{
    public class FixupCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            // Removing each item from a copy raises one Remove notification per item rather than a
            // single Reset.
            new List<T>(this).ForEach(t => Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            if (!Contains(item)) 
                base.InsertItem(index, item);
        }
    }
}
