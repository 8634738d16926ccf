/*
 * Routes tip notifications to one shared NotifyMessageManager. Tips are shown at once, or held in
 * a static list while DelayShow is set until ShowDelayTips runs. The manager is created and
 * started lazily on first use, sized to the screen work area and tied to the main window. Each
 * shown tip gets a green or blue style picked from a seeded random number.
 */
using System;
using System.Collections.Generic;
using EngineBase.GUI;
using System.Windows.Forms;
using MahApps.Metro.Controls;

namespace EngineBase.Services
{
    public class NotifyMessageTipService
    {
        #region PrivateMember
        static NotifyMessageManager _notifyMessageMgr;
        /// <summary>
        /// The fixed seed 5 makes the green/blue sequence the same on every run of the program.
        /// </summary>
        static Random _rand = new Random(5);
        static bool _delay = false;
        /// <summary>
        /// Holds tips queued while delayed, in arrival order; only ShowDelayTips empties it.
        /// </summary>
        static List<TipClass> _delayTips = new List<TipClass>();
        #endregion

        #region Property
        public static NotifyMessageManager NotifyMessageMgr
        {
            get
            {
                // Built on first access with the work-area size, 300 and 150, then started once
                // before any message is enqueued.
                if (_notifyMessageMgr == null)
                {
                    _notifyMessageMgr = new NotifyMessageManager(
                        System.Windows.SystemParameters.WorkArea.Width,
                        System.Windows.SystemParameters.WorkArea.Height,
                        300,
                        150,
                        WorkbenchSingleton.MainWindow as MetroWindow);
                    _notifyMessageMgr.Start();
                }
                return _notifyMessageMgr;
            }
        }

        public static bool DelayShow { 
            get { return _delay; } 
            set { _delay = value; } }

        public static bool HasDelayTips
        {
            get { return _delayTips.Count > 0; }
        }
        #endregion

        #region Public
        public static void ShowDelayTips()
        {
            // The flag is cleared first, so tips arriving after this call are shown directly
            // instead of queued; queued tips are then shown in the order they were added and the
            // list is emptied.
            _delay = false;
            if (HasDelayTips)
            {
                foreach (TipClass item in _delayTips)
                {
                    tipShow(item.title, item.message, item.clickTip, item.clickAction);
                }
                _delayTips.Clear();
            }
        }

        public static void Tip(string title, string Message, string clickTip = "", Action clickAction = null)
        {
            if (_delay)
            {
                bool have = false;
                foreach (TipClass item in _delayTips)
                {
                    // Duplicates are matched on title, message and click text only, so a repeat
                    // with a different clickAction is dropped and the first action is kept.
                    if (item.title==title&&item.message==Message&&item.clickTip==clickTip)
                    {
                        have = true;
                        break;
                    }
                }
                if (!have)
                    _delayTips.Add(new TipClass() { title = title, message = Message,clickTip=clickTip,clickAction=clickAction });
            }
            else
                tipShow(title, Message, clickTip, clickAction);
        }
        #endregion
        #region private

        private static void tipShow(string title, string Message, string clickTip, Action clickAction)
        {
            // Next(1, 10) returns 1 to 9, so the four even values 2, 4, 6 and 8 give green and the
            // five odd values give blue; for example, 7 gives NotifyMessage_Blue.
            int rand = _rand.Next(1, 10);

            NotifyMessage message = null;
            string msgType = "";
            if (rand % 2 == 0)
            {
                msgType = "NotifyMessage_Green";
            }
            else
            {
                msgType = "NotifyMessage_Blue";

            }
            message = new NotifyMessage(msgType,
                title, Message,clickTip,clickAction);
            // Going through the property creates and starts the manager on the first tip shown.
            NotifyMessageMgr.EnqueueMessage(message);
        }

        /// <summary>
        /// Holds the arguments of one deferred Tip call.
        /// </summary>
        internal class TipClass
        {
            public string title { get; set; }
            public string message { get; set; }
            public string clickTip { get; set; }
            public Action clickAction { get; set; }
        }
        #endregion

    }
}
