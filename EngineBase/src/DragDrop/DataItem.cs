/*
 * A tree node with a fixed header and tag, an editable tip and a child collection that is created
 * on first use. Clone copies the node and clones every child recursively, so the copied tree
 * shares no DataItem nodes with the source, while the header and tag references are reused.
 */
using System;
using System.Collections.ObjectModel;

namespace EngineBase.DragDrop
{
    public class DataItem : ICloneable
    {
        #region Fields

        private string mHeader = string.Empty;
        /// <summary>
        /// Stays null until Items is first read.
        /// </summary>
        private ObservableCollection<DataItem> mItems = null;

        private string mTip;

        private object mTag = null;
        #endregion

        #region Constructor

        public DataItem( string header, object tag)
        {
            mHeader = header;
            mTag = tag;

            // The tip starts out as the header text.
            Tip = header;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            DataItem clone = new DataItem( mHeader, mTag );
            // Needed because the constructor resets Tip to the header, which would drop a tip that
            // was changed.
            clone.Tip = Tip;

            // Reading Items here creates an empty child list on the source if it had none.
            foreach( DataItem item in Items )
                clone.Items.Add( (DataItem) item.Clone() );

            return clone;
        }

        #endregion

        #region Public Properties

        public string Header
        {
            get { return mHeader; }
        }

        public string Tip
        {
            get { return mTip; }
            set { this.mTip = value; }
        }

        public object Tag
        {
            get { return mTag; }
        }

        public ObservableCollection<DataItem> Items
        {
            get
            {
                // Created on first access, so Items never returns null.
                if( mItems == null )
                    mItems = new ObservableCollection<DataItem>();

                return mItems;
            }
        }

        #endregion
    }
}
