// Stands in for the missing DevExpress grid classes 003 calls: gestures, their data, and the gesture handler with its states.
using System.Collections.Generic;
using Xamarin.Forms;

namespace DevExpress.Mobile.DataGrid.Internal {
    public enum GestureState { Started, Running, Ended }

    public enum Gesture { Tap, Scale }

    /// <summary>A gesture's data: the view the touch landed on.</summary>
    public class GestureData {
        public View AffectedView { get; set; }
    }

    /// <summary>A tap at Location, relative to AffectedView.</summary>
    public class TapGestureData : GestureData {
        public Point Location { get; set; }
    }

    /// <summary>A pinch: its stage, its centre, and the span between the two fingers now and at the previous update.</summary>
    public class ScaleGestureData : GestureData {
        public GestureState State { get; set; }
        public Point Center { get; set; }
        public Point CurrentSpan { get; set; }
        public Point PreviousSpan { get; set; }
    }

    /// <summary>Runs a command when a gesture lands on an element of a type.</summary>
    public class GestureCommandBinding {
        public GestureCommandBinding(GridElementType elementType, Gesture gesture, GridCommandId commandId) {
            ElementType = elementType;
            Gesture = gesture;
            CommandId = commandId;
        }
        public GridElementType ElementType { get; }
        public Gesture Gesture { get; }
        public GridCommandId CommandId { get; }
    }

    public class GestureCommandBindingCollection : List<GestureCommandBinding> {
        /// <summary>The first binding for the element type and gesture; null when none.</summary>
        public GestureCommandBinding Find(GridElementType elementType, Gesture gesture) {
            return Find(binding => binding.ElementType == elementType && binding.Gesture == gesture);
        }
    }

    /// <summary>Hands gestures on a control to its current state; the default state takes them until it switches to another.</summary>
    public abstract class ControlGestureHandler<T> {
        ControlGestureHandlerState<T> state;

        protected ControlGestureHandler(T control) {
            Control = control;
        }
        public T Control { get; }
        public ControlGestureHandlerState<T> State {
            get { return state ?? (state = CreateDefaultState()); }
        }
        protected abstract ControlGestureHandlerState<T> CreateDefaultState();

        /// <summary>A scale gesture goes to the current state; other gestures are not handled by states.</summary>
        public virtual bool HandleGesture(Gesture gesture, GestureData data) {
            var scaleData = data as ScaleGestureData;
            if(gesture == Gesture.Scale && scaleData != null)
                return State.OnScale(scaleData);
            return false;
        }
        public void SwitchToState(ControlGestureHandlerState<T> newState) {
            state = newState;
        }
        public void SwitchToDefaultState() {
            state = CreateDefaultState();
        }
    }

    public abstract class ControlGestureHandlerState<T> {
        protected ControlGestureHandlerState(ControlGestureHandler<T> handler) {
            Handler = handler;
        }
        public ControlGestureHandler<T> Handler { get; }
        public T Control { get { return Handler.Control; } }
        public virtual bool OnScale(ScaleGestureData data) {
            return false;
        }
    }

    /// <summary>The grid's idle state: a pinch that starts switches to resizing the column under it.</summary>
    public class DefaultGridGestureHandlerState : ControlGestureHandlerState<GridControl> {
        public DefaultGridGestureHandlerState(ControlGestureHandler<GridControl> handler) : base(handler) { }

        public override bool OnScale(ScaleGestureData data) {
            var gridHandler = Handler as GridGestureHandler;
            if(data.State != GestureState.Started || gridHandler == null)
                return false;
            var resizeState = new ResizeColumnGestureHandlerState(gridHandler);
            Handler.SwitchToState(resizeState);
            if(resizeState.OnScale(data))
                return true;
            // No column to resize (the grid has none): stay idle.
            Handler.SwitchToDefaultState();
            return false;
        }
    }
}
