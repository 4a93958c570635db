// Stand-in for Outlook's object model, the host program of the Outlook helper: the types and
// members that OutlookHelper uses, kept in memory.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Outlook
{
    public enum OlDefaultFolders { olFolderInbox }

    public enum OlViewType { olTableView }

    public enum OlViewSaveOption { olViewSaveOptionAllFoldersOfType }

    public enum OlUserPropertyType { olText }

    public class Application
    {
        private readonly Explorer _Explorer = new Explorer();
        private readonly NameSpace _NameSpace = new NameSpace();

        /// <summary>
        /// This stub always returns the same explorer, whereas Outlook's ActiveExplorer returns
        /// null when no explorer window is open.
        /// </summary>
        public Explorer ActiveExplorer()
        {
            return _Explorer;
        }

        public NameSpace GetNamespace(string type)
        {
            return _NameSpace;
        }
    }

    public class Explorer
    {
        private readonly CommandBars _CommandBars = new CommandBars();

        public CommandBars CommandBars { get { return _CommandBars; } }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class Inspector
    {
        private readonly CommandBars _CommandBars = new CommandBars();

        public CommandBars CommandBars { get { return _CommandBars; } }
    }

    public class NameSpace
    {
        private readonly MAPIFolder _Inbox = new MAPIFolder();

        /// <summary>
        /// The inbox is the only default folder there is here.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
        {
            return _Inbox;
        }
    }

    public class MAPIFolder
    {
        private readonly Views _Views = new Views();

        public Views Views { get { return _Views; } }
    }

    public class Views : IEnumerable
    {
        private readonly List<View> _Views = new List<View>();

        /// <summary>
        /// The view type and save option are ignored here, while Outlook uses them to create a view
        /// of that type.
        /// </summary>
        public View Add(string name, OlViewType viewType, OlViewSaveOption saveOption)
        {
            View view = new View(name);
            _Views.Add(view);
            return view;
        }

        public IEnumerator GetEnumerator()
        {
            return _Views.GetEnumerator();
        }
    }

    public class View
    {
        private readonly string _Name;

        internal View(string name)
        {
            _Name = name;
        }

        public string Name { get { return _Name; } }
    }

    public class MailItem
    {
        private readonly Recipients _Recipients = new Recipients();
        private readonly ItemProperties _ItemProperties = new ItemProperties();

        public Recipients Recipients { get { return _Recipients; } }
        public ItemProperties ItemProperties { get { return _ItemProperties; } }
    }

    public class Recipients
    {
        private readonly List<Recipient> _Recipients = new List<Recipient>();

        public int Count { get { return _Recipients.Count; } }

        /// <summary>
        /// Counted from 1, as Outlook's collections are.
        /// </summary>
        public Recipient Item(int index)
        {
            return _Recipients[index - 1];
        }

        public Recipient Add(string address)
        {
            Recipient recipient = new Recipient(address);
            _Recipients.Add(recipient);
            return recipient;
        }
    }

    public class Recipient
    {
        private readonly string _Address;

        internal Recipient(string address)
        {
            _Address = address;
        }

        public string Address { get { return _Address; } }
    }

    public class ItemProperties
    {
        private readonly List<ItemProperty> _Properties = new List<ItemProperty>();

        /// <summary>
        /// The property of that name, or null when there is none.
        /// </summary>
        public ItemProperty Item(string name)
        {
            return _Properties.Find(delegate(ItemProperty property) { return property.Name == name; });
        }

        /// <summary>
        /// The property type and folder-field arguments are ignored here, while Outlook uses them
        /// to create a typed user property.
        /// </summary>
        public ItemProperty Add(string name, OlUserPropertyType type, object addToFolderFields, object displayFormat)
        {
            ItemProperty property = new ItemProperty(name);
            _Properties.Add(property);
            return property;
        }
    }

    public class ItemProperty
    {
        private readonly string _Name;

        internal ItemProperty(string name)
        {
            _Name = name;
        }

        public string Name { get { return _Name; } }
        public object Value { get; set; }
    }
}
