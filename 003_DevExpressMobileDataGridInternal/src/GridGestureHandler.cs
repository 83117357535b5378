/*
 * Sends tap gestures on the grid to the command bound to the tapped element, and passes anything
 * unhandled to the base state-based handling. HandleGesture first calls TryHandleCommandBinding.
 * That method hit-tests the tap through the accessor for the affected view. The resulting hit info
 * then goes through binding lookup, and finally to the command overload, which creates and runs
 * the command.
 */
namespace DevExpress.Mobile.DataGrid.Internal {
    using DevExpress.Mobile.Core;
    using DevExpress.Mobile.DataGrid.Internal.Gestures;
    using DevExpress.Mobile.DataGrid.Commands;
    using DevExpress.Xpf.Core;
    using Xamarin.Forms;
    using DevExpress.Utils.Commands;

    public class GridGestureHandler : ControlGestureHandler<GridControl> {
        public GridGestureHandler(GridControl control) : base(control) { }
        protected override ControlGestureHandlerState<GridControl> CreateDefaultState() {
            return new DefaultGridGestureHandlerState(this);
        }
        public override bool HandleGesture(Gesture gesture, GestureData data) {
            if(TryHandleCommandBinding(gesture, data))
                return true;
            return base.HandleGesture(gesture, data);
        }
        /// <summary>
        /// Only taps take part. A null accessor or a null hit result returns false, so the base
        /// handler still sees the gesture.
        /// </summary>
        bool TryHandleCommandBinding(Gesture gesture, GestureData data) {
            TapGestureData tapData = data as TapGestureData;
            if(tapData == null)
                return false;
            IHitTestAccess accessor = Control.FindHitTestAccessor(data.AffectedView);
            if(accessor == null)
                return false;
            return ExecuteCommand(gesture, accessor.HitTest(tapData.Location));
        }
        internal bool ExecuteCommand(Gesture gesture, GridHitInfo hitInfo) {
            if(hitInfo == null)
                return false;
            // When the control refuses the tap, this returns true, so the gesture counts as
            // handled and the base handler never sees it.
            if(!Control.CheckExecuteTapEventPossibility(hitInfo))
                return true;
            // These are set before the binding lookup, so the control records the tapped column
            // and row even when no binding exists.
            Control.CommandColumn = hitInfo.CellInfo.Column;
            Control.CommandRowIndex = hitInfo.RowHandle;
            // The binding is looked up by the pair of hit element type and gesture. A miss returns
            // false and lets the base handler process the gesture.
            GestureCommandBinding bind = Control.CommandBindings.Find(hitInfo.GridElementType, gesture);
            if(bind == null)
                return false;
            return ExecuteCommand(bind.CommandId, hitInfo);
        }
        bool ExecuteCommand(GridCommandId commandId, GridHitInfo hitInfo) {
            Command command = Control.CreateCommand(commandId);
            if(command == null)
                return false;
            GridGestureCommand gestureCommand = command as GridGestureCommand;
            // Gesture commands get the hit info wrapped in a UI state and run through
            // ForceExecute. Other commands run with no arguments. In both paths, CanExecute being
            // false means the result is false.
            if(gestureCommand != null) {
                if(gestureCommand.CanExecute()) {
                    DefaultValueBasedCommandUIState<GridHitInfo> state = new DefaultValueBasedCommandUIState<GridHitInfo>();
                    state.Value = hitInfo;
                    gestureCommand.ForceExecute(state);
                    return true;
                }
                return false;
            }
            if(command.CanExecute()) {
                command.Execute();
                return true;
            }
            return false;
        }
    }
}
