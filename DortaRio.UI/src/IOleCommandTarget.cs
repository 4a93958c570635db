/*
 * Declares the COM IOleCommandTarget interface and the two sequential structs it marshals, so
 * managed code can ask a COM object about a group of commands and then execute one by group GUID
 * and ID.
 */
using System;
using System.Runtime.InteropServices;

namespace DortaRio.UI
{
    [ComImport(), Guid("b722bccb-4e68-101b-a2bc-00aa00404770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IOleCommandTarget
    {
        /// <summary>
        /// SizeParamIndex = 1 makes the marshalled prgCmds length come from cCmds.
        /// </summary>
        void QueryStatus(ref Guid pguidCmdGroup, uint cCmds, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] OLECMD[] prgCmds, ref OLECMDTEXT CmdText);
        void Exec(ref Guid pguidCmdGroup, uint nCmdId, uint nCmdExecOpt, ref object pvaIn, ref object pvaOut);
    }


    [StructLayoutAttribute(LayoutKind.Sequential)]
    internal struct OLECMD
    {
        public uint cmdID;
        public uint cmdf;
    }

    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct OLECMDTEXT
    {
        public uint cmdtextf;
        public uint cwActual;
        public uint cwBuf;
        /// <summary>
        /// The command text is marshalled inline as a fixed 100-character Unicode buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string rgwz;
    }



}
