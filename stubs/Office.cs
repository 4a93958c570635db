// Stand-in for the Office command bars (Microsoft.Office.Core) that Outlook hosts: bars and their
// controls are kept in memory, so that what is added is found again and what is deleted is gone.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoBarPosition { msoBarTop, msoBarPopup }

    public enum MsoControlType { msoControlButton, msoControlPopup }

    public enum MsoButtonStyle { msoButtonIcon, msoButtonIconAndCaption }

    public class CommandBars : IEnumerable
    {
        private readonly List<CommandBar> _Bars = new List<CommandBar>();

        public CommandBar Add(object name, object position, object menuBar, object temporary)
        {
            CommandBar bar = new CommandBar(_Bars, (string)name);
            _Bars.Add(bar);
            return bar;
        }

        /// <summary>
        /// Enumerates a copy, so that a bar may be deleted while its bars are enumerated.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _Bars.ToArray().GetEnumerator();
        }
    }

    public class CommandBar
    {
        private readonly List<CommandBar> _Owner;
        private readonly string _Name;
        private readonly CommandBarControls _Controls = new CommandBarControls();

        internal CommandBar(List<CommandBar> owner, string name)
        {
            _Owner = owner;
            _Name = name;
        }

        public string Name { get { return _Name; } }

        public CommandBarControls Controls { get { return _Controls; } }

        public void Delete()
        {
            _Owner.Remove(this);
        }

        /// <summary>
        /// Nothing is drawn here: there is no host window to show the popup in.
        /// </summary>
        public void ShowPopup(object x, object y)
        { }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly List<CommandBarControl> _Controls = new List<CommandBarControl>();

        public int Count { get { return _Controls.Count; } }

        /// <summary>
        /// Makes a button or a popup by its type, placed before the control at the 1-based
        /// position <paramref name="before"/> when one is given, else at the end.
        /// </summary>
        public CommandBarControl Add(object type, object id, object parameter, object before, object temporary)
        {
            CommandBarControl control;
            if ((MsoControlType)type == MsoControlType.msoControlPopup)
                control = new CommandBarPopup(_Controls);
            else
                control = new CommandBarButton(_Controls);

            if (before is int)
                _Controls.Insert((int)before - 1, control);
            else
                _Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Enumerates a copy, so that a control may be deleted while the controls are enumerated.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _Controls.ToArray().GetEnumerator();
        }
    }

    public class CommandBarControl
    {
        private readonly List<CommandBarControl> _Owner;

        internal CommandBarControl(List<CommandBarControl> owner)
        {
            _Owner = owner;
        }

        public string Caption { get; set; }
        public string Tag { get; set; }
        public string TooltipText { get; set; }
        public bool Visible { get; set; }

        public void Delete(object temporary)
        {
            _Owner.Remove(this);
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        internal CommandBarButton(List<CommandBarControl> owner) : base(owner)
        { }

        public MsoButtonStyle Style { get; set; }
        public stdole.IPictureDisp Picture { get; set; }
        public stdole.IPictureDisp Mask { get; set; }
    }

    public class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup(List<CommandBarControl> owner) : base(owner)
        { }
    }
}
