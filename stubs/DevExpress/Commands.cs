// Stands in for the missing DevExpress grid classes 003 calls: grid commands and the UI state a gesture command receives.
using DevExpress.Utils.Commands;

namespace DevExpress.Utils.Commands {
    public interface ICommandUIState { }

    /// <summary>A command UI state carrying one value.</summary>
    public class DefaultValueBasedCommandUIState<T> : ICommandUIState {
        public T Value { get; set; }
    }
}

namespace DevExpress.Mobile.DataGrid.Internal {
    public enum GridCommandId { SelectRow, ToggleGroup }

    /// <summary>A grid command acting on its control's CommandRowIndex and CommandColumn.</summary>
    public abstract class Command {
        protected Command(GridControl control) {
            Control = control;
        }
        protected GridControl Control { get; }
        public abstract bool CanExecute();
        public abstract void Execute();
    }

    /// <summary>A command run by a gesture: it receives the hit info of the gesture through a UI state.</summary>
    public abstract class GridGestureCommand : Command {
        protected GridGestureCommand(GridControl control) : base(control) { }
        public override void Execute() {
            ExecuteCore(null);
        }
        /// <summary>Runs with the hit info of the state (a DefaultValueBasedCommandUIState of GridHitInfo), without asking CanExecute.</summary>
        public void ForceExecute(ICommandUIState state) {
            ExecuteCore((state as DefaultValueBasedCommandUIState<GridHitInfo>)?.Value);
        }
        protected abstract void ExecuteCore(GridHitInfo hitInfo);
    }

    /// <summary>Selects the control's CommandRowIndex, when it is a data row.</summary>
    public class SelectRowCommand : Command {
        public SelectRowCommand(GridControl control) : base(control) { }
        public override bool CanExecute() {
            return Control.CommandRowIndex >= 0 && Control.CommandRowIndex < Control.DataController.RowCount;
        }
        public override void Execute() {
            Control.DataController.DataSource.SelectedRow = Control.CommandRowIndex;
        }
    }

    /// <summary>Collapses the tapped group row's group, or expands it when collapsed.</summary>
    public class ToggleGroupCommand : GridGestureCommand {
        public ToggleGroupCommand(GridControl control) : base(control) { }
        public override bool CanExecute() {
            return Control.DataController.GroupCount > 0;
        }
        protected override void ExecuteCore(GridHitInfo hitInfo) {
            int groupRowHandle = hitInfo != null ? hitInfo.RowHandle : Control.CommandRowIndex;
            IGroupInfo group = Control.DataController.GetGroup(groupRowHandle);
            if(group != null)
                Control.DataController.SetGroupCollapsed(groupRowHandle, !group.IsCollapsed);
        }
    }
}
