// Stand-in for ScnViewGestures.Forms (ScnViewGestures.Plugin.Forms.ViewGestures): a content view that reports touches on it.
using System;
using Xamarin.Forms;

namespace ScnViewGestures.Plugin.Forms
{
    public class PositionEventArgs : EventArgs
    {
    }

    /// <summary>A tap on the view is a touch that begins, ends and makes a tap: the three events follow in that order.</summary>
    public class ViewGestures : ContentView
    {
        public event EventHandler<PositionEventArgs> TouchBegan;
        public event EventHandler<PositionEventArgs> TouchEnded;
        public event EventHandler<PositionEventArgs> Tap;

        public ViewGestures()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                TouchBegan?.Invoke(this, new PositionEventArgs());
                TouchEnded?.Invoke(this, new PositionEventArgs());
                Tap?.Invoke(this, new PositionEventArgs());
            };
            GestureRecognizers.Add(tap);
        }
    }
}

namespace ScnViewGestures.Plugin.Forms.Droid.Renderers
{
    /// <summary>The Android renderer's Init (keeps the renderer linked in): the stand-in device draws no renderers.</summary>
    public static class ViewGesturesRenderer
    {
        public static void Init() { }
    }
}
