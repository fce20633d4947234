/*
 * An ObservableCollection that takes a whole range at once. AddRange adds the items and raises
 * one notification: Reset by default, or Add with the added items and their start index when
 * asked for. ReplaceRange clears the collection and adds the items with one Reset. Count and
 * indexer notifications follow each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Jalvoria.Core.Helpers
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Reset)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            if (notificationMode != NotifyCollectionChangedAction.Add && notificationMode != NotifyCollectionChangedAction.Reset)
            {
                throw new ArgumentException("Only Add and Reset are supported.", nameof(notificationMode));
            }

            CheckReentrancy();

            var startIndex = Count;
            var added = collection.ToList();

            foreach (var item in added)
            {
                Items.Add(item);
            }

            if (added.Count == 0)
            {
                return;
            }

            RaiseCountChanged();

            if (notificationMode == NotifyCollectionChangedAction.Add)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, startIndex));
            }
            else
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            CheckReentrancy();

            var replacement = collection.ToList();

            Items.Clear();

            foreach (var item in replacement)
            {
                Items.Add(item);
            }

            RaiseCountChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void RaiseCountChanged()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }
    }
}
