using System;
using System.Runtime.CompilerServices;

using RadioTvModel.Models;
using RadioTvModel.Services;

namespace RadioTvModel.ViewModels
{
    /// <summary>
    /// Is Connected Event Delegate.
    /// </summary>
    public delegate void IsServerConnectedEventDelegate(bool isConnected);

    /// <summary>
    /// Type M3U
    /// </summary>
    public enum TypeM3U
    {
        /// <summary>
        /// Local is 0, so an unassigned TypeM3U means Local. Append new sources to keep existing
        /// values.
        /// </summary>
        Local,
        Remote,
        Clipboard
    }
}
