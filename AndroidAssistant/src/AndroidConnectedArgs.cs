/*
 * Event data for device notifications. AndroidConnectedArgs carries the status, root path and
 * model string that MenuCommands passes to CallHandler. AndroidLinkArgs carries the yes/no link
 * result that StartMonitorCommand raises on each poll.
 */
using System;

namespace AndroidAssistant
{
    public class AndroidConnectedArgs : EventArgs
    {
        private AndroidConnectedStatus connectedStatus;
        /// <summary>
        /// For removable drives this is every existing drive root, each followed by a semicolon,
        /// such as "E:\;F:\;"; it is empty on disconnect.
        /// </summary>
        private string rootPaths;
        private string padNo;
        public AndroidConnectedArgs(AndroidConnectedStatus status, string rootPaths, string padNo)
        {
            ConnectedStatus = status;
            RootPaths = rootPaths;
            PadNo = padNo;
        }
        public AndroidConnectedStatus ConnectedStatus
        {
            get { return connectedStatus; }
            private set { connectedStatus = value; }
        }

        public string RootPaths
        {
            get { return rootPaths; }
            private set { rootPaths = value; }
        }

        public string PadNo
        {
            get { return padNo; }
            private set { padNo = value; }
        }  
    }

    public class AndroidLinkArgs : EventArgs
    {
        private bool link;
        public AndroidLinkArgs(bool link)
        {
            IsLink = link;
        }
        public bool IsLink
        {
            get { return link; }
            private set { link = value; }
        }
    }
}
