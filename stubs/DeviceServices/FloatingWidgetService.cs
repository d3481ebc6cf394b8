// Stands in for the phone's floating video window (picture in picture): it keeps whether the window is open and says
// so on stdout.
using System;
using RadioTvModel.Interfaces;

namespace RadioTvModel.Stubs
{
    public class FloatingWidgetService : IFloatingWidgetService
    {
        public bool IsOpen { get; private set; }

        public void MinimizeVideo()
        {
            IsOpen = true;
            Console.WriteLine("floating window: open");
        }

        public void CloseFloatingWidgetService()
        {
            IsOpen = false;
            Console.WriteLine("floating window: closed");
        }
    }
}
