// Stands in for Plugin.DeviceOrientation: the phone's orientation (starts Portrait), lock/unlock and OrientationChanged.
using System;
using Plugin.DeviceOrientation.Abstractions;

namespace Plugin.DeviceOrientation
{
    public static class CrossDeviceOrientation
    {
        public static IDeviceOrientation Current { get; } = new Orientation();

        sealed class Orientation : IDeviceOrientation
        {
            /// <summary>
            /// Only LockOrientation changes the orientation here, while Plugin.DeviceOrientation
            /// also follows the device's rotation and raises OrientationChanged when it turns.
            /// </summary>
            public DeviceOrientations CurrentOrientation { get; private set; } = DeviceOrientations.Portrait;

            public bool IsLocked { get; private set; }

            public event OrientationChangedEventHandler OrientationChanged;

            public void LockOrientation(DeviceOrientations orientation)
            {
                IsLocked = true;
                if (orientation == CurrentOrientation)
                    return;
                CurrentOrientation = orientation;
                OrientationChanged?.Invoke(this, new OrientationChangedEventArgs { Orientation = orientation });
            }

            /// <summary>
            /// The screen stays as it is until the device turns.
            /// </summary>
            public void UnlockOrientation() => IsLocked = false;
        }
    }
}

namespace Plugin.DeviceOrientation.Abstractions
{
    public interface IDeviceOrientation
    {
        DeviceOrientations CurrentOrientation { get; }
        bool IsLocked { get; }
        event OrientationChangedEventHandler OrientationChanged;
        void LockOrientation(DeviceOrientations orientation);
        void UnlockOrientation();
    }

    public delegate void OrientationChangedEventHandler(object sender, OrientationChangedEventArgs e);

    public class OrientationChangedEventArgs : EventArgs
    {
        public DeviceOrientations Orientation { get; set; }
    }

    [Flags]
    public enum DeviceOrientations
    {
        Undefined = 0,
        Landscape = 1,
        Portrait = 2,
        LandscapeFlipped = 4,
        PortraitFlipped = 8
    }
}
