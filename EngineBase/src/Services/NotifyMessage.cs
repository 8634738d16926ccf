/*
 * Describes one notification popup: a skin, a header, a body, a click hint and the action to run
 * on click. All of these are fixed at construction and exposed through read-only properties.
 */
using System;
using System.ComponentModel;

using System.Windows;

namespace EngineBase.Services
{
    /// <summary>
    /// Description:消息提示框架
    /// </summary>
    public class NotifyMessage
    {
        private readonly string _skinName;       // 皮肤名称(不同的皮肤也就意味着提示框的样式也不一样）
        private readonly string _headerText;     // 标题文字
        private readonly string _bodyText;       // 消息主体
        private readonly string _clickTip;       // 点击代理时提醒用户点击的文字内容
        private readonly Action _clickAction;    // 点击提示框时需要执行的代理

        /// <summary>
        /// No argument is checked, so each value, null included, is stored as given. OnClick
        /// returns null when no action was passed.
        /// </summary>
        public NotifyMessage( string skinName, string headerText, string bodyText, string clickTip, Action clickAction )
        {
            this._skinName = skinName;
            this._headerText = headerText;
            this._bodyText = bodyText;
            this._clickTip = clickTip;
            this._clickAction = clickAction;
        }

        public string SkinName
        {
            get { return this._skinName; }
        }
        public string HeaderText
        {
            get { return this._headerText; }
        }
        public string BodyText
        {
            get { return this._bodyText; }
        }
        public string ClickTip
        {
            get { return this._clickTip; }
        }
        //存储委托信息，这是个灵活信息
        public Action OnClick
        {
            get { return this._clickAction; }
        }

    }
}
