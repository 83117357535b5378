// Stands in for the missing DevExpress grid classes 003 calls: the data controller holding a grid's rows and groups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;

namespace DevExpress.Mobile.DataGrid.Internal {
    public interface IRowData {
        object GetFieldValue(string fieldName);
        object DataObject { get; }
    }

    /// <summary>A group of rows; GroupRowHandle is the complement of the group's index (~0 = -1, ~1 = -2, ...).</summary>
    public interface IGroupInfo {
        int GroupRowHandle { get; }
        bool IsCollapsed { get; }
        int FirstRowHandle { get; }
        int LastRowHandle { get; }
        int RowCount { get; }
        string FieldName { get; }
        object Value { get; }
    }

    public class GridDataControllerDataChangedEventArgs : EventArgs { }

    /// <summary>The selection of a grid's data.</summary>
    public class GridDataSource {
        /// <summary>The selected row's handle; -1 when no row is selected.</summary>
        public int SelectedRow { get; set; } = -1;
    }

    public interface IGridDataController {
        int RowCount { get; }
        int GroupCount { get; }
        /// <summary>The row at rowHandle (reuse is filled and returned when it is one of this controller's rows), null past the rows.</summary>
        IRowData GetRow(int rowHandle, IRowData reuse);
        IGroupInfo GetGroup(int groupRowHandle);
        void SetGroupCollapsed(int groupRowHandle, bool isCollapsed);
        GridDataSource DataSource { get; }
        event EventHandler<GridDataControllerDataChangedEventArgs> DataChanged;
    }

    /// <summary>
    /// Holds the rows of a list of items, in list order or, when grouped, ordered by the group field (stable) so that
    /// each group's rows have consecutive handles. Follows an INotifyCollectionChanged list.
    /// </summary>
    public class GridDataController : IGridDataController {
        readonly IList items;
        readonly string groupFieldName;
        readonly GridDataSource dataSource = new GridDataSource();
        List<object> rows = new List<object>();
        List<GroupInfo> groups = new List<GroupInfo>();

        public GridDataController(IList items, string groupFieldName = null) {
            this.items = items ?? throw new ArgumentNullException(nameof(items));
            this.groupFieldName = groupFieldName;
            Build();
            if(items is INotifyCollectionChanged observable)
                observable.CollectionChanged += (s, e) => {
                    Build();
                    RaiseDataChanged();
                };
        }
        public event EventHandler<GridDataControllerDataChangedEventArgs> DataChanged;
        public int RowCount { get { return rows.Count; } }
        public int GroupCount { get { return groups.Count; } }
        public GridDataSource DataSource { get { return dataSource; } }

        public IRowData GetRow(int rowHandle, IRowData reuse) {
            List<object> current = rows;
            if(rowHandle < 0 || rowHandle >= current.Count)
                return null;
            RowData row = reuse as RowData ?? new RowData();
            row.DataObject = current[rowHandle];
            return row;
        }

        public IGroupInfo GetGroup(int groupRowHandle) {
            int index = ~groupRowHandle;
            return index >= 0 && index < groups.Count ? groups[index] : null;
        }

        /// <summary>Collapses or expands a group; the grid then shows or hides its rows.</summary>
        public void SetGroupCollapsed(int groupRowHandle, bool isCollapsed) {
            GroupInfo group = (GroupInfo)GetGroup(groupRowHandle) ?? throw new ArgumentOutOfRangeException(nameof(groupRowHandle));
            if(group.IsCollapsed == isCollapsed) return;
            group.IsCollapsed = isCollapsed;
            RaiseDataChanged();
        }

        void RaiseDataChanged() {
            DataChanged?.Invoke(this, new GridDataControllerDataChangedEventArgs());
        }

        void Build() {
            var newRows = new List<object>(items.Count);
            foreach(object item in items)
                newRows.Add(item);
            var newGroups = new List<GroupInfo>();
            if(groupFieldName != null) {
                // Stable order by the group value: items with equal values keep their list order.
                var keyed = new List<KeyValuePair<int, object>>();
                for(int i = 0; i < newRows.Count; i++)
                    keyed.Add(new KeyValuePair<int, object>(i, RowData.ReadField(newRows[i], groupFieldName)));
                keyed.Sort((a, b) => {
                    int c = Comparer.Default.Compare(a.Value, b.Value);
                    return c != 0 ? c : a.Key.CompareTo(b.Key);
                });
                var sorted = new List<object>(newRows.Count);
                foreach(var pair in keyed) {
                    GroupInfo last = newGroups.Count > 0 ? newGroups[newGroups.Count - 1] : null;
                    if(last == null || !Equals(last.Value, pair.Value)) {
                        // A group that was collapsed before a change stays collapsed.
                        GroupInfo before = groups.Find(g => Equals(g.Value, pair.Value));
                        last = new GroupInfo(~newGroups.Count, groupFieldName, pair.Value, sorted.Count) { IsCollapsed = before != null && before.IsCollapsed };
                        newGroups.Add(last);
                    }
                    last.LastRowHandle = sorted.Count;
                    sorted.Add(newRows[pair.Key]);
                }
                newRows = sorted;
            }
            rows = newRows;
            groups = newGroups;
        }

        class GroupInfo : IGroupInfo {
            public GroupInfo(int groupRowHandle, string fieldName, object value, int firstRowHandle) {
                GroupRowHandle = groupRowHandle;
                FieldName = fieldName;
                Value = value;
                FirstRowHandle = firstRowHandle;
                LastRowHandle = firstRowHandle;
            }
            public int GroupRowHandle { get; }
            public bool IsCollapsed { get; set; }
            public int FirstRowHandle { get; }
            public int LastRowHandle { get; set; }
            public int RowCount { get { return LastRowHandle - FirstRowHandle + 1; } }
            public string FieldName { get; }
            public object Value { get; }
        }

        class RowData : IRowData {
            public object DataObject { get; set; }
            public object GetFieldValue(string fieldName) {
                return ReadField(DataObject, fieldName);
            }
            /// <summary>A dictionary entry or a public property of the item; null when the item has no such field.</summary>
            internal static object ReadField(object item, string fieldName) {
                if(item == null || fieldName == null) return null;
                if(item is IDictionary dictionary)
                    return dictionary.Contains(fieldName) ? dictionary[fieldName] : null;
                PropertyInfo property = item.GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance);
                return property?.GetValue(item);
            }
        }
    }
}
