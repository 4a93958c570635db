// Stand-in for the WebBrowser ActiveX control (AxSHDocVw) and its MSHTML document (mshtml), a
// renderer that does not run here: the control loads a file's markup into a document that keeps
// the state of the editing commands sent to it. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class AxWebBrowser : Control, ISupportInitialize
    {
        private mshtml.HTMLDocumentClass _Document;

        public ContainerControl ContainingControl { get; set; }

        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// The loaded document, null before the first navigation. It is handed out as the real
        /// control hands out its COM document: a cast to a command target interface succeeds.
        /// </summary>
        public object Document
        {
            get { return _Document == null ? null : new mshtml.DocumentProxy(_Document).GetTransparentProxy(); }
        }

        public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;

        /// <summary>
        /// Loads the file that <paramref name="URL"/> names into a new document at once, then
        /// raises DocumentComplete.
        /// </summary>
        public void Navigate2(ref object URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            _Document = new mshtml.HTMLDocumentClass(File.ReadAllText((string)URL));
            if (DocumentComplete != null)
                DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent());
        }

        public void BeginInit()
        { }

        public void EndInit()
        { }
    }

    public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);

    public class DWebBrowserEvents2_DocumentCompleteEvent
    { }
}

namespace mshtml
{
    public class HTMLDocumentClass : MarshalByRefObject
    {
        private readonly HTMLHtmlElementClass _DocumentElement;
        private readonly Dictionary<string, object> _CommandStates = new Dictionary<string, object>();

        public HTMLDocumentClass(string markup)
        {
            _DocumentElement = new HTMLHtmlElementClass(markup);
        }

        public HTMLHtmlElementClass documentElement { get { return _DocumentElement; } }

        public string designMode { get; set; }

        /// <summary>
        /// A null value toggles the command's state, any other value becomes its state.
        /// </summary>
        public bool execCommand(string cmdID, bool showUI, object value)
        {
            if (value == null)
                value = !true.Equals(queryCommandValue(cmdID));
            _CommandStates[cmdID] = value;
            return true;
        }

        /// <summary>
        /// The command's state; false for a command never sent.
        /// </summary>
        public object queryCommandValue(string cmdID)
        {
            object value;
            return _CommandStates.TryGetValue(cmdID, out value) ? value : false;
        }
    }

    public class HTMLHtmlElementClass
    {
        private readonly string _InnerHtml;

        internal HTMLHtmlElementClass(string markup)
        {
            _InnerHtml = markup;
        }

        public string innerHTML { get { return _InnerHtml; } }
    }

    /// <summary>
    /// Stands for the document as COM hands it out: a cast to any interface succeeds, a command
    /// target's Exec is answered, and every other call goes on to the document.
    /// </summary>
    internal class DocumentProxy : RealProxy, IRemotingTypeInfo
    {
        private readonly HTMLDocumentClass _Document;

        public DocumentProxy(HTMLDocumentClass document) : base(typeof(HTMLDocumentClass))
        {
            _Document = document;
        }

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o)
        {
            return true;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            if (call.MethodName == "Exec")
                return new ReturnMessage(null, call.Args, call.ArgCount, call.LogicalCallContext, call);
            return RemotingServices.ExecuteMessage(_Document, call);
        }
    }
}
